/*
 * Scrolls this object by the Player's horizontal speed and can drag the BackCamera along with it.
 * In looping mode, Start sorts the children that have renderers from left to right and scales the
 * first one to cover MApplication's world view area. It centres that first part, gives every part
 * the same scale and lines them up edge to edge. Each frame, once the leftmost part leaves the
 * camera's view, it moves to the right of the rightmost part.
 */
using System.Linq;
using UnityEngine;

public class ScrollingScript : MonoBehaviour {
	public Vector2 speed = new Vector2(10, 10);
	public Vector2 direction = new Vector2(0, 1);
	public bool isLinkedToCamera = false;
	public bool isLooping = false;
	private System.Collections.Generic.List<Transform> backgroundPart;

	public void Start() {
		if (isLooping) {
			backgroundPart = new System.Collections.Generic.List<Transform>();
			for (int i = 0; i < transform.childCount; i++) {
				Transform child = transform.GetChild(i);
				if (child.GetComponent<Renderer>() != null) {
					backgroundPart.Add(child);
				}
			}
			
			backgroundPart = backgroundPart.OrderBy(
				t => t.position.x).ToList();
			MSprite bg1 = backgroundPart[0].GetComponent<MSprite>();
			bg1.scaleY = bg1.scaleX = 1;
			// The larger of the two ratios makes the sprite cover the view area in both width and
			// height.
			bg1.scaleY = bg1.scaleX = Mathf.Max(
				MApplication.instance.worldViewArea.width / bg1.width,
				MApplication.instance.worldViewArea.height / bg1.height);
			bg1.x = MApplication.instance.worldViewArea.x + MApplication.instance.worldViewArea.width * 0.5f;
			bg1.y = MApplication.instance.worldViewArea.y + MApplication.instance.worldViewArea.height * 0.5f;
			bg1.alpha = 1;

			for (int i = 0; i < backgroundPart.Count; i++) {
				MSprite bg = backgroundPart[i].GetComponent<MSprite>();
				float scale = backgroundPart[0].GetComponent<MSprite>().scaleX;
				backgroundPart[i].GetComponent<MSprite>().scaleY = scale;
				bg.scaleX = scale;
			}
			
			for (int i = 0; i < backgroundPart.Count - 1; i++) {
				Transform curBg = backgroundPart[i];
				Vector3 position = curBg.position;
				Vector3 sprSize = curBg.GetComponent<Renderer>().bounds.max - curBg.GetComponent<Renderer>().bounds.min;
				// Each part starts where the previous part's rendered bounds end.
				backgroundPart[i+1].position = new Vector3(position.x + sprSize.x, curBg.position.y, backgroundPart[0].position.z);
			}
		}
	}

	public void Update() {
		// Speed is overwritten every frame from the Player's Rigidbody2D, so the Inspector value
		// has no effect. Using the absolute value leaves the sign to direction.
		speed = new Vector2(Mathf.Abs(GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody2D>().velocity.x), 0);
		Vector3 movement = new Vector3(speed.x * direction.x, speed.y * direction.y, 0);
		movement *= Time.deltaTime;
		transform.Translate(movement);
		
		if (isLinkedToCamera)
		{
			GameObject.Find("BackCamera").GetComponent<Camera>().transform.Translate(movement);
		}
		if (isLooping) {
			Transform firstChild = backgroundPart.FirstOrDefault();            
			if (firstChild != null && !firstChild.GetComponent<Renderer>().IsVisibleFrom(GameObject.Find("BackCamera").GetComponent<Camera>())){
				Transform lastChild = backgroundPart.LastOrDefault();
				
				Vector3 position = lastChild.position;
				
				Vector3 sprSize = lastChild.GetComponent<Renderer>().bounds.max - lastChild.GetComponent<Renderer>().bounds.min;
				// Reads z from backgroundPart[1], so looping needs at least two parts.
				firstChild.position = new Vector3(position.x + sprSize.x, firstChild.position.y, backgroundPart[1].position.z);
				// Moving the part to the end keeps the list ordered left to right for the next
				// check.
				backgroundPart.Remove(firstChild);
				backgroundPart.Add(firstChild);
			}
		}
	}
}
