/*
 * Keeps one ads object alive across scene loads and wraps the interstitial and rewarded ads.
 * Initialize starts the SDK and loads one ad of each kind. Load, fail and close events keep the
 * ready flags current, and each close starts a fresh load. The Show methods do nothing until their
 * flag is set. A completed rewarded video spawns the plane at unlockCarLevel through GameManager.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Kept across scenes from the first one; owns the interstitial and the rewarded video.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    /// <summary>
    /// Static, so it is read without the instance; it is set on load and cleared on close.
    /// </summary>
    public static bool videoReady;
    // Index of the plane that the rewarded video gives.
    public static int unlockCarLevel;

    public string adMobAppID;
    public string startInterstitalAdMobId;
    public string interstitialAdMobId;
    public string rewardedAdMobId;

    private InterstitialAd interstitial;
    private bool interstitialLoaded;
    private RewardedAd rewardedAd;

    void Awake()
    {
        // A later copy destroys itself, so the first instance is the one that stays.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Initialize()
    {
        MobileAds.Initialize(adMobAppID);

        interstitial = new InterstitialAd(interstitialAdMobId);
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.LoadAd(new AdRequest.Builder().Build());

        LoadRewardedAd();
    }

    public void ShowInterstitial()
    {
        if (interstitialLoaded)
        {
            interstitial.Show();
        }
    }

    public void ShowVideoReward()
    {
        if (videoReady)
        {
            rewardedAd.Show();
        }
    }

    void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        interstitialLoaded = true;
    }

    void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        interstitialLoaded = false;
    }

    void HandleInterstitialClosed(object sender, EventArgs args)
    {
        interstitialLoaded = false;
        // The same interstitial object is loaded again after each close.
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    // A rewarded ad is shown once, so a new one is made for every load.
    void LoadRewardedAd()
    {
        rewardedAd = new RewardedAd(rewardedAdMobId);
        rewardedAd.OnAdLoaded += HandleRewardedLoaded;
        rewardedAd.OnUserEarnedReward += HandleUserEarnedReward;
        rewardedAd.OnAdClosed += HandleRewardedClosed;
        rewardedAd.LoadAd(new AdRequest.Builder().Build());
    }

    void HandleRewardedLoaded(object sender, EventArgs args)
    {
        videoReady = true;
    }

    void HandleUserEarnedReward(object sender, EventArgs args)
    {
        // unlockCarLevel is read only when the reward arrives, so it must be set before
        // ShowVideoReward.
        GameManager.Instance.CheckAndSpawnNewPlane(unlockCarLevel, false);
    }

    void HandleRewardedClosed(object sender, EventArgs args)
    {
        videoReady = false;
        LoadRewardedAd();
    }
}
