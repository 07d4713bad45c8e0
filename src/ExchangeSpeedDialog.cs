/*
 * Lets the player buy Special currency with Money at a fixed price of 10000 Money per unit. Each
 * edit of the input field is parsed into amount and the shown cost is recomputed. Max and Min
 * write the field and cost text directly. ExchangeClick charges amount times the rate only when
 * the Money balance covers it, then credits amount of Special and closes the dialog.
 */
using Numerics;
using UnityEngine;
using UnityEngine.UI;

public class ExchangeSpeedDialog : MonoBehaviour
{
    private const int CONVERSION_RATE = 10000;

    public Text valueTxt;
    public Text conversionRateTxt;
    public InputField amountInput;
    private BigInteger amount;

    public void OnValueChanged()
    {
        // An empty field, or a lone minus sign typed before any digits, resets amount to zero.
        if (string.IsNullOrEmpty(amountInput.text) || amountInput.text == "-")
        {
            amount = 0;
            valueTxt.text = CUtils.ShortenTheNumber(amount * CONVERSION_RATE);
            return;
        }

        amount = new BigInteger(amountInput.text);
        // A negative entry is made positive and written back, so ExchangeClick never prices a
        // negative amount.
        if (amount < 0)
        {
            amount = -amount;
            amountInput.text = amount.ToString();
        }

        var exchangeValue = amount * CONVERSION_RATE;
        valueTxt.text = CUtils.ShortenTheNumber(exchangeValue);
    }

    public void ShowDialog()
    {
        conversionRateTxt.text = CONVERSION_RATE.ToString();
        amountInput.text = "0";
    }

    public void ExchangeClick()
    {
        SoundManager.instance.Play(SoundManager.Others.Buy, 1f);

        var totalPrice = amount * CONVERSION_RATE;
        if (CurrencyController.GetBalance(CurrencyType.Money) >= totalPrice)
        {
            CurrencyController.DebitBalance(CurrencyType.Money, totalPrice);
            CurrencyController.CreditBalance(CurrencyType.Special, amount);
            GameManager.Instance.CloseDialog();
        }
        else
        {
            Toast.instance.ShowMessage("Not enough coins!", 1.2f);
        }
    }

    public void Max()
    {
        // Integer division rounds down: a balance of 25000 gives 2 units costing 20000.
        var newAmount = CurrencyController.GetBalance(CurrencyType.Money) / CONVERSION_RATE;
        var value = newAmount * CONVERSION_RATE;
        amountInput.text = newAmount.ToString();
        valueTxt.text = CUtils.ShortenTheNumber(value);
    }

    public void Min()
    {
        amountInput.text = "1";
        valueTxt.text = CONVERSION_RATE.ToString();
    }
}
