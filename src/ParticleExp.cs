/*
 * Moves this effect object from where it appears to the player level bar in the UI, waits briefly,
 * then destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleExp : MonoBehaviour
{
    Transform levelBar;
    // Use this for initialization
    void Start()
    {
        levelBar = GameObject.Find("Canvas").transform.Find("TopUI/PlayerLevel/Level");
    }

    private void OnEnable()
    {
        // OnEnable runs before Start, so the bar is also looked up here when it is still unset.
        if (levelBar == null)
        {
            levelBar = GameObject.Find("Canvas").transform.Find("TopUI/PlayerLevel/Level");
        }
        StartCoroutine(moveToBar());
    }

    IEnumerator moveToBar()
    {
        // Detaching from the parent means later movement of the parent no longer shifts the path.
        transform.parent = null;
        float rate = 0;
        var pos = transform.position;
        while (rate < 1)
        {
            transform.position = Vector3.Lerp(pos, levelBar.position, rate);
            // rate grows by 0.03 each frame, so the move takes about 34 frames before the 0.6
            // second pause.
            rate += 0.03f;
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.6f);

        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
