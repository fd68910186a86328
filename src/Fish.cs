using UnityEngine;

/// <summary>
/// Anything that can be hooked, fish or garbage: its catch gives mass times expValue XP.
/// </summary>
public class Fish : MonoBehaviour
{
	public float mass;
	public float expValue;
	public int DNAId;
}
