using UnityEngine;

/// <summary>
/// Small energy shop panel opened over the menu.
/// </summary>
public class Minishop : MonoBehaviour
{
	public GameObject panel;

	public void MiniShopButton()
	{
		panel.SetActive(true);
	}
}
