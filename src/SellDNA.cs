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

	/// <summary>
	/// Sells amountToSell items of this kind for prise gold.
	/// </summary>
	public void Sell()
	{
		// Only checks for at least one item, so a larger amountToSell can take the count below
		// zero.
		if (GameInfo.DNAs[DNAID] > 0)
		{
			GameInfo.Instance.PlayOneShotBuySound();
			GameInfo.DNAs[DNAID] -= amountToSell;
			AchievementsManager.AddGold(prise);
			GameInfo.Instance.SaveDNAs();
		}
	}
}
