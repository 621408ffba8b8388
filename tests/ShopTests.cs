/*
 * Covers the main menu, scene 0, and the cafe shop, scene 1: deleting the save, quitting, starting
 * on a key, paging the four shop lists, buying within the balance, placing furniture and the timed
 * customers. Each case loads a scene through Game, presses buttons that Program wires by name and
 * finds objects by their clone names. The checks read positions, Text labels, active states and
 * ShopManager.money. Entry i of a page shows the price 10·(i+1), so from 100, Buy2 leaves 70.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    [Fact]
    public void MainMenuDeletesTheSaveQuitsAndStartsOnAnyKey()
    {
        Game.Load(0);
        string save = Path.Combine(Application.persistentDataPath, "SaveFile.es3");
        Directory.CreateDirectory(Application.persistentDataPath);
        // An empty save file is written so that Delete has a file to remove.
        File.WriteAllText(save, "");
        Game.Button("Delete");
        Assert.False(File.Exists(save));

        bool quit = false;
        System.Action onQuit = () => quit = true;
        // Application.quitting is static, so the handler is removed again before other tests run.
        Application.quitting += onQuit;
        Game.Button("Quit");
        Application.quitting -= onQuit;
        Assert.True(quit);

        // 0.1 s with no key stays in scene 0; Space then loads scene 1 within two frames.
        Game.Run(0.1f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Input.Press(KeyCode.Space);
        Game.Run(0.04f);
        Input.Release(KeyCode.Space);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// The active children of a shop list in child order, that is, the entries on the current page.
    /// </summary>
    static List<Transform> Page(string overviewUI)
    {
        List<Transform> page = new List<Transform>();
        foreach (Transform entry in Game.Find(overviewUI).transform)
        {
            if (entry.gameObject.activeSelf)
            {
                page.Add(entry);
            }
        }
        return page;
    }

    [Fact]
    public void ShopPagesBySixWithPricesOnTheButtons()
    {
        Game.Load(1);
        Game.Run(0.02f);
        Game.Button("Items");
        List<Transform> page = Page("ItemsUI");
        Assert.Equal(6, page.Count);
        for (int i = 0; i < 6; i++)
        {
            Assert.Equal("Items " + (i + 1), page[i].name);
            // Each shown entry sits exactly on the Buy button of its slot.
            Assert.Equal(Game.Find("Buy" + i).transform.position, page[i].position);
            Assert.Equal((10 * (i + 1)).ToString(), Game.Find("Buy" + i).GetComponentInChildren<Text>().text);
        }

        // 12 entries: pages 0-5, 5-10, then cut to 6-11, and back from there 1-6.
        Game.Button("Next");
        Assert.Equal("Items 6", Page("ItemsUI")[0].name);
        Game.Button("Next");
        Assert.Equal("Items 7", Page("ItemsUI")[0].name);
        Assert.Equal("Items 12", Page("ItemsUI")[5].name);
        Game.Button("Back");
        Assert.Equal("Items 2", Page("ItemsUI")[0].name);
        Assert.Equal(6, Page("ItemsUI").Count);
        // Only the opened list shows entries; the cats list stays empty.
        Assert.Empty(Page("CatsUI"));
    }

    [Fact]
    public void BuyingACatPaysPlacesAndListsItThenShowsTheGame()
    {
        Game.Load(1);
        Game.Run(0.02f);
        ShopManager shop = Game.Find<ShopManager>("GameManager");
        Game.Button("Cats");
        Assert.True(Game.Find("UI_Shop").activeSelf);
        Game.Button("Buy2");

        // Buy2 buys the third entry, so the clone is named Cats 3.
        GameObject cat = Game.Find("Cats 3(Clone)");
        Assert.Equal(70, shop.money);
        Assert.Equal(new Vector3(-6f, 8.5f, 0f), cat.transform.position);
        Assert.True(cat.activeSelf);
        Assert.Contains(cat, Game.Find<GameManager>("GameManager").allActiveCatsItems);
        Assert.All(shop.moneyTxt, label => Assert.Equal("70", label.text));
        Assert.True(Game.Find("UI_Game").activeSelf);
        Assert.False(Game.Find("UI_Shop").activeSelf);
    }

    [Fact]
    public void ShopsWithFewerThanSixEntriesShowThemAll()
    {
        Game.Load(1);
        string[] shops = { "Cats", "Items", "Furniture", "Ingredients" };
        foreach (string shop in shops)
        {
            // Only three templates of each kind: the other entries leave the shop before Start.
            List<Transform> entries = Page(shop + "UI");
            for (int i = 3; i < entries.Count; i++)
            {
                // Moving the extra entries under Prefabs before Start leaves three in each list.
                entries[i].SetParent(Game.Find("Prefabs").transform);
            }
        }
        Game.Run(0.02f);
        foreach (string shop in shops)
        {
            Game.Button(shop);
            Assert.Equal(3, Page(shop + "UI").Count);
            // With three entries the third button still shows its price, 30.
            Assert.Equal("30", Game.Find("Buy2").GetComponentInChildren<Text>().text);
        }
    }

    [Fact]
    public void NothingIsBoughtThatCostsMoreThanTheBalance()
    {
        Game.Load(1);
        Game.Run(0.02f);
        ShopManager shop = Game.Find<ShopManager>("GameManager");
        Game.Button("Cats");
        Game.Button("Buy5");
        // Cat 6 costs 60 and leaves 40; each fifth entry costs 50, so none is made and money and
        // labels stay at 40.
        Assert.Equal(40, shop.money);
        foreach (string kind in new string[] { "Cats", "Items", "Furniture", "Ingredients" })
        {
            Game.Button(kind);
            Game.Button("Buy4");
            Assert.Null(Game.Find(kind + " 5(Clone)"));
        }
        Assert.Equal(40, shop.money);
        Assert.All(shop.moneyTxt, label => Assert.Equal("40", label.text));
    }

    [Fact]
    public void BoughtFurnitureFollowsTheMouseUntilALeftClick()
    {
        Game.Load(1);
        Game.Run(0.02f);
        ShopManager shop = Game.Find<ShopManager>("GameManager");
        Game.Button("Furniture");
        Game.Button("Buy1");

        GameObject sofa = Game.Find("Furniture 2(Clone)");
        Assert.Equal(80, shop.money);
        Assert.Contains(sofa, Game.Find<GameManager>("GameManager").allActiveCatsItems);
        Assert.All(shop.moneyTxt, label => Assert.Equal("80", label.text));
        // Before any frame runs the new furniture stands at (14, 15); frames then carry it to the
        // mouse.
        Assert.Equal(new Vector3(14f, 15f, 0f), sofa.transform.position);

        Input.mousePosition = new Vector3(3f, 4f, 0f);
        Game.Run(0.1f);
        Assert.Equal(new Vector3(3f, 4f, 0f), sofa.transform.position);
        Game.Click(3f, 4f);
        Input.mousePosition = new Vector3(9f, 9f, 0f);
        Game.Run(0.1f);
        // After the click it stays at (3, 4) while the mouse moves to (9, 9).
        Assert.Equal(new Vector3(3f, 4f, 0f), sofa.transform.position);
    }

    static List<GameObject> Customers()
    {
        // Customers are the active objects with Kunde_Movement.
        return Frame.objects.FindAll(go => go.activeInHierarchy && go.GetComponent<Kunde_Movement>() != null);
    }

    [Fact]
    public void CustomersComeAfter15SecondsInTheCafeOnlyAndPayWhenTheyLeave()
    {
        Game.Load(2);
        Game.Run(16f);
        // 16 s in scene 2 brings none, so customers come only in the cafe.
        Assert.Empty(Customers());

        Game.Load(1);
        Game.Run(14.9f);
        Assert.Empty(Customers());
        // None at 14.9 s, two at 15.1 s, with no children.
        Game.Run(0.2f);
        List<GameObject> customers = Customers();
        Assert.Equal(2, customers.Count);
        int pay = 0;
        foreach (GameObject customer in customers)
        {
            Assert.Empty(customer.transform);
            pay += customer.GetComponent<Kunde_Movement>().wievielMoneyspendetSie;
        }

        ShopManager shop = Game.Find<ShopManager>("GameManager");
        int money = shop.money;
        // 40.1 s later both have left, and money rose by the sum of their wievielMoneyspendetSie.
        Game.Run(40.1f);
        Assert.Empty(Customers());
        Assert.Equal(money + pay, shop.money);
    }
}
