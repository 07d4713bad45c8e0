/*
 * Tests the game's rule limits and error paths by loading the main scene through the GameTest
 * helpers, then driving it with taps, drags, spawned planes and preset balances or player prefs.
 * Each test then checks toasts, coin balance, on-screen text and saved counters. Anything that
 * must shape the starting state, such as player prefs or a credited balance, is set before
 * MainScene() loads the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Xunit;

// The rules' limits and error paths.
public class RuleTests : GameTest
{
    /// <summary>
    /// Ex is a prefix that gets joined to child names. SpeedBuy is used both as a tap target and
    /// inside the expected "not interactable" message.
    /// </summary>
    const string Ex = "Canvas/ExchangeDialog/Dialog/", SpeedBuy = "Canvas/SpeedX2Dialog/Dialog/BuyBtn";

    [Fact]
    public void Buy_ShortBalanceRefused()
    {
        MainScene();
        // The balance starts at 200, so this leaves 40, which is below the 50 price. No plane is
        // placed and the price stays at 50.
        CurrencyController.DebitBalance(0, 160);
        Buy();
        Assert.Equal("Not enough coins!", Toast());
        Assert.Equal(40, Coins());
        Assert.Null(PlaneAt(0));
        Assert.Equal("50", Text("Canvas/BuyBtn/Price"));
    }

    [Fact]
    public void Buy_NoParkingSpaceNoDebit()
    {
        MainScene();
        // Four spawned planes fill the parking. The purchase is refused before any debit, so the
        // balance stays at 200.
        for (int i = 0; i < 4; i++) Spawn(1, i);
        Buy();
        Assert.Equal("No more parking space", Toast());
        Assert.Equal(200, Coins());
        Assert.Equal("50", Text("Canvas/BuyBtn/Price"));
    }

    [Fact]
    public void Buy_PriceRisesTenPercent()
    {
        MainScene();
        Buy();
        // Each purchase raises the price by a tenth: 50, then 55, then 55 × 1.1 = 60.5, which is
        // shown as 60. After two buys, 200 − 50 − 55 = 95.
        Assert.Equal("55", Utils.GetPrice(0).ToString());
        Buy();
        Assert.Equal(95, Coins());
        Assert.Equal("60", Text("Canvas/BuyBtn/Price"));
    }

    [Fact]
    public void Track_FullKeepsPlaneParked()
    {
        MainScene();
        for (int i = 0; i < 3; i++) Spawn(1, i);
        Drag(0, "Track/Slot0");
        Drag(1, "Track/Slot0");
        Drag(2, "Track/Slot0");
        // The first two drags put planes on the track. The third is refused, so that plane stays
        // at Place2 and the count stays at 2.
        Assert.Equal("No more empty slots on track!", Toast());
        Assert.False(PlaneAt(2).flying);
        Assert.Equal(Host.Find("Parking/Place2").transform.position, PlaneAt(2).transform.position);
        Assert.Equal(2, Eps());
    }

    [Fact]
    public void StopAPlane_ClampsAtZero()
    {
        MainScene();
        GM.slotManager.RunAPlane(10);
        // Stopping more planes than are running leaves 0, not 10 − 1000.
        GM.slotManager.StopAPlane(1000);
        Assert.Equal(0, Eps());
    }

    [Fact]
    public void Merge_TopLevelBecomesSwap()
    {
        MainScene();
        Spawn(10, 0);
        Spawn(10, 1);
        // Two planes already at level 10 cannot merge, so the drop swaps them. No merge popup
        // opens, and the unlocked level stays at 1.
        Drag(1, "Parking/Place0");
        Commands.Wait(1);
        Assert.Equal(10, PlaneAt(0).level);
        Assert.Equal(10, PlaneAt(1).level);
        Assert.False(Active("Canvas/MergePopup"));
        Assert.Equal(1, Utils.GetUnlockedPlaneLevel());
    }

    [Fact]
    public void LevelUp_NoRoomLeftPaysCoins()
    {
        // Presetting 12 places means the level-up has no parking to grant. It shows the 5K coin
        // reward instead, and claiming it gives 200 + 5000 = 5200.
        PlayerPrefs.SetInt("num_of_placesWWorld1", 12);
        MainScene();
        Assert.True(Active("Parking/Place11"));
        Utils.SetXPPoint(9);
        Spawn(1, 0);
        Spawn(1, 1);
        Drag(1, "Parking/Place0");
        Assert.True(Active("Canvas/LevelUpPopup/CoinItem"));
        Assert.False(Active("Canvas/LevelUpPopup/ParkItem"));
        Assert.Equal("5K", Text("Canvas/LevelUpPopup/CoinItem/Value"));
        Tap("Canvas/LevelUpPopup/ClaimBtn");
        Assert.Equal(5200, Coins());
        Assert.Equal(12, Utils.GetNumOfPlaces());
    }

    [Fact]
    public void LevelUp_ParkingAndSlotKeepsSlotsAtMax()
    {
        // With the slot count preset to 10, the airline item is hidden and the count stays at 10.
        // The parking reward still applies, raising the places to 5.
        PlayerPrefs.SetInt("num_of_slotWWorld1", 10);
        MainScene();
        Utils.SetPlayerLevel(3);
        Utils.SetXPPoint(9);
        Spawn(1, 0);
        Spawn(1, 1);
        Drag(1, "Parking/Place0");
        Assert.True(Active("Canvas/LevelUpPopup/ParkItem"));
        Assert.False(Active("Canvas/LevelUpPopup/AirlineItem"));
        Assert.Equal(10, Utils.GetNumOfSlot());
        Tap("Canvas/LevelUpPopup/ClaimBtn");
        Assert.Equal(5, Utils.GetNumOfPlaces());
        Assert.True(Active("Parking/Place4"));
    }

    [Fact]
    public void SpeedX2_BlockedAt1200sAndExtended()
    {
        CurrencyController.CreditBalance(0, 200000);
        MainScene();
        // 1201 seconds of remaining boost disables the buy button, so no coins leave the 200 +
        // 200000 balance.
        CUtils.SetActionTime("speed_x2", CUtils.GetCurrentTime() + 1201);
        Tap("Canvas/SpeedBtn");
        Assert.Equal(SpeedBuy + " is not interactable", Commands.Tap(SpeedBuy));
        Assert.Equal(200200, Coins());
        CUtils.SetActionTime("speed_x2", CUtils.GetCurrentTime() + 100);
        List<bool> raised = new List<bool>();
        GM.speedChanged.AddListener(raised.Add);
        // The 1.1-second wait lets the dialog refresh once the time is lowered. The purchase then
        // costs 100000 and does not raise speedChanged, because the boost is already running. The
        // remaining time lands between 248 and 251 seconds.
        Commands.Wait(1.1f);
        Tap(SpeedBuy);
        Assert.Equal(100200, Coins());
        Assert.Empty(raised);
        Assert.InRange(CUtils.GetActionTime("speed_x2") - CUtils.GetCurrentTime(), 248, 251);
        Assert.Matches("00:04:(09|10)", Text("Canvas/SpeedX2Dialog/Dialog/Timer"));
    }

    [Fact]
    public void SpeedX2_RestoredFlyingPlaneShowsBoostExhaust()
    {
        MainScene();
        Buy();
        Drag(0, "Track/Slot0");
        CUtils.SetActionTime("speed_x2", CUtils.GetCurrentTime() + 100);
        // Quitting and reloading restores the plane on the track. With the boost still active, it
        // shows the 2XSpeed exhaust and not the Normal one.
        Commands.Quit();
        Host.LoadScene("Main");
        Commands.Wait(0.1f);
        Assert.False(Active("Instantiated/FlyPlane(Clone)/Plane/Normal"));
        Assert.True(Active("Instantiated/FlyPlane(Clone)/Plane/2XSpeed"));
    }

    [Fact]
    public void Exchange_NegativeAmountAndTooFewCoins()
    {
        MainScene();
        Tap("Canvas/ExchangeBtn");
        // Typing "-3" returns no error, but the minus sign is dropped. The field holds 3, which is
        // valued at 30K, far above the 200 coins.
        Assert.Equal("", Commands.Type(Ex + "Amount", "-3"));
        Assert.Equal("3", Commands.Find(Ex + "Amount").GetComponent<InputField>().text);
        Assert.Equal("30K", Text(Ex + "Value"));
        Tap(Ex + "ExchangeBtn");
        Assert.Equal("Not enough coins!", Toast());
        Assert.Equal(200, Coins());
        Assert.Equal("0", Text("Canvas/TopUI/Special"));
        Assert.True(Active("Canvas/ExchangeDialog"));
    }

    [Fact]
    public void Shop_ButtonsFollowBalance()
    {
        MainScene();
        Tap("Canvas/ShopBtn");
        Button first = Commands.Find("Canvas/ShopDialog/AnimationHolder/Dialog/Planes/Viewport/Content/PlaneItem(Clone)[0]/BuyBtn").GetComponent<Button>();
        Assert.True(first.interactable);
        // Debiting 151 leaves 49. After the 1.1-second refresh, the first buy button is no longer
        // interactable.
        CurrencyController.DebitBalance(0, 151);
        Commands.Wait(1.1f);
        Assert.False(first.interactable);
    }
}
