using UnityEngine;

public class RunSlot : MonoBehaviour
{
    /// <summary>
    /// Shows the full or the empty sprite. The airline level read here is not used.
    /// </summary>
    public void UpdateSprite(bool hasPlane, Sprite emptySlot, Sprite fullSlot)
    {
        int level = Utilities.Utils.GetUnlockedAirlineLevel();
        GetComponent<SpriteRenderer>().sprite = hasPlane ? fullSlot : emptySlot;
    }
}
