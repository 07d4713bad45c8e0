using System.Collections;
using UnityEngine;

/// <summary>
/// Covers the screen on resume after a pause while the start interstitial shows.
/// </summary>
public class FakeLoading : MonoBehaviour
{
    public static bool showFakeLoading;
    public static bool fakeLoadingCurrentlyActive;
    public static FakeLoading Instance;

    public GameObject cover;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// An empty text lifts the cover; any other text puts it up.
    /// </summary>
    public void SetShowFakeLoading(string text)
    {
        fakeLoadingCurrentlyActive = !string.IsNullOrEmpty(text);
        cover.SetActive(fakeLoadingCurrentlyActive);
    }

    void OnApplicationPause(bool paused)
    {
        if (paused || !showFakeLoading)
        {
            return;
        }
        SetShowFakeLoading("Loading");
        // The ad's close handler lifts the cover; without an ad it goes after a short load.
        if (StartInterstitial.Instance != null && StartInterstitial.Instance.adLoaded)
        {
            StartInterstitial.Instance.ShowStartInterstitial();
        }
        else
        {
            StopAllCoroutines();
            StartCoroutine(LiftCoverAfter(2f));
        }
    }

    IEnumerator LiftCoverAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        SetShowFakeLoading(string.Empty);
    }
}
