/*
 * Activates only pages[index] and hides the rest; an out-of-range index hides every page.
 */
using UnityEngine;

public class TabBehaviour : MonoBehaviour
{
    public GameObject[] pages;

    public void SetCurrentTab(int index)
    {
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].SetActive(i == index);
        }
    }
}
