using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings shared by all worlds: level-up rewards (rewards[0] is for level 2), the coin reward
/// and the percent of earnings paid for offline time.
/// </summary>
public class GlobalData : ScriptableObject
{
    public List<LevelUpReward> rewards;
    public long currencyAmount;
    public int offlineEarningPercent;
}

[System.Serializable]
public class LevelUpReward
{
    public LevelUpRewardType type;
    public WorldData worldForPlaceAndParking;
}
