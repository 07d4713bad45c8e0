/*
 * Serializable settings for one plane level: parked and top-view sprites, base earnings, and
 * speed, which defaults to 1.
 */
using UnityEngine;

[System.Serializable]
public class PlaneData
{
    public int level;
    public Sprite activeSprite;
    public Sprite topSprite;
    public long earnings;
    public float speed = 1.0f;
   
}
