/*
 * Serializable settings for one discount upgrade level: icon, price, description and the
 * percentage taken off prices.
 */
using UnityEngine;

[System.Serializable]
public class DiscountItemData
{
    public int level;
    public Sprite icon;
    public ulong price;
    public string description;
    public int discountPercentage;
    [HideInInspector]
    public CurrencyType currencyType = CurrencyType.Special;
}
