using UnityEngine;

/// <summary>
/// Scene-wide facts: the area of the world that the main camera shows.
/// </summary>
public class MApplication : MonoBehaviour
{
	public static MApplication instance;

	private void Awake()
	{
		instance = this;
	}

	public Rect worldViewArea
	{
		get
		{
			Camera camera = Camera.main;
			float height = camera.orthographicSize * 2;
			float width = height * camera.aspect;
			return new Rect(camera.transform.position.x - width / 2, camera.transform.position.y - height / 2, width, height);
		}
	}
}
