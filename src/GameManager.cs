/*
 * Runs the main scene. Start copies the current world's data and shows only that world. It then
 * builds the parking places and run slots, restores this world's saved planes and starts a loop
 * that credits EarningPerSec to currency 0 every second. Planes are saved as level, flying flag
 * and place index, together with a last_save time stamp, on pause and on quit. That stamp drives
 * the offline-earning popup on start and on resume. Buying goes through CheckAndSpawnNewPlace,
 * which finds a free place, charges the discounted price, raises the stored price and calls
 * SpawnAPlane.
 */
using System.Collections;
using System.Collections.Generic;
using Numerics;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using ZKWCryptoPlayerPrefs;

/// <summary>
/// The Main scene's controller: sets up the current world, restores and saves the parked planes,
/// buys and spawns planes and credits the earnings every second.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. ParkingManager reads data through it while placing parking spots, which is why
    /// Start fills data before InitPlaces.
    /// </summary>
    public static GameManager Instance;

    public List<WorldGameObjectAndData> worlds;
    public int currentWorld;
    [HideInInspector]
    public WorldData data;
    public GlobalData globalData;

    public ParkingManager parkingManager;
    public RunSlotManager slotManager;
    public GuideManager guideManager;
    public PlayerLevel playerLevel;
    public GameObject deleteBin;
    // Parent of the planes flying on the track.
    public GameObject instantiated;
    public Text buyPrice;
    public Text earningSpeedText;
    public GameObject coinEffect;
    public GameObject particleExpPrefab;
    public LevelUpBonus levelUpBonus;
    public MergePlanePopUp mergePlanePopUp;
    public OfflineEarning offlineEarning;
    // Shop, speed x2, exchange, career and the merge popup.
    public GameObject[] dialogs;

    public UnityBoolEvent speedChanged = new UnityBoolEvent();
    [HideInInspector]
    public bool hasSpeedX2;
    [HideInInspector]
    public BigInteger EarningPerSec = 0;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // The copy's OnEnable strips "(Clone)", so it loads the keys saved under the asset's name.
        data = Instantiate(worlds[currentWorld].data);
        // Only the chosen world's object stays active; every other entry in worlds is switched
        // off.
        for (int i = 0; i < worlds.Count; i++)
        {
            worlds[i].worldGameObject.SetActive(i == currentWorld);
        }
        speedChanged.AddListener(OnSpeedChanged);

        // Places must exist before LoadPlanes, because each saved plane is put on
        // places[parkingIndex].
        parkingManager.InitPlaces();
        slotManager.InitSlots();
        slotManager.UpdateState();
        // Read before LoadPlanes so that restored planes get the doubled speed in SpawnAPlane.
        hasSpeedX2 = Utils.IsSpeedX2();
        LoadPlanes();
        UpdateCarExhaustParticles(hasSpeedX2);
        slotManager.speedBtn.UpdateButtonState(hasSpeedX2);

        UpdateBuyPrice();
        UpdateEarningSpeedText();
        ShowOfflineEarning();

        if (!Utils.IsGuideDone())
        {
            guideManager.UpdateAfter(0.5f);
        }
        StartCoroutine(CreditEarnings());
    }

    IEnumerator CreditEarnings()
    {
        while (true)
        {
            // Each tick adds one second's worth: at 25 per second, the balance gains 250 over ten
            // ticks. The loop runs as long as this object's coroutines do.
            yield return new WaitForSeconds(1);
            CurrencyController.CreditBalance(0, EarningPerSec);
            UpdateEarningSpeedText();
        }
    }

    void LoadPlanes()
    {
        // Each world has its own save: the key ends with the world data's name. No saved text
        // means there is nothing to restore.
        string json = CPlayerPrefs.GetString("save_objectW" + data.name, string.Empty);
        if (string.IsNullOrEmpty(json))
        {
            return;
        }
        SaveObject save = JsonUtility.FromJson<SaveObject>(json);
        foreach (PlaneObject p in save.listPlanes)
        {
            // Level is stored one above the data index, so level 3 spawns from planesData[2] and
            // SpawnAPlane sets level back to 3. parkingIndex must be below places.Count.
            Plane plane = SpawnAPlane(p.level - 1, parkingManager.places[p.parkingIndex], false);
            if (p.flying)
            {
                plane.StartFlyRandomPositionOnPath(true);
            }
        }
    }

    void SavePlanes()
    {
        SaveObject save = new SaveObject();
        // Only occupied places are written, each with its own index, so LoadPlanes puts every
        // plane back on the same place.
        for (int i = 0; i < parkingManager.places.Count; i++)
        {
            Plane plane = parkingManager.places[i].GetPlane();
            if (plane != null)
            {
                PlaneObject p = new PlaneObject();
                p.level = plane.level;
                p.flying = plane.flying;
                p.parkingIndex = i;
                save.listPlanes.Add(p);
            }
        }
        CPlayerPrefs.SetString("save_objectW" + data.name, JsonUtility.ToJson(save));
        CUtils.SetActionTime("last_save", CUtils.GetCurrentTime());
        CPlayerPrefs.Save();
    }

    void OnApplicationPause(bool paused)
    {
        // Pausing saves the planes and the time stamp; resuming measures from that stamp and
        // offers the earnings.
        if (paused)
        {
            SavePlanes();
        }
        else
        {
            ShowOfflineEarning();
        }
    }

    void OnApplicationQuit()
    {
        SavePlanes();
    }

    /// <summary>
    /// Offers the earnings of the seconds since the last save.
    /// </summary>
    void ShowOfflineEarning()
    {
        double saved = CUtils.GetActionTime("last_save");
        // Fractions are cut off: saved at 1000 and now 1090.7 gives 90 seconds. If any of the
        // three checks fails, such as nothing earned per second, the popup is skipped.
        long seconds = (long)(CUtils.GetCurrentTime() - saved);
        if (EarningPerSec > 0 && saved > 0 && seconds > 0)
        {
            offlineEarning.gameObject.SetActive(true);
            offlineEarning.ShowEarning(new BigInteger(seconds));
        }
    }

    public void CloseOffEarning()
    {
        offlineEarning.gameObject.SetActive(false);
    }

    public void BuyPlaneClick()
    {
        SoundManager.instance.Play(SoundManager.Others.Buy);
        CheckAndSpawnNewPlane(Utils.GetCurrentPlaneIndex(), true);
    }

    /// <summary>
    /// Puts plane index on the first empty place; with pay, the discounted price is debited and
    /// the plane's price rises by airplanePriceIncreaseRate percent.
    /// </summary>
    public void CheckAndSpawnNewPlane(int index, bool pay)
    {
        // The place is checked before any coins are taken, so a full lot costs nothing.
        ParkingPlace place = parkingManager.GetEmptyPlace();
        if (place == null)
        {
            Toast.instance.ShowMessage("No more parking space", 1.2f);
            return;
        }
        if (pay)
        {
            // Multiplying before dividing keeps integer precision: price 1000 with discount 20
            // costs 1000 * 80 / 100 = 800.
            BigInteger price = Utils.GetPrice(index) * (100 - data.DiscountPercent) / 100;
            if (!CurrencyController.DebitBalance(0, price))
            {
                Toast.instance.ShowMessage("Not enough coins!", 1.2f);
                return;
            }
            // The rise is applied to the undiscounted price: 1000 at a 10 percent rate becomes
            // 1100, and the next buy with discount 20 costs 880.
            Utils.SetPrice(index, Utils.GetPrice(index) * (100 + data.airplanePriceIncreaseRate) / 100);
            UpdateBuyPrice();
        }
        // With pay false the plane is given free, yet it still counts as bought below.
        SpawnAPlane(index, place, false);
        Utils.SetBuyedPlane(Utils.GetBuyedPlane() + 1);
        if (!Utils.IsGuideDone())
        {
            guideManager.HideGuides();
            guideManager.UpdateAfter(0.5f);
        }
    }

    /// <summary>
    /// The plane becomes the place's child 1, before a merging plane that is still there until
    /// the end of the frame.
    /// </summary>
    public Plane SpawnAPlane(int index, ParkingPlace place, bool merged)
    {
        GameObject obj = Instantiate(data.planePrefab, place.transform.position, Quaternion.identity);
        obj.transform.SetParent(place.transform);
        obj.transform.SetSiblingIndex(1);
        Plane plane = obj.GetComponent<Plane>();
        plane.level = index + 1;
        plane.earnings = data.planesData[index].earnings;
        // Only planes spawned now pick up the doubled speed; planes already flying are updated
        // through the slot manager when the speed flag changes.
        plane.speed = hasSpeedX2 ? data.planesData[index].speed * 2 : data.planesData[index].speed;
        obj.GetComponent<SpriteRenderer>().sprite = data.planesData[index].activeSprite;
        plane.parkingPlace = place;
        if (merged)
        {
            Instantiate(particleExpPrefab, place.transform.position, Quaternion.identity);
        }
        return plane;
    }

    public bool IsDialogShowed()
    {
        foreach (GameObject dialog in dialogs)
        {
            if (dialog.activeSelf)
            {
                return true;
            }
        }
        // The level-up and offline popups are not in dialogs, so they are checked here, but
        // CloseDialog leaves them open.
        return levelUpBonus.gameObject.activeSelf || offlineEarning.gameObject.activeSelf;
    }

    public void CloseDialog()
    {
        foreach (GameObject dialog in dialogs)
        {
            dialog.SetActive(false);
        }
    }

    public void ShowLevelBonus(int level)
    {
        levelUpBonus.gameObject.SetActive(true);
        levelUpBonus.ShowLevelUpBonus(level);
    }

    public void CloseBonus()
    {
        levelUpBonus.gameObject.SetActive(false);
    }

    public void ShowMergeNewPlane(int fromIndex)
    {
        mergePlanePopUp.gameObject.SetActive(true);
        mergePlanePopUp.ShowMergePlane(fromIndex);
    }

    public void ShowCoinEffect(Vector3 position)
    {
        coinEffect.transform.position = position;
        coinEffect.SetActive(true);
        // The timer runs on this object's coroutines. A second call within the second is cut short
        // by the first call's timer: calls at 0 and 0.5 both hide at 1.
        Timer.Schedule(this, 1f, delegate {
            coinEffect.SetActive(false);
        });
    }

    public void UpdateCarExhaustParticles(bool x2)
    {
        foreach (ParkingPlace place in parkingManager.places)
        {
            Plane plane = place.GetPlane();
            if (plane != null && plane.flying)
            {
                plane.flyPlane.transform.Find("Normal").gameObject.SetActive(!x2);
                plane.flyPlane.transform.Find("2XSpeed").gameObject.SetActive(x2);
            }
        }
    }

    public void UpdateEarningSpeedText()
    {
        earningSpeedText.text = CUtils.ShortenTheNumber(EarningPerSec);
    }

    void UpdateBuyPrice()
    {
        // Same discount formula as CheckAndSpawnNewPlace, so the label shows what a buy will
        // debit.
        buyPrice.text = CUtils.ShortenTheNumber(Utils.GetPrice(Utils.GetCurrentPlaneIndex()) * (100 - data.DiscountPercent) / 100);
    }

    void OnSpeedChanged(bool bought)
    {
        hasSpeedX2 = Utils.IsSpeedX2();
        slotManager.UpdateSpeedOfPlanes();
        slotManager.speedBtn.UpdateButtonState(hasSpeedX2);
    }
}
