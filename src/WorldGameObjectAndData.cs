using UnityEngine;
// Internal helper class that tracks gameobject instantiated based on WorldData
[System.Serializable]
public class WorldGameObjectAndData
{
    /// <summary>
    /// Serializable lets Unity save these pairs and list them in the inspector.
    /// </summary>
    public GameObject worldGameObject;
    public WorldData data;
}
