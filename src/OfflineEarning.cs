/*
 * Computes an offline reward and credits it when it is claimed; ShowEarning must run first,
 * because ClaimClick pays the stored value.
 */
using Numerics;
using UnityEngine;
using ZKWCryptoPlayerPrefs;

public class OfflineEarning : MonoBehaviour
{
    public TrimNumberText valueTxt;
    BigInteger value;
    public void ShowEarning(BigInteger time)
    {
        // Multiplies before the integer division: 50 per second for 600 seconds at 30 percent
        // gives 50*600*30/100 = 9000.
        value = GameManager.Instance.EarningPerSec * time * GameManager.Instance.globalData.offlineEarningPercent/100;
        valueTxt.text = CUtils.ShortenTheNumber(value);
    }

    public void ClaimClick()
    {
        CurrencyController.CreditBalance(0, value);
        GameManager.Instance.CloseOffEarning();
    }
}
