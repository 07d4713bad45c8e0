/*
 * Serializable save container with the plane and box records; both lists start empty, not null.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SaveObject 
{
    public List<PlaneObject> listPlanes = new List<PlaneObject>();
    public List<BoxObject> listBoxes = new List<BoxObject>();
}
