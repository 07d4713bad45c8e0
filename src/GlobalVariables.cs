/*
 * Holds app-wide static settings on an object that survives scene loads, and sets the application
 * ID in Awake.
 */
using UnityEngine;

public class GlobalVariables : MonoBehaviour
{

    public static string applicationID;
    public static int BoosterEarningsIncreasePercent;

    public static int BASE_PRICE = 50;
    public static int x2SpeedCost = 100000;
    public static int x2SpeedTime = 150;
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        applicationID = "package.name";
    }
    public void DisableLog()
    {
        Debug.logger.logEnabled = false;
    }
}
