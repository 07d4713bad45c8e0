/*
 * Serializable record pairing a plane level with its parking slot index.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using ZKWCryptoPlayerPrefs;

[Serializable]
public class BoxObject
{
    public int planeLevel;
    public int parkingIndex;
}
