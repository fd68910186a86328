/*
 * Drives the boat and its fishing line. Each frame shows or hides rope segments by depth. Unless
 * control is disabled, a touch on the right or left half of the screen moves the boat that way and
 * lowers the hook; otherwise the line reels up at double speed. When a hooked line rises above its
 * starting height, CatchFish grants XP, DNA and achievement progress, spends one energy and checks
 * win conditions. Catching garbage locks control for disableTime.
 */
using System.Collections;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	public static PlayerController Instance;

	/// <summary>
	/// The X value holds the boat's minimum x and the Y value its maximum x. For
	/// hookBorderPosition, X is the rope's starting height and Y its lowest allowed height.
	/// </summary>
	public Vector2 playerBorderPosition;
	public Vector2 hookBorderPosition;
	public float boatBaseSpeed;
	public float ropeBaseSpeed;
	public float boatScaleSpeed;
	public float ropeScaleSpeed;
	public float boatSpeed;
	public float ropeSpeed;
	public bool hooked;
	public bool pull;

	public bool controllerDisabled;
	public float disableTime;

	public GameObject rope;
	public GameObject rope1;
	public GameObject rope2;
	public float rope1BorderPosition;
	public float rope2BorderPosition;

	public GameObject hook;
	public GameObject hookedObject;

	public GameObject lightning;
	
	private float touchPos = 0;

	private void Awake()
	{
		Instance = this;
		// Records the rope's starting height as the line's surface level.
		hookBorderPosition.x = rope.transform.position.y;
	}

	private void Start()
	{
	}

	private void Update()
	{
		UpdateRope();
		
		if (controllerDisabled == false)
		{
			if (hooked)
			{
				// The catch lands only after the hooked line is reeled back above its starting
				// height.
				if (rope.transform.position.y > hookBorderPosition.x)
				{
					CatchFish();
					hooked = false;
				}
			}

			if (pull)
			{
				if (rope.transform.position.y > hookBorderPosition.x)
				{
					hook.GetComponent<SpriteRenderer>().color = new Vector4(1, 1, 1, 1);
					pull = false;
				}
			}

			FixPlayerPosition();

			// touchPos 0 stands for no touch, so a finger exactly at x = 0 acts the same as none.
			if (Input.touchCount == 0)
			{
				touchPos = 0;
			}
		
			if (Input.touchCount > 0 && hooked == false && pull == false)
			{
				Touch touch = Input.GetTouch(0);
				switch (touch.phase)
				{
					case TouchPhase.Began:
						touchPos = touch.position.x;
						break;
					case TouchPhase.Moved:
						touchPos = touch.position.x;
						break;
					case TouchPhase.Canceled:
						touchPos = Vector2.zero.x;
						break;
				}
			}

			// With Screen.width 1080, a touch at x = 700 moves the boat right and lowers the hook.
			if (touchPos > Screen.width / 2 && hooked == false && pull == false)
			{
				Move(1);
				Throw(1);
			}
			else if (touchPos != 0 && touchPos < Screen.width / 2 && hooked == false && pull == false)
			{
				Move(-1);
				Throw(1);
			}
			else if ((rope.transform.position.y < hookBorderPosition.x) || hooked || pull)
			{
				Throw(-2);
			}
		}
	}

	private void Move(int direction)
	{
		float moveX = transform.position.x + direction * boatSpeed * Time.deltaTime;
		transform.position = new Vector3(moveX, transform.position.y, transform.position.z);
	}

	private void Throw(int direction)
	{
		// A positive direction lowers the rope. Only the bottom limit is clamped; reeling up stops
		// because the calling condition ends.
		float throwY = rope.transform.position.y - direction * ropeSpeed * Time.deltaTime;
		rope.transform.position = new Vector3(rope.transform.position.x, throwY, rope.transform.position.z);
		if (rope.transform.position.y < hookBorderPosition.y)
		{
			rope.transform.position = new Vector3(rope.transform.position.x, hookBorderPosition.y, rope.transform.position.z);
		}
	}

	public void Failure()
	{
		GameManager.Instance.currentEnergy--;
		GameInfo.energy--;
		GameInfo.Instance.SaveEnegry();
		GameManager.Instance.CheckWinConditions();
	}

	private void FixPlayerPosition()
	{
		if (transform.position.x < playerBorderPosition.x)
		{
			transform.position = new Vector3(playerBorderPosition.x, transform.position.y, transform.position.z);
		}

		if (transform.position.x > playerBorderPosition.y)
		{
			transform.position = new Vector3(playerBorderPosition.y, transform.position.y, transform.position.z);
		}
	}

	public void CatchFish()
	{
		// Every hooked object gives mass × expValue XP; fish then add expValue again.
		AchievementsManager.AddXP((int)(hookedObject.GetComponent<Fish>().mass * hookedObject.GetComponent<Fish>().expValue));
		if (hookedObject.CompareTag("Fish"))
		{
			GameInfo.DNAs[hookedObject.GetComponent<Fish>().DNAId]++;
			AchievementsManager.AddXP((int)hookedObject.GetComponent<Fish>().expValue);
			// Each fish adds one progress to achievements "1" through "5", and DNAId 3 or 4 also
			// adds to "6".
			AchievementsManager.AddProgress("1", 1);
			AchievementsManager.AddProgress("2", 1);
			AchievementsManager.AddProgress("3", 1);
			AchievementsManager.AddProgress("4", 1);
			AchievementsManager.AddProgress("5", 1);
			if (hookedObject.GetComponent<Fish>().DNAId == 3 || hookedObject.GetComponent<Fish>().DNAId == 4)
			{
				AchievementsManager.AddProgress("6", 1);
			}
		}

		if (hookedObject.CompareTag("Garbage"))
		{
			StartCoroutine(DisableController());
			GameManager.Instance.PlayOneShotElectricitySound();
			AchievementsManager.AddProgress("7", 1);
		}

		GameManager.Instance.PlayOneShotCatchSound();
		Destroy(hookedObject);
		// Each catch costs one energy, the same as Failure.
		GameManager.Instance.currentEnergy--;
		GameInfo.energy--;
		GameInfo.Instance.SaveDNAsAndEnergy();
		FishSpawner.Instance.currentFishes--;
		GameManager.Instance.CheckWinConditions();
	}

	private void UpdateRope()
	{
		// Each rope segment shows only while the rope is at or below its threshold.
		if (rope.transform.position.y > rope1BorderPosition)
		{
			rope1.SetActive(false);
		}
		else
		{
			rope1.SetActive(true);
		}

		if (rope.transform.position.y > rope2BorderPosition)
		{
			rope2.SetActive(false);
		}
		else
		{
			rope2.SetActive(true);
		}
	}

	public IEnumerator DisableController()
	{
		controllerDisabled = true;
		lightning.GetComponent<Animator>().SetBool("Ready", false);
		float t = 0;
		while (t < disableTime)
		{
			// Waits roughly one frame per step and counts elapsed frame time until disableTime is
			// reached.
			yield return new WaitForSeconds(Time.deltaTime);
			t += Time.deltaTime;
		}
		controllerDisabled = false;
		lightning.GetComponent<Animator>().SetBool("Ready", true);
	}
}
