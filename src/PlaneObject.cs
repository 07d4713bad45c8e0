/*
 * Serializable save record for one plane: its level, whether it was flying, and its parking index.
 */
using UnityEngine;

[System.Serializable]
public class PlaneObject 
{
    public int level;
    public bool flying;
    public int parkingIndex;
}
