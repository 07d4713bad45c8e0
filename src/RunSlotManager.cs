/*
 * Manages the run slots on the track. Slots are existing child objects, turned on in order up to
 * the saved slot count and the data maximum. numRun counts occupied slots, and the first numRun
 * slots show the full sprite. RunAPlane and StopAPlane add or subtract a plane's earning, raised
 * by the airline bonus percentage, to GameManager.EarningPerSec. Slot and goal sprites come from
 * the unlocked airline item, or from the defaults when no airline is unlocked.
 */
using System.Collections.Generic;
using UnityEngine;
using Numerics;

public class RunSlotManager : MonoBehaviour
{
    public RunSlot slotPrefab;
    /// <summary>
    /// Active slots in child order; IsFull compares numRun with its count.
    /// </summary>
    List<RunSlot> listSlot = new List<RunSlot>();
    [HideInInspector]
    public int numRun = 0;
    public SpriteRenderer goal;
    public SpeedButton speedBtn;
    public ParticleSystem startParticle;

    GameObject canvas;
    private void Start()
    {
        canvas = GameObject.Find("Canvas");
        // Replaces any Inspector value with the SpeedButton found under the canvas.
        speedBtn = canvas.transform.Find("SpeedBtn").GetComponent<SpeedButton>();
       
    }

    /// <summary>
    /// Resets each parked plane's speed from planesData, doubled while hasSpeedX2 is true. Planes
    /// that are flying also have their flyPlane speed updated.
    /// </summary>
    public void UpdateSpeedOfPlanes()
    {
        if (GameManager.Instance.hasSpeedX2)
        {
            GameManager.Instance.UpdateCarExhaustParticles(true);
            foreach (ParkingPlace place in GameManager.Instance.parkingManager.places)
            {
                Plane plane = place.GetPlane();
                if (plane != null)
                {
                    plane.speed = GameManager.Instance.data.planesData[plane.level - 1].speed * 2;
                    if (plane.flying)
                    {
                        plane.flyPlane.UpdateSpeed();
                    }
                }
            }
        }
        else
        {
            GameManager.Instance.UpdateCarExhaustParticles(false);
            foreach (ParkingPlace place in GameManager.Instance.parkingManager.places)
            {
                Plane plane = place.GetPlane();
                if (plane != null)
                {
                    plane.speed = GameManager.Instance.data.planesData[plane.level - 1].speed;
                    if (plane.flying)
                    {
                        plane.flyPlane.UpdateSpeed();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds slots only until listSlot reaches the saved count, so repeated calls add nothing. The
    /// airline index is the unlocked level - 1; level 0 uses the default goal sprite.
    /// </summary>
    public void InitSlots()
    {
        int num = Utilities.Utils.GetNumOfSlot();
        for (int i = 0; i < num; i++)
        {
            if (listSlot.Count < num)
            {
                SpawnASlot();
            }
        }
        UpdatePosition();

        if (Utilities.Utils.GetUnlockedAirlineLevel() - 1 >= 0)
            UpdateStartGoal(GameManager.Instance.data.airlineItems[Utilities.Utils.GetUnlockedAirlineLevel() - 1].goalSprite);
        else
            UpdateStartGoal(GameManager.Instance.data.defaultGoalSprite);
    }

    /// <summary>
    /// Turns on the next unused child and records it, with the list capped by maxNumerOfSlots.
    /// </summary>
    public void SpawnASlot()
    {
        if (listSlot.Count < GameManager.Instance.data.maxNumerOfSlots && transform.GetChild(listSlot.Count) != null)
        {
            transform.GetChild(listSlot.Count).gameObject.SetActive(true);
            listSlot.Add(transform.GetChild(listSlot.Count).GetComponent<RunSlot>());
        }
       
    }

    public void UpdatePosition()
    {
        
    }

    /// <summary>
    /// Slot i is full when i &lt; numRun. Example: numRun 2 with 4 slots makes slots 0 and 1 full.
    /// </summary>
    public void UpdateState(Sprite empty, Sprite full)
    {
        for(int i=0; i<listSlot.Count; i++)
        {
            listSlot[i].UpdateSprite(i < numRun, empty, full);
        }
    }

    /// <summary>
    /// Works like the overload above, picking the airline or default sprites itself.
    /// </summary>
    public void UpdateState()
    {
        if (Utilities.Utils.GetUnlockedAirlineLevel() - 1 >= 0)
        {
            for (int i = 0; i < listSlot.Count; i++)
            {
                listSlot[i].UpdateSprite(i < numRun, GameManager.Instance.data.airlineItems[Utilities.Utils.GetUnlockedAirlineLevel() - 1].emptySlotSprite, GameManager.Instance.data.airlineItems[Utilities.Utils.GetUnlockedAirlineLevel() - 1].fullSlotSprite);
            }
        }
        else
        {
            for (int i = 0; i < listSlot.Count; i++)
            {
                listSlot[i].UpdateSprite(i < numRun, GameManager.Instance.data.defaultEmptySlotSprite, GameManager.Instance.data.defaultFullSlotSprite);
            }
        }
    }

    /// <summary>
    /// Refreshes the earning text as well.
    /// </summary>
    public void UpdateStartGoal(Sprite goalSprite)
    {
        goal.sprite = goalSprite;
        GameManager.Instance.UpdateEarningSpeedText();
    }

    public bool IsFull()
    {
        return numRun == listSlot.Count;
    }

    /// <summary>
    /// With the track full, nothing is added. The earning is scaled by (100 +
    /// EarningsIncreasePercent) / 100 in integer math. Example: 200 with a 25% bonus adds 250.
    /// </summary>
    public void RunAPlane(BigInteger earning)
    {
        if (!IsFull())
        {
            GameManager.Instance.EarningPerSec += earning * (100 + GameManager.Instance.data.EarningsIncreasePercent) / 100;
            numRun++;
            if (Utilities.Utils.GetUnlockedAirlineLevel() - 1 >= 0)
            {
                UpdateState(GameManager.Instance.data.airlineItems[Utilities.Utils.GetUnlockedAirlineLevel() - 1].emptySlotSprite, GameManager.Instance.data.airlineItems[Utilities.Utils.GetUnlockedAirlineLevel() - 1].fullSlotSprite);
            }
            else
            {
                UpdateState(GameManager.Instance.data.defaultEmptySlotSprite, GameManager.Instance.data.defaultFullSlotSprite);
            }
        }
        
       
    }

    /// <summary>
    /// Subtracts the same scaled amount, clamps the total at 0, and frees a slot. Once no plane is
    /// running, a remaining total below 10 is cleared to 0.
    /// </summary>
    public void StopAPlane(BigInteger earning)
    {
        if (numRun >= 1)
        {
            GameManager.Instance.EarningPerSec -= earning * (100 + GameManager.Instance.data.EarningsIncreasePercent) / 100;
            if (GameManager.Instance.EarningPerSec < 0)
                GameManager.Instance.EarningPerSec = 0;
            numRun--;
            if (Utilities.Utils.GetUnlockedAirlineLevel() - 1 >= 0)
            {
                UpdateState(GameManager.Instance.data.airlineItems[Utilities.Utils.GetUnlockedAirlineLevel() - 1].emptySlotSprite, GameManager.Instance.data.airlineItems[Utilities.Utils.GetUnlockedAirlineLevel() - 1].fullSlotSprite);
            }
            else
            {
                UpdateState();
            }
            if (numRun == 0 && GameManager.Instance.EarningPerSec < 10)
                GameManager.Instance.EarningPerSec = 0;
        }
    }

    /// <summary>
    /// Plays the goal animation and a coin effect at the goal.
    /// </summary>
    public void ShowGoalAnimation()
    {
        goal.GetComponent<Animator>().Play("ReachToGoal");
        GameManager.Instance.ShowCoinEffect(goal.transform.position);
    }

    public void StartParticle()
    {
        startParticle.Play();
    }
}
