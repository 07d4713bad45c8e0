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
