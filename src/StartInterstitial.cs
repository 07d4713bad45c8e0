/*
 * Loads and shows an AdMob interstitial at app start and after fake loading screens. Start waits
 * half a second, initializes Mobile Ads with IDs from AdsManager, subscribes the handlers and
 * requests the first ad. While appStart is set, either a loaded ad or a failed load speeds up the
 * intro. On close, control returns to the intro, or to FakeLoading when appStart is cleared, and a
 * fresh ad is requested. The static appStart flag picks between these paths and also gates
 * ShowStartInterstitial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;

public class StartInterstitial : MonoBehaviour
{
    private static StartInterstitial instance;

    public static bool appStart = true;

    private InterstitialAd startInterstitial;


    public bool adLoaded;


    public static StartInterstitial Instance
    {
        get
        {
            // Looked up in the scene on first access and then cached; stays null if no
            // StartInterstitial exists.
            if (instance == null) instance = FindObjectOfType(typeof(StartInterstitial)) as StartInterstitial;

            return instance;
        }
    }

    private void Awake()
    {
        // Kept across scene loads so the ad and its handlers outlive the startup scene.
        DontDestroyOnLoad(gameObject);
    }

    private IEnumerator Start()
    {
        // Ad setup waits half a second before it reads IDs from AdsManager.Instance.
        yield return new WaitForSeconds(0.5f);

        MobileAds.Initialize(AdsManager.Instance.adMobAppID);
        this.startInterstitial = new InterstitialAd(AdsManager.Instance.startInterstitalAdMobId);
        this.startInterstitial.OnAdLoaded += HandleOnAdLoaded;
        this.startInterstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        this.startInterstitial.OnAdOpening += HandleOnAdOpened;
        this.startInterstitial.OnAdClosed += HandleOnAdClosed;
        AdRequest request = new AdRequest.Builder().Build();
        this.startInterstitial.LoadAd(request);
    }


    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("START INTERSTITIAL AD LOADED: ");
        adLoaded = true;
        if (appStart) StartInterstitialIntro.Instance.SpeedUp();
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("START INTERSTITIAL AD FAILED TO LOAD");
        if (appStart) StartInterstitialIntro.Instance.SpeedUp();
    }

    public void HandleOnAdOpened(object sender, EventArgs args)
    {
        Debug.Log("START INTERSTITIAL AD OPENED! Displayed i to");
    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        Debug.Log("START INTERSTITIAL AD CLOSED!!");
        adLoaded = false;

        if (appStart)
        {
            Debug.Log("APP START TU JE CLOSED");
            StartInterstitialIntro.Instance.EnableFakeLoadingAndLoadSplash();
        }
        else
        {
            Debug.Log("POSLE KASNIJE");
            FakeLoading.Instance.SetShowFakeLoading(string.Empty);
        }

        // A new ad is requested after each close, so adLoaded can become true again for the next
        // show.
        startInterstitial.LoadAd(new AdRequest.Builder().Build());
    }


    public void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
        startInterstitial.Destroy();
    }

    public void ShowStartInterstitial()
    {
        if (FakeLoading.fakeLoadingCurrentlyActive || appStart)
        {
            Debug.Log("START INTERSTITIAL PUSHTEN");
            startInterstitial.Show();
        }
    }
}
