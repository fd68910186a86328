/*
 * Singleton kept across scene loads. Its Start loads the achievement data and subscribes to unlock
 * and level-up events, and each event shows the notification panel for three real-time seconds. It
 * opens the profile window suited to screen orientation and pauses the game through timeScale
 * while the window is open. Escape closes the window, and an optional OnGUI overlay adds progress,
 * XP and gold for testing.
 */
using UnityEngine;
using System.Collections;

public class AchievementsUI : MonoBehaviour
{
	public ProfileWindow profileWindowHorizontal;
	public ProfileWindow profileWindowVertical;
	private ProfileWindow profileWindow;
	public AchievementPanel notification;
	public bool debug = false;
	public static AchievementsUI Instance;
	Vector2 scrollPos;
	private float tempTScale = 1.0f;

    /// <summary>
    /// A later copy destroys itself, so only the first instance survives scene changes and handles
    /// events.
    /// </summary>
    private void Awake() {
		if(Instance != null){
			Destroy(gameObject);
		}else{
            Instance = this;
			DontDestroyOnLoad(gameObject);
		}
    }

	void Start () 
	{
		// Orientation is checked once, at Start.
		profileWindow = Screen.height>Screen.width ? profileWindowVertical : profileWindowHorizontal;
		notification.gameObject.SetActive(false);
		AchievementsManager.LoadAchievements();
		AchievementsManager.OnUnlock += ShowNotify;
		AchievementsManager.OnLevelUp += ShowLevelUpNotify;
	}

	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			CloseProfileWindow();
		}
	}
	
	IEnumerator ShowNotification(Achievement ach)
	{
		notification.Setup(ach);
		notification.gameObject.SetActive(true);
		float start = Time.realtimeSinceStartup;
		// Real time is used so the three seconds still pass while timeScale is 0 under the profile
		// window.
		while (Time.realtimeSinceStartup < start + 3)
		{
			yield return null;
		}
		notification.gameObject.SetActive(false);
	}
	
	public void ShowNotify(Achievement ach)
	{
		StartCoroutine(ShowNotification(ach));
	}
	
	public void ShowLevelUpNotify(int level)
	{
		// A throwaway Achievement carries the message; its gold stays 0, so Setup hides the reward
		// button.
		Achievement a = new Achievement();
		a.name = "Level Up!";
		a.description = "Your level now is: " + (level + 1);
		a.rewardedXP = 0;
		StartCoroutine(ShowNotification(a));
	}

	public void ShowProfileWindow()
	{
		profileWindow.gameObject.SetActive(true);
		profileWindow.Setup();
		// The previous timeScale is stored so that closing restores it. Escape calls the close
		// path even when the window is not open.
		tempTScale = Time.timeScale;
		Time.timeScale = 0;
	}

	public void CloseProfileWindow()
	{
		profileWindow.gameObject.SetActive(false);
		Time.timeScale = tempTScale;
	}
	
	void OnGUI()
	{
		if (!debug) return;
		GUI.Label (new Rect(0,0,100, 50), "Achievements Debug Mode");
		if (AchievementsManager.achs.Count > 0)
		{
			scrollPos = GUI.BeginScrollView(new Rect(0, 50, Screen.width/5, Screen.height/2),  
			                                         scrollPos, new Rect(0, 0, Screen.width/5, AchievementsManager.achs.Count*30), false, true);
			for(int i=0;i<AchievementsManager.achs.Count; i++)
			{
				if(GUI.Button(new Rect(0, i*30, Screen.width/5, 30), AchievementsManager.achs[i].id + " : " + AchievementsManager.achs[i].CurrentProgress + "/" + AchievementsManager.achs[i].MaxProgress)){
					// Each click adds one progress to that achievement.
					AchievementsManager.AddProgress(AchievementsManager.achs[i].id, 1);
				}
			}
			GUI.EndScrollView();
		}
		if (GUI.Button(new Rect(Screen.width - Screen.width/5, 0, Screen.width/5, 50), AchievementsManager.CurrentXP + "/" + AchievementsManager.XPToNextLevel + "\n Player Level: " + (AchievementsManager.CurrentLvl + 1)))
		{
			AchievementsManager.AddXP(10000);
			Debug.Log("Added 10000 XP");
		}
		if (GUI.Button(new Rect(Screen.width - Screen.width/5, 50, Screen.width/5, 50), "Gold: " + AchievementsManager.CurrentGold))
		{
			AchievementsManager.AddGold(10000);
			Debug.Log("Added 10000 Gold");
		}
	}
}
