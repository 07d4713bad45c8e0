/*
 * Keeps an icon beside a text by estimating the text width from its length, repositioning only
 * when the length changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextWithIcon : MonoBehaviour
{
    public GameObject icon;
    public Text text;
    public bool isLeft;
    private int lastLength;

    public void UpdateIconPosition()
    {
        // 4 characters at font size 20 give 50, so the icon sits at -25 or 25.
        var pos = (text.text.Length) * text.fontSize * 0.5f + 10f;
        icon.transform.localPosition = new Vector3(isLeft ? -pos/2 : pos/2, 0);
    }

    private void FixedUpdate()
    {
        if(lastLength != text.text.Length)
        {
            lastLength = text.text.Length;
            UpdateIconPosition();
        }
    }
}
