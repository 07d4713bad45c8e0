/*
 * Handles a plane parked in the lot, which the player drags with the mouse. Pressing it highlights
 * other parked planes it could merge with, and dragging moves it with the cursor, clamped at a
 * bottom limit. Releasing it decides what happens: a same-level merge, a swap with another plane,
 * a move into an empty place, takeoff on the track, sale at the delete bin, or a snap back to its
 * own place. Takeoff spawns a separate FlyPlane on the track and adds this plane's earning to the
 * run slot manager. Releasing a flying plane recalls it and subtracts that earning again, using
 * the stored animationLength.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Numerics;

public class Plane: MonoBehaviour
{
    /// <summary>
    /// One-based level: planesData is indexed with level - 1. A level equal to planesData.Count is
    /// the top level and is never merged.
    /// </summary>
    public int level;
    /// <summary>
    /// Base earning; GetEarningPerSecond scales it by speed over the run duration.
    /// </summary>
    public long earnings;
    public float speed;
    /// <summary>
    /// Set by the StartFly methods and cleared by OnCompleteReturn; while true, drags are ignored
    /// and a release recalls the plane.
    /// </summary>
    [HideInInspector]
    public bool flying;
    /// <summary>
    /// Place this plane belongs to and snaps back to; set to null once a merge starts.
    /// </summary>
    [HideInInspector]
    public ParkingPlace parkingPlace;
    /// <summary>
    /// Track copy created by SpawnAPlane; HighlightSameLevel only lights planes whose flyPlane is
    /// still null.
    /// </summary>
    public FlyPlane flyPlane;

    /// <summary>
    /// Found in Start; OnMouseDrag never lets the plane go below its y position.
    /// </summary>
    Transform botlimit;
    /// <summary>
    /// Run duration that the FlyPlane reports when the flight starts.
    /// </summary>
    float animationLength;

    private void Start()
    {
        botlimit = GameObject.Find("Canvas/BotLimit").transform;
    }


    /// <summary>
    /// Each parking place keeps its highlight marker at child 0 and its plane at child 1. A plane
    /// is lit only if it is another plane, below the top level, of the same level, and has no
    /// flyPlane. Example: dragging a level-3 plane lights the other parked level-3 planes, but none
    /// are lit if planesData has exactly 3 entries.
    /// </summary>
    void HighlightSameLevel()
    {
        foreach (Transform tr in GameManager.Instance.parkingManager.transform)
        {
            if(tr.childCount > 1 && tr.GetChild(1) != transform && tr.GetChild(1).GetComponent<Plane>() != null
                && tr.GetChild(1).GetComponent<Plane>().level != GameManager.Instance.data.planesData.Count
                && tr.GetChild(1).GetComponent<Plane>().level == this.level && tr.GetChild(1).GetComponent<Plane>().flyPlane == null)
            {
                tr.GetChild(1).GetComponent<Plane>().Highlight();
            }
        }
    }

    /// <summary>
    /// Clears the marker on every parked plane, whatever its level, so no highlight outlives the
    /// drag.
    /// </summary>
    void UnHighlightSameLevel()
    {
        foreach (Transform tr in GameManager.Instance.parkingManager.transform)
        {
            if (tr.childCount > 1 && tr.GetChild(1).GetComponent<Plane>() != null)
            {
                tr.GetChild(1).GetComponent<Plane>().UnHighlight();
            }
        }
    }

    /// <summary>
    /// Child 0 of the parking place is the highlight marker; a plane with no place, such as one
    /// mid-merge, shows nothing.
    /// </summary>
    void Highlight()
    {
        if(parkingPlace != null)
        parkingPlace.transform.GetChild(0).gameObject.SetActive(true);
    }

    void UnHighlight()
    {
        if (parkingPlace != null)
            parkingPlace.transform.GetChild(0).gameObject.SetActive(false);
    }



    /// <summary>
    /// Only parked planes offer merge hints.
    /// </summary>
    private void OnMouseDown()
    {
        if (!flying)
        {
            HighlightSameLevel();
        }
    }

    /// <summary>
    /// Dragging is blocked while a dialog is open. The z value of 10 is the distance from the
    /// camera used by ScreenToWorldPoint.
    /// </summary>
    private void OnMouseDrag()
    {
        if (GameManager.Instance.IsDialogShowed())
            return;

        if (!flying)
        {
            Vector3 mousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10);
            Vector3 worldPos = Camera.main.ScreenToWorldPoint(mousePosition);
            if (worldPos.y < botlimit.position.y)
            {
                worldPos.y = botlimit.position.y;
            }
            transform.position = worldPos;
            // Draws the dragged plane above the others; OnMouseUp sets the order back to 2.
            GetComponent<SpriteRenderer>().sortingOrder = 10;
        }
    }

    private void OnMouseUp()
    {
        // Runs before the dialog check, so highlights are removed even when the release is
        // otherwise ignored.
        UnHighlightSameLevel();

        if (GameManager.Instance.IsDialogShowed())
            return;

        if (!flying)
        {
            // Dropping on a different parking place interacts with it. Dropping on its own place,
            // or where no place is found, falls through to the slot and bin checks.
            ParkingPlace nearPlace = GameManager.Instance.parkingManager.GetNearestPlace(transform.position);
            if (nearPlace != null && nearPlace != parkingPlace)
            {
                if (!nearPlace.IsEmpty())
                {
                    Plane otherPlane = nearPlace.GetPlane();
                    // An occupied place is used only if its plane is parked and no merge is
                    // running there; otherwise the plane returns home with the unswap sound.
                    if (otherPlane != null && !otherPlane.flying && !nearPlace.currentlyMerging)
                    {
                        transform.position = nearPlace.transform.position;
                        transform.SetParent(nearPlace.transform);
                        transform.localPosition = Vector3.zero;
                        // Equal levels below the top level merge. Two top-level planes swap places
                        // instead.
                        if (this.level == otherPlane.level && this.level < GameManager.Instance.data.planesData.Count)
                        {
                            // Clearing the place and disabling both colliders stops either plane
                            // from being dragged during the animation, and currentlyMerging makes
                            // other drops on nearPlace snap back.
                            parkingPlace = null;
                            nearPlace.currentlyMerging = true;
                            otherPlane.GetComponent<BoxCollider2D>().enabled = false;
                            transform.GetComponent<BoxCollider2D>().enabled = false;
                            if (!Utilities.Utils.IsGuideDone())
                            {
                                Utilities.Utils.SetMergedPlane();
                                GameManager.Instance.guideManager.HideGuides();
                                GameManager.Instance.guideManager.UpdateAfter(1f);
                            }
                            // This plane's sprite is hidden while the Merge animation plays, and
                            // the other plane is removed at once.
                            GetComponent<Animator>().Play("Merge");
                            GetComponent<SpriteRenderer>().enabled = false;
                            Destroy(otherPlane.gameObject);
                            // After 0.85 s, GameManager spawns a plane on nearPlace from this
                            // plane's level, reopens the place and removes this object.
                            Timer.Schedule(this, 0.85f, delegate {
                                GameManager.Instance.SpawnAPlane(this.level, nearPlace, true);
                                nearPlace.currentlyMerging = false;
                                Destroy(gameObject);
                            });

                            //merge successfull, we will check if this is the highest merge or not.
                            int highestLevel = Utilities.Utils.GetUnlockedPlaneLevel();
                            // The merge result counts as level + 1. Example: merging two level-4
                            // planes while the stored highest unlocked level is 4 stores 5 and
                            // opens the new-plane dialog with index 3; otherwise only the merge
                            // sound plays.
                            if (this.level + 1 > highestLevel)
                            {
                                Utilities.Utils.SetUnlockedPlaneLevel(this.level + 1);
                                GameManager.Instance.ShowMergeNewPlane(this.level-1);
                            }
                            else
                            {
                                SoundManager.instance.Play(SoundManager.Others.Merge);
                            }
                            // XP grows as 1.5^level, truncated; level 4 gives 5.0625, so 5 points,
                            // which PlayerLevel then multiplies.
                            GameManager.Instance.playerLevel.UpdateProgress((int)Mathf.Pow(1.5f, this.level));
                        }
                        else
                        {
                            // Swap: this plane takes nearPlace, and the other plane slides into
                            // this plane's old place.
                            ParkingPlace oldPlace = parkingPlace;
                            parkingPlace = nearPlace;
                            transform.SetParent(nearPlace.transform);
                            otherPlane.MoveToPlace(oldPlace);
                        }
                    }
                    else
                    {
                        transform.position = parkingPlace.transform.position;
                        SoundManager.instance.Play(SoundManager.Others.Unswap);
                    }
                }
                else
                {
                    // An empty place simply takes the plane.
                    transform.position = nearPlace.transform.position;
                    parkingPlace = nearPlace;
                    transform.SetParent(nearPlace.transform);
                }
            }
            else
            {
                // The plane takes off if it is released within 0.5 units of any run slot child and
                // the track is not full.
                bool slotIsFreeToMove = false;

                if (!GameManager.Instance.slotManager.IsFull())
                {
                    foreach (Transform tr in GameManager.Instance.slotManager.transform)
                    {
                        if (Vector3.Distance(transform.position, tr.position) < .5f)
                        {
                            slotIsFreeToMove = true;
                            break;
                        }
                        else
                            slotIsFreeToMove = false;
                    }
                    if (slotIsFreeToMove)
                    {
                        StartFly();
                        SoundManager.instance.Play(SoundManager.Others.Start);
                    }
                }
                // If it did not take off, the plane is sold when it is within 0.5 units of the
                // delete bin. Otherwise it snaps back, with a toast when it was dropped near a
                // full track.
                if (!slotIsFreeToMove)
                {
                    if (Vector3.Distance(transform.position, GameManager.Instance.deleteBin.transform.position) < .5f)
                    {
                        DismantlePlane();
                    }
                    else if (Vector3.Distance(transform.position, GameManager.Instance.slotManager.transform.position) < .5f)
                    {
                        if (GameManager.Instance.slotManager.IsFull())
                        {
                            transform.position = parkingPlace.transform.position;
                            Toast.instance.ShowMessage("No more empty slots on track!", 1.2f);
                        }
                        else
                        {
                            transform.position = parkingPlace.transform.position;
                        }
                    }
                    else
                    {
                        transform.position = parkingPlace.transform.position;
                    }
                }
            }
        }
        else
        {
            // Releasing a flying plane recalls it. It removes its earning using the same
            // animationLength that was used when the earning was added.
            if (!flyPlane.returning)
            {
               flyPlane.Return();
               GameManager.Instance.slotManager.StopAPlane(flyPlane.plane.GetEarningPerSecond(animationLength));
            }
        }
        // Sort order is restored on every release, flying or not.
        GetComponent<SpriteRenderer>().sortingOrder = 2;
    }

    /// <summary>
    /// Sale value is BASE_PRICE × 6^(level - 1), truncated to long and then divided by 8 in integer
    /// math, credited to currency 0. Example: a level-3 plane credits BASE_PRICE × 36 / 8.
    /// </summary>
    void DismantlePlane()
    {
        SoundManager.instance.Play(SoundManager.Others.Goal);
        CurrencyController.CreditBalance(0, (BigInteger)((long)(GlobalVariables.BASE_PRICE*Mathf.Pow(6, this.level-1)) / 8));

        GameManager.Instance.ShowCoinEffect(GameManager.Instance.deleteBin.transform.position);
        Destroy(gameObject);
    }

    /// <summary>
    /// The run takes durationOfRun / speed, and earnings divided by that is truncated to long.
    /// Example: earnings 100, duration 4 and speed 2 give 100 / 2 = 50.
    /// </summary>
    public BigInteger GetEarningPerSecond(float durationOfRun)
    {
        Debug.Log("Animation length " + durationOfRun);
        return new BigInteger((long)(earnings / (durationOfRun/speed)));
    }

    /// <summary>
    /// Makes the plane opaque again and marks it parked, so it can be dragged again.
    /// </summary>
    public void OnCompleteReturn()
    {
        GetComponent<SpriteRenderer>().color = Color.white;
        this.flying = false;
    }

    /// <summary>
    /// Speed is taken from planesData for this level and doubled when 2x speed is active. The
    /// FlyPlane is drawn at sort order level + 1, so higher levels appear above lower ones. The
    /// parked plane stays in place at half alpha while its track copy flies, and the visual
    /// children are switched to match the speed mode.
    /// </summary>
    public void StartFly()
    {
        if (!Utilities.Utils.IsGuideDone())
        {
            Utilities.Utils.SetRunnedPlane();
            GameManager.Instance.guideManager.HideGuides();
            GameManager.Instance.guideManager.UpdateAfter(3f);
        }

        flying = true;
        if (Utilities.Utils.IsSpeedX2())
        {
            speed = GameManager.Instance.data.planesData[this.level - 1].speed * 2;
        }
        else
        {
            speed = GameManager.Instance.data.planesData[this.level - 1].speed;
        }
        flyPlane = SpawnAPlane();
        flyPlane.GetComponent<SpriteRenderer>().sortingOrder = this.level + 1;
        // animationLength must be set before the earning is computed, and the same value is reused
        // when the plane stops.
        animationLength = flyPlane.FlyARound(speed);
        transform.position = parkingPlace.transform.position;
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, .5f);
        GameManager.Instance.slotManager.RunAPlane(flyPlane.plane.GetEarningPerSecond(animationLength));
        if (Utilities.Utils.IsSpeedX2())
        {
            flyPlane.transform.Find("Normal").gameObject.SetActive(false);
            flyPlane.transform.Find("2XSpeed").gameObject.SetActive(true);
        }
        else
        {
            flyPlane.transform.Find("Normal").gameObject.SetActive(true);
            flyPlane.transform.Find("2XSpeed").gameObject.SetActive(false);
        }
        GameManager.Instance.slotManager.StartParticle();
    }

    /// <summary>
    /// Does the same as StartFly, but the flight begins at a random point on the path. Without
    /// addEarnings it still takes a slot through RunAPlane(0) but adds no earning. It does not
    /// switch the speed visuals or play the start particle.
    /// </summary>
    public void StartFlyRandomPositionOnPath(bool addEarnings = false)
    {
        if (!Utilities.Utils.IsGuideDone())
        {
            Utilities.Utils.SetRunnedPlane();
            GameManager.Instance.guideManager.HideGuides();
            GameManager.Instance.guideManager.UpdateAfter(3f);
        }

        flying = true;
        if (Utilities.Utils.IsSpeedX2())
        {
            speed = GameManager.Instance.data.planesData[this.level - 1].speed * 2;
        }
        else
        {
            speed = GameManager.Instance.data.planesData[this.level - 1].speed;
        }
        flyPlane = SpawnAPlane();
        flyPlane.GetComponent<SpriteRenderer>().sortingOrder = this.level + 1;
        animationLength = flyPlane.FlyAroundRandomPos(speed);
        transform.position = parkingPlace.transform.position;
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, .5f);
        if (addEarnings)
        {
            GameManager.Instance.slotManager.RunAPlane(flyPlane.plane.GetEarningPerSecond(animationLength));
        }
        else
        {
            GameManager.Instance.slotManager.RunAPlane(new BigInteger(0));
        }
    }

    /// <summary>
    /// The delay is scheduled on this component through Timer.
    /// </summary>
    public void StartFlyInSecond(float time)
    {
        Timer.Schedule(this, time, delegate {
            StartFly();
        });
    }

    /// <summary>
    /// The prefab is created at the origin with the FlyPlane as the first child of its root. The
    /// root is placed under GameManager's instantiated container, and the top-view sprite is set
    /// for this level. The back-reference lets the FlyPlane reach this plane's earning.
    /// </summary>
    FlyPlane SpawnAPlane()
    {
        FlyPlane plane = Instantiate(GameManager.Instance.data.flyPlanePrefab, Vector3.zero, Quaternion.identity).transform.GetChild(0).GetComponent<FlyPlane>();
        plane.transform.parent.SetParent(GameManager.Instance.instantiated.transform);
        plane.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.data.planesData[this.level - 1].topSprite;
        plane.transform.localScale = Vector3.one;
        plane.plane = this;
        return plane;
    }

    /// <summary>
    /// The parent and the place change at once; only the position is animated.
    /// </summary>
    public void MoveToPlace(ParkingPlace newPlace)
    {
        parkingPlace = newPlace;
        transform.SetParent(newPlace.transform);
        StartCoroutine(moveToPlace(newPlace));
    }

    /// <summary>
    /// Each step adds 1 / (time / 0.016) to the lerp factor. With time 0.1 that is 0.16 per step,
    /// so 7 steps reach 1.12, and Lerp clamps it to the target. The target position is read on
    /// every step.
    /// </summary>
    IEnumerator moveToPlace(ParkingPlace newPlace, float time = 0.1f)
    {
        Vector3 oldPos = transform.position;
        for (float ft = 0f; ft < 1f;)
        {
            ft += 1f / (time / 0.016f);
            transform.position = Vector3.Lerp(oldPos, newPlace.transform.position, ft);
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Goal sound plus the goal animation and coin effect from the slot manager.
    /// </summary>
    public void FinishRound()
    {
        SoundManager.instance.Play(SoundManager.Others.Goal);
        GameManager.Instance.slotManager.ShowGoalAnimation();
    }
}
