/*
 * Waits 2.5 seconds, fades the first child image toward black, then initializes ads and loads the
 * Main scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class SplashLoading : MonoBehaviour 
{
	private IEnumerator Start ()
	{
		yield return new WaitForSeconds (2.5f);
		float alpha = 0f;

		while(alpha < 1f)
		{
			alpha+=0.03f;
			// Alpha stops near 1.02 after 34 steps, so dividing by 1.1 leaves the overlay at about
			// 0.93 opacity.
			transform.GetChild (0).GetComponent<Image> ().color = new Color (0f, 0f, 0f, alpha/1.1f);
			yield return new WaitForSeconds (0.01f);
		}

		AdsManager.Instance.Initialize ();
		SceneManager.LoadScene ("Main");
	}
}
