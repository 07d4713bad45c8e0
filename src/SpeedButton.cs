/*
 * Shows either a speed icon or a countdown of the remaining speed_x2 time, updated once a second
 * by a coroutine, and raises GameManager's speedChanged with false when the countdown reaches
 * zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpeedButton : MonoBehaviour
{
    public GameObject speedIcon;
    public Text speedTimeTxt;
    private bool showTime;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(updateTimeCoro());

    }

    /// <summary>
    /// Switches between icon and countdown and restarts the ticking coroutine, stopping any running
    /// one first so only one loop updates the text.
    /// </summary>
    public void UpdateButtonState(bool showTime)
    {
        speedIcon.SetActive(!showTime);
        this.showTime = showTime;

        if (showTime)
        {
            UpdateTime();
        }
        else
        {
            speedTimeTxt.text = string.Empty;
        }

        StopAllCoroutines();
        StartCoroutine(updateTimeCoro());
    }

    private void UpdateTime()
    {
        if (showTime)
        {
            float timeLeft = Mathf.Max(0, (float)(CUtils.GetActionTime("speed_x2") - CUtils.GetCurrentTime()));
            TimeSpan span = TimeSpan.FromSeconds(timeLeft);
            speedTimeTxt.text = string.Format("{0:D2}:{1:D2}:{2:D2}", span.Hours, span.Minutes, span.Seconds);

            speedIcon.SetActive(false);

            // At zero the text shows 00:00:00, the event fires with false and the icon returns;
            // showTime stays set, so this repeats each tick until UpdateButtonState(false) is
            // called.
            if (timeLeft <= 0)
            {
                GameManager.Instance.speedChanged.Invoke(false);
                speedIcon.SetActive(true);
            }
        }
    }

    private IEnumerator updateTimeCoro()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            UpdateTime();
        }
    }
}
