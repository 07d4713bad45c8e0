/*
 * Serializable settings for one airline upgrade level: its icon, goal and run-slot sprites, price,
 * description and earning bonus percentage.
 */
using UnityEngine;

[System.Serializable]
public class AirlineItemData
{
    public int level;
    public Sprite icon;
    public Sprite goalSprite;
    public Sprite emptySlotSprite;
    public Sprite fullSlotSprite;
    public ulong price;
    public string description;
    public int earningIncreasePercentage;
    /// <summary>
    /// Hidden from the Inspector, so each item keeps the Special currency unless code assigns
    /// another.
    /// </summary>
    [HideInInspector]
    public CurrencyType currencyType = CurrencyType.Special;
}
