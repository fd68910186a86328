/*
 * Shows the shop panel in place of the levels panel, and hides the creation panel at start.
 */
using UnityEngine;

public class Shop : MonoBehaviour
{
    public GameObject shopPanel;
    public GameObject levelsPanel;
    public GameObject monsterCreationPanel;

    private void Start() {
        monsterCreationPanel.SetActive(false);
    }

    private void Update() {
    }

    public void ShopButton(){
        shopPanel.SetActive(true);
        levelsPanel.SetActive(false);
    }
}
