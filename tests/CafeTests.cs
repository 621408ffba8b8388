/*
 * Drives the cafe scene, build index 1, through the Game helper and checks the cat Mimi:
 * wandering, the bed, the scratch post, the sofa, the Love and Follow buttons, turning on a
 * collision and selling at the bin. Every test starts from a freshly loaded scene via Mimi, then
 * advances time with Game.Run in 0.02-second frames. It reads Animator flags, positions, active
 * states and ShopManager.money. Reflection reaches the cat's non-public nextPos field.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class CafeTests
{
    static Cat_Movement Mimi()
    {
        Game.Load(1);
        Game.Run(0.02f);
        return Game.Find<Cat_Movement>("Mimi");
    }

    [Fact]
    public void CatWandersAndSetsItsWalkFlags()
    {
        Cat_Movement cat = Mimi();
        Animator anim = cat.GetComponent<Animator>();
        Vector3 start = cat.transform.position;
        bool walked = false;
        // Up to 3000 frames, 60 seconds of game time; the loop stops at the first frame where the
        // cat has both left its start and raised one of the four walk flags.
        for (int i = 0; i < 3000 && !walked; i++)
        {
            Game.Run(0.02f);
            walked = !start.Equals(cat.transform.position)
                && (anim.GetBool("WalkUp") || anim.GetBool("WalkDown") || anim.GetBool("WalkLeft") || anim.GetBool("WalkRight"));
        }
        Assert.True(walked);
    }

    /// <summary>
    /// The cat stands still on the place, so its probes start inside it.
    /// </summary>
    static Animator StillCatOn(string place)
    {
        Cat_Movement cat = Mimi();
        cat.movementSpeedMax = 0f;
        // Moving the place onto the cat, not the cat onto the place, keeps the cat where it is.
        Game.Find(place).transform.position = cat.transform.position;
        // 0.04 / 0.02 rounds to 2 frames.
        Game.Run(0.04f);
        return cat.GetComponent<Animator>();
    }

    [Fact]
    public void CatSleepsInTheBedThenRestsForWaitForScratchRate()
    {
        Animator anim = StillCatOn("Bed");
        Assert.True(anim.GetBool("Sleep"));
        // 5.8 s is 290 frames, 5.84 s since the bed arrived, and the cat still sleeps; 0.4 s more,
        // 6.24 s in all, wakes it, so sleep ends between those two times.
        Game.Run(5.8f);
        Assert.True(anim.GetBool("Sleep"));
        Game.Run(0.4f);
        Assert.False(anim.GetBool("Sleep"));
        // The rest is checked from both sides of waitForScratchRate: half a second before it the
        // cat is still awake, half a second after it sleeps again, since it still stands on the
        // bed.
        Game.Run(anim.GetComponent<Cat_Movement>().waitForScratchRate - 0.5f);
        Assert.False(anim.GetBool("Sleep"));
        Game.Run(1f);
        Assert.True(anim.GetBool("Sleep"));
    }

    [Fact]
    public void CatScratchesThePost()
    {
        Animator anim = StillCatOn("ScratchPost");
        Assert.True(anim.GetBool("Sratch"));
        Assert.True(anim.GetBool("Scratch"));
        Assert.False(anim.GetBool("Sleep"));
        // 2.1 s, 105 frames, later the Scratch flag is down again.
        Game.Run(2.1f);
        Assert.False(anim.GetBool("Scratch"));
    }

    [Fact]
    public void LoveShowsAHeartOverTheCatAndOneFollowingThePlayerFor2Seconds()
    {
        Cat_Movement cat = Mimi();
        Transform player = Game.Find("Player").transform;
        Game.Button("Love");
        // The two Hearth(Clone) objects are told apart by parent: the one without a parent hangs
        // over the cat, the one under Player follows the player.
        GameObject catHeart = Frame.objects.FindLast(go => go.name == "Hearth(Clone)" && go.transform.parent == null);
        GameObject playerHeart = Frame.objects.Find(go => go.name == "Hearth(Clone)" && go.transform.parent == player);
        Assert.Equal(cat.transform.position.y + 4.5f, catHeart.transform.position.y);
        Assert.True(cat.GetComponent<Animator>().GetBool("Hearth"));

        player.position = new Vector3(3f, -5f, 0f);
        // No frame runs between the move and the check, so the heart keeps up through its parent
        // transform alone.
        Assert.Equal(new Vector3(3f, 4.5f, 0f), playerHeart.transform.position);
        Game.Run(1.9f);
        // After 1.9 s both hearts exist and after 2.1 s both are destroyed, so they last between
        // those times; the null checks use Unity's comparison for destroyed objects.
        Assert.True(catHeart != null && playerHeart != null);
        Game.Run(0.2f);
        Assert.True(catHeart == null && playerHeart == null);
        Assert.False(cat.GetComponent<Animator>().GetBool("Hearth"));
    }

    [Fact]
    public void FollowWalksTheCatToThePlayerAndASecondCallStops()
    {
        Cat_Movement cat = Mimi();
        Vector2 player = Game.Find("Player").transform.position;
        float before = Distance(cat, player);
        Game.Button("Follow");
        Game.Run(1f);
        // One second must bring the cat more than one unit closer to where the player stood.
        Assert.True(Distance(cat, player) < before - 1f);
        Game.Button("Follow");
        Assert.False(cat.followHuman);
    }

    static float Distance(Cat_Movement cat, Vector2 point)
    {
        Vector2 offset = (Vector2)cat.transform.position - point;
        return (float)System.Math.Sqrt(offset.x * offset.x + offset.y * offset.y);
    }

    [Fact]
    public void CollisionTurnsTheCat()
    {
        Cat_Movement cat = Mimi();
        // nextPos is non-public, so reflection writes a known direction, (1, 0), to compare
        // against after the collision.
        FieldInfo nextPos = typeof(Cat_Movement).GetField("nextPos", BindingFlags.Instance | BindingFlags.NonPublic);
        nextPos.SetValue(cat, new Vector2(1f, 0f));
        GameObject wall = new GameObject("Wall");
        wall.AddComponent<BoxCollider2D>();
        // The wall has no Rigidbody2D, and Physics2D reports only pairs where one side has a body,
        // so the enter message depends on the cat's own body.
        wall.transform.position = cat.transform.position;
        Game.Run(0.02f);
        Assert.NotEqual(new Vector2(1f, 0f), nextPos.GetValue(cat));
    }

    [Fact]
    public void SofaHidesTheCatOfItsOverrideUntilWannRausTimerAndFreesAtBesetztTimer()
    {
        Cat_Movement mimi = Mimi();
        FurnitureInteraction sofa = Game.Find<FurnitureInteraction>("Sofa");
        Game.Button("Cats");
        Game.Button("Buy0");
        GameObject stranger = Game.Find("Cats 1(Clone)");
        Game.Run(0.02f);
        // A bought cat other than Mimi is moved onto the sofa first: it stays active and the sofa
        // stays free, so the sofa takes no notice of it.
        stranger.transform.position = sofa.transform.position;
        Game.Run(0.02f);
        Assert.True(stranger.activeSelf);
        Assert.False(sofa.besetzt);

        mimi.transform.position = sofa.transform.position;
        Game.Run(0.02f);
        Assert.False(mimi.gameObject.activeSelf);
        Assert.Equal(sofa.transform, mimi.transform.parent);
        Assert.True(sofa.anim.GetBool("In"));
        Assert.Equal("Mimi_Sofa", sofa.anim.runtimeAnimatorController.name);
        // Mimi stays hidden at 7.52 s and is out at 7.72 s, unparented and with In cleared;
        // besetzt then holds until 2.4 s later.
        Game.Run(7.5f);
        Assert.False(mimi.gameObject.activeSelf);
        Game.Run(0.2f);
        Assert.True(mimi.gameObject.activeSelf);
        Assert.Null(mimi.transform.parent);
        Assert.False(sofa.anim.GetBool("In"));
        Assert.True(sofa.besetzt);
        Game.Run(2.4f);
        Assert.False(sofa.besetzt);
    }

    [Fact]
    public void BinSellsFurnitureAndCatsWithin2UnitsThenHides()
    {
        Cat_Movement mimi = Mimi();
        ShopManager shop = Game.Find<ShopManager>("GameManager");
        GameObject bin = Game.Find("Bin");
        Game.Button("Furniture");
        Game.Button("Buy0");
        // The click drops the bought furniture one unit right of the bin; the ingredient lands
        // four units below it, outside the 2-unit reach.
        Game.Click(bin.transform.position.x + 1f, bin.transform.position.y);
        Game.Button("Ingredients");
        Game.Button("Buy0");
        Game.Click(bin.transform.position.x, bin.transform.position.y - 4f);
        // Mimi at offset (-1, 1) is about 1.41 units from the bin, inside the reach.
        mimi.transform.position = bin.transform.position + new Vector3(-1f, 1f, 0f);
        // 100 start money minus 10 for each purchase.
        Assert.Equal(80, shop.money);

        Game.Button("Bin");
        Game.Run(0.02f);
        // The furniture returns its 10 and Mimi her costs; the ingredient, 4 units away, stays,
        // and the money labels all show the new balance.
        Assert.Equal(80 + 10 + mimi.costs, shop.money);
        Assert.All(shop.moneyTxt, label => Assert.Equal(shop.money.ToString(), label.text));
        Assert.Null(Game.Find("Furniture 1(Clone)"));
        Assert.Null(Game.Find("Mimi"));
        Assert.NotNull(Game.Find("Ingredients 1(Clone)"));
        Assert.False(bin.activeSelf);
    }
}
