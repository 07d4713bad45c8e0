/*
 * Builds and maintains the shop's two scrolling lists: one item per plane, and a second list
 * holding airline upgrades followed by discount upgrades, each item wired to a purchase handler by
 * its index. ShowDialog rebuilds both lists from GameManager.Instance.data and the unlocked levels
 * in Utils, resets their scroll offsets and starts a once-a-second loop that enables or tints
 * plane buy buttons by the current balance and discount. Purchases debit CurrencyController, store
 * the new level or percentage in the shared world data, save it and rebuild the affected lists so
 * item states follow the purchase. Plane buttons are found again by child index, so the child
 * order under the plane content must match the order of planesData.
 */
using System;
using Numerics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class ShopDialog : MonoBehaviour
{
    public TabBehaviour tab;

    /// <summary>
    /// Confirmation popup shown for the plane at index 2 when a reward video is ready; its Yes
    /// button is rebound on every click.
    /// </summary>
    public GameObject watchvideoPopUp;

    /// <summary>
    /// Popup shown instead when the plane at index 2 is clicked and no reward video is ready.
    /// </summary>
    public GameObject videoNetReadyPopUp;
    
    /// <summary>
    /// Rebuilds the plane list from scratch, passing each later item two flags from the unlocked
    /// plane level and a fraction (i + 1) / count. With 5 planes and an unlocked level of 3, item 1
    /// gets (true, true, 0.4), item 2 gets (true, false, 0.6), and items 3 and 4 get (false, false,
    /// 0.8 and 1.0).
    /// </summary>
    public void UpdatePlaneItems()
    {
        Transform content = transform.Find("AnimationHolder/Dialog/Planes/Viewport/Content");
        // Destroy only takes effect at the end of the frame, so until then the old items remain
        // under content next to the new ones.
        for (var i = content.childCount; i > 0; i--)
        {
            Destroy(content.GetChild(i - 1).gameObject);
        }

        var planeLevel = Utils.GetUnlockedPlaneLevel();

        // Plane 0 is built outside the loop with both flags forced true and a fraction of 1 /
        // count, and its button buys directly with no video step.
        GameObject obj = Instantiate(GameManager.Instance.data.planeShopItemPrefab);
        obj.transform.SetParent(content, false);
        obj.GetComponent<PlaneItem>().UpdatePlaneItem(true, true, GameManager.Instance.data.planesData[0],
            (1f/GameManager.Instance.data.planesData.Count), (1f / GameManager.Instance.data.planesData.Count), false);
        
        obj.transform.Find("BuyBtn").GetComponent<Button>().onClick.AddListener(() => { BuyPlaneClick(0);});

        for (var i = 1; i < GameManager.Instance.data.planesData.Count; i++)
        {
            obj = Instantiate(GameManager.Instance.data.planeShopItemPrefab);
            obj.transform.SetParent(content, false);
            obj.GetComponent<PlaneItem>().UpdatePlaneItem(i < planeLevel, (i + 1) < planeLevel, GameManager.Instance.data.planesData[i],
                ((i + 1) / (float)GameManager.Instance.data.planesData.Count), ((i + 1) / (float)GameManager.Instance.data.planesData.Count), i == 2);
            // For the last plane the second flag above is true only if planeLevel exceeds the
            // plane count, so once that plane is unlocked it is redrawn with both flags true.
            if (i < planeLevel && (i == GameManager.Instance.data.planesData.Count - 1))
            {
                obj.GetComponent<PlaneItem>().UpdatePlaneItem(true, true, GameManager.Instance.data.planesData[i],
                ((i + 1) / (float)GameManager.Instance.data.planesData.Count), ((i + 1) / (float)GameManager.Instance.data.planesData.Count), i == 2);
            }
            // A fresh copy per iteration is needed because a C# for-loop variable is shared across
            // iterations; capturing i directly would make every listener see the final value of i.
            int planeToBuyIndex = i;
            obj.transform.Find("BuyBtn").GetComponent<Button>().onClick.AddListener(() => {
                // Plane index 2 goes through the reward-video path instead of a coin purchase,
                // while every other index calls BuyPlaneClick directly.
                if (planeToBuyIndex == 2)
                {
                    if (AdsManager.videoReady)
                    {
                        watchvideoPopUp.gameObject.SetActive(true);
                        // Listeners are cleared before adding so repeated clicks don't stack
                        // several handlers on the shared Yes button, which would start several
                        // videos for one tap.
                        watchvideoPopUp.transform.Find("AnimationHolder/Dialog/YesBtn").GetComponent<Button>().onClick
                            .RemoveAllListeners();
                        watchvideoPopUp.transform.Find("AnimationHolder/Dialog/YesBtn").GetComponent<Button>().onClick
                            .AddListener(() =>
                            {
                                // The video only starts if a parking place is free; unlockCarLevel
                                // records which plane the reward is for before the video is shown.
                                if (GameManager.Instance.parkingManager.GetEmptyPlace() != null)
                                {
                                    AdsManager.unlockCarLevel = planeToBuyIndex;
                                    AdsManager.Instance.ShowVideoReward();
                                }
                                else
                                {
                                    Toast.instance.ShowMessage("No more parking space", 1.2f);
                                }

                            });
                    }
                    else
                    {
                        videoNetReadyPopUp.gameObject.SetActive(true);
                    }
                    
                }
                else
                {
                    BuyPlaneClick(planeToBuyIndex);
                }
                    

            });
        }
    }

    /// <summary>
    /// Rebuilds the second list: airline items first, then discount items, both from the same
    /// prefab. Each item gets state 0 below the unlocked index, 1 at it and 2 above; with an
    /// unlocked airline index of 2, items 0 and 1 get 0, item 2 gets 1 and items 3 and up get 2.
    /// </summary>
    public void UpdateAirlineItems()
    {
        Transform content = transform.Find("AnimationHolder/Dialog/Others/Viewport/Content");
       
        for (var i = content.childCount; i > 0; i--)
        {
            Destroy(content.GetChild(i - 1).gameObject);
        }

        var unlockedAirlineIndex = Utils.GetUnlockedAirlineLevel();

        for (var i = 0; i < GameManager.Instance.data.airlineItems.Count; i++)
        {
            GameObject obj = Instantiate(GameManager.Instance.data.airlineShopItemPrefab);
            obj.transform.SetParent(content, false);
            
            obj.GetComponent<AirlineItem>().UpdateAirlineItem(i < unlockedAirlineIndex ? 0 : (i == unlockedAirlineIndex ? 1 : 2), GameManager.Instance.data.airlineItems[i]);
            
            int airlineItemToBuyIndex = i;
            
            obj.transform.Find("BuyBtn").GetComponent<Button>().onClick.AddListener(()=>
            {
                // The item data is looked up by the captured index at click time, so the listener
                // uses whatever object sits in the list then.
                BuyAirline(GameManager.Instance.data.airlineItems[airlineItemToBuyIndex]);
            });
        }


        // Discount items are appended under the same content after the airline items, so their
        // child indices there are offset by the airline count.
        var unlockedDiscountIndex = Utils.GetUnlockedDiscountLevel();
        for (var i = 0; i < GameManager.Instance.data.discountItems.Count; i++)
        {
            GameObject obj = Instantiate(GameManager.Instance.data.airlineShopItemPrefab);
            obj.transform.SetParent(content, false);

            obj.GetComponent<AirlineItem>().UpdateDiscountItem(i < unlockedDiscountIndex ? 0 : (i == unlockedDiscountIndex ? 1 : 2), GameManager.Instance.data.discountItems[i]);

            int discountItemToBuyIndex = i;

            obj.transform.Find("BuyBtn").GetComponent<Button>().onClick.AddListener(() =>
            {
                BuyDiscount(GameManager.Instance.data.discountItems[discountItemToBuyIndex]);
            });
        }
    }


    /// <summary>
    /// Opening sequence: select the first tab, rebuild both lists so the refresh loop finds plane
    /// buttons at the expected child indices, start that loop, and zero both content positions to
    /// return the lists to their starting offset.
    /// </summary>
    public void ShowDialog()
    {
        tab.SetCurrentTab(0);
        UpdatePlaneItems();
        UpdateAirlineItems();
        StartCoroutine(refresh());
        Transform content = transform.Find("AnimationHolder/Dialog/Planes/Viewport/Content");
        var rect = content.GetComponent<RectTransform>();
        rect.anchoredPosition3D = Vector3.zero;
        
        content = transform.Find("AnimationHolder/Dialog/Others/Viewport/Content");
        rect = content.GetComponent<RectTransform>();
        rect.anchoredPosition3D = Vector3.zero;
    }

    /// <summary>
    /// Runs until the object stops it: every second it re-reads the unlocked plane level and the
    /// balance of currency 0 and sets each plane's buy button from the discounted price, price *
    /// (100 - DiscountPercent) / 100. The content transform is looked up again on each pass, before
    /// the wait.
    /// </summary>
    IEnumerator refresh()
    {
        while (true)
        {
            Transform content = transform.Find("AnimationHolder/Dialog/Planes/Viewport/Content");
            yield return new WaitForSeconds(1);
            var unlocked = Utils.GetUnlockedPlaneLevel();
            var balance = CurrencyController.GetBalance(0);


            // A balance equal to the discounted price enables the button. With price 1000 and a
            // 20% discount, a balance of 800 passes the test and 799 fails.
            if (balance >= Utils.GetPrice(0) * (100 - GameManager.Instance.data.DiscountPercent) / 100)
            {
                content.GetChild(0).Find("BuyBtn").GetComponent<Button>().interactable = true;
                content.GetChild(0).Find("BuyBtn").GetComponent<Image>().color = new Color(90f/255f, 208f/255f, 20f/255f);
            }
            else
            {
                content.GetChild(0).Find("BuyBtn").GetComponent<Button>().interactable = false;
                content.GetChild(0).Find("BuyBtn").GetComponent<Image>().color = new Color(47f / 255f, 114f / 255f, 7f / 255f);
            }

            // For later planes a button is active only when the balance covers the price and (i +
            // 1) < unlocked; below that level but unaffordable it is disabled in the darker shade,
            // and otherwise it is only tinted gray while its interactable flag is left as it was.
            for (var i = 1; i < GameManager.Instance.data.planesData.Count; i++)
            {
                var price = Utils.GetPrice(i) * (100 - GameManager.Instance.data.DiscountPercent) / 100;
                if (balance >= price && (i + 1) < unlocked)
                {
                    content.GetChild(i).Find("BuyBtn").GetComponent<Button>().interactable = true;
                    content.GetChild(i).Find("BuyBtn").GetComponent<Image>().color = new Color(90f / 255f, 208f / 255f, 20f / 255f);
                }
                else if ((i + 1) < unlocked)
                {
                    content.GetChild(i).Find("BuyBtn").GetComponent<Button>().interactable = false;
                    content.GetChild(i).Find("BuyBtn").GetComponent<Image>().color = new Color(47f / 255f, 114f / 255f, 7f / 255f);
                }
                else
                {
                    content.GetChild(i).Find("BuyBtn").GetComponent<Image>().color = Color.gray;
                }

                // When every plane is unlocked, the last plane fails the (i + 1) < unlocked test
                // and was just tinted gray, so it gets its own affordability check. With 5 planes
                // and unlocked 5, i = 4 gives 5 < 5, false, and this block then enables or
                // disables it by balance.
                if (unlocked == GameManager.Instance.data.planesData.Count)
                {
                    if (i == GameManager.Instance.data.planesData.Count - 1)
                    {
                        var price2 = Utils.GetPrice(GameManager.Instance.data.planesData.Count - 1) * (100 - GameManager.Instance.data.DiscountPercent) / 100;
                        if (balance >= price2)
                        {
                            content.GetChild(i).Find("BuyBtn").GetComponent<Button>().interactable = true;
                            content.GetChild(i).Find("BuyBtn").GetComponent<Image>().color = new Color(90f / 255f, 208f / 255f, 20f / 255f);
                        }
                        else
                        {
                            content.GetChild(i).Find("BuyBtn").GetComponent<Button>().interactable = false;
                            content.GetChild(i).Find("BuyBtn").GetComponent<Image>().color = new Color(47f / 255f, 114f / 255f, 7f / 255f);
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Plays the buy sound, hands the purchase to GameManager.CheckAndSpawnNewPlane, then rebuilds
    /// the plane list so its flags reflect the stored unlock level.
    /// </summary>
    public void BuyPlaneClick(int index)
    {
        SoundManager.instance.Play(SoundManager.Others.Buy, 1);
        GameManager.Instance.CheckAndSpawnNewPlane(index, true);
        UpdatePlaneItems();
    }

    /// <summary>
    /// Money items are paid from balance 0 and every other currency type from balance 1; the
    /// boolean result of DebitBalance decides between applying the upgrade and showing a toast. The
    /// sound plays before the check, so it also plays when the purchase fails.
    /// </summary>
    public void BuyAirline(AirlineItemData aid)
    {
        SoundManager.instance.Play(SoundManager.Others.Buy, 1);
        if(aid.currencyType == CurrencyType.Money)
        {
            if (CurrencyController.DebitBalance(0, aid.price))
            {
                Utils.SetUnlockedAirlineLevel(aid.level);
                // Each flying plane's share of EarningPerSec is removed under the old
                // EarningsIncreasePercent before the percentage changes, then added back under the
                // new one below. A plane earning 100 per second with an old bonus of 10 and a new
                // bonus of 25 is removed as 110 and added as 125, a net change of 15.
                foreach (Transform item in GameManager.Instance.parkingManager.transform)
                {
                    // The plane component is read from child 1, so parking places with one child
                    // or none are skipped.
                    if (item.childCount > 1)
                    {
                        if (item.GetChild(1).GetComponent<Plane>().flying)
                        {
                            // The earning rate is computed from the length of the current animator
                            // state on the flying plane's parent, multiplied by the plane's speed.
                            GameManager.Instance.EarningPerSec -= item.GetChild(1).GetComponent<Plane>().GetEarningPerSecond(item.GetChild(1).GetComponent<Plane>().flyPlane.transform.parent.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length * item.GetChild(1).GetComponent<Plane>().speed) * (100 + GameManager.Instance.data.EarningsIncreasePercent) / 100;
                        }
                    }
                }
                GameManager.Instance.data.EarningsIncreasePercent = aid.earningIncreasePercentage;
                GameManager.Instance.data.Save();
                // Slot visuals switch to the goal and slot sprites of the purchased airline.
                GameManager.Instance.slotManager.UpdateStartGoal(aid.goalSprite);
                GameManager.Instance.slotManager.UpdateState(aid.emptySlotSprite, aid.fullSlotSprite);
                foreach (Transform item in GameManager.Instance.parkingManager.transform)
                {
                    if (item.childCount > 1)
                    {
                        if (item.GetChild(1).GetComponent<Plane>().flying)
                        {
                            GameManager.Instance.EarningPerSec += item.GetChild(1).GetComponent<Plane>().GetEarningPerSecond(item.GetChild(1).GetComponent<Plane>().flyPlane.transform.parent.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length * item.GetChild(1).GetComponent<Plane>().speed) * (100 + GameManager.Instance.data.EarningsIncreasePercent) / 100;
                        }
                    }
                }
                // Rebuilding re-reads the stored airline level so item states follow the purchase.
                UpdateAirlineItems();
            }
            else
            {
                Toast.instance.ShowMessage("Not enough coins!", 1.2f);
            }
        }
        else
        {
            // Same steps as the Money branch, paid from balance 1; here a missing Plane component
            // on child 1 is also skipped.
            if (CurrencyController.DebitBalance(1, aid.price))
            {
                Utils.SetUnlockedAirlineLevel(aid.level);
                foreach (Transform item in GameManager.Instance.parkingManager.transform)
                {
                    if (item.childCount > 1)
                    {
                        if (item.GetChild(1).GetComponent<Plane>() != null && item.GetChild(1).GetComponent<Plane>().flying)
                        {
                            GameManager.Instance.EarningPerSec -= item.GetChild(1).GetComponent<Plane>().GetEarningPerSecond(item.GetChild(1).GetComponent<Plane>().flyPlane.transform.parent.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length * item.GetChild(1).GetComponent<Plane>().speed) * (100 + GameManager.Instance.data.EarningsIncreasePercent) / 100;
                        }
                    }
                }
                GameManager.Instance.data.EarningsIncreasePercent = aid.earningIncreasePercentage;
                GameManager.Instance.data.Save();
                GameManager.Instance.slotManager.UpdateStartGoal(aid.goalSprite);
                GameManager.Instance.slotManager.UpdateState(aid.emptySlotSprite, aid.fullSlotSprite);
                foreach (Transform item in GameManager.Instance.parkingManager.transform)
                {
                    if (item.childCount > 1)
                    {
                        if (item.GetChild(1).GetComponent<Plane>() != null && item.GetChild(1).GetComponent<Plane>().flying)
                        {
                            GameManager.Instance.EarningPerSec += item.GetChild(1).GetComponent<Plane>().GetEarningPerSecond(item.GetChild(1).GetComponent<Plane>().flyPlane.transform.parent.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length * item.GetChild(1).GetComponent<Plane>().speed) * (100 + GameManager.Instance.data.EarningsIncreasePercent) / 100;
                        }
                    }
                }
                UpdateAirlineItems();
            }
            else
            {
                Toast.instance.ShowMessage("Not enough special coins!", 1.2f);
            }
        }
        
    }

    /// <summary>
    /// Pays from balance 0 for Money items and balance 1 otherwise, then stores the discount level
    /// and percentage, saves, and rebuilds both lists, the second one holding the discount items
    /// whose states depend on the stored level.
    /// </summary>
    public void BuyDiscount(DiscountItemData did)
    {
        SoundManager.instance.Play(SoundManager.Others.Buy, 1);
        if (did.currencyType == CurrencyType.Money)
        {
            if (CurrencyController.DebitBalance(0, did.price))
            {
                Utils.SetUnlockedDiscountLevel(did.level);
                GameManager.Instance.data.DiscountPercent = did.discountPercentage;
                GameManager.Instance.data.Save();
                UpdatePlaneItems();
                UpdateAirlineItems();
                // The main buy price label shows the current plane's price after the new discount:
                // a price of 500 with a 10 percent discount shows 450, shortened by
                // CUtils.ShortenTheNumber.
                GameManager.Instance.buyPrice.text = CUtils.ShortenTheNumber(Utils.GetPrice(Utils.GetCurrentPlaneIndex()) * (100 - GameManager.Instance.data.DiscountPercent) / 100);
            }
            else
            {
                Toast.instance.ShowMessage("Not enough coins!", 1.2f);
            }
        }
        else
        {
            if (CurrencyController.DebitBalance(1, did.price))
            {
                Utils.SetUnlockedDiscountLevel(did.level);
                GameManager.Instance.data.DiscountPercent = did.discountPercentage;
                GameManager.Instance.data.Save();
                UpdatePlaneItems();
                UpdateAirlineItems();
                GameManager.Instance.buyPrice.text = CUtils.ShortenTheNumber(Utils.GetPrice(Utils.GetCurrentPlaneIndex()) * (100 - GameManager.Instance.data.DiscountPercent) / 100);
            }
            else
            {
                Toast.instance.ShowMessage("Not enough special coins!", 1.2f);
            }
        }

    }
}
