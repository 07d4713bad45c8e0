/*
 * Shows the remaining time of the speed_x2 boost as timer text and a fill bar, refreshed once a
 * second while the dialog runs, and sells more boost time for coins. A purchase extends the stored
 * end time rather than replacing it, and the buy button is disabled while 1200 seconds or more
 * remain.
 */
using System;
using Numerics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpeedX2Dialog : MonoBehaviour
{
    public Text timer;
    public Image progress;
    private GameObject buyBtn;

    public void ShowDialog()
    {
        buyBtn = transform.Find("Dialog/BuyBtn").gameObject;
        UpdateTime();
        StopAllCoroutines();
        StartCoroutine(updateTimeCoro());
    }

    private void UpdateTime()
    {
        float timeLeft = Mathf.Max(0, (float)(CUtils.GetActionTime("speed_x2") - CUtils.GetCurrentTime()));
        TimeSpan span = TimeSpan.FromSeconds(timeLeft);
        timer.text = string.Format("{0:D2}:{1:D2}:{2:D2}",span.Hours, span.Minutes, span.Seconds);
        // The bar is full at eight times x2SpeedTime; if x2SpeedTime is 150, 600 seconds left
        // fills it halfway and anything past 1200 is clamped to 1.
        float filled = Mathf.Min(1,timeLeft / (GlobalVariables.x2SpeedTime * 8));
        progress.fillAmount = filled;
        Debug.Log("UPDATE TIME 2X speed");
        if(timeLeft >= 1200)
        {
       
          buyBtn.GetComponent<Button>().interactable = false;
        }
        else
        {
            buyBtn.GetComponent<Button>().interactable = true;
        }
    }

    private IEnumerator updateTimeCoro()
    {
        while (true)
        {
        UpdateTime();
           
            yield return new WaitForSeconds(1);
        }
    }

    public void BuySpeedX2()
    {
        SoundManager.instance.Play(SoundManager.Others.Buy, 1);
        if (CurrencyController.GetBalance(0) >= GlobalVariables.x2SpeedCost)
        {
            CurrencyController.DebitBalance(0, GlobalVariables.x2SpeedCost);

            float timeLeft = Mathf.Max(0, (float)(CUtils.GetActionTime("speed_x2") - CUtils.GetCurrentTime()));
            // state is true only when no boost time was left, so speedChanged fires with true when
            // the boost starts and not when it is extended.
            var state = timeLeft > 0 ? false : true;
            // Each purchase adds x2SpeedTime seconds to what is left. With 100 seconds left, the
            // new end is now plus 250.
            CUtils.SetActionTime("speed_x2", GlobalVariables.x2SpeedTime + timeLeft +
            CUtils.GetCurrentTime());

            if (state)
                GameManager.Instance.speedChanged.Invoke(state);

            UpdateTime();
        }
        else
        {
            Toast.instance.ShowMessage("Not enough coins!", 1.2f);
        }
    }
}
