/*
 * Fills one shop row for a plane. The child UI references are looked up by path on each call,
 * overriding any Inspector assignments. The icon shows a black silhouette when the plane is not
 * visible, and a video lock overlay when a purchase goes through a video. The progress bars show
 * speed and earnings, and the price is discounted by DiscountPercent. The button's state and color
 * depend on canBuy and the current balance.
 */
using UnityEngine;
using UnityEngine.UI;
using Numerics;

public class PlaneItem : MonoBehaviour
{
    public Image currency;
    public Image plane;
    public Text price;
    public Button buyBtn;

    public void UpdatePlaneItem(bool visible, bool canBuy, PlaneData data, float speedRatio, float earningsRatio, bool video = false)
    {
        plane = transform.Find("PlaneIcon").GetComponent<Image>();
        this.price = transform.Find("BuyBtn/Text").GetComponent<Text>();
        currency = transform.Find("BuyBtn/Currency").GetComponent<Image>();
        buyBtn = transform.Find("BuyBtn").GetComponent<Button>();
        plane.sprite = data.activeSprite;
        // A hidden plane shows as a black silhouette, with its overlay at child 0 turned on.
        if (!visible)
        {
            plane.color = Color.black;
            plane.transform.GetChild(0).gameObject.SetActive(true);
            currency.gameObject.SetActive(canBuy);
        }
        else
        {
            plane.color = Color.white;
            plane.transform.GetChild(0).gameObject.SetActive(false);
            // A video purchase shows the lock overlays and hides the price text and currency icon.
            if (video && canBuy)
            {
                plane.transform.parent.Find("BuyBtn/VideoLock").gameObject.SetActive(true);
                plane.transform.parent.Find("BuyBtn/BuyBtnLocked").gameObject.SetActive(true);
                plane.transform.parent.Find("BuyBtn/Text").gameObject.SetActive(false);
                plane.transform.parent.Find("BuyBtn/Currency").gameObject.SetActive(false);
            }
            if (!canBuy)
            {
                currency.gameObject.SetActive(false);
            }
        }


        // The shown and required price is price × (100 - DiscountPercent) / 100 in integer math.
        // Example: 1000 with 15% off gives 850.
        BigInteger price = Utilities.Utils.GetPrice(data.level - 1);
        BigInteger balance = CurrencyController.GetBalance(0);
        transform.Find("Earning/Progress/Progress/Image").GetComponent<Image>().fillAmount = earningsRatio;
        transform.Find("Speed/Progress/Progress/Image").GetComponent<Image>().fillAmount = speedRatio;
        // Re-enables the currency icon regardless of the earlier branches; the checks at the end
        // hide it again for unbuyable or video items.
        currency.gameObject.SetActive(true);
        this.price.text = visible && canBuy ? CUtils.ShortenTheNumber(price * (100 - GameManager.Instance.data.DiscountPercent) / 100) : "Locked";
        buyBtn.interactable = canBuy && balance >= price * (100 - GameManager.Instance.data.DiscountPercent) / 100;
        buyBtn.GetComponent<Image>().color = visible && canBuy ? new Color(27f / 255f, 219f / 255f, 40f / 255f) : Color.gray;
        // Overwrites the color from the line above: bright green when affordable, dark green when
        // not, and gray once the check below finds canBuy false.
        buyBtn.GetComponent<Image>().color = canBuy && balance >= price * (100 - GameManager.Instance.data.DiscountPercent) / 100 ? new Color(90f / 255f, 208f / 255f, 20f / 255f) : new Color(47f / 255f, 114f / 255f, 7f / 255f);
        if (!canBuy)
        {
            buyBtn.GetComponent<Image>().color = Color.gray;
            buyBtn.interactable = false;
            currency.gameObject.SetActive(false);
        }
        if (video)
        {
            currency.gameObject.SetActive(false);
        }
    }
}
