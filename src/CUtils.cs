using System;
using System.Globalization;
using Numerics;
using UnityEngine;
using UnityEngine.UI;
using ZKWCryptoPlayerPrefs;

public static class CUtils
{
    private static readonly string[] SUFFIXES = { "K", "M", "B", "T", "Qa", "Qi", "Sx", "Sp", "Oc", "No", "Dc" };

    /// <summary>
    /// Cuts a number to its leading digits and a suffix, e.g. 1500 -> "1.5K", 20000 -> "20K".
    /// </summary>
    public static string ShortenTheNumber(BigInteger number)
    {
        string digits = number.ToString();
        string sign = string.Empty;
        if (digits.StartsWith("-"))
        {
            sign = "-";
            digits = digits.Substring(1);
        }
        if (digits.Length <= 3)
        {
            return sign + digits;
        }

        int group = Math.Min((digits.Length - 1) / 3, SUFFIXES.Length);
        int whole = digits.Length - group * 3;
        string result = digits.Substring(0, whole);
        // One decimal digit, left out when it is 0.
        if (digits[whole] != '0')
        {
            result += "." + digits[whole];
        }
        return sign + result + SUFFIXES[group - 1];
    }

    /// <summary>
    /// Seconds since the Unix epoch, from the real clock.
    /// </summary>
    public static double GetCurrentTime()
    {
        return (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    public static double GetActionTime(string key)
    {
        return double.Parse(CPlayerPrefs.GetString("action_time_" + key, "0"), CultureInfo.InvariantCulture);
    }

    public static void SetActionTime(string key, double time)
    {
        CPlayerPrefs.SetString("action_time_" + key, time.ToString("R", CultureInfo.InvariantCulture));
    }

    public static void SetText(this GameObject obj, string text)
    {
        obj.GetComponent<Text>().text = text;
    }
}
