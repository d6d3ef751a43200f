/*
 * Drives the menu and game scripts through the stub engine under xUnit, checking what they leave
 * in the UI objects, the saved prefs, the ad count and the analytics events. xUnit makes a new
 * instance for each test, so the constructor wipes the saves and opens the menu before every test.
 * Tests either call MM's public methods directly or feed pointer input through Pointer and Drag,
 * and each step of those advances one frame. Coroutine waits are passed with single long frames,
 * because Engine.Frame subtracts the whole dt from a pending WaitForSeconds.
 */
using UnityEngine;
using Xunit;

// One class, so the tests that share the engine's and the scripts' static state never run in parallel.
public class ScriptTests
{
    MM mm;

    public ScriptTests()
    {
        // DeleteAll empties the prefs and rewrites prefs.txt, so no save from an earlier test or
        // run leaks in.
        PlayerPrefs.DeleteAll();
        Open();
    }

    void Open()
    {
        Host.Open();
        // One frame, so each new script's Start has run before the test looks at anything.
        Engine.Frame(1 / 60f);
        // Read again after every Open, since Load destroys the old scene's objects.
        mm = MM.Inst;
    }

    static void Pointer(bool down, bool up, float x, float y)
    {
        // Engine.Frame clears both button flags at its end, so a press or release counts for this
        // one frame only.
        Input.buttonDown = down;
        Input.buttonUp = up;
        Input.mousePosition = new Vector2(x, y);
        Engine.Frame(1 / 60f);
    }

    static void Drag(float x0, float y0, float x1, float y1)
    {
        // Three frames: press at the start point, move to the end point, then release there.
        Pointer(true, false, x0, y0);
        Pointer(false, false, x1, y1);
        Pointer(false, true, x1, y1);
    }

    /// <summary>
    /// After a reload, Load has emptied the live list, so this finds only the new scene's stubs and
    /// the counts start again from zero.
    /// </summary>
    static int Ads => MonoBehaviour.FindObjectOfType<GBNHZshow>().shown;
    static System.Collections.Generic.List<string> Events => MonoBehaviour.FindObjectOfType<LANRIDORFlurry>().events;

    [Fact]
    public void FirstRunSeedsSavesAndLaterRunsLoadThem()
    {
        Assert.Equal("0", mm.moneyTxt.text);
        Assert.True(PlayerPrefs.HasKey("boughtBottles3") && PlayerPrefs.HasKey("lose"));
        Assert.Equal("0", mm.costTxt.text);
        Assert.False(mm.playBtn.activeSelf);

        PlayerPrefs.SetInt("money", 700);
        PlayerPrefs.SetInt("boughtBottles1", 1);
        PlayerPrefs.SetInt("boughtRegime2", 1);
        // The values set above stay in PlayerPrefs across Open, since only the scene is rebuilt.
        Open();
        Assert.Equal("700", mm.moneyTxt.text);
        Assert.True(mm.playBtn.activeSelf && !mm.buyPnl.activeSelf);
        Assert.True(mm.buyRegimeBtns[0].activeSelf && !mm.buyRegimeBtns[1].activeSelf);
    }

    [Fact]
    public void ShopStopsAtBothEnds()
    {
        mm.SwipeBotlleShop(false);
        Assert.Equal("bottle1", mm.bottleImg.sprite.name);
        mm.SwipeBotlleShop(true);
        Assert.Equal("bottle2", mm.bottleImg.sprite.name);
        Assert.Equal("200", mm.costTxt.text);
        mm.SwipeBotlleShop(true);
        mm.SwipeBotlleShop(true);
        Assert.Equal("bottle3", mm.bottleImg.sprite.name);
    }

    [Fact]
    public void BuyTakesThePriceAndShowsAnAdLater()
    {
        mm.Buy();
        Assert.Equal(1, PlayerPrefs.GetInt("boughtBottles1"));
        Assert.True(mm.playBtn.activeSelf && !mm.buyPnl.activeSelf);
        Assert.Equal(new[] { "Buy a bottle" }, Events);
        // One 3 s frame takes 3 s off the pending wait in a single step; the ad appears only after
        // the wait runs out, somewhere between 3 and 3.5 s.
        Engine.Frame(3f);
        Assert.Equal(0, Ads);
        Engine.Frame(0.5f);
        Assert.Equal(1, Ads);

        mm.SwipeBotlleShop(true);
        mm.Buy();
        Assert.True(mm.buyPnl.activeSelf);
        // With no money for the 200 price, the buy panel stays up and no second event is logged.
        Assert.Single(Events);
        mm.AddMoney();
        mm.Buy();
        // AddMoney gives 1000, and 1000 less the 200 price leaves 800.
        Assert.Equal("800", mm.moneyTxt.text);
    }

    [Fact]
    public void SetBottleSavesItOneBased()
    {
        mm.SwipeBotlleShop(true);
        mm.SetBottle();
        Assert.Equal(2, PlayerPrefs.GetInt("currBottle"));
    }

    [Fact]
    public void BuyARegimeNeedsEnoughMoney()
    {
        mm.AddMoney();
        mm.BuyARegime(1);
        // 1000 less the 500 price of regime index 1 leaves 500; index 2 costs 1000, more than is
        // left, so the money and its button stay as they were.
        Assert.Equal(500, MM._money);
        Assert.Equal(1, PlayerPrefs.GetInt("boughtRegime2"));
        Assert.False(mm.buyRegimeBtns[1].activeSelf);
        mm.BuyARegime(2);
        Assert.Equal(500, MM._money);
        Assert.True(mm.buyRegimeBtns[2].activeSelf);
    }

    [Fact]
    public void SetARegimeLoadsTheGameAtTheEndOfTheFrame()
    {
        mm.SetARegime(2);
        Assert.Equal(2, PlayerPrefs.GetInt("regime"));
        Assert.True(mm.loadingPnl.activeSelf);
        Assert.Equal(new[] { "Play a Game (Rollup mode)" }, Events);
        Assert.Equal("Menu", Application.loadedLevelName);
        // LoadScene only sets nextScene, and the load runs at the end of this frame, so the scene
        // name changes only after it.
        Engine.Frame(1 / 60f);
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Null(MM.Inst);
        Assert.NotNull(GM.Inst);
    }

    [Fact]
    public void CheatsAddMoneyAndDeleteSaves()
    {
        mm.AddMoney();
        Assert.Equal(1000, PlayerPrefs.GetInt("money"));
        Assert.Equal("1000", mm.moneyTxt.text);
        mm.Buy();
        mm.DellSaves();
        Assert.Equal("0", mm.moneyTxt.text);
        Assert.Equal(0, PlayerPrefs.GetInt("boughtBottles1"));
        Assert.True(mm.buyPnl.activeSelf);
    }

    [Fact]
    public void EveryFifthCounterCallShowsAnAd()
    {
        for (int i = 0; i < 4; i++)
        {
            mm.AdsPlayerCounter();
        }
        // Four calls and a 4 s frame bring no ad; the fifth call brings one within a 3.5 s frame.
        Engine.Frame(4f);
        Assert.Equal(0, Ads);
        mm.AdsPlayerCounter();
        Engine.Frame(3.5f);
        Assert.Equal(1, Ads);
    }

    [Fact]
    public void MenuSwipeBrowsesOnlyOnLongNonDownwardDrags()
    {
        Drag(600, 500, 400, 500);
        Assert.Equal("bottle2", mm.bottleImg.sprite.name);
        Drag(400, 500, 420, 500);
        Drag(400, 500, 800, 300);
        Assert.Equal("bottle2", mm.bottleImg.sprite.name);
        Drag(400, 500, 800, 500);
        Assert.Equal("bottle1", mm.bottleImg.sprite.name);
    }

    [Fact]
    public void GameSwipeThrowsTheBottleOnce()
    {
        mm.SetARegime(0);
        Engine.Frame(1 / 60f);
        // With force 10 and AddForce adding straight to velocity, a velocity of (1, 2) means this
        // drag left Swipe.dx at 0.1 and dy at 0.2.
        Drag(500, 500, 608, 884);
        var bottle = GM.Inst.bottle;
        Assert.Equal(1f, bottle.velocity.x, 3);
        Assert.Equal(2f, bottle.velocity.y, 3);
        Assert.False(GM.Inst.canSwipe);
        // After the first throw canSwipe is false, and this second drag leaves y at 2.
        Drag(500, 500, 500, 900);
        Assert.Equal(2f, bottle.velocity.y, 3);
    }

    [Fact]
    public void SimpleSwipeScalesTheFramesMoveByFrameTime()
    {
        var ss = MonoBehaviour.FindObjectOfType<SimpleSwipe>();
        Pointer(true, false, 100, 100);
        Assert.Equal(0f, ss.dx);
        // Moving 12 and −6 pixels in a 1/60 s frame gives 12 × 1/60 = 0.2 and −6 × 1/60 = −0.1.
        Pointer(false, false, 112, 94);
        Assert.Equal(0.2f, ss.dx, 4);
        Assert.Equal(-0.1f, ss.dy, 4);
    }
}
