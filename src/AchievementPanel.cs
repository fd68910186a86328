/*
 * Fills one UI panel from an Achievement: its name, formatted description, a background colour for
 * locked or unlocked, and a progress fill. It also shows a gold-claim button that may advance a
 * repeated achievement to its next level and then rebuild the enclosing ProfileWindow.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementPanel : MonoBehaviour
{
	public Text nameField;
	public Text descriptionField;
	public Color lockedColor;
	public Color unlockedColor;
	public Achievement achievement;
	public Button rewardButton;
	public Image progressImage;
	
	public void Setup(Achievement ach)
	{
		if (nameField != null)
		{
			nameField.text = ach.name;
		}
		if (descriptionField != null)
		{
			descriptionField.text = ach.Description;
		}
		// Needs an Image component on the panel's own GameObject.
		GetComponent<Image>().color = ach.Unlocked ? unlockedColor : lockedColor;

		achievement = ach;
		if (rewardButton != null)
		{
			// The button appears only for an unlocked, unclaimed achievement whose gold is above
			// zero.
			if (!ach.rewardReceived && ach.Unlocked && ach.RewardedGold > 0)
			{
				rewardButton.gameObject.SetActive(true);
				rewardButton.GetComponentInChildren<Text>().text = "+" + ach.RewardedGold;
				// A panel set up again, as the notification is, drops its earlier listener so one
				// click claims once.
				rewardButton.onClick.RemoveAllListeners();
				rewardButton.onClick.AddListener(() =>
				{
					ach.rewardReceived = true;
					AchievementsManager.AddGold(ach.RewardedGold);
					rewardButton.gameObject.SetActive(false);
					// Clearing the flag and raising the level lets the same achievement be claimed
					// again once total progress reaches the next target.
					if ((ach.repeated && ach.calculatingMethod == Achievement.CalculatingMethod.FUNCTION) || (ach.calculatingMethod == Achievement.CalculatingMethod.MANUAL && ach.currentLevel < ach.achLevels.Count)){
						ach.rewardReceived = false;
						ach.NextLevel();
					}
					// Needs a ProfileWindow among the panel's parents.
					GetComponentInParent<ProfileWindow>().Setup();
				});
			}
			else
			{
				rewardButton.gameObject.SetActive(false);
			}
		}
		if (progressImage != null) {
			// For example, 3 of 5 gives a fill of 0.6.
			progressImage.fillAmount = (float) ach.CurrentProgress / ach.MaxProgress;
		}
	}
}
