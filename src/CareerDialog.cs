/*
 * Prepares the career dialog by selecting the first tab and refreshing the stats shown.
 */
using UnityEngine;

public class CareerDialog : MonoBehaviour
{
    public StatsInfo statsInfo;

    public TabBehaviour tab;


    public void ShowDialog()
    {
        tab.SetCurrentTab(0);
        statsInfo.UpdateInfo();
    }
}
