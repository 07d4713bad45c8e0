using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Toast : MonoBehaviour
{
    public static Toast instance;

    public Text messageText;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A new message replaces the shown one and restarts the time until it hides.
    /// </summary>
    public void ShowMessage(string text, float seconds)
    {
        messageText.text = text;
        messageText.gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(HideAfter(seconds));
    }

    IEnumerator HideAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        messageText.gameObject.SetActive(false);
    }
}
