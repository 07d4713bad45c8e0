using UnityEngine;

public class RunSlot : MonoBehaviour
{
    /// <summary>
    /// Shows the full or the empty sprite.
    /// </summary>
    public void UpdateSprite(bool hasPlane, Sprite emptySlot, Sprite fullSlot)
    {
        GetComponent<SpriteRenderer>().sprite = hasPlane ? fullSlot : emptySlot;
    }
}
