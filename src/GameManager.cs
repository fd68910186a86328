using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs a level: its energy, its sounds and its end.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager Instance;

	public int currentEnergy;
	public AudioClip catchSound;
	public AudioClip electricitySound;

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		currentEnergy = GameInfo.energy;
	}

	public void PlayOneShotCatchSound()
	{
		GetComponent<AudioSource>().PlayOneShot(catchSound);
	}

	public void PlayOneShotElectricitySound()
	{
		GetComponent<AudioSource>().PlayOneShot(electricitySound);
	}

	/// <summary>
	/// With no energy or nothing left to catch the level ends, back on the menu's levels screen.
	/// </summary>
	public void CheckWinConditions()
	{
		if (currentEnergy <= 0 || FishSpawner.Instance.currentFishes <= 0)
		{
			GameInfo.shop = true;
			SceneManager.LoadScene(0);
		}
	}
}
