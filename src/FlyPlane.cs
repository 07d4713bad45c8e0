/*
 * Moves a plane object around a loop driven by its parent's Animator, where the "speed" parameter
 * sets the playback rate and the state length gives the loop time. Return switches off the
 * Animator and moves the object to the plane's position in a coroutine, with the returning flag
 * held true until it ends. It then destroys the object and its parent, notifies the plane and
 * updates the guide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utilities;

public class FlyPlane : MonoBehaviour
{
    [HideInInspector]
    public Plane plane;
    [HideInInspector]
    public bool returning = false;
    public float FlyARound(float speed)
    {
        float roundTime = transform.parent.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
        transform.parent.GetComponent<Animator>().SetFloat("speed", speed);
        return roundTime;
    }
    public float FlyAroundRandomPos(float speed)
    {
        // Starting at a random normalized time between 0.01 and 0.99 of layer 0 spreads planes
        // around the loop.
        transform.parent.GetComponent<Animator>().Play(0, 0, Random.Range(0.01f, 0.99f));
        float roundTime = transform.parent.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
        transform.parent.GetComponent<Animator>().SetFloat("speed", speed);
        return roundTime;
    }
    public void UpdateSpeed()
    {
        transform.parent.GetComponent<Animator>().SetFloat("speed", plane.speed);
    }
    public void Return()
    {
        returning = true;
        SoundManager.instance.Play(SoundManager.Others.Return, 1f);
        // The Animator must be off, or it would overwrite the positions the coroutine sets.
        transform.parent.GetComponent<Animator>().enabled = false;
        StartCoroutine(returnToParking(gameObject.transform, plane.transform.position, 0.15f));
    }
    IEnumerator returnToParking(Transform objectTransform, Vector3 position, float time)
    {
        objectTransform.up = position - objectTransform.position;
        Vector3 startPos = objectTransform.position;
        float currentTime = 0;
        // With time 0.15, step is 1 / 9.375 ≈ 0.107, so about ten 0.01-second waits reach the
        // target.
        float step = 1 / (time / 0.016f);
        while (currentTime < 1)
        {
            yield return new WaitForSeconds(0.01f);
            currentTime += step;
            objectTransform.position = Vector3.Lerp(startPos, position, currentTime);
        }
        CompleteReturn();
    }
    void CompleteReturn()
    {
        returning = false;
        Destroy(gameObject.transform.parent.gameObject);
        Destroy(gameObject);
        plane.OnCompleteReturn();
        if (!Utils.IsGuideDone())
        {
            Utils.SetReturnedPlane();
            GameManager.Instance.guideManager.HideGuides();
        }
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "FinishGoal")
        {
            plane.FinishRound();
        }
    }
}
