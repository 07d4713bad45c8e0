/*
 * Fills the stats panel with the highest unlocked plane's sprite, the player level, total earnings
 * and earnings per second, and refreshes the per-second figure whenever GameManager's speedChanged
 * event fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsInfo : MonoBehaviour
{
    public Image unlockedPlane;
    public Text levelTxt;
    public Text earningPerSecondTxt;
    public Text totalEarningTxt;
    // Use this for initialization
    void Start()
    {
        GameManager.Instance.speedChanged.AddListener((bought) => { SpeedChanged(bought); });
    }

    public void UpdateInfo()
    {
        var level = Utilities.Utils.GetUnlockedPlaneLevel();
        // The level is used as a one-based count: level 3 shows planesData[2].
        unlockedPlane.sprite = GameManager.Instance.data.planesData[level - 1].activeSprite;
        levelTxt.text = "Level " + Utilities.Utils.GetPlayerLevel();

        totalEarningTxt.text = CUtils.ShortenTheNumber(CurrencyController.GetTotalEarning(0));

        // The per-second figure is scaled by (100 + BoosterEarningsIncreasePercent) / 100: 200 per
        // second with a 50 percent booster shows 300.
        var speedMultiplier = 100 + GlobalVariables.BoosterEarningsIncreasePercent;
        earningPerSecondTxt.text = CUtils.ShortenTheNumber(GameManager.Instance.EarningPerSec * speedMultiplier / 100);
    }

    private void SpeedChanged(bool bought)
    {
        Debug.Log("SPEED CHANGED STATSINFO");
        var speedMultiplier = 100 + GlobalVariables.BoosterEarningsIncreasePercent;
        earningPerSecondTxt.text = CUtils.ShortenTheNumber(GameManager.Instance.EarningPerSec * speedMultiplier / 100);
    }
}
