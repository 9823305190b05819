/*
 * Records the scoring zone this object is in and which Grabbable- or Cube-tagged objects touch it,
 * so getZoneOfTouching can report the best zone among those neighbours. When a HeldObject is
 * attached, Update clears current as the object is released.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ZonedObject : MonoBehaviour
{
	public Zone current;
	public Zone previous;
	/// <summary>
	/// Gets one entry per collision enter, and each exit removes one matching entry.
	/// </summary>
	List<Transform> collisions = new List<Transform>();
	bool hasHold = false;
	public bool isTouchingGameObj;
	public int colNumber;
	
	private bool isHeld;

	public enum Zone { none = 0, redNear = 1, blueNear = 2, redFar = 3, blueFar = 4 };
	// Use this for initialization
	void Start ()
    {
	    if (transform.GetComponent<HeldObject>() != null) hasHold = true;

	}
    
	void OnCollisionEnter(Collision c)
    {
        if (c.transform.tag.Contains("Grabbable") || c.transform.tag.Contains("Cube"))
            collisions.Add(c.transform);
	}

	void OnCollisionExit(Collision c)
    {
        if (c.transform.tag.Contains("Grabbable") || c.transform.tag.Contains("Cube"))
            collisions.Remove(c.transform);
	}

	// Update is called once per frame
	void Update () {
	    
        if (hasHold)
        {
	        // isHeld remembers the last seen owner state, so current is cleared once, on the frame
	        // the owner becomes null, not every frame while free.
	        if (isHeld)
            {
                if (transform.GetComponent<HeldObject>().owner == null)
                {
                    current = Zone.none;
                    isHeld = false;
				}
			}
	        else{
            	if (transform.GetComponent<HeldObject>().owner != null) isHeld = true;
			}
	    }
	}

    public Zone getZoneOfTouching()
    {
        // Checks in fixed order blueFar, blueNear, redFar, redNear, so neighbours in redNear and
        // blueNear yield blueNear. Each touching transform must carry a ZonedObject.
        if (collisions.Exists(c => c.GetComponent<ZonedObject>().current == Zone.blueFar))
            return Zone.blueFar;
        else if (collisions.Exists(c => c.GetComponent<ZonedObject>().current == Zone.blueNear))
            return Zone.blueNear;
        else if (collisions.Exists(c => c.GetComponent<ZonedObject>().current == Zone.redFar))
            return Zone.redFar;
        else if (collisions.Exists(c => c.GetComponent<ZonedObject>().current == Zone.redNear))
            return Zone.redNear;
        else
            return Zone.none;
    }
}
