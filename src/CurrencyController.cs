/*
 * Keeps a balance and a running total for each currency index, stored as decimal strings in
 * CPlayerPrefs. Credits raise both values, debits lower only the balance, and each change fires
 * onBalanceChanged.
 */
using System;
using Numerics;
using ZKWCryptoPlayerPrefs;

/// <summary>
/// Balances per currency index (0 coins, 1 special) saved in CPlayerPrefs as strings.
/// </summary>
public static class CurrencyController
{
    public static Action onBalanceChanged;

    public static BigInteger GetBalance(int index)
    {
        // A new player starts with enough coins for the guide's first two planes (50 and 55).
        return new BigInteger(CPlayerPrefs.GetString("balance_" + index, index == 0 ? "200" : "0"));
    }

    public static BigInteger GetBalance(CurrencyType type)
    {
        // The enum value is used as the index, so CurrencyType members map to the same keys.
        return GetBalance((int)type);
    }

    public static void CreditBalance(int index, BigInteger amount)
    {
        CPlayerPrefs.SetString("balance_" + index, (GetBalance(index) + amount).ToString());
        // The total counts every credit, and debits never reduce it.
        CPlayerPrefs.SetString("total_earning_" + index, (GetTotalEarning(index) + amount).ToString());
        BalanceChanged();
    }

    public static void CreditBalance(CurrencyType type, BigInteger amount)
    {
        CreditBalance((int)type, amount);
    }

    public static bool DebitBalance(int index, BigInteger amount)
    {
        BigInteger balance = GetBalance(index);
        // A short balance writes nothing, fires no event and returns false. An equal balance is
        // allowed and goes to zero.
        if (balance < amount)
        {
            return false;
        }
        CPlayerPrefs.SetString("balance_" + index, (balance - amount).ToString());
        BalanceChanged();
        return true;
    }

    public static bool DebitBalance(CurrencyType type, BigInteger amount)
    {
        return DebitBalance((int)type, amount);
    }

    public static BigInteger GetTotalEarning(int index)
    {
        return new BigInteger(CPlayerPrefs.GetString("total_earning_" + index, "0"));
    }

    static void BalanceChanged()
    {
        if (onBalanceChanged != null)
        {
            onBalanceChanged();
        }
    }
}
