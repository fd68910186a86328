using UnityEngine;

/// <summary>
/// Energy and DNA counts kept between scenes in PlayerPrefs, and the menu's request for the levels
/// screen.
/// </summary>
public class GameInfo : MonoBehaviour
{
	public static GameInfo Instance;

	public static int energy;
	public static int[] DNAs = new int[5];
	public static bool shop;

	public AudioClip buySound;

	private void Awake()
	{
		Instance = this;
		// A new game starts with 5 energy.
		energy = PlayerPrefs.GetInt("Energy", 5);
		for (int i = 0; i < DNAs.Length; i++)
		{
			DNAs[i] = PlayerPrefs.GetInt("DNA" + i, 0);
		}
	}

	public void SaveEnegry()
	{
		PlayerPrefs.SetInt("Energy", energy);
	}

	public void SaveDNAs()
	{
		for (int i = 0; i < DNAs.Length; i++)
		{
			PlayerPrefs.SetInt("DNA" + i, DNAs[i]);
		}
	}

	public void SaveDNAsAndEnergy()
	{
		SaveDNAs();
		SaveEnegry();
	}

	public void PlayOneShotBuySound()
	{
		GetComponent<AudioSource>().PlayOneShot(buySound);
	}
}
