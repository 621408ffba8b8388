using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the object tagged "GameManager" beside ShopManager, KundenManager and ClickManager. It
/// holds the cats, items and customers in play, the balance the shop starts with and the minigames'
/// result labels, and switches the screens (allUIs) and the shop menus (allMenus).
/// </summary>
public class GameManager : MonoBehaviour
{
    public List<GameObject> allActiveCatsItems = new List<GameObject>();
    public int lastScore;
    public Text scoreTxtMiniGame1;
    public Text scoreTxtMiniGame2;
    public GameObject[] allUIs;
    public GameObject[] allMenus;

    /// <summary>
    /// Shows the screen of that name and hides the others.
    /// </summary>
    public void EnableOneMenu(string whichMenu)
    {
        foreach (GameObject ui in allUIs)
        {
            ui.SetActive(ui.name == whichMenu);
        }
    }

    public void DisableAllMenus()
    {
        foreach (GameObject menu in allMenus)
        {
            menu.SetActive(false);
        }
    }
}
