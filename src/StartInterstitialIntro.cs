/*
 * Drives a startup progress bar for up to timeout seconds and, when it fills or time runs out,
 * either shows a start interstitial if one is loaded or loads the Splash scene with the
 * fake-loading flag set. SpeedUp switches the bar from time-based filling to a fixed step per
 * frame. A resume from pause before the ad was shown clears the loaded flag, which sends the flow
 * to the Splash scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class StartInterstitialIntro : MonoBehaviour
{
	public static float timeout = 15.0f;
	public Image progressBar;
	public Image blackBg;
	private bool stopTimer;
    private bool speedUp;
    private bool interstitialCalled;
    public static float normalStep = 0;
    public static float speedupStep = 0;
    public static float step = 0;

    private static StartInterstitialIntro instance;

	public static StartInterstitialIntro Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(StartInterstitialIntro )) as StartInterstitialIntro;
			}

			return instance;
		}
	}

	void Start()
	{
        speedupStep = 0.017f;
		StartCoroutine ("StartProgressBar");
	}

	/// <summary>
	/// After a 0.2 second delay the fill is elapsed / timeout, so 7.5 seconds in gives 0.5; after
	/// SpeedUp it grows by 0.017 per frame instead, about 59 frames from empty. Image clamps
	/// fillAmount to 1, which lets the equality test end the loop.
	/// </summary>
	IEnumerator StartProgressBar()
	{
		yield return new WaitForSeconds (0.2f);
		float currentTime = Time.time;
		while ((Time.time - currentTime <= timeout) && !stopTimer)
		{
            if (!speedUp)
            {
                step = (Time.time - currentTime) / timeout;
                progressBar.fillAmount = step;
            }else
            {
                progressBar.fillAmount += step;
            }
			
			if(progressBar.fillAmount == 1)
			{
                stopTimer = true;
			}

			yield return null;
		}
        progressBar.fillAmount = 1;
        HandleStartInterstitial();
	}

    public void SpeedUp()
    {
        speedUp = true;
        step = speedupStep;
    }

    private void HandleStartInterstitial()
    {
       if(StartInterstitial.Instance.adLoaded)
       {
            Debug.Log("START INTERSTITIAL, AD JE LOADED POZOVI START");
            interstitialCalled = true;
            blackBg.enabled = true;
            StartInterstitial.Instance.ShowStartInterstitial();
        }
       else
       {
            Debug.Log("START INTERSTITIAL, AD NIJE LOADED UCITAJ SPLASH SCENU");

            EnableFakeLoadingAndLoadSplash();
       }
    }

    public void EnableFakeLoadingAndLoadSplash()
    {
        FakeLoading.showFakeLoading = true;
        StartInterstitial.appStart = false;
        Application.LoadLevel("Splash");
    }

    void OnApplicationPause(bool status)
    {
        if(!status && StartInterstitial.Instance.adLoaded)
        {
            if(!interstitialCalled)
            {
                Debug.Log("OnApplicationPause ali Resume, RESETUJEM SAMO AD LOADED");
                StartInterstitial.Instance.adLoaded = false;
            }
            else
            {
                Debug.Log("VEC JE BIO POZVAN INTERSTITIAL, NE RADIM NISTA");
            }
        }
    }
}
