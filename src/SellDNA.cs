/*
 * Sells amountToSell DNA of type DNAID for prise gold, but only if the player holds enough. It
 * then saves the DNA counts.
 */
using UnityEngine;
using UnityEngine.UI;

public class SellDNA : MonoBehaviour
{
	public int DNAID;
	public int prise;
	public int amountToSell;
	public Text priseText;

	private void Start()
	{
		priseText.text = prise.ToString();
	}

	private void Update()
	{
	}

	public void Sell()
	{
		// With too little DNA, nothing happens and no sound plays.
		if (GameInfo.DNAs[DNAID] >= amountToSell)
		{
			GameInfo.Instance.PlayOneShotBuySound();
			GameInfo.DNAs[DNAID] -= amountToSell;
			AchievementsManager.AddGold(prise);
			GameInfo.Instance.SaveDNAs();
		}
	}
}
