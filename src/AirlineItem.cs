/*
 * Fills one shop row's UI from airline or discount item data, with type selecting its state: 0
 * shows OWNED, 1 shows the shortened price with the currency icon, and any other value shows
 * Locked. Both update methods look up child objects by path on each call, so the prefab must
 * contain BuyBtn, BuyBtn/Image, BuyBtn/Text, AirlineIcon and Description. The buy button is
 * enabled only for type 1 when the balance of the item's currency covers the price, and its tint
 * follows the same state.
 */
using UnityEngine;
using UnityEngine.UI;
using Numerics;

public class AirlineItem : MonoBehaviour
{
    #region private members 	
    //Generic Image and text, new ui alway should contaim this two
    private Image currency;
    private Text price;
    private Button buyBtn;
    private Image icon;
    private Text description;
    #endregion

	/// <summary>
	/// Re-finds the child components on every call rather than caching them once; a missing child
	/// makes Find return null and the following GetComponent call throw.
	/// </summary>
	public void UpdateAirlineItem(int type, AirlineItemData data) {
		currency = transform.Find ("BuyBtn/Image").GetComponent<Image> ();
		price = transform.Find ("BuyBtn/Text").GetComponent<Text> ();
		buyBtn = transform.Find ("BuyBtn").GetComponent<Button> ();
		icon = transform.Find ("AirlineIcon").GetComponent<Image> ();
		description = transform.Find ("Description").GetComponent<Text> ();

        // collect here the item info for buttons and images.
        description.text = data.description;
        // Example: type 1 with price 1500 shows CUtils.ShortenTheNumber of 1500, while types 0 and
        // 2 ignore the price.
        price.text = type == 0 ? "OWNED" : type == 1 ? CUtils.ShortenTheNumber((BigInteger)data.price): "Locked";
        icon.sprite = data.icon;
        currency.gameObject.SetActive(type == 1);

        if (data.currencyType == CurrencyType.Money) {
            // Any currency type other than Money is checked against the Special balance.
            buyBtn.interactable = (type == 1  && CurrencyController.GetBalance(CurrencyType.Money) >= (BigInteger)data.price);
        } else {
            buyBtn.interactable = (type == 1  && CurrencyController.GetBalance(CurrencyType.Special) >= (BigInteger)data.price);
        }
        
        // Negative types also fall to the grey Locked branch.
        if (type == 0) {
            //orange
            buyBtn.gameObject.GetComponent<Image>().color = new Color(253f / 255f, 186f / 255f, 0f / 255f);
        } else if (type == 1) {
            //Green
            buyBtn.gameObject.GetComponent<Image>().color = new Color(27f / 255f, 219f / 255f, 40f / 255f);
        } else {
            //grey
            buyBtn.gameObject.GetComponent<Image>().color = Color.gray;
        }
	}

	public void UpdateDiscountItem(int type, DiscountItemData data) {
        currency = transform.Find("BuyBtn/Image").GetComponent<Image>();
        price = transform.Find("BuyBtn/Text").GetComponent<Text>();
        buyBtn = transform.Find("BuyBtn").GetComponent<Button>();
        icon = transform.Find("AirlineIcon").GetComponent<Image>();
        description = transform.Find("Description").GetComponent<Text>();

        // collect here the item info for buttons and images.
        description.text = data.description;
        price.text = type == 0 ? "OWNED" : type == 1 ? CUtils.ShortenTheNumber((BigInteger)data.price) : "Locked";
        icon.sprite = data.icon;
        currency.gameObject.SetActive(type == 1);
        // Here the test is inverted: any currency type that is not Special is compared with the
        // Money balance.
        var special = data.currencyType == CurrencyType.Special;
        if (special) {
            buyBtn.interactable = (type == 1 && CurrencyController.GetBalance(CurrencyType.Special) >= (BigInteger)data.price);
        } else {
            buyBtn.interactable = (type == 1 && CurrencyController.GetBalance(CurrencyType.Money) >= (BigInteger)data.price);
        }

        if (type == 0)
        {
            //orange
            buyBtn.gameObject.GetComponent<Image>().color = new Color(253f / 255f, 186f / 255f, 0f / 255f);
        }
        else if (type == 1)
        {
            //Green
            buyBtn.gameObject.GetComponent<Image>().color = new Color(27f / 255f, 219f / 255f, 40f / 255f);
        }
        else
        {
            //grey
            buyBtn.gameObject.GetComponent<Image>().color = Color.gray;
        }
    }
}
