using UnityEngine;

/// <summary>
/// The hook's trigger: fish and garbage get hooked, anything else fails the throw.
/// </summary>
public class Hook : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D other)
	{
		PlayerController player = PlayerController.Instance;
		if (player.hooked || player.pull)
		{
			return;
		}
		if (other.CompareTag("Fish") || other.CompareTag("Garbage"))
		{
			player.hookedObject = other.gameObject;
			player.hooked = true;
		}
		else
		{
			// The hook stays red until the pull brings it back up.
			GetComponent<SpriteRenderer>().color = Color.red;
			player.pull = true;
			player.Failure();
		}
	}
}
