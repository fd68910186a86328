/*
 * Start switches the menu to Levels when GameInfo.shop is set, then clears the flag. PlayButton
 * opens the minishop the first time energy is below the minimum; a second press loads the level
 * anyway.
 */
using UnityEngine;

public class ShopImageConverter : MonoBehaviour
{
	public static ShopImageConverter Instance;

	public GameObject shopPanel;

	public Minishop minishop;
	public int minimumEnergyForStart;
	public bool warringShowed = false;

	private void Awake() {
		Instance = this;
	}

	void Start()
	{
		if (GameInfo.shop)
		{
			MainMenu.Instance.ChangeState(MainMenu.State.Levels);
			GameInfo.shop = false;
		}
	}

	void Update()
	{
	}

	public void PlayButton(int levelToLoad)
	{
		if (GameInfo.energy < minimumEnergyForStart && warringShowed == false)
		{
			minishop.MiniShopButton();
			warringShowed = true;
		}
		else
		{
			MainMenu.Instance.LoadLevel(levelToLoad);
		}
	}
}
