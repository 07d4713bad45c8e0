using UnityEngine;

/// <summary>
/// Child 0 is the highlight marker, child 1 the parked plane.
/// </summary>
public class ParkingPlace : MonoBehaviour
{
    [HideInInspector]
    public bool currentlyMerging;

    public Plane GetPlane()
    {
        if (IsEmpty())
        {
            return null;
        }
        return transform.GetChild(1).GetComponent<Plane>();
    }

    public bool IsEmpty()
    {
        return transform.childCount < 2;
    }
}
