/*
 * Plays the game the way a player would: each test starts from GameTest's fresh world, enters
 * through MainScene or the full Launch, acts by tapping, dragging, spawning planes and crediting
 * balances, and waits on the simulated clock. It then checks on-screen texts, which objects are
 * active, sprite names, plane levels and balances. Waits are chosen to straddle the game's own
 * delays, so shortening one can make an assertion run before the effect it checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Xunit;

// One test per job of the game (../shared/jobs.md), in its order.
public class JobTests : GameTest
{
    /// <summary>
    /// Path prefixes for the shop, exchange and career dialogs, each ending in a slash so a child
    /// name can be appended directly.
    /// </summary>
    const string Shop = "Canvas/ShopDialog/AnimationHolder/Dialog/", Ex = "Canvas/ExchangeDialog/Dialog/", Stats = "Canvas/CareerDialog/Dialog/Stats/";

    static float Fill(string path) => Commands.Find(path).GetComponent<Image>().fillAmount;
    static string Sprite(string path) => Host.Find(path).GetComponent<SpriteRenderer>().sprite.name;

    [Fact]
    public void Launch_GoesThroughIntroAndSplashToMain()
    {
        Commands.Start();
        Commands.Wait(1);
        // After one second the intro bar is partly filled; after three the intro is gone and the
        // splash is up with the launch flags already flipped.
        Assert.InRange(Fill("Intro/ProgressBar"), 0.01f, 0.99f);
        Commands.Wait(2);
        Assert.Null(Host.Find("Intro"));
        Assert.True(Active("Splash"));
        Assert.True(FakeLoading.showFakeLoading);
        Assert.False(StartInterstitial.appStart);
        Assert.False(AdsManager.videoReady);
        // Three more seconds, six in all as in Launch, end the splash and leave the main scene's
        // managers active with a video ready.
        Commands.Wait(3);
        Assert.Null(Host.Find("Splash"));
        Assert.True(Active("GameManager"));
        Assert.True(Active("AdsManager"));
        Assert.True(AdsManager.videoReady);
    }

    [Fact]
    public void MainStart_ShowsNewPlayersWorld()
    {
        MainScene();
        // A new player has places 0 to 3 but not 4, track slots 0 and 1, 200 coins, a buy price of
        // 50 and level 1.
        Assert.True(Active("Parking/Place3"));
        Assert.False(Active("Parking/Place4"));
        Assert.True(Active("Track/Slot1"));
        Assert.False(Active("Track/Slot2"));
        Assert.Equal("World1/Goal", Sprite("Goal"));
        Assert.Equal("200", Text("Canvas/TopUI/Coins"));
        Assert.Equal("50", Text("Canvas/BuyBtn/Price"));
        Assert.Equal("1", Text("Canvas/TopUI/PlayerLevel/LevelText"));
        // The buy hint is hidden at first and shown by 0.5 seconds.
        Assert.False(Active("Canvas/Guide/BuyGuide"));
        Commands.Wait(0.5f);
        Assert.True(Active("Canvas/Guide/BuyGuide"));
    }

    [Fact]
    public void Buy_DebitsDiscountedPriceAndRaisesIt()
    {
        MainScene();
        // With 10 percent off, the first buy costs 45 of 50, so 200 coins become 155.
        GM.data.DiscountPercent = 10;
        Buy();
        Assert.Equal("155", Text("Canvas/TopUI/Coins"));
        Assert.Equal(1, PlaneAt(0).level);
        Assert.Equal("49", Text("Canvas/BuyBtn/Price"));
    }

    [Fact]
    public void Drag_MovesToEmptyPlaceOrSwaps()
    {
        MainScene();
        // Level 2 goes to place 1 and the bought level 1 to place 0; because the levels differ,
        // the second drag swaps rather than merges.
        Spawn(2, 1);
        Buy();
        Drag(0, "Parking/Place2");
        Assert.Null(PlaneAt(0));
        Assert.Equal(1, PlaneAt(2).level);
        Drag(2, "Parking/Place1");
        // The swapped plane is checked after 0.2 seconds, when it must sit exactly on place 2's
        // position.
        Commands.Wait(0.2f);
        Assert.Equal(1, PlaneAt(1).level);
        Assert.Equal(2, PlaneAt(2).level);
        Assert.Equal(Host.Find("Parking/Place2").transform.position, PlaneAt(2).transform.position);
    }

    [Fact]
    public void Merge_GivesNextLevelPopupOnceAndXp()
    {
        MainScene();
        Buy();
        Buy();
        // Merging two level-1 planes makes level 2, new to this player, so the popup opens and the
        // level bar reaches 0.1.
        Drag(1, "Parking/Place0");
        Assert.True(Active("Canvas/MergePopup"));
        Assert.Equal(0.1, Fill("Canvas/TopUI/PlayerLevel/Level"), 3);
        // The merged plane shows up in place 0 only after the one-second wait.
        Commands.Wait(1);
        Assert.Equal(2, PlaneAt(0).level);
        Assert.Null(PlaneAt(1));
        Tap("Canvas/MergePopup/OkBtn");
        Assert.False(Active("Canvas/MergePopup"));
        Spawn(1, 1);
        Spawn(1, 2);
        // A second merge into level 2 raises the bar to 0.2, but since that level is no longer
        // new, it opens no popup.
        Drag(2, "Parking/Place1");
        Assert.False(Active("Canvas/MergePopup"));
        Assert.Equal(0.2, Fill("Canvas/TopUI/PlayerLevel/Level"), 3);
    }

    [Fact]
    public void LevelUp_RewardPopupAndClaimAddsPlace()
    {
        MainScene();
        // With 9 XP set, a single merge raises the player to level 2, whose reward is a parking
        // place rather than coins, and place 4 appears only once it is claimed.
        Utils.SetXPPoint(9);
        Spawn(1, 0);
        Spawn(1, 1);
        Drag(1, "Parking/Place0");
        Assert.True(Active("Canvas/LevelUpPopup/ParkItem"));
        Assert.False(Active("Canvas/LevelUpPopup/CoinItem"));
        Assert.Equal("2", Text("Canvas/LevelUpPopup/Level"));
        Assert.Equal("2", Text("Canvas/TopUI/PlayerLevel/LevelText"));
        Assert.False(Active("Parking/Place4"));
        Tap("Canvas/LevelUpPopup/ClaimBtn");
        Assert.True(Active("Parking/Place4"));
        Assert.False(Active("Canvas/LevelUpPopup"));
    }

    [Fact]
    public void Track_EarnsEverySecondAndShowsLap()
    {
        MainScene();
        Spawn(3, 0);
        // A plane dragged onto a track slot stays in its place marked flying, while a FlyPlane
        // copy flies under Instantiated.
        Drag(0, "Track/Slot0");
        Assert.True(PlaneAt(0).flying);
        Assert.True(Active("Instantiated/FlyPlane(Clone)/Plane"));
        Assert.Equal("World1/FullSlot", Sprite("Track/Slot0"));
        // AfterTick lines up with a credit, so the 2.5 seconds that follow hold exactly two
        // credits of 9, the shown earning speed: 18 coins.
        AfterTick();
        long before = Coins();
        Commands.Wait(2.5f);
        Assert.Equal(before + 18, Coins());
        Assert.Equal("9", Text("Canvas/TopUI/EarningSpeed"));
        // Sends FinishGoal as if the flying plane reached the goal; the coin effect it starts is
        // gone after 1.1 seconds.
        Commands.Trigger("Instantiated/FlyPlane(Clone)/Plane", "FinishGoal");
        Assert.True(Active("CoinEffect"));
        Assert.Equal("ReachToGoal", Host.Find("Goal").GetComponent<Animator>().currentState);
        Commands.Wait(1.1f);
        Assert.False(Active("CoinEffect"));
    }

    [Fact]
    public void Recall_BringsFlyingPlaneBack()
    {
        MainScene();
        Spawn(3, 0);
        Drag(0, "Track/Slot0");
        // Tapping the parked plane recalls it: after 0.3 seconds the flyer is gone, and within a
        // further second the earning speed shows 0.
        Tap("Parking/Place0/Plane(Clone)");
        Commands.Wait(0.3f);
        Assert.False(PlaneAt(0).flying);
        Assert.Null(Commands.Find("Instantiated/FlyPlane(Clone)"));
        Commands.Wait(1);
        Assert.Equal("0", Text("Canvas/TopUI/EarningSpeed"));
    }

    [Fact]
    public void Bin_PaysOneEighthOfPrice()
    {
        MainScene();
        // Binning a level-2 plane credits 37 coins onto the starting 200.
        Spawn(2, 0);
        Drag(0, "Bin");
        Assert.Null(PlaneAt(0));
        Assert.Equal("237", Text("Canvas/TopUI/Coins"));
        Assert.True(Active("CoinEffect"));
    }

    [Fact]
    public void Shop_PlanesVideoAirlineAndDiscount()
    {
        // Launch, unlike MainScene, leaves AdsManager with a video ready, which the video purchase
        // below needs.
        Launch();
        Utils.SetUnlockedPlaneLevel(5);
        CurrencyController.CreditBalance(0, 2000);
        CurrencyController.CreditBalance(1, 20);
        Tap("Canvas/ShopBtn");
        // Item [1] gives a level-2 plane for coins; item [2], level 3, is taken by watching a
        // video and leaves the balance at 1900.
        Tap(Shop + "Planes/Viewport/Content/PlaneItem(Clone)[1]/BuyBtn");
        Assert.Equal(2, PlaneAt(0).level);
        Assert.Equal(1900, Coins());
        Tap(Shop + "Planes/Viewport/Content/PlaneItem(Clone)[2]/BuyBtn");
        Tap("Canvas/ShopDialog/WatchVideo/AnimationHolder/Dialog/YesBtn");
        Assert.Equal(3, PlaneAt(1).level);
        Assert.Equal(1900, Coins());
        Tap(Shop + "OthersTab");
        // Airline [0] raises earnings by 10 percent and changes the goal sprite; airline [3] cuts
        // the buy price to 47 and leaves Special at 0 of the 20 credited.
        Tap(Shop + "Others/Viewport/Content/AirlineItem(Clone)[0]/BuyBtn");
        Assert.Equal(10, GM.data.EarningsIncreasePercent);
        Assert.Equal("OWNED", Text(Shop + "Others/Viewport/Content/AirlineItem(Clone)[0]/BuyBtn/Text"));
        Assert.Equal("World1/AirlineGoal1", Sprite("Goal"));
        Tap(Shop + "Others/Viewport/Content/AirlineItem(Clone)[3]/BuyBtn");
        Assert.Equal("47", Text("Canvas/BuyBtn/Price"));
        Assert.Equal("0", Text("Canvas/TopUI/Special"));
    }

    [Fact]
    public void SpeedX2_BuyCountdownDoubleSpeedAndEnd()
    {
        MainScene();
        Buy();
        Drag(0, "Track/Slot0");
        // After the purchase coins read 150 again, so the boost cost exactly the 100000 credited.
        CurrencyController.CreditBalance(0, 100000);
        Tap("Canvas/SpeedBtn");
        Tap("Canvas/SpeedX2Dialog/Dialog/BuyBtn");
        Assert.Equal(150, Coins());
        // The countdown starts at 2:30, allowing for one second already passed, and both the
        // dialog and the button show it.
        Assert.Matches("00:02:(29|30)", Text("Canvas/SpeedX2Dialog/Dialog/Timer"));
        Assert.Matches("00:02:(29|30)", Text("Canvas/SpeedBtn/Time"));
        Assert.False(Active("Canvas/SpeedBtn/Icon"));
        Assert.Equal(2, PlaneAt(0).speed);
        Assert.Equal(2, Host.Find("Instantiated/FlyPlane(Clone)").GetComponent<Animator>().GetFloat("speed"));
        Tap("Canvas/SpeedX2Dialog/Dialog/CloseBtn");
        // Moving the speed_x2 time into the past ends the boost within the 1.1-second wait,
        // bringing the icon back and the speed down to 1.
        CUtils.SetActionTime("speed_x2", CUtils.GetCurrentTime() - 1);
        Commands.Wait(1.1f);
        Assert.True(Active("Canvas/SpeedBtn/Icon"));
        Assert.False(GM.hasSpeedX2);
        Assert.Equal(1, PlaneAt(0).speed);
    }

    [Fact]
    public void Exchange_MinMaxAndTrade()
    {
        MainScene();
        // With 25200 coins, Min picks 1 special worth 10000 and Max the 2 that fit, shown as 20K;
        // trading 2 leaves 5200 coins and Special at 2.
        CurrencyController.CreditBalance(0, 25000);
        Tap("Canvas/ExchangeBtn");
        Tap(Ex + "MinBtn");
        Assert.Equal("1", Commands.Find(Ex + "Amount").GetComponent<InputField>().text);
        Assert.Equal("10000", Text(Ex + "Value"));
        Tap(Ex + "MaxBtn");
        Assert.Equal("2", Commands.Find(Ex + "Amount").GetComponent<InputField>().text);
        Assert.Equal("20K", Text(Ex + "Value"));
        Tap(Ex + "ExchangeBtn");
        Assert.Equal(5200, Coins());
        Assert.Equal("2", Text("Canvas/TopUI/Special"));
        Assert.False(Active("Canvas/ExchangeDialog"));
    }

    [Fact]
    public void Career_ShowsLevelPlaneEarnings()
    {
        MainScene();
        // The career stats show level 4, the level-3 plane's sprite, the flyer's 9 per second, and
        // the 1500 credited as 1.5K total earning.
        Utils.SetPlayerLevel(4);
        Utils.SetUnlockedPlaneLevel(3);
        CurrencyController.CreditBalance(0, 1500);
        Spawn(3, 0);
        Drag(0, "Track/Slot0");
        Tap("Canvas/CareerBtn");
        Assert.Equal("Level 4", Text(Stats + "Level"));
        Assert.Equal("World1/Plane3", Commands.Find(Stats + "Plane").GetComponent<Image>().sprite.name);
        Assert.Equal("9", Text(Stats + "EarningPerSecond"));
        Assert.Equal("1.5K", Text(Stats + "TotalEarning"));
    }

    [Fact]
    public void Offline_PopupOnReturnAndClaim()
    {
        MainScene();
        Spawn(3, 0);
        Drag(0, "Track/Slot0");
        Commands.Pause();
        // last_save is moved 100 seconds back between Pause and Resume, so the resume finds the
        // player away that long.
        CUtils.SetActionTime("last_save", CUtils.GetCurrentTime() - 100);
        // AfterTick before the balance is read keeps a live credit from landing between that read
        // and the claim, so only the 270 separates them.
        AfterTick();
        long before = Coins();
        Commands.Resume();
        Assert.Equal("270", Text("Canvas/OfflinePopup/Value"));
        Tap("Canvas/OfflinePopup/ClaimBtn");
        Assert.Equal(before + 270, Coins());
        Assert.False(Active("Canvas/OfflinePopup"));
    }

    [Fact]
    public void Restart_RestoresProgress()
    {
        MainScene();
        Buy();
        Buy();
        Buy();
        // Place 1's plane flies and place 2's moves to place 3 before the quit; the reload must
        // restore both, with 35 of the 200 coins left after three buys and the next price at 66.
        Drag(1, "Track/Slot0");
        Drag(2, "Parking/Place3");
        Commands.Quit();
        Host.LoadScene("Main");
        Commands.Wait(0.1f);
        Assert.Equal(1, PlaneAt(0).level);
        Assert.True(PlaneAt(1).flying);
        Assert.Null(PlaneAt(2));
        Assert.Equal(1, PlaneAt(3).level);
        Assert.True(Active("Instantiated/FlyPlane(Clone)/Plane"));
        Assert.Equal(1, Eps());
        Assert.Equal("35", Text("Canvas/TopUI/Coins"));
        Assert.Equal("66", Text("Canvas/BuyBtn/Price"));
        Assert.False(Active("Canvas/OfflinePopup"));
    }

    [Fact]
    public void Resume_FakeLoadingAndStartInterstitial()
    {
        Launch();
        // Console output is captured across the pause and resume because the interstitial is
        // checked through its log lines, and the writer is restored before asserting.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Commands.Pause();
        Commands.Resume();
        Console.SetOut(console);
        Assert.Contains("START INTERSTITIAL PUSHTEN", log.ToString());
        Assert.Contains("START INTERSTITIAL AD CLOSED!!", log.ToString());
        Assert.False(Active("Canvas/FakeLoading/Cover"));
        // With no ad loaded, a resume shows the fake-loading cover instead, which is gone within
        // two seconds.
        StartInterstitial.Instance.adLoaded = false;
        Commands.Pause();
        Commands.Resume();
        Assert.True(Active("Canvas/FakeLoading/Cover"));
        Commands.Wait(2);
        Assert.False(Active("Canvas/FakeLoading/Cover"));
    }

    /// <summary>
    /// Lists the active guide hints in a fixed order, joined by commas.
    /// </summary>
    static string Guide() => string.Join(",", new[] { "Buy", "Merge", "Start", "Return" }.Where(g => Active("Canvas/Guide/" + g + "Guide")));

    [Fact]
    public void Guide_HintsInOrder()
    {
        MainScene();
        // The hints follow the player's progress: Buy at first, Merge once two planes are bought,
        // Start after the merge popup closes, none while a plane has just taken off, Return after
        // about three seconds of flight, and none again after the recall.
        Commands.Wait(0.5f);
        Assert.Equal("Buy", Guide());
        Buy();
        Buy();
        Commands.Wait(0.6f);
        Assert.Equal("Merge", Guide());
        Drag(1, "Parking/Place0");
        Commands.Wait(1.1f);
        Tap("Canvas/MergePopup/OkBtn");
        Commands.Wait(0.6f);
        Assert.Equal("Start", Guide());
        Drag(0, "Track/Slot0");
        Assert.Equal("", Guide());
        Commands.Wait(3.1f);
        Assert.Equal("Return", Guide());
        Tap("Parking/Place0/Plane(Clone)");
        Commands.Wait(0.3f);
        Assert.Equal("", Guide());
    }
}
