/*
 * Shows one tutorial hint at a time, based on saved progress. After a delay, and once no dialog is
 * open, it finds the first unmet step in this order: buying two planes, merging, running a plane,
 * returning a plane. It turns on that step's Animator object and hides the earlier hints. When all
 * four steps are done, HideGuides hides every hint.
 */
using UnityEngine;
using System.Collections;
public class GuideManager : MonoBehaviour
{
    public Animator buyGuide;
    public Animator mergeGuide;
    public Animator startGuide;
    public Animator returnGuide;

    public void UpdateAfter(float time)
    {
        // The coroutine starts only while this object is active, so a call made while it is
        // inactive is dropped and not retried.
        if(gameObject.activeSelf) 
            StartCoroutine(IEUpdateGuide(time));
    }

    private IEnumerator IEUpdateGuide(float time)
    {
        yield return new WaitForSeconds(time);
        // Checks again every half second, so no hint is picked while a dialog is still showing.
        while(GameManager.Instance.IsDialogShowed())
        {
            yield return new WaitForSeconds(0.5f);
        }
        if(Utilities.Utils.GetBuyedPlane() < 2)
        {
            buyGuide.gameObject.SetActive(true);
        }
        else if (!Utilities.Utils.GetMergedPlane())
        {
            buyGuide.gameObject.SetActive(false);
            mergeGuide.gameObject.SetActive(true);
        }
        else if (!Utilities.Utils.GetRunnedPlane())
        {
            buyGuide.gameObject.SetActive(false);
            mergeGuide.gameObject.SetActive(false);
            startGuide.gameObject.SetActive(true);
        }
        else if (!Utilities.Utils.GetReturnedPlane())
        {
            buyGuide.gameObject.SetActive(false);
            mergeGuide.gameObject.SetActive(false);
            startGuide.gameObject.SetActive(false);
            returnGuide.gameObject.SetActive(true);
        }
        else
        {
            HideGuides();
        }
    }

    public void HideGuides()
    {
        buyGuide.gameObject.SetActive(false);
        mergeGuide.gameObject.SetActive(false);
        startGuide.gameObject.SetActive(false);
        returnGuide.gameObject.SetActive(false);
    }
}
