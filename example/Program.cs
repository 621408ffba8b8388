// The start: a short console host that does the engine's part that Unity's scene files do. It builds
// each scene in code when SceneManager.sceneLoaded names it, wires the UI buttons to the scripts'
// public methods, and plays the input typed on standard input, one line at a time.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Static host that keeps the current scene's root, its inactive Prefabs root and the heart
/// template between calls. Build refills these fields on each scene load, and Play reads commands
/// against whatever Build set up last.
/// </summary>
public static class Program
{
    /// <summary>
    /// Each layer is turned into a mask with 1 &lt;&lt; layer: 9 gives 512, 10 gives 1024, 11 gives
    /// 2048 and 12 gives 4096. Beds use SleepLayer, scratch posts use ScratchLayer, and the sofa,
    /// items and other furniture use ThingsLayer.
    /// </summary>
    const int SleepLayer = 9;
    const int ScratchLayer = 10;
    const int ThingsLayer = 11;
    const int CatAreaLayer = 12;

    /// <summary>
    /// The current scene's UI buttons, each calling what a Unity button would be wired to.
    /// </summary>
    public static Dictionary<string, System.Action> buttons = new Dictionary<string, System.Action>();
    /// <summary>
    /// The root made by the latest Build. Make uses it as the parent for every object of the scene.
    /// </summary>
    static Transform scene;
    /// <summary>
    /// Stays inactive, so the templates under it never wake their scripts. A clone still comes out
    /// active, because Instantiate copies the template's own activeSelf, which is true.
    /// </summary>
    static Transform prefabs;
    /// <summary>
    /// Set in GameManagerObject before any Cat call, since Cat hands it to each cat as its heart
    /// emote.
    /// </summary>
    static GameObject heart;
    /// <summary>
    /// Set by Application.quitting, so the read loop stops after the line that quit, such as one
    /// pressing the menu's Quit button.
    /// </summary>
    static bool quit;

    public static void Main()
    {
        Application.quitting += () => quit = true;
        Start();
        string line;
        while (!quit && (line = System.Console.ReadLine()) != null)
        {
            // Runs of spaces give no empty words. A blank line gives an empty array, which Play
            // handles as a plain one-frame step.
            string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // Errors from a bad line are printed and reading goes on. A missing word throws
                // IndexOutOfRange, an unknown key name or number throws a parse error, and a
                // button the current scene lacks throws KeyNotFound.
                Play(words);
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
        }
    }

    /// <summary>
    /// Loads scene 0, as the engine does at start.
    /// </summary>
    public static void Start()
    {
        // Subscribed before the first load so that scene 0 is built too. Every later LoadScene
        // rebuilds through Build with the new index.
        SceneManager.sceneLoaded += (loaded, mode) => Build(loaded.buildIndex);
        SceneManager.LoadScene(0);
        // Plays one 0.02 s frame before the first input is read, so the menu has run a frame when
        // the first command comes.
        Frame.Step(0.02f);
    }

    static void Play(string[] words)
    {
        // Each command is followed by one frame unless it is a wait. Unknown words and empty lines
        // do nothing but that frame.
        float frames = 1f;
        switch (words.Length == 0 ? "" : words[0])
        {
            case "press":
                // The key is named as a KeyCode member, e.g. "press Mouse0". The frame stepped
                // below sees it held.
                Input.Press(System.Enum.Parse<KeyCode>(words[1]));
                break;
            case "release":
                Input.Release(System.Enum.Parse<KeyCode>(words[1]));
                break;
            case "mouse":
                // Screen coordinates, e.g. "mouse 120 80". Only x and y are set.
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0f);
                break;
            case "wait":
                // Seconds turned into 0.02 s frames: "wait 1" gives 50 and "wait 0.03" gives 1.5,
                // which rounds to 2. "wait 0.01" gives 0.5, which Math.Round takes to the even 0,
                // so no frame runs.
                frames = Number(words[1]) / 0.02f;
                break;
            case "button":
                // Only names the current scene's Build registered exist here.
                buttons[words[1]]();
                break;
            case "scene":
                SceneManager.LoadScene(int.Parse(words[1]));
                break;
            case "show":
                Show();
                break;
        }
        // Read after the command, so the extra frame below comes only from a scene change made
        // while the frames below run.
        int before = SceneManager.GetActiveScene().buildIndex;
        for (int i = 0; i < Mathf.RoundToInt(frames); i++)
        {
            Frame.Step(0.02f);
        }
        // A loaded scene plays its first frame before the next input, as on screen.
        if (SceneManager.GetActiveScene().buildIndex != before)
        {
            Frame.Step(0.02f);
        }
    }

    static float Number(string word)
    {
        // The invariant culture makes "0.5" parse with a dot whatever the machine's locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// In place of the renderer: each active object, its position, texts, fills and set flags.
    /// </summary>
    static void Show()
    {
        // The Animator bool names Show checks, spelled as the scripts set them. Only set flags are
        // printed.
        string[] flags = { "WalkUp", "WalkDown", "WalkLeft", "WalkRight", "WalkNone", "Sleep", "Sratch", "Scratch", "Hearth", "In", "eat" };
        // Objects come in creation order, and inactive ones, including all templates under
        // Prefabs, are skipped.
        foreach (GameObject go in Frame.objects)
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            // The position prints only x and y with up to two decimals, e.g. "Mimi (-8, 0)".
            string line = go.name + " " + go.transform.position;
            if (go.GetComponent<Text>() != null)
            {
                line += " \"" + go.GetComponent<Text>().text + "\"";
            }
            if (go.GetComponent<Image>() != null)
            {
                // "0.##" prints 0.25 as "0.25", 0.5 as "0.5" and 1 as "1".
                line += " fill " + go.GetComponent<Image>().fillAmount.ToString("0.##");
            }
            foreach (string flag in flags)
            {
                if (go.GetComponent<Animator>() != null && go.GetComponent<Animator>().GetBool(flag))
                {
                    line += " " + flag;
                }
            }
            System.Console.WriteLine(line);
        }
    }

    /// <summary>
    /// Builds the scene under an inactive root and activates it, so every script's fields are set
    /// before its Awake, as a scene file does.
    /// </summary>
    public static void Build(int index)
    {
        // Cleared so that names from the previous scene throw instead of calling objects of the
        // old scene.
        buttons.Clear();
        scene = Make("Scene", null, 0f, 0f).transform;
        // Inactive while building: AddComponent wakes a script only on an active object, so no
        // Awake runs until the root is switched on below with every field set.
        scene.gameObject.SetActive(false);
        prefabs = Make("Prefabs", scene, 0f, 0f).transform;
        prefabs.gameObject.SetActive(false);
        // Scene 0 gets only the menu. Every other index gets the GameManager object, and 1, 2 and
        // 3 add their own content; an index above 3 gets the GameManager object alone.
        if (index == 0)
        {
            MainMenuBtnManager menu = Make("MainMenu", scene, 0f, 0f).AddComponent<MainMenuBtnManager>();
            buttons["Start"] = menu.StartTheGame;
            buttons["Quit"] = menu.EndTheGame;
            buttons["Delete"] = menu.DeleteEverything;
        }
        else
        {
            GameManagerObject();
        }
        if (index == 1)
        {
            Cafe();
        }
        if (index == 2)
        {
            Sweets();
        }
        if (index == 3)
        {
            Washing();
        }
        // Turning the root on wakes the whole scene, except what sits under the still inactive
        // Prefabs.
        scene.gameObject.SetActive(true);
    }

    static GameObject Make(string name, Transform parent, float x, float y)
    {
        GameObject go = new GameObject(name);
        // SetParent keeps the new object at the origin in the world. The next line then places it
        // at x, y in world coordinates, whatever the parent's position: a Price label made at (-3,
        // -1) under a button at (-3, 0) ends with local (0, -1).
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    /// <summary>
    /// A blank sprite, a box collider and, with a body, a top-down Rigidbody2D.
    /// </summary>
    static GameObject Thing(string name, Transform parent, float x, float y, float width, float height, bool body)
    {
        GameObject go = Make(name, parent, x, y);
        // A blank 64 by 64 pixel sprite. The collider size is given separately in world units.
        go.AddComponent<SpriteRenderer>().sprite = new Sprite { rect = new Rect(0f, 0f, 64f, 64f) };
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        if (body)
        {
            // No gravity, so bodies in the top-down scenes don't fall.
            go.AddComponent<Rigidbody2D>().gravityScale = 0f;
        }
        return go;
    }

    static Text Label(string name, Transform parent, float x, float y)
    {
        return Make(name, parent, x, y).AddComponent<Text>();
    }

    /// <summary>
    /// The object tagged "GameManager" with the game screen, the shop and the result panels, as
    /// scenes 1, 2 and 3 hold it.
    /// </summary>
    static void GameManagerObject()
    {
        GameObject ui = Make("UI_Game", scene, 0f, 0f);
        GameObject shop = Make("UI_Shop", scene, 0f, 0f);
        GameObject sammeln = Make("UI_MiniGameSammeln", scene, 0f, 0f);
        GameObject waschen = Make("UI_MiniGameWaschen", scene, 0f, 0f);
        // Created under Prefabs before any cat, because Cat reads this field.
        heart = Thing("Hearth", prefabs, 0f, 0f, 1f, 1f, false);
        // Only UI_Game starts visible. The shop opens from the shop buttons, and the minigame
        // screens are left for EnableOneMenu.
        shop.SetActive(false);
        sammeln.SetActive(false);
        waschen.SetActive(false);

        GameObject managers = Make("GameManager", scene, 0f, 0f);
        // Found by tag from the scripts once the root is active, since tag lookups skip inactive
        // objects.
        managers.tag = "GameManager";
        GameManager gm = managers.AddComponent<GameManager>();
        // The balance the shop starts with.
        gm.lastScore = 100;
        // EnableOneMenu matches these by object name: "UI_Game", "UI_MiniGameSammeln" and
        // "UI_MiniGameWaschen". The shop is not among them; DisableAllMenus hides it through
        // allMenus.
        gm.allUIs = new GameObject[] { ui, sammeln, waschen };
        gm.allMenus = new GameObject[] { shop };
        gm.scoreTxtMiniGame1 = Label("Score", sammeln.transform, 0f, 0f);
        gm.scoreTxtMiniGame2 = Label("Score", waschen.transform, 0f, 0f);

        ShopManager shopManager = managers.AddComponent<ShopManager>();
        // One money label sits on the game screen and one on the shop, so both can show the
        // balance.
        shopManager.moneyTxt = new Text[] { Label("Money", ui.transform, -8f, 9f), Label("Money", shop.transform, -8f, 7f) };
        shopManager.shopBtns = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            shopManager.shopBtns[i] = Make("Buy" + i, shop.transform, -5f + 2f * i, 0f);
            Label("Price", shopManager.shopBtns[i].transform, -5f + 2f * i, -1f);
            // A copy per pass: the lambda captures the single loop variable i, so without the copy
            // every BuyN button would call GetTheThing(6).
            int slot = i;
            buttons["Buy" + i] = () => shopManager.GetTheThing(slot);
        }
        string[] shops = { "Cats", "Items", "Furniture", "Ingredients" };
        // The names passed to ChangeShops, in the same order as shops.
        string[] whichShop = { "cats", "cat items", "furniture", "ingredients" };
        GameObject[] overviews = new GameObject[4];
        GameObject[] overviewsUI = new GameObject[4];
        for (int s = 0; s < 4; s++)
        {
            overviews[s] = Make(shops[s], prefabs, 0f, 0f);
            overviewsUI[s] = Make(shops[s] + "UI", shop.transform, 0f, 0f);
            // Items get 12 templates and the other shops 6, named like "Items 12" and priced at 10
            // per step, so "Items 12" costs 120.
            for (int i = 1; i <= (s == 1 ? 12 : 6); i++)
            {
                // Only cat templates get a Rigidbody2D.
                GameObject template = Thing(shops[s] + " " + i, overviews[s].transform, 0f, 0f, 1f, 1f, s == 0);
                if (s == 0)
                {
                    Cat(template, 10 * i);
                }
                else
                {
                    template.AddComponent<FurnitureObj>().costs = 10 * i;
                    // The first two pieces of furniture are a cat bed and a scratch post.
                    template.layer = s == 2 && i == 1 ? SleepLayer : s == 2 && i == 2 ? ScratchLayer : ThingsLayer;
                    template.GetComponent<BoxCollider2D>().isTrigger = true;
                }
            }
            // Copied per pass, so each shop button switches to its own list rather than to the
            // loop's last one.
            string name = whichShop[s];
            buttons[shops[s]] = () =>
            {
                // Opens the shop first, then switches the list and calls ShowTheThing(true), the
                // same call as Next.
                shop.SetActive(true);
                shopManager.ChangeShops(name);
                shopManager.ShowTheThing(true);
            };
        }
        buttons["Next"] = () => shopManager.ShowTheThing(true);
        buttons["Back"] = () => shopManager.ShowTheThing(false);
        shopManager.allCatsOverview = overviews[0];
        shopManager.allCatsOverviewUI = overviewsUI[0];
        shopManager.allItemsOverview = overviews[1];
        shopManager.allItemsOverviewUI = overviewsUI[1];
        shopManager.allFurnitureOverview = overviews[2];
        shopManager.allFurnituresOverviewUI = overviewsUI[2];
        shopManager.allIngredientsOverview = overviews[3];
        shopManager.allIngredientsOverviewUI = overviewsUI[3];

        KundenManager kundenManager = managers.AddComponent<KundenManager>();
        kundenManager.spawnRate = 2;
        kundenManager.minAliveTime = 20f;
        kundenManager.maxAliveTime = 40f;
        // This overview holds the customer templates, not shop items.
        kundenManager.allItemsOverview = Make("Customers", prefabs, 0f, 0f);
        for (int i = 1; i <= 2; i++)
        {
            GameObject customer = Thing("Customer " + i, kundenManager.allItemsOverview.transform, 0f, 0f, 1f, 2f, true);
            customer.AddComponent<Animator>();
            Kunde_Movement kunde = customer.AddComponent<Kunde_Movement>();
            // The first customer gets 15, the second 30.
            kunde.wievielMoneyspendetSie = 15 * i;
            // Mask 2048, the ThingsLayer alone, so beds and scratch posts are not in it.
            kunde.collisionLayer = 1 << ThingsLayer;
            // Hat and bag are children, placed one unit above and half a unit to the right of the
            // customer.
            Thing("Hat", customer.transform, 0f, 1f, 1f, 1f, false);
            Thing("Bag", customer.transform, 0.5f, 0f, 1f, 1f, false);
        }
        managers.AddComponent<ClickManager>();
    }

    static Cat_Movement Cat(GameObject go, int costs)
    {
        // Tagged "Cat" for tag lookups. The masks below are 2048, 512 and 1024.
        go.tag = "Cat";
        go.AddComponent<Animator>();
        Cat_Movement cat = go.AddComponent<Cat_Movement>();
        cat.costs = costs;
        cat.hearthEmote = heart;
        cat.collisionLayer = 1 << ThingsLayer;
        cat.sleepLayer = 1 << SleepLayer;
        cat.scratchLayer = 1 << ScratchLayer;
        return cat;
    }

    /// <summary>
    /// Scene 1: the player, a cat, a sofa with an override for that cat on the cat's way to the
    /// player, a bed, a scratch post and the bin beside the player.
    /// </summary>
    static void Cafe()
    {
        // No body or script; the tag is what other code finds it by.
        Thing("Player", scene, 0f, -5f, 1f, 2f, false).tag = "Player";
        // Mimi costs 30.
        Cat_Movement cat = Cat(Thing("Mimi", scene, -8f, 0f, 1f, 1f, true), 30);
        buttons["Love"] = cat.GiveLove;
        buttons["Follow"] = cat.FollowHuman;

        // At (-4, -2.5), between Mimi at (-8, 0) and the player at (0, -5).
        GameObject sofa = Thing("Sofa", scene, -4f, -2.5f, 3f, 2f, false);
        sofa.layer = ThingsLayer;
        sofa.GetComponent<BoxCollider2D>().isTrigger = true;
        sofa.AddComponent<Animator>();
        FurnitureInteraction seat = sofa.AddComponent<FurnitureInteraction>();
        seat.besetztTimer = 10f;
        seat.wannRausTimer = 3f;
        seat.animOverrideCtrl = new AnimatorOverrideController[] { new AnimatorOverrideController { name = "Mimi_Sofa" } };

        // The bed and post layers match the sleepLayer and scratchLayer masks Cat gives each cat.
        Thing("Bed", scene, -15f, 6f, 3f, 2f, false).layer = SleepLayer;
        Thing("ScratchPost", scene, -15f, -6f, 1f, 3f, false).layer = ScratchLayer;

        Mülleimer bin = Thing("Bin", scene, 1.5f, -5f, 1f, 1f, false).AddComponent<Mülleimer>();
        // The four layers joined into one mask with OR.
        bin.collisionLayer = (1 << LayerMask.NameToLayer("Cat")) | (1 << ThingsLayer) | (1 << SleepLayer) | (1 << ScratchLayer);
        // Switches the bin back on, for when it has been hidden.
        buttons["Bin"] = () => bin.gameObject.SetActive(true);
    }

    /// <summary>
    /// Scene 2: the catcher and a Spawner of sweets (Candy) and stones (NotCandy).
    /// </summary>
    static void Sweets()
    {
        // A body with zero gravity, moved by Minigame_Movement.
        GameObject catcher = Thing("Catcher", scene, 0f, -5f, 2f, 1f, true);
        catcher.AddComponent<Animator>();
        Minigame_Movement movement = catcher.AddComponent<Minigame_Movement>();
        movement.movementSpeed = 8f;
        movement.health = 3f;
        movement.scoreTxt = Label("ScoreTxt", scene, -8f, 9f);
        movement.healthTxt = Label("HealthTxt", scene, -4f, 9f);
        movement.aliveTimerTxt = Label("AliveTimerTxt", scene, 0f, 9f);
        // The sparkle is a template under Prefabs, so it never wakes itself.
        movement.positivPE = Make("Sparkle", prefabs, 0f, 0f);

        GameObject spawner = Make("Spawner", scene, 0f, 8f);
        // A 16 by 1 box centred on (0, 8), spanning x from -8 to 8.
        spawner.AddComponent<BoxCollider2D>().size = new Vector2(16f, 1f);
        Spawner spawn = spawner.AddComponent<Spawner>();
        spawn.spawnTimer = 3f;
        spawn.howMuchToSpawn = 1;
        string[] kinds = { "Candy", "NotCandy" };
        for (int i = 0; i < 2; i++)
        {
            GameObject sweet = Thing(kinds[i], spawner.transform, 0f, 8f, 0.5f, 0.5f, false);
            // Kept inactive, so the template neither falls nor runs Candy before being spawned.
            sweet.SetActive(false);
            sweet.tag = kinds[i];
            sweet.GetComponent<BoxCollider2D>().isTrigger = true;
            // The body is added here with 0.3 gravity so sweets fall slowly, unlike Thing's body,
            // which has none.
            sweet.AddComponent<Rigidbody2D>().gravityScale = 0.3f;
            Candy candy = sweet.AddComponent<Candy>();
            candy.candy = i == 0;
            // A sweet scores +1 and a stone -1.
            candy.score = i == 0 ? 1 : -1;
        }
    }

    /// <summary>
    /// Scene 3: the cat to wash with its good and best areas, the health bar and star, the petting
    /// hand and a sponge.
    /// </summary>
    static void Washing()
    {
        GameObject cat = Make("WashCat", scene, 0f, 0f);
        Collider2D body = Thing("Body", cat.transform, 0f, 0f, 6f, 4f, false).GetComponent<Collider2D>();
        Collider2D back = Thing("Back", cat.transform, 1f, 1f, 2f, 1f, false).GetComponent<Collider2D>();
        Collider2D head = Thing("Head", cat.transform, -2f, 1f, 1.5f, 1.5f, false).GetComponent<Collider2D>();
        // All three parts share layer 12, matching each tool's mask of 4096.
        body.gameObject.layer = back.gameObject.layer = head.gameObject.layer = CatAreaLayer;

        Minigame_MouseMovement manager = Make("WashManager", scene, 0f, 0f).AddComponent<Minigame_MouseMovement>();
        // Health starts at 25 of the 100 maximum.
        manager.health = 25f;
        manager.maxHealth = 100f;
        manager.healthBarImage = Make("HealthBar", scene, 0f, 8f).AddComponent<Image>();
        manager.star = Make("Star", scene, -7.5f, 8f);
        manager.starPartikel = Make("StarParticles", manager.star.transform, -7.5f, 8f);

        GameObject splash = Make("Splash", prefabs, 0f, 0f);
        string[] tools = { "Hand", "Sponge" };
        for (int i = 0; i < 2; i++)
        {
            // The hand goes to x -6 and the sponge to 6, both at y -6.
            GameObject tool = Thing(tools[i], scene, -6f + 12f * i, -6f, 1f, 1f, false);
            Minigame_Gegenstände gegenstand = tool.AddComponent<Minigame_Gegenstände>();
            // Only the hand has streicheln set.
            gegenstand.streicheln = i == 0;
            gegenstand.goodColls = new Collider2D[] { back };
            gegenstand.reallyGoodColls = new Collider2D[] { head };
            gegenstand.layerForColl = 1 << CatAreaLayer;
            gegenstand.sizeForColl = 0.3f;
            gegenstand.miniManager = manager;
            // Both effects start at the tool's own position, as its children.
            gegenstand.goodArePE = Make("GoodEffect", tool.transform, tool.transform.position.x, -6f);
            gegenstand.bestArePE = Make("BestEffect", tool.transform, tool.transform.position.x, -6f);
            // Both tools share the one splash template under Prefabs.
            gegenstand.bestAreaOneShotPE = splash;
            gegenstand.sprite = tool.GetComponent<SpriteRenderer>();
        }
    }
}
