/*
 * Gives a sprite's world x and y, its local scale per axis, its SpriteRenderer alpha and its world
 * width and height as single floats. Each setter rebuilds the whole vector or colour with one part
 * changed, because Vector3 and Color are structs that can't be edited in place through a property.
 */
using UnityEngine;

/// <summary>
/// Sprite placement in world units: position, scale, alpha and rendered size.
/// </summary>
public class MSprite : MonoBehaviour
{
	public float x
	{
		get { return transform.position.x; }
		set { transform.position = new Vector3(value, transform.position.y, transform.position.z); }
	}

	public float y
	{
		get { return transform.position.y; }
		set { transform.position = new Vector3(transform.position.x, value, transform.position.z); }
	}

	public float scaleX
	{
		get { return transform.localScale.x; }
		set { transform.localScale = new Vector3(value, transform.localScale.y, transform.localScale.z); }
	}

	public float scaleY
	{
		get { return transform.localScale.y; }
		set { transform.localScale = new Vector3(transform.localScale.x, value, transform.localScale.z); }
	}

	public float alpha
	{
		get { return GetComponent<SpriteRenderer>().color.a; }
		set
		{
			Color color = GetComponent<SpriteRenderer>().color;
			color.a = value;
			GetComponent<SpriteRenderer>().color = color;
		}
	}

	/// <summary>
	/// Bounds are in world units, so scale counts: a sprite 10 wide at scale 2 gives 20.
	/// </summary>
	public float width
	{
		get { return GetComponent<Renderer>().bounds.size.x; }
	}

	public float height
	{
		get { return GetComponent<Renderer>().bounds.size.y; }
	}
}
