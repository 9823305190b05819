/*
 * Collects Grabbable rigidbodies inside the trigger and, on every frame, starts one coroutine per
 * body. Each coroutine moves the body toward target by at most Time.deltaTime units, which is
 * about one unit per second. Half a second later the coroutine drops the body from the list, so
 * the pull lasts about that long unless the body enters again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoalMagnet : MonoBehaviour
{
    public Transform target;

    private List<Rigidbody> pullObjects = new List<Rigidbody>();

    void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Grabbable"))
        {
            if (!pullObjects.Contains(c.rigidbody))
                pullObjects.Add(c.rigidbody);
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.CompareTag("Grabbable"))
        {
            if (pullObjects.Contains(c.rigidbody))
                pullObjects.Remove(c.rigidbody);
        }
    }

    void Update()
    {
        foreach (Rigidbody r in pullObjects)
        {
            StartCoroutine(PullObject(r, .5f,r.rigidbody.velocity));
        }
    }

    IEnumerator PullObject(Rigidbody r, float t,Vector3 v)
    {
        // This move runs at once when the coroutine starts; only the removal waits.
        r.transform.position = Vector3.MoveTowards(r.transform.position, target.position, Time.deltaTime);
        yield return new WaitForSeconds(t);
        if (pullObjects.Contains(r))
            pullObjects.Remove(r);
    }
}
