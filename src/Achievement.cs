/*
 * Holds one achievement's definition in serialized fields and reads the player's state for it from
 * PlayerPrefs under keys built from its id. That state is the accumulated progress, the
 * claimed-reward flag and the current level, and XmlIgnore keeps all of it out of the XML. For a
 * repeated achievement, the target, XP and gold come from the current level. They are read from
 * the achLevels table in MANUAL mode, or computed by MathUtils.QuadFunc in FUNCTION mode.
 * NextLevel raises the level and so moves every value that depends on it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class Achievement
{
	public string id = "id";
	public string name = "name";
	public string description = "description";
	public int rewardedXP = 0;
	public int rewardedGold = 0;
	public int maxProgress = 1;
	
	/// <summary>
	/// The progress, gold and XP groups of A, B, C, Z and Pow values are passed to QuadFunc only
	/// when calculatingMethod is FUNCTION.
	/// </summary>
	public int progressAMod = 1;
	public int progressBMod;
	public int progressCMod;
	public int progressZMod;
	public int progressPow = 2;
	
	public int goldAMod = 1;
	public int goldBMod;
	public int goldCMod;
	public int goldZMod;
	public int goldPow = 2;
	
	public int xpAMod = 1;
	public int xpBMod;
	public int xpCMod;
	public int xpZMod;
	public int xpPow = 2;
	
	public bool repeated = false;
	
	public CalculatingMethod calculatingMethod = CalculatingMethod.MANUAL;

	public List<AchievementLevel> achLevels = new List<AchievementLevel>(1);
	
	public string Description
	{
		get
		{
			return FormattedDescription(description);
		}
	}

	/// <summary>
	/// Achievements that share an id also share this stored progress.
	/// </summary>
	[XmlIgnore]
	public int CurrentProgress
	{
		get
		{
			return PlayerPrefs.GetInt("AchProgress_" + id, 0);
		}
		private set
		{
			PlayerPrefs.SetInt("AchProgress_" + id, value);
		}
	}
	
	[XmlIgnore]
	public bool rewardReceived
	{
		get
		{
			return PlayerPrefs.GetInt("AchReward_" + id, 0) != 0;
		}
		set
		{
			PlayerPrefs.SetInt("AchReward_" + id, value ? 1 : 0);
		}
	}
	
	[XmlIgnore]
	public int MaxProgress
	{
		// Non-repeated achievements always use the fixed maxProgress field.
		get { return repeated ? nextProgress : maxProgress; }
	}
	
	public int RewardedXP
	{
		get{ return repeated ? nextXP : rewardedXP; }
	}
	
	public int RewardedGold
	{
		get{ return repeated ? nextGold : rewardedGold; }
	}
	
	public bool Unlocked
	{
		get
		{
			// Progress is never reset when the level rises, so each level's target is compared
			// against the total progress so far.
			return CurrentProgress >= MaxProgress;
		}
	}

	public void AddProgress(int count)
	{
		// Progress is not clamped and can run past MaxProgress.
		CurrentProgress += count;
	}
	public void NextLevel()
	{
		currentLevel++;
	}
	
	[XmlIgnore]
	public int currentLevel
	{
		get
		{
			return PlayerPrefs.GetInt("AchLevel_" + id, 0);
		}
		private set
		{
			PlayerPrefs.SetInt("AchLevel_" + id, value);
		}
	}
	
	[XmlIgnore]
	public int nextProgress
	{
		get
		{
			// In MANUAL mode, the level indexes achLevels directly and falls back to 0 past the
			// table's end. In FUNCTION mode, the function gets level + 1, so level 0 is evaluated
			// at 1.
			return calculatingMethod == CalculatingMethod.MANUAL ? (currentLevel < achLevels.Count ? achLevels[currentLevel].progress : 0) : MathUtils.QuadFunc(progressAMod, progressBMod, progressCMod, currentLevel + 1, progressZMod, progressPow);
		}
	}
	
	[XmlIgnore]
	public int nextGold
	{
		get
		{
			return calculatingMethod == CalculatingMethod.MANUAL ? (currentLevel < achLevels.Count ? achLevels[currentLevel].gold : 0) : MathUtils.QuadFunc(goldAMod, goldBMod, goldCMod, currentLevel + 1, goldZMod, goldPow);
		}
	}
	
	[XmlIgnore]
	public int nextXP
	{
		get
		{
			return calculatingMethod == CalculatingMethod.MANUAL ? (currentLevel < achLevels.Count ? achLevels[currentLevel].xp : 0) : MathUtils.QuadFunc(xpAMod, xpBMod, xpCMod, currentLevel + 1, xpZMod, xpPow);
		}
	}

	public enum CalculatingMethod
	{
		[XmlEnum("MANUAL")]
		MANUAL,
		[XmlEnum("FUNCTION")]
		FUNCTION
	}

	/// <summary>
	/// Replaces every "$progress" with MaxProgress. For example, "Catch $progress fish" with
	/// MaxProgress 5 becomes "Catch 5 fish".
	/// </summary>
	private string FormattedDescription(string text)
	{
		string result = text;
		if(text.Contains("$progress")){
			result = text.Replace("$progress", MaxProgress.ToString());
		}
		return result;
	}
}

/// <summary>
/// One row of the MANUAL table; row i applies while currentLevel is i.
/// </summary>
public class AchievementLevel{
	public int progress = 0;
	public int gold = 0;
	public int xp = 0;
}
