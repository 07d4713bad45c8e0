/*
 * Keeps the list of active parking places. It turns on pre-placed child objects in child order, up
 * to a saved count, and answers which place is nearest a point or first free.
 */
using System.Collections.Generic;
using UnityEngine;
using Utilities;

/// <summary>
/// Parking places are pre-placed inactive children, activated in order.
/// </summary>
public class ParkingManager : MonoBehaviour
{
    [HideInInspector]
    public List<ParkingPlace> places = new List<ParkingPlace>();
    public float placeSize = 1.5f;

    public void InitPlaces()
    {
        int num = Utils.GetNumOfPlaces();
        for (int i = 0; i < num; i++)
        {
            // The guard stops growth past the saved count. SpawnNewPlace may still add fewer when
            // the world's maximum or the child count is lower: saved 8 with a maximum of 6 gives
            // 6.
            if (places.Count < num)
            {
                SpawnNewPlace();
            }
        }
    }

    public void SpawnNewPlace()
    {
        if (places.Count < GameManager.Instance.data.maxNumberOfParkingPlaces && places.Count < transform.childCount)
        {
            // The next place is the child whose index equals the current count, so list index and
            // child index stay equal.
            Transform place = transform.GetChild(places.Count);
            place.gameObject.SetActive(true);
            places.Add(place.GetComponent<ParkingPlace>());
        }
    }

    /// <summary>
    /// The nearest place within half a place size, else null.
    /// </summary>
    public ParkingPlace GetNearestPlace(Vector3 position)
    {
        ParkingPlace nearest = null;
        // The cut-off starts at 0.75 for the default size. Strict less-than rejects a place at
        // exactly that distance and keeps the first of equal ones.
        float nearestDistance = placeSize / 2;
        foreach (ParkingPlace place in places)
        {
            float distance = Vector3.Distance(position, place.transform.position);
            if (distance < nearestDistance)
            {
                nearest = place;
                nearestDistance = distance;
            }
        }
        return nearest;
    }

    public ParkingPlace GetEmptyPlace()
    {
        foreach (ParkingPlace place in places)
        {
            if (place.IsEmpty())
            {
                return place;
            }
        }
        return null;
    }
}
