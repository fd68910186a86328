/*
 * Rebuilds the achievement list each time Setup runs. It destroys the old panels, creates one
 * panel per achievement under the container, and writes the player's XP, level and gold.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ProfileWindow : MonoBehaviour
{
	public Text playerLvlField;
	public Text playerXPField;
	public Text playerGoldField;
	public GameObject achievementsContainer;
	public AchievementPanel achievementPrefab;
	
	private List<AchievementPanel> achievementPanels = new List<AchievementPanel>();
	
	public void Setup()
	{
		if (achievementPanels.Count > 0)
		{
			foreach (var item in achievementPanels)
			{
				Destroy(item.gameObject);
			}
		}
	
		achievementPanels.Clear();
		for (int i = 0; i < AchievementsManager.achs.Count; i++)
		{
			AchievementPanel ap = (AchievementPanel)Instantiate(achievementPrefab);
			// SetParent keeps world scale, so localScale is reset to one afterwards.
			ap.transform.SetParent(achievementsContainer.transform);
			ap.transform.localScale = Vector3.one;
			ap.Setup(AchievementsManager.achs[i]);
			achievementPanels.Add(ap);
		}
		playerXPField.text = AchievementsManager.CurrentXP + " / " + AchievementsManager.XPToNextLevel;
		playerLvlField.text = (AchievementsManager.CurrentLvl + 1).ToString();
		playerGoldField.text = AchievementsManager.CurrentGold.ToString();
	}
}
