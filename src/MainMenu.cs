using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows one menu panel at a time and loads the levels.
/// </summary>
public class MainMenu : MonoBehaviour
{
	public static MainMenu Instance;

	public enum State
	{
		Levels
	}

	/// <summary>
	/// A panel for each State in its order; the panels past them are hidden by ChangeState.
	/// </summary>
	public GameObject[] panels;

	private void Awake()
	{
		Instance = this;
	}

	public void ChangeState(State state)
	{
		for (int i = 0; i < panels.Length; i++)
		{
			panels[i].SetActive(i == (int)state);
		}
	}

	public void LoadLevel(int level)
	{
		SceneManager.LoadScene(level);
	}
}
