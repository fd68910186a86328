/*
 * Static store for the achievement list and the player's XP, gold and level, all kept in
 * PlayerPrefs. AddProgress passes progress to a locked achievement. On the call that unlocks it,
 * AddProgress raises OnUnlock and grants the achievement's XP. AddXP then climbs levels against
 * the PlayerLevels thresholds and raises OnLevelUp once per level gained. LoadAchievements must
 * run before lookups or XP gains, so that the list and thresholds exist. Both events are invoked
 * without a null check, so a handler must already be subscribed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using Facebook.Unity;

public class AchievementsManager
{
	public delegate void UnlockHandler(Achievement ach);
	public static event UnlockHandler OnUnlock;
	
	public delegate void LevelUpHandler(int level);
	public static event LevelUpHandler OnLevelUp;
	public static PlayerLevelsInfo levelsInfo;

	[XmlElement("Achievements")]
	public static List<Achievement> achs = new List<Achievement>();
	
	private static string achXmlPath = "xml/ach";
	private static string levelsXmlPath = "xml/levels";
	
	/// <summary>
	/// PlayerLevels[i] is the total XP needed to stand at level i. XP is never reset on level up,
	/// so these thresholds are cumulative.
	/// </summary>
	public static int[] PlayerLevels = new int[99];
	
	public static Achievement GetAchievementByID(string id)
	{
		return achs.Find(x => x.id == id);
	}

	public static int CurrentXP
	{
		get
		{
			return PlayerPrefs.GetInt("PlayerXP", 0);
		}
		private set
		{
			PlayerPrefs.SetInt("PlayerXP", value);
		}
	}
	
	public static int CurrentGold
	{
		get
		{
			return PlayerPrefs.GetInt("PlayerGold", 0);
		}
		private set
		{
			PlayerPrefs.SetInt("PlayerGold", value);
		}
	}
	
	public static int CurrentLvl
	{
		get
		{
			return PlayerPrefs.GetInt("PlayerLevel", 0);
		}
		private set
		{
			PlayerPrefs.SetInt("PlayerLevel", value);
		}
	}
	
	public static int XPToNextLevel
	{
		get
		{
			// At the last index (98), the current level's own threshold is returned.
			return CurrentLvl < PlayerLevels.Length - 1 ? PlayerLevels[CurrentLvl + 1] : PlayerLevels[CurrentLvl];
		}
	}
	
	/// <summary>
	/// The i-- makes the single-pass loop repeat while XP still covers the next threshold, so one
	/// large gain can raise several levels. At the top level, XP is capped at the threshold.
	/// </summary>
	public static void AddXP(int count)
	{
		if (CurrentLvl < PlayerLevels.Length)
		{
			CurrentXP += count;
			if (CurrentXP >= XPToNextLevel)
			{
				for (int i=0;i<1;i++) {
					if (CurrentLvl < PlayerLevels.Length - 1)
					{
						CurrentLvl++;
						OnLevelUp(CurrentLvl);
						if (FB.IsInitialized)
						{
							// Levels are stored 0-based and reported 1-based.
							FB.LogAppEvent("fb_mobile_level_achieved: " + (CurrentLvl + 1) + " lvl.");
						}
						if (CurrentLvl < PlayerLevels.Length && CurrentXP >= XPToNextLevel)
						{
							i--;
						}
					}
					else
					{
						CurrentXP = XPToNextLevel;
					}
				}
			}
		}
	}

	public static void AddProgress(string id, int count)
	{
		var a = GetAchievementByID(id);
		if (a != null)
		{
			// Only the transition from locked to unlocked fires the event and the XP reward, and
			// it fires once per call.
			if (!a.Unlocked)
			{
				a.AddProgress(count);
				if (a.Unlocked)
				{
					OnUnlock(a);
					AddXP(a.RewardedXP);
					if (FB.IsInitialized)
					{
						FB.LogAppEvent("AchievementObtained: " + a.name + "[" + a.id + "]");
					}
				}
			}
		}
		else
		{
			Debug.Log("Achievement with given id not found.");
		}
	}

	public static void RemoveGold(int count)
	{
		// If gold is short, nothing changes, and the caller gets no signal.
		if (CurrentGold >= count)
		{
			CurrentGold -= count;
			if (FB.IsInitialized)
			{
				FB.LogAppEvent("fb_mobile_spent_credits" + count + " gold.");
			}
		}
	}
	public static void AddGold(int count)
	{
		CurrentGold += count;
	}
	
	public static void AddAchievement()
	{
		achs.Add(new Achievement());
	}
	
	public static void DeleteAchievement(Achievement ach)
	{
		achs.Remove(ach);
	}
	
	public static void LoadAchievements(){
		XmlParse xmlManager = new XmlParse(achXmlPath);
	    achs = xmlManager.Load<List<Achievement>>();
		
		XmlParse levelsXmlManager = new XmlParse(levelsXmlPath);
	    levelsInfo = levelsXmlManager.Load<PlayerLevelsInfo>();
		for(int i=0; i<PlayerLevels.Length; i++){
			// Threshold = A·(i+Z)^Pow + B·i + C, truncated to int. For example, with A=100, Pow=2
			// and the rest 0, level 1 needs 100 XP and level 2 needs 400.
			PlayerLevels[i] = (int)(levelsInfo.levelAMod * Mathf.Pow(i + (int)levelsInfo.levelZMod, levelsInfo.levelPow) + levelsInfo.levelBMod * i + levelsInfo.levelCMod );
		}
	}
	
	/// <summary>
	/// Writes only the definitions; player state stays in PlayerPrefs.
	/// </summary>
	public static void Save()
	{
		XmlParse xmlManager = new XmlParse(achXmlPath);
		xmlManager.Save(achs);
		
		XmlParse levelsXmlManager = new XmlParse(levelsXmlPath);
		levelsXmlManager.Save(levelsInfo);
	}
}
