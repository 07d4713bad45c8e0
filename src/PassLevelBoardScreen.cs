/*
 * Declares two serializable enums: the kinds of currency and the kinds of reward given on a
 * level-up.
 */
using System;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Random = UnityEngine.Random;

[Serializable]
public enum CurrencyType
{
    Money,
    Special,
}

[Serializable]
public enum LevelUpRewardType
{
    ParkingPlace,
    Slot,
    ParkingAndSlot,
    Currency,
}
