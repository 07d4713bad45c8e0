/*
 * Shows the player level and the XP bar. Points are multiplied, added to the stored XP, and at
 * most one level-up happens per call, after which the requirement grows by 1.4×.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerLevel : MonoBehaviour
{
    public Text levelTxt;
    public Image levelProgress;

    // Start is called before the first frame update
    void Start()
    {
        levelTxt.text = Utilities.Utils.GetPlayerLevel().ToString();
        // Adding zero points just draws the bar from the stored XP.
        UpdateProgress(0);
    }

    public void UpdateProgress(int point)
    {
        int currentPoint = Utilities.Utils.GetXPPoint();
        currentPoint += point * GameManager.Instance.data.experienceEarningMultiplier;
        int totalPointForLevel = Utilities.Utils.GetPassLevelPoint();

        // Example: threshold 100, stored 90, gaining 30 gives 120. That is a level-up with 20 left
        // over, the threshold becomes 140, and the bar shows 20/140. A leftover of 1.4× the old
        // threshold or more is reset to half the old threshold.
        if (currentPoint >= totalPointForLevel)
        {
            LevelUp();
            currentPoint = currentPoint - totalPointForLevel;
            if (currentPoint >= totalPointForLevel * 1.4f) {
                currentPoint = totalPointForLevel / 2;
            }
            Utilities.Utils.SetPassLevelPoint((int)(totalPointForLevel * 1.4f));
            totalPointForLevel = (int)(totalPointForLevel * 1.4f);

        }
        Utilities.Utils.SetXPPoint(currentPoint);
        // The float cast keeps the fraction instead of integer division.
        float val = (float)currentPoint / totalPointForLevel;
        levelProgress.fillAmount = val;
    }

    /// <summary>
    /// The bonus is shown for the new level before that level is stored and displayed.
    /// </summary>
    public void LevelUp()
    {
        int level = Utilities.Utils.GetPlayerLevel()+1;
        GameManager.Instance.ShowLevelBonus(level);
        Utilities.Utils.SetPlayerLevel(level);
        levelTxt.text = level.ToString();
    }
}
