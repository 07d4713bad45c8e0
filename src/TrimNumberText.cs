using Numerics;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Text subclass in which every text assignment also runs UpdateText.
/// </summary>
public class TrimNumberText : Text
{

    public void UpdateText()
    {
        // Writes base.text so the override below does not run again.
        long number;
        if (long.TryParse(base.text, out number))
        {
            base.text = CUtils.ShortenTheNumber(number);
        }
    }

    public override string text
    {
        get
        {
            return base.text;
        }

        set
        {
            base.text = value;
            UpdateText();
        }
    }
}
