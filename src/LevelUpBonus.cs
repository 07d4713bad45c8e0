/*
 * Grants and shows a level-up reward. ShowLevelUpBonus picks the reward kind from the global
 * rewards list, raises a world's saved parking-place or slot count in CPlayerPrefs and turns on
 * the matching reward items. It keeps the settled kind in type and the currentWorld flag in
 * fields. ClaimClick must run after it: ClaimClick reads those fields to credit currency or spawn
 * the new place or slot in the loaded scene, may show an interstitial, then closes the popup.
 */
using Numerics;
using UnityEngine;
using UnityEngine.UI;
using ZKWCryptoPlayerPrefs;

public class LevelUpBonus : MonoBehaviour
{
    public GameObject parkItem;
    public GameObject airlineItem;
    public GameObject coinItem;
    public Text levelTxt;
    public Text coinTxt;
    int value;
    /// <summary>
    /// Set by ShowLevelUpBonus when the world that got the new place or slot is the one now loaded;
    /// ClaimClick spawns objects only then.
    /// </summary>
    public bool currentWorld;
    /// <summary>
    /// The reward kind, after any fallback to Currency when nothing could be added; ClaimClick
    /// switches on it.
    /// </summary>
    private LevelUpRewardType type;
    public void ShowLevelUpBonus(int newLevel)
    {
        levelTxt.text = newLevel.ToString();
        SoundManager.instance.Play(SoundManager.Others.LevelUp, 1f);
        // All three items start hidden so only what is granted below is visible; ClaimClick also
        // reads their active state.
        airlineItem.SetActive(false);
        parkItem.SetActive(false);
        coinItem.SetActive(false);
        WorldData world = null;
        // Rewards are indexed from level 2: level 2 uses entry 0 and level 5 uses entry 3. A level
        // past the list, such as level 12 with 10 entries, gets Currency and leaves world null.
        if (newLevel - 2 < GameManager.Instance.globalData.rewards.Count)
        {
            type = GameManager.Instance.globalData.rewards[newLevel-2].type;
            world = GameManager.Instance.globalData.rewards[newLevel - 2].worldForPlaceAndParking;
        }
        else
        {
            type = LevelUpRewardType.Currency;
        }
        switch (type)
        {
            case LevelUpRewardType.Currency:
                coinItem.SetActive(true);
                // Only displays the amount here; the coins are credited in ClaimClick.
                coinTxt.text = CUtils.ShortenTheNumber(GameManager.Instance.globalData.currencyAmount);
                break;
            case LevelUpRewardType.ParkingAndSlot:
                currentWorld = false;
                bool add = false;

                Debug.Log("NUMOFP" + CPlayerPrefs.GetInt("num_of_placesW" + world.name));
                // First choice: the reward's own world, if it is unlocked and below its parking
                // cap. It gets one parking place, plus one slot if it is below its slot cap.
                if (CPlayerPrefs.GetInt("num_of_placesW" + world.name) < world.maxNumberOfParkingPlaces
                    && CPlayerPrefs.HasKey("Unlocked" + world.name))
                {
                    int count = CPlayerPrefs.GetInt("num_of_placesW" + world.name);
                    // A stored count below the world's starting number is raised to it before the
                    // increment, so a start of 4 with a stored 0 gives 5.
                    if (count < world.startingParkingPlaces)
                    {
                        count = world.startingParkingPlaces;
                    }
                    count = count + 1;
                    CPlayerPrefs.SetInt("num_of_placesW" + world.name, count);
                    add = true;

                    // count is reused for the slot tally, which is read from its own key.
                    count = CPlayerPrefs.GetInt("num_of_slotW" + world.name);
                    if (count < world.startingSlots)
                    {
                        count = world.startingSlots;
                    }
                    // The slot is added only while this world is below its slot cap.
                    if (count < world.maxNumerOfSlots)
                    {
                        count = count + 1;
                        CPlayerPrefs.SetInt("num_of_slotW" + world.name, count);
                        airlineItem.SetActive(true);
                    }
                    // Matches by name against the loaded world's data, so ClaimClick knows whether
                    // to spawn objects in the scene.
                    if(world.name == GameManager.Instance.data.name)
                    {
                        currentWorld = true;
                    }
                    parkItem.SetActive(true);
                }
                else if (CPlayerPrefs.GetInt("num_of_slotW" + world.name) < world.maxNumerOfSlots
                    && !add && CPlayerPrefs.HasKey("Unlocked" + world.name))
                {
                    int count = CPlayerPrefs.GetInt("num_of_slotW" + world.name);
                    if (count < world.startingSlots)
                    {
                        count = world.startingSlots;
                    }
                    count = count + 1;
                    CPlayerPrefs.SetInt("num_of_slotW" + world.name, count);
                    add = true;
                    if (world.name == GameManager.Instance.data.name)
                    {
                        currentWorld = true;
                    }
                    airlineItem.SetActive(true);
                }
                else
                {
                    // Last choice: the first unlocked world, in GameManager.Instance.worlds order,
                    // that is below either cap. It gets one parking place and one slot, each only
                    // while under its own cap. The break ends the search after that one world.
                    foreach (WorldGameObjectAndData w in GameManager.Instance.worlds)
                    {
                        if (CPlayerPrefs.GetInt("num_of_placesW" + w.data.name) < w.data.maxNumberOfParkingPlaces ||
                           CPlayerPrefs.GetInt("num_of_slotW" + w.data.name) < w.data.maxNumerOfSlots)
                        {
                            if (!add && CPlayerPrefs.HasKey("Unlocked" + w.data.name))
                            {
                                bool addparking = false;
                                bool addslot = false;
                                int count = CPlayerPrefs.GetInt("num_of_placesW" + w.data.name);
                                if (count < w.data.startingParkingPlaces)
                                {
                                    count = w.data.startingParkingPlaces;
                                }
                                if (count < w.data.maxNumberOfParkingPlaces)
                                {
                                    count += 1;
                                    addparking = true;
                                    CPlayerPrefs.SetInt("num_of_placesW" + w.data.name, count);
                                }
                                count = CPlayerPrefs.GetInt("num_of_slotW" + w.data.name);
                                if (count < w.data.startingSlots)
                                {
                                    count = w.data.startingSlots;
                                }
                                if (count < w.data.maxNumerOfSlots)
                                {
                                    count = count + 1;
                                    addslot = true;
                                    CPlayerPrefs.SetInt("num_of_slotW" + w.data.name, count);
                                }
                                add = true;
                                if (w.data.name == GameManager.Instance.data.name)
                                {
                                    currentWorld = true;
                                }
                                if (addparking) parkItem.SetActive(true);
                                if (addslot) airlineItem.SetActive(true);
                                break;
                            }
                        }
                    }
                    // When no world could take anything, the reward becomes currency and type is
                    // overwritten, so ClaimClick credits coins instead.
                    if (!add)
                    {
                        type = LevelUpRewardType.Currency;
                        coinItem.SetActive(true);
                        coinTxt.text = CUtils.ShortenTheNumber(GameManager.Instance.globalData.currencyAmount);
                    }
                }
                
                break;
            // Same order for parking only: first the reward's world, then the first unlocked world
            // in list order still under its parking cap.
            case LevelUpRewardType.ParkingPlace:
                currentWorld = false;
                add = false;
                if (CPlayerPrefs.GetInt("num_of_placesW" + world.name) < world.maxNumberOfParkingPlaces
                    && CPlayerPrefs.HasKey("Unlocked" + world.name))
                {
                    int count = CPlayerPrefs.GetInt("num_of_placesW" + world.name);
                    if (count < world.startingParkingPlaces)
                    {
                        count = world.startingParkingPlaces;
                    }
                    count = count + 1;
                    CPlayerPrefs.SetInt("num_of_placesW" + world.name, count);
                    add = true;
                    if (world.name == GameManager.Instance.data.name)
                    {
                        currentWorld = true;
                    }
                    parkItem.SetActive(true);
                }
                else
                {
                    foreach (WorldGameObjectAndData w in GameManager.Instance.worlds)
                    {
                        if (CPlayerPrefs.GetInt("num_of_placesW" + w.data.name) < w.data.maxNumberOfParkingPlaces && !add && CPlayerPrefs.HasKey("Unlocked" + w.data.name))
                        {
                            int count = CPlayerPrefs.GetInt("num_of_placesW" + w.data.name);
                            if (count < w.data.startingParkingPlaces)
                            {
                                count = w.data.startingParkingPlaces;
                            }
                            count = count + 1;
                            CPlayerPrefs.SetInt("num_of_placesW" + w.data.name, count);
                            add = true;
                            if (w.data.name == GameManager.Instance.data.name)
                            {
                                currentWorld = true;
                            }
                            parkItem.SetActive(true);
                            break;
                        }
                    }
                    if (!add)
                    {
                        type = LevelUpRewardType.Currency;
                        coinItem.SetActive(true);
                        coinTxt.text = CUtils.ShortenTheNumber(GameManager.Instance.globalData.currencyAmount);
                    }
                }
                break;
            // Slot rewards do not use the configured world. They go to the first unlocked world in
            // list order that is below its slot cap.
            case LevelUpRewardType.Slot:
                currentWorld = false;
                add = false;
                foreach (WorldGameObjectAndData w in GameManager.Instance.worlds)
                {
                    if (CPlayerPrefs.GetInt("num_of_slotW" + w.data.name) < w.data.maxNumerOfSlots && !add
                        && CPlayerPrefs.HasKey("Unlocked" + w.data.name))
                    {
                        int count = CPlayerPrefs.GetInt("num_of_slotW" + w.data.name);
                        if (count < w.data.startingSlots)
                        {
                            count = w.data.startingSlots;
                        }
                        count = count + 1;
                        CPlayerPrefs.SetInt("num_of_slotW" + w.data.name, count);
                        add = true;
                        if (w.data.name == GameManager.Instance.data.name)
                        {
                            currentWorld = true;
                        }
                        airlineItem.SetActive(true);
                        break;
                    }
                }
                if (!add)
                {
                    type = LevelUpRewardType.Currency;
                    coinItem.SetActive(true);
                    coinTxt.text = CUtils.ShortenTheNumber(GameManager.Instance.globalData.currencyAmount);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Acts on type, currentWorld and the item states left by the last ShowLevelUpBonus. The saved
    /// counts were already written there, so this only credits currency or updates the live scene.
    /// </summary>
    public void ClaimClick()
    {
        switch (type)
        {
            case LevelUpRewardType.Currency:
                // Credits globalData.currencyAmount, the same figure shown in coinTxt.
                CurrencyController.CreditBalance(0, GameManager.Instance.globalData.currencyAmount);
                break;
            case LevelUpRewardType.ParkingAndSlot:
                // Other worlds need no scene change now. Their saved counts are only read from
                // storage. The shown items tell which of the two was added.
                if (currentWorld && airlineItem.activeSelf)
                {
                    GameManager.Instance.slotManager.SpawnASlot();
                    GameManager.Instance.slotManager.UpdatePosition();
                    GameManager.Instance.slotManager.UpdateState();
                }
                if (currentWorld && parkItem.activeSelf)
                {
                    GameManager.Instance.parkingManager.SpawnNewPlace();
                }
                break;
            case LevelUpRewardType.ParkingPlace:
                // Only the loaded world gets its new parking place spawned now.
                if (currentWorld)
                {
                    GameManager.Instance.parkingManager.SpawnNewPlace();
                }
                break;
            case LevelUpRewardType.Slot:
                if (currentWorld)
                {
                    GameManager.Instance.slotManager.SpawnASlot();
                    GameManager.Instance.slotManager.UpdatePosition();
                    GameManager.Instance.slotManager.UpdateState();
                }
                break;
            default:
                break;
        }
        // The interstitial is skipped when no AdsManager exists; the popup closes either way.
        if(AdsManager.Instance != null)
            AdsManager.Instance.ShowInterstitial();

        GameManager.Instance.CloseBonus();
    }
}
