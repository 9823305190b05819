/*
 * Freezes and disables anything entering this trigger, and marks a Cap on the collider's parent as
 * lost.
 */
using UnityEngine;

public class ObjectCatcher : MonoBehaviour {
	private void OnTriggerEnter(Collider other) {
		if (other.rigidbody != null)
			other.rigidbody.isKinematic = true;
		other.enabled = false;
		if (other.transform.parent == null)
			return;
		if (other.transform.parent.GetComponent<Cap>() != null)
			other.transform.parent.GetComponent<Cap>().lost = true;
	}
}
