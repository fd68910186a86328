using UnityEngine;

public static class MathUtils
{
	/// <summary>
	/// Returns a*(x+z)^pow + b*x + c, the same curve as the player levels.
	/// </summary>
	public static int QuadFunc(int a, int b, int c, int x, int z, int pow)
	{
		return (int)(a * Mathf.Pow(x + z, pow) + b * x + c);
	}
}
