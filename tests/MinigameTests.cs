/*
 * Plays the two minigame scenes through the Game helper: build index 2, where a catcher collects
 * falling sweets, and index 3, where the mouse carries a hand or tool over the cat's areas. Keys
 * and buttons are held through Input between 0.02-second frames, and sweets are copied from the
 * Candy and NotCandy templates by Drop. Money starts at 100 in these checks, the score is paid
 * when a game ends, and each payout is asserted again one second later to show it comes once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MinigameTests
{
    static GameObject Drop(string kind, float x, float y)
    {
        // Instantiate copies the template's active state, so SetActive(true) switches the clone
        // on.
        GameObject sweet = Object.Instantiate(Game.Find(kind), new Vector2(x, y), Quaternion.identity);
        sweet.SetActive(true);
        return sweet;
    }

    [Fact]
    public void CatcherMovesWithAAndDWithinMinus8To8()
    {
        Game.Load(2);
        Game.Run(0.02f);
        Transform catcher = Game.Find("Catcher").transform;
        Input.Press(KeyCode.D);
        Game.Run(0.5f);
        // 0.5 s of D, 25 frames, carries the catcher past x 3; 2 s more pins it at the bound 8.
        Assert.True(catcher.position.x > 3f);
        Game.Run(2f);
        Input.Release(KeyCode.D);
        Assert.Equal(8f, catcher.position.x);
        Input.Press(KeyCode.A);
        Game.Run(3f);
        Input.Release(KeyCode.A);
        // 3 s of A crosses all 16 units to the other bound, -8.
        Assert.Equal(-8f, catcher.position.x);
    }

    [Fact]
    public void CaughtSweetsScoreStonesHurtAndHealth0PaysOnce()
    {
        Game.Load(2);
        // The spawner is off before Start runs, so only the sweets dropped here fall.
        Game.Find("Spawner").SetActive(false);
        Game.Run(0.02f);
        Minigame_Movement catcher = Game.Find<Minigame_Movement>("Catcher");
        ShopManager shop = Game.Find<ShopManager>("GameManager");
        GameObject candy = Drop("Candy", 0f, -3f);
        Game.Run(1.5f);
        Assert.True(candy == null);
        Assert.Equal(1, catcher.score);
        // Catching scores 1 but pays nothing until the game ends.
        Assert.Equal(100, shop.money);

        for (int i = 0; i < 3; i++)
        {
            Drop("NotCandy", 0f, -3f);
        }
        // Three stones bring health to 0, which ends the game: the score of 1 is paid, the results
        // screen shows it, and a second later nothing more is paid.
        Game.Run(1.5f);
        Assert.Equal(0f, catcher.health);
        Assert.Equal(101, shop.money);
        Assert.True(Game.Find("UI_MiniGameSammeln").activeSelf);
        Assert.Equal("1", Game.Find<GameManager>("GameManager").scoreTxtMiniGame1.text);
        Game.Run(1f);
        Assert.Equal(101, shop.money);
    }

    [Fact]
    public void SpawnerDropsFiveInsideItsBoxThenWavesAndLowSweetsGo()
    {
        Game.Load(2);
        Game.Run(0.02f);
        // The suffix matches both Candy and NotCandy clones; right after Start exactly five exist,
        // inside x -8..8 and y 7.4..8.5.
        List<GameObject> first = Frame.objects.FindAll(go => go.name.EndsWith("Candy(Clone)"));
        Assert.Equal(5, first.Count);
        Assert.All(first, sweet => Assert.InRange(sweet.transform.position.x, -8f, 8f));
        Assert.All(first, sweet => Assert.InRange(sweet.transform.position.y, 7.4f, 8.5f));

        HashSet<GameObject> seen = new HashSet<GameObject>();
        // 1000 frames, 20 s, must bring new clones, so drops come in further waves.
        for (int i = 0; i < 1000; i++)
        {
            Game.Run(0.02f);
            seen.UnionWith(Frame.objects.FindAll(go => go.name.EndsWith("Candy(Clone)")));
        }
        Assert.True(seen.Count > 5);

        // A sweet at y -7.5 is gone after one frame.
        GameObject low = Drop("Candy", 6f, -7.5f);
        Game.Run(0.02f);
        Assert.True(low == null);
    }

    [Fact]
    public void PettingTheBestAreaRaisesHealthTo100AndPaysOnceThenRightClickDrops()
    {
        Game.Load(3);
        Game.Run(0.02f);
        Minigame_MouseMovement manager = Game.Find<Minigame_MouseMovement>("WashManager");
        ShopManager shop = Game.Find<ShopManager>("GameManager");
        Transform hand = Game.Find("Hand").transform;
        // At the start the Star sits at x -3.75 and the bar is a quarter full.
        Assert.Equal(-3.75f, Game.Find("Star").transform.position.x);
        Assert.Equal(0.25f, Game.Find<Image>("HealthBar").fillAmount);

        // Clicking at (-6, -6) takes the hand to the mouse, which it follows to (2, -1) within two
        // frames; the right click at the end sends it back to (-6, -6).
        Game.Click(-6f, -6f);
        Input.mousePosition = new Vector3(2f, -1f, 0f);
        Game.Run(0.04f);
        Assert.Equal(new Vector3(2f, -1f, 0f), hand.position);

        Input.mousePosition = Game.Find("Head").transform.position;
        Input.Press(KeyCode.Mouse0);
        // Holding on the head for 1 s brings health to about 30, and 15 s more fills it; money 125
        // is the start 100 plus the score 25 shown, with the Star moved to 7.5.
        Game.Run(1f);
        Assert.InRange(manager.health, 29f, 31f);
        Game.Run(15f);
        Input.Release(KeyCode.Mouse0);
        Assert.Equal(125, shop.money);
        Assert.True(Game.Find("UI_MiniGameWaschen").activeSelf);
        Assert.Equal("25", Game.Find<GameManager>("GameManager").scoreTxtMiniGame2.text);
        Assert.Equal(7.5f, Game.Find("Star").transform.position.x);
        Assert.Equal(1f, Game.Find<Image>("HealthBar").fillAmount);
        Game.Run(1f);
        Assert.Equal(125, shop.money);

        Input.Press(KeyCode.Mouse1);
        Game.Run(0.04f);
        Input.Release(KeyCode.Mouse1);
        Assert.Equal(new Vector3(-6f, -6f, 0f), hand.position);
    }

    [Fact]
    public void ToolClickCosts10OnANeutralAreaOnceAndGives10OnTheGoodAreaAfterTheBest()
    {
        Game.Load(3);
        Game.Run(0.02f);
        Minigame_MouseMovement manager = Game.Find<Minigame_MouseMovement>("WashManager");
        // The click at (6, -6) picks a different tool than the hand at (-6, -6).
        Game.Click(6f, -6f);
        Input.mousePosition = new Vector3(2f, -1f, 0f);
        Game.Run(0.04f);
        // A held click counts once.
        Input.Press(KeyCode.Mouse0);
        Game.Run(0.1f);
        Input.Release(KeyCode.Mouse0);
        // From 25, the neutral spot at (2, -1) takes 10, although the press lasts 5 frames.
        Assert.Equal(15f, manager.health);

        // The body lies under the back, so it is taken away to leave the good area alone.
        Game.Find("Body").SetActive(false);
        Input.mousePosition = Game.Find("Head").transform.position;
        Game.Run(0.04f);
        // Passing the head first lets the back count as good; one click then raises health by 10.
        Input.mousePosition = Game.Find("Back").transform.position;
        Game.Run(0.04f);
        Input.Press(KeyCode.Mouse0);
        Game.Run(0.04f);
        Input.Release(KeyCode.Mouse0);
        Assert.Equal(25f, manager.health);
    }
}
