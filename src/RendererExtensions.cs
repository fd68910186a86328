using UnityEngine;

public static class RendererExtensions
{
	/// <summary>
	/// True while the renderer's bounds overlap the orthographic camera's view.
	/// </summary>
	public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
	{
		Vector3 center = camera.transform.position;
		float halfHeight = camera.orthographicSize;
		float halfWidth = halfHeight * camera.aspect;
		Bounds bounds = renderer.bounds;
		return bounds.max.x > center.x - halfWidth && bounds.min.x < center.x + halfWidth && bounds.max.y > center.y - halfHeight && bounds.min.y < center.y + halfHeight;
	}
}
