/*
 * Counts the Grabbable bodies inside this goal's trigger, one count per collider enter, so a body
 * with several colliders stays tracked until all of them have left. ScoredBalls keeps only balls
 * with no owner or owned by this goal. With retain set, FixedUpdate moves any scored ball that has
 * left the bounds back to the nearest point and zeroes its velocity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class BallGoal : MonoBehaviour {
	public AllianceColor goalColor;
    private Dictionary<GameObject, int> contained = new Dictionary<GameObject, int>();
	public bool retain=true;
	
	public IEnumerable<GameObject> ScoredBalls {
		get {
			return contained.Keys.Where(b => b.GetComponent<HeldObject>().owner == null||b.GetComponent<HeldObject>().owner==transform);
		}
	}
	
	protected virtual void CoerceBall(Transform ct) {
		ct.position = collider.ClosestPointOnBounds(ct.position);
	}
	
	protected void FixedUpdate() {
		if(retain) {
			foreach(var o in ScoredBalls) {
				if(!collider.bounds.Contains(o.transform.position)) {
					Debug.Log("aligning "+o.name+" to "+name);
					CoerceBall(o.transform);
					if(o.rigidbody && !o.rigidbody.isKinematic) {
						o.rigidbody.velocity=Vector3.zero;
					}
				}
			}
		}
	}
	
    void OnTriggerEnter(Collider c)
    {
        // The attached rigidbody's object is used so that child colliders add to one shared entry.
        GameObject go = c.attachedRigidbody != null ? c.attachedRigidbody.gameObject : c.gameObject;


        if (go.CompareTag("Grabbable"))
        {
            int refs;
            if (!contained.TryGetValue(go, out refs))
                refs = 0;
            contained[go] = refs + 1;
        }
    }

    void OnTriggerExit(Collider c)
    {
        GameObject go = c.attachedRigidbody != null ? c.attachedRigidbody.gameObject : c.gameObject;

		if (contained.ContainsKey(go)) {
	        // For example, a ball with two colliders gets two enters, giving 2; one exit leaves 1,
	        // and the ball is still contained.
	        int refs = --contained[go];
			
			if(refs<=0)
			{
				var h=go.GetComponent<HeldObject>();
				// With retain on, a ball whose count reaches zero stays tracked, and is pulled
				// back, unless another owner holds it.
				if(!retain || (h.owner!=null && h.owner!=transform)) {
					contained.Remove(go);
					if(h.owner==transform) h.owner=null;
				}
			}
		}
    }
}
