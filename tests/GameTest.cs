/*
 * Gives each test a fresh game world and a player's-eye toolkit for it: the constructor points
 * PlayerPrefs at a temporary file, resets the Host, wipes saved prefs, puts static flags of the
 * intro, ads and loading classes back to launch values and registers the scenes. The helpers then
 * drive and read that world through Host and Commands. Because that state is static, the assembly
 * attribute runs tests one at a time.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A clean world per test, as a new process would have, and the player's view of it.
public abstract class GameTest
{
    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-prefs.json"));
        Host.Reset();
        PlayerPrefs.DeleteAll();
        StartInterstitial.appStart = true;
        FakeLoading.showFakeLoading = false;
        FakeLoading.fakeLoadingCurrentlyActive = false;
        AdsManager.videoReady = false;
        Scenes.Register();
    }

    protected static GameManager GM => GameManager.Instance;
    protected static void MainScene() { Host.LoadScene("Main"); Commands.Wait(0.1f); }
    protected static void Launch() { Commands.Start(); Commands.Wait(6); }
    protected static long Coins() => long.Parse(CurrencyController.GetBalance(0).ToString());
    protected static long Eps() => long.Parse(GM.EarningPerSec.ToString());
    protected static Plane PlaneAt(int i) => Host.Find("Parking/Place" + i).GetComponent<ParkingPlace>().GetPlane();
    protected static void Spawn(int level, int place)
    {
        // Callers give the plane level counted from 1, and the game takes it counted from 0, so
        // Spawn(3, 0) passes 2; one frame is then waited so the plane is in place.
        GM.SpawnAPlane(level - 1, GM.parkingManager.places[place], false);
        Commands.Wait(Host.FrameTime);
    }
    protected static string Text(string path) => Commands.Find(path).GetComponent<Text>().text;
    protected static bool Active(string path) => Commands.Find(path)?.activeInHierarchy == true;
    protected static void Tap(string path) => Assert.Equal("", Commands.Tap(path));
    protected static void Drag(int place, string to) => Assert.Equal("", Commands.Drag("Parking/Place" + place + "/Plane(Clone)", to));
    protected static void Buy() => Tap("Canvas/BuyBtn");
    protected static string Toast() => Active("Canvas/Toast/Message") ? Text("Canvas/Toast/Message") : null;

    // Waits until the next earnings credit, so that a following short action sees none.
    protected static void AfterTick()
    {
        long c = Coins();
        // The cap of 60 frames stops the wait when no credit comes, as with nothing flying.
        for (int i = 0; i < 60 && Coins() == c; i++) Commands.Wait(Host.FrameTime);
    }
}
