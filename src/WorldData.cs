/*
 * Holds one world's settings as a ScriptableObject and persists its earnings bonus, discount and
 * unlock state in CPlayerPrefs under keys made from a prefix plus the asset name. OnEnable loads
 * the two percentages and the unlock flag; Save writes the percentages back after the shop changes
 * them.
 */
using System.Collections.Generic;
using UnityEngine;
using ZKWCryptoPlayerPrefs;

[CreateAssetMenu(fileName = "World DATA SO", menuName = "Create World Data")]
public class WorldData : ScriptableObject
{
    public bool locked;
    public string priceToUnlock;
    public Sprite currencySprite;

    public GameObject planePrefab;
    public GameObject flyPlanePrefab;
    public GameObject giftBoxPrefab;

    public int airplanePriceIncreaseRate;

    public Sprite defaultGoalSprite;
    public Sprite defaultEmptySlotSprite;
    public Sprite defaultFullSlotSprite;

    public GameObject airlineShopItemPrefab;
    public GameObject planeShopItemPrefab;

    public long BASE_PRICE = 50;
    public int experienceEarningMultiplier = 1;

    public int airplaneSpeedIncreasePercent = 5;

    public int startingParkingPlaces = 4;
    public int startingSlots = 2;

    public int maxNumberOfParkingPlaces = 12;
    public int maxNumerOfSlots = 10;

    public List<PlaneData> planesData;
    public List<AirlineItemData> airlineItems;
    public List<DiscountItemData> discountItems;

    [HideInInspector]
    public int EarningsIncreasePercent;

    [HideInInspector]
    public int DiscountPercent;

    private void OnEnable()
    {
        // Both fields are reset first so a value left on the asset instance does not carry over
        // when no stored key exists.
        EarningsIncreasePercent = 0;
        DiscountPercent = 0;

        // A clone's name has its (Clone) suffix cut, so World1(Clone) reads the same keys as
        // World1.
        if (name.Contains("(Clone)"))
        {
            name = name.Remove(name.IndexOf("(Clone)"));
        }

        if (CPlayerPrefs.HasKey("EarningsIncrease" + name))
        {
            EarningsIncreasePercent = CPlayerPrefs.GetInt("EarningsIncrease" + name);
        }
        else
        {
            EarningsIncreasePercent = 0;
        }

        if (CPlayerPrefs.HasKey("Discount" + name))
        {
            DiscountPercent = CPlayerPrefs.GetInt("Discount" + name);
        }
        else
        {
            DiscountPercent = 0;
        }

        // Once the Unlocked key exists the world stays unlocked; an asset that starts unlocked
        // writes that key, so the flag survives later loads.
        if (CPlayerPrefs.HasKey("Unlocked" + name))
        {
            locked = false;
        }

        if (!locked)
        {
            CPlayerPrefs.SetInt("Unlocked" + name, 1);
        }

        CPlayerPrefs.Save();
    }

    public void Save()
    {
        CPlayerPrefs.SetInt("EarningsIncrease" + name, EarningsIncreasePercent);
        CPlayerPrefs.SetInt("Discount" + name, DiscountPercent);
        CPlayerPrefs.Save();
    }
}
