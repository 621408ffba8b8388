/*
 * Runs a paged shop with four catalogs: cats, cat items, furniture and ingredients. On Awake, each
 * template object under a catalog's overview parent gets a matching UI image entry, named after
 * the template and carrying its price. Start gathers those entries, opens the cats catalog and
 * loads money from the GameManager's lastScore. ShowTheThing and GetTheThing dispatch on the
 * whichShop string: the show methods hide every entry and lay one page onto the shopBtns slots,
 * and the get methods clone the template whose name matches the clicked slot's entry and charge
 * its cost. All four catalogs share one page index, whichBundleActive, which ChangeShops resets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Purchases subtract from this balance, but the moneyTxt labels only show the new value after
    /// Start, a purchase attempt or ShowNewScore.
    /// </summary>
    [Header("Allgemeine Dinge")]
    public int money;
    public Text[] moneyTxt;

    /// <summary>
    /// Slot buttons for one page. Slot i receives the i-th shown entry's position and its price in
    /// the Text under the button, and the index passed to GetTheThing means the same slot. There
    /// must be as many slots as a page holds, up to six.
    /// </summary>
    public GameObject[] shopBtns;
    /// <summary>
    /// Index of the last entry on the current page. The page covers this index and the five before
    /// it, or as many as there are.
    /// </summary>
    private int whichBundleActive;
    /// <summary>
    /// Each catalog has an overview parent whose children are the purchasable templates, a UI
    /// parent that receives one image entry per template, the template list, the list of all UI
    /// entries, and the entries on the current page in slot order.
    /// </summary>
    [Header("Items")]
    public GameObject allItemsOverview;
    public GameObject allItemsOverviewUI;
    /// <summary>
    /// GetEverything fills the template lists from the overview parents, and Start fills the UI
    /// lists from the UI parents' children.
    /// </summary>
    private List<GameObject> allItems = new List<GameObject>();
    private List<GameObject> allItemsUI = new List<GameObject>();
    private List<GameObject> activeItemsUI = new List<GameObject>();


    /// <summary>
    /// Cat templates are recognised by a Cat_Movement component instead of FurnitureObj, and its
    /// costs sets their price.
    /// </summary>
    [Header("Cats")]
    public GameObject allCatsOverview;
    public GameObject allCatsOverviewUI;
    private List<GameObject> allCats = new List<GameObject>();
    private List<GameObject> allCatsUI = new List<GameObject>();
    private List<GameObject> activeCatsUI = new List<GameObject>();

    [Header("Furniture")]
    public GameObject allFurnitureOverview;
    public GameObject allFurnituresOverviewUI;
    private List<GameObject> allFurnitures = new List<GameObject>();
    private List<GameObject> allFurnituresUI = new List<GameObject>();
    private List<GameObject> activeFurnituresUI = new List<GameObject>();

    [Header("Ingredients")]
    public GameObject allIngredientsOverview;
    public GameObject allIngredientsOverviewUI;
    private List<GameObject> allIngredients = new List<GameObject>();
    private List<GameObject> allIngredientsUI = new List<GameObject>();
    private List<GameObject> activeIngredientsUI = new List<GameObject>();



    /// <summary>
    /// Start looks this up on this same GameObject. The purchase methods use it, so they cannot run
    /// before Start.
    /// </summary>
    private GameManager gm;
    /// <summary>
    /// Selects the catalog for ShowTheThing and GetTheThing. Only "cats", "cat items", "furniture"
    /// and "ingredients" match; any other value makes both calls do nothing.
    /// </summary>
    [HideInInspector]
    public string whichShop;

    /// <summary>
    /// The entries are built here so that they are already children of the UI parents when Start
    /// collects those children.
    /// </summary>
    void Awake()
    {
        GetEverything();
    }
    void Start()
    {
        // Every child of each UI parent is collected, including children that GetEverything did
        // not create. The show methods read a FurnitureInfos from each entry they show.
        foreach (Transform child in allItemsOverviewUI.transform)
        {
            allItemsUI.Add(child.gameObject);
        }
        foreach (Transform child in allCatsOverviewUI.transform)
        {
            allCatsUI.Add(child.gameObject);
        }
        foreach (Transform child in allFurnituresOverviewUI.transform)
        {
            allFurnituresUI.Add(child.gameObject);
        }
        foreach (Transform child in allIngredientsOverviewUI.transform)
        {
            allIngredientsUI.Add(child.gameObject);
        }

        // Showing with next set turns the initial index 0 into 5, so the first page holds entries
        // 0 to 5.
        whichShop = "cats";
        ShowTheThing(true);

        // gm is assigned after the first page is drawn, which works because the show methods do
        // not use it.
        gm = GetComponent<GameManager>();
        money = gm.lastScore;

        foreach (Text i in moneyTxt)
        {
            i.text = money.ToString();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// This only resets the page and switches the catalog. Nothing is redrawn until ShowTheThing is
    /// called, and ShowTheThing(true) then shows the new catalog's first page.
    /// </summary>
    public void ChangeShops(string whichShopIsIt)
    {
        whichBundleActive = 0;
        whichShop = whichShopIsIt;
    }

    public void ShowTheThing(bool next)
    {
        if (whichShop == "cats")
        {
            ShowNextCat(next);
        }
        if (whichShop == "cat items")
        {
            ShowNewItems(next);
        }
        if (whichShop == "furniture")
        {
            ShowNewFurnitures(next);
        }
        if (whichShop == "ingredients")
        {
            ShowNewIngredients(next);
        }
    }
    /// <summary>
    /// whichThing is a slot index on the current page, matching both shopBtns and the current
    /// catalog's active list.
    /// </summary>
    public void GetTheThing(int whichThing)
    {
        if (whichShop == "cats")
        {
            GetCats(whichThing);
        }
        if (whichShop == "cat items")
        {
            GetItem(whichThing);
        }
        if (whichShop == "furniture")
        {
            GetFurniture(whichThing);
        }
        if (whichShop == "ingredients")
        {
            GetIngredient(whichThing);
        }
    }

    /// <summary>
    /// Moves the page by five and then clamps it, so consecutive pages of six entries overlap by
    /// one and the last page is pulled back to end at the final entry. With 14 entries: first page
    /// 0-5, next 5-10, next 15 clamps to 13 giving 8-13, previous gives 3-8, and stepping back from
    /// 5 gives 0, which is raised to 5 again.
    /// </summary>
    void ShowNewItems(bool next)
    {
        DisableEverything();
        if (next) { whichBundleActive += 5; }
        else { whichBundleActive -= 5; }

        // With four entries, next from 0 gives 5, which clamps to 3, so the page is 0-3.
        if (whichBundleActive >= allItemsUI.Count)
        {
            whichBundleActive = allItemsUI.Count - 1;
        }
        else if (whichBundleActive < 5)
        {
            whichBundleActive = 5;
        }
        activeItemsUI.Clear();

        // Mathf.Max keeps the start at zero when the clamp leaves fewer than five entries before
        // the end.
        for (int i = Mathf.Max(whichBundleActive - 5, 0); i <= whichBundleActive; i++)
        {
            // A destroyed entry compares equal to null in Unity and is skipped, so the entries
            // after it move up one slot.
            if (allItemsUI[i] != null)
            {
                activeItemsUI.Add(allItemsUI[i]);
                allItemsUI[i].SetActive(true);
            }
        }

        // Entries are moved onto the slot buttons in world space. The slot label shows the price
        // that GetEverything copied into FurnitureInfos.
        for (int i = 0; i < activeItemsUI.Count; i++)
        {
            activeItemsUI[i].transform.position = shopBtns[i].transform.position;
            shopBtns[i].GetComponentInChildren<Text>().text = activeItemsUI[i].GetComponent<FurnitureInfos>().pricetag.ToString();
        }
    }
    /// <summary>
    /// The menu calls and the label refresh happen whether or not anything is bought. A purchase
    /// clones the template at (14, 15), activates it, calls ChangePosition on it, subtracts its
    /// cost and adds it to the GameManager's allActiveCatsItems.
    /// </summary>
    void GetItem(int whichItem)
    {
        gm.EnableOneMenu("UI_Game");
        gm.DisableAllMenus();
        // The page entry is matched to its template by name, which GetEverything copied from the
        // template. With duplicate names the first template wins. A template that costs more than
        // money is not bought.
        for (int i = 0; i < allItems.Count; i++)
        {
            if (allItems[i].name == activeItemsUI[whichItem].name && money >= allItems[i].GetComponent<FurnitureObj>().costs)
            {
                GameObject newItem = Instantiate(allItems[i], new Vector2(14, 15), Quaternion.identity);
                newItem.SetActive(true);
                newItem.GetComponent<FurnitureObj>().ChangePosition();
                money -= newItem.GetComponent<FurnitureObj>().costs;
                if (!gm.allActiveCatsItems.Contains(newItem))
                {
                    gm.allActiveCatsItems.Add(newItem);
                }
                break;
            }
        }

        foreach (Text i in moneyTxt)
        {
            i.text = money.ToString();
        }
    }

    /// <summary>
    /// Same paging as ShowNewItems, applied to the furniture entries and their active list.
    /// </summary>
    void ShowNewFurnitures(bool next)
    {
        DisableEverything();
        if (next) { whichBundleActive += 5; }
        else { whichBundleActive -= 5; }


        if (whichBundleActive >= allFurnituresUI.Count)
        {
            whichBundleActive = allFurnituresUI.Count - 1;
        }
        else if (whichBundleActive < 5)
        {
            whichBundleActive = 5;
        }
        activeFurnituresUI.Clear();

        for (int i = Mathf.Max(whichBundleActive - 5, 0); i <= whichBundleActive; i++)
        {
            if (allFurnituresUI[i] != null)
            {
                activeFurnituresUI.Add(allFurnituresUI[i]);
                allFurnituresUI[i].SetActive(true);
            }
        }

        for (int i = 0; i < activeFurnituresUI.Count; i++)
        {
            activeFurnituresUI[i].transform.position = shopBtns[i].transform.position;
            shopBtns[i].GetComponentInChildren<Text>().text = activeFurnituresUI[i].GetComponent<FurnitureInfos>().pricetag.ToString();
        }
    }
    /// <summary>
    /// Same flow as GetItem, using the furniture templates and the furniture page; the clone is
    /// also added to allActiveCatsItems.
    /// </summary>
    void GetFurniture(int whichItem)
    {
        gm.EnableOneMenu("UI_Game");
        gm.DisableAllMenus();
        for (int i = 0; i < allFurnitures.Count; i++)
        {
            if (allFurnitures[i].name == activeFurnituresUI[whichItem].name && money >= allFurnitures[i].GetComponent<FurnitureObj>().costs)
            {
                GameObject newItem = Instantiate(allFurnitures[i], new Vector2(14, 15), Quaternion.identity);
                newItem.SetActive(true);
                newItem.GetComponent<FurnitureObj>().ChangePosition();
                money -= newItem.GetComponent<FurnitureObj>().costs;
                if (!gm.allActiveCatsItems.Contains(newItem))
                {
                    gm.allActiveCatsItems.Add(newItem);
                }
                break;
            }
        }

        foreach (Text i in moneyTxt)
        {
            i.text = money.ToString();
        }
    }

    /// <summary>
    /// Same paging for the cat entries. Cat entries also carry a FurnitureInfos price, which
    /// GetEverything sets from Cat_Movement.
    /// </summary>
    void ShowNextCat(bool next)
    {
        DisableEverything();
        if (next) { whichBundleActive += 5; }
        else { whichBundleActive -= 5; }

        if (whichBundleActive >= allCatsUI.Count)
        {
            whichBundleActive = allCatsUI.Count - 1;
        }
        else if (whichBundleActive < 5)
        {
            whichBundleActive = 5;
        }
        activeCatsUI.Clear();

        for (int i = Mathf.Max(whichBundleActive - 5, 0); i <= whichBundleActive; i++)
        {
            if (allCatsUI[i] != null)
            {
                activeCatsUI.Add(allCatsUI[i]);
                allCatsUI[i].SetActive(true);
            }
        }

        for (int i = 0; i < activeCatsUI.Count; i++)
        {
            activeCatsUI[i].transform.position = shopBtns[i].transform.position;
            shopBtns[i].GetComponentInChildren<Text>().text = activeCatsUI[i].GetComponent<FurnitureInfos>().pricetag.ToString();
        }
    }
    /// <summary>
    /// Cats are matched by name as in GetItem, but they are priced by Cat_Movement, cloned at (-6,
    /// 8.5) instead of (14, 15), and ChangePosition is not called. The cost is subtracted before
    /// the clone is activated.
    /// </summary>
    void GetCats(int whichItem)
    {
        gm.EnableOneMenu("UI_Game");
        gm.DisableAllMenus();
        for (int i = 0; i < allCats.Count; i++)
        {
            if (allCats[i].name == activeCatsUI[whichItem].name && money >= allCats[i].GetComponent<Cat_Movement>().costs)
            {
                GameObject newItem = Instantiate(allCats[i], new Vector2(-6, 8.5f), Quaternion.identity);
                money -= newItem.GetComponent<Cat_Movement>().costs;
                newItem.SetActive(true);
                if (!gm.allActiveCatsItems.Contains(newItem))
                {
                    gm.allActiveCatsItems.Add(newItem);
                }
                break;
            }
        }
        foreach (Text i in moneyTxt)
        {
            i.text = money.ToString();
        }
    }

    /// <summary>
    /// Same paging for the ingredient entries and their active list.
    /// </summary>
    void ShowNewIngredients(bool next)
    {
        DisableEverything();
        if (next) { whichBundleActive += 5; }
        else { whichBundleActive -= 5; }

        if (whichBundleActive >= allIngredientsUI.Count)
        {
            whichBundleActive = allIngredientsUI.Count - 1;
        }
        else if (whichBundleActive < 5)
        {
            whichBundleActive = 5;
        }
        activeIngredientsUI.Clear();

        for (int i = Mathf.Max(whichBundleActive - 5, 0); i <= whichBundleActive; i++)
        {
            if (allIngredientsUI[i] != null)
            {
                activeIngredientsUI.Add(allIngredientsUI[i]);
                allIngredientsUI[i].SetActive(true);
            }
        }

        for (int i = 0; i < activeIngredientsUI.Count; i++)
        {
            activeIngredientsUI[i].transform.position = shopBtns[i].transform.position;
            shopBtns[i].GetComponentInChildren<Text>().text = activeIngredientsUI[i].GetComponent<FurnitureInfos>().pricetag.ToString();
        }
    }
    /// <summary>
    /// Hides the entries of all four catalogs, not only the current one, so that entries left over
    /// from another catalog's page do not stay on the slots.
    /// </summary>
    void DisableEverything()
    {
        for (int i = 0; i < allFurnituresUI.Count; i++)
        {
            allFurnituresUI[i].SetActive(false);
        }
        for (int i = 0; i < allItemsUI.Count; i++)
        {
            allItemsUI[i].SetActive(false);
        }
        for (int i = 0; i < allCatsUI.Count; i++)
        {
            allCatsUI[i].SetActive(false);
        }
        for (int i = 0; i < allIngredientsUI.Count; i++)
        {
            allIngredientsUI[i].SetActive(false);
        }
    }

    /// <summary>
    /// Same flow as GetItem, using the ingredient templates and the ingredient page.
    /// </summary>
    void GetIngredient(int whichItem)
    {
        gm.EnableOneMenu("UI_Game");
        gm.DisableAllMenus();
        for (int i = 0; i < allIngredients.Count; i++)
        {
            if (allIngredients[i].name == activeIngredientsUI[whichItem].name && money >= allIngredients[i].GetComponent<FurnitureObj>().costs)
            {
                GameObject newItem = Instantiate(allIngredients[i], new Vector2(14, 15), Quaternion.identity);
                newItem.SetActive(true);
                newItem.GetComponent<FurnitureObj>().ChangePosition();
                money -= newItem.GetComponent<FurnitureObj>().costs;
                if (!gm.allActiveCatsItems.Contains(newItem))
                {
                    gm.allActiveCatsItems.Add(newItem);
                }
                break;
            }
        }

        foreach (Text i in moneyTxt)
        {
            i.text = money.ToString();
        }
    }
    /// <summary>
    /// For each overview child that has the catalog's component, this adds the template and creates
    /// a UI entry under the matching UI parent. The entry takes the template's name, which the
    /// purchase methods match on. It also gets the sprite of the first SpriteRenderer found under
    /// the template and a FurnitureInfos whose pricetag is the template's cost. Children without
    /// the component get no entry and cannot be bought.
    /// </summary>
    void GetEverything()
    {
        foreach (Transform child in allItemsOverview.transform)
        {
            if (child.GetComponentInChildren<FurnitureObj>() != null)
            {
                allItems.Add(child.gameObject);

                GameObject go = new GameObject("Item");
                go.name = child.name;
                RectTransform rect = go.AddComponent<RectTransform>();
                rect.transform.SetParent(allItemsOverviewUI.transform);
                rect.localScale = Vector3.one;
                rect.anchoredPosition = new Vector2(0, 0);
                // This size is a placeholder; it is replaced by the sprite's pixel size once the
                // image is set.
                rect.sizeDelta = new Vector2(150, 150f);

                Image _image = go.AddComponent<Image>();
                // Besides the FurnitureObj checked above, the template also needs a SpriteRenderer
                // somewhere under it.
                _image.sprite = child.GetComponentInChildren<SpriteRenderer>().sprite;
                _image.SetNativeSize();
                go.transform.SetParent(allItemsOverviewUI.transform);

                // Overrides the SetNativeSize result with the sprite's rect size in pixels, while
                // the entry keeps scale one under its parent.
                rect.sizeDelta = new Vector2(_image.sprite.rect.width, _image.sprite.rect.height);
                go.AddComponent<FurnitureInfos>().pricetag = child.GetComponentInChildren<FurnitureObj>().costs;
            }


        }
        foreach (Transform child in allCatsOverview.transform)
        {
            // Cats are filtered and priced by Cat_Movement; the rest of the setup matches the item
            // case.
            if (child.GetComponentInChildren<Cat_Movement>() != null)
            {
                allCats.Add(child.gameObject);

                GameObject go = new GameObject("cat");
                go.name = child.name;
                RectTransform rect = go.AddComponent<RectTransform>();
                rect.transform.SetParent(allCatsOverviewUI.transform);
                rect.localScale = Vector3.one;
                rect.anchoredPosition = new Vector2(0, 0);
                rect.sizeDelta = new Vector2(142, 172);

                Image _image = go.AddComponent<Image>();
                _image.sprite = child.GetComponentInChildren<SpriteRenderer>().sprite;
                go.transform.SetParent(allCatsOverviewUI.transform);

                rect.sizeDelta = new Vector2(_image.sprite.rect.width, _image.sprite.rect.height);
                go.AddComponent<FurnitureInfos>().pricetag = child.GetComponentInChildren<Cat_Movement>().costs;
            }
        }

        foreach (Transform child in allFurnitureOverview.transform)
        {
            if (child.GetComponentInChildren<FurnitureObj>() != null)
            {
                allFurnitures.Add(child.gameObject);

                GameObject go = new GameObject("Furniture");
                go.name = child.name;
                RectTransform rect = go.AddComponent<RectTransform>();
                rect.transform.SetParent(allFurnituresOverviewUI.transform);
                rect.localScale = Vector3.one;
                rect.anchoredPosition = new Vector2(0, 0);
                rect.sizeDelta = new Vector2(142, 172);

                Image _image = go.AddComponent<Image>();
                _image.sprite = child.GetComponentInChildren<SpriteRenderer>().sprite;
                go.transform.SetParent(allFurnituresOverviewUI.transform);

                rect.sizeDelta = new Vector2(_image.sprite.rect.width, _image.sprite.rect.height);
                go.AddComponent<FurnitureInfos>().pricetag = child.GetComponentInChildren<FurnitureObj>().costs;
            }
        }
        foreach (Transform child in allIngredientsOverview.transform)
        {
            if (child.GetComponentInChildren<FurnitureObj>() != null)
            {
                allIngredients.Add(child.gameObject);

                // The name given here is replaced by the template's name on the next line, so
                // lookups never see it.
                GameObject go = new GameObject("Furniture");
                go.name = child.name;
                RectTransform rect = go.AddComponent<RectTransform>();
                rect.transform.SetParent(allIngredientsOverviewUI.transform);
                rect.localScale = Vector3.one;
                rect.anchoredPosition = new Vector2(0, 0);
                rect.sizeDelta = new Vector2(142, 172);

                Image _image = go.AddComponent<Image>();
                _image.sprite = child.GetComponentInChildren<SpriteRenderer>().sprite;
                go.transform.SetParent(allIngredientsOverviewUI.transform);

                rect.sizeDelta = new Vector2(_image.sprite.rect.width, _image.sprite.rect.height);
                go.AddComponent<FurnitureInfos>().pricetag = child.GetComponentInChildren<FurnitureObj>().costs;
            }
        }
    }

    /// <summary>
    /// Lets other code that changes money refresh every balance label.
    /// </summary>
    public void ShowNewScore()
    {
        foreach (Text i in moneyTxt)
        {
            i.text = money.ToString();
        }
    }
}
