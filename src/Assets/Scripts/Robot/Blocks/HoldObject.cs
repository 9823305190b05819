/*
 * Tracks rigidbodies carrying HeldObject whose "Grabbable" colliders touch this trigger, and once
 * every gripper joint reads closed, claims one and pins it to this transform each step. The grip
 * ends when the grippers open below their thresholds, or in LateUpdate when the payload drifts
 * beyond breakDistance from its target. GetData and PutData carry the grip state and payload ID so
 * a puppet copy can mirror it.
 */
using System;
using Random = UnityEngine.Random;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System.Collections;

[RequireComponent(typeof(Collider))]
public class HoldObject : MonoBehaviour, ComponentPuppet, IHoldObject {
	public bool matchPayloadRotation = false;
	public int robotIndex = 0; // the index in the positionOffset/eulerOffset arrays

	public Rigidbody holding;
	/// <summary>
	/// scales and thresholds are indexed in step with grippers, so each must be at least as long as
	/// grippers.
	/// </summary>
	public float[] scales = new float[] { 1 };
	public float[] thresholds = new float[] { 0.6f };
	/// <summary>
	/// LateUpdate drops the payload once it is farther than this from its pinned target.
	/// </summary>
	public float breakDistance = 0.1f;

	public bool gripped;
	public RobotJoint[] grippers;

	/// <summary>
	/// Offset in the held body's local axes, turned back into world space with TransformDirection
	/// when pinning.
	/// </summary>
	Vector3 holdingPosition;
	Quaternion holdingRotation;
	/// <summary>
	/// Values last sent by GetData; HasData compares live state against them, with -1 meaning no
	/// payload.
	/// </summary>
	bool puppetGripped;
	int puppetObj;

	bool hasAlligned = false;

	//a list of all teddy bears this magnet body contacts containing a map from bear rigidbody to list of all colliders in the teddy bear to which the magnet body is in contact
	Dictionary<Rigidbody, HashSet<Collider>> contained = new Dictionary<Rigidbody, HashSet<Collider>>();

	public string GetDataName() {
		return name + ":HoldObject";
	}

	public bool HasData() {
		return puppetGripped != gripped ||
		       puppetObj != (holding == null ? -1 : holding.GetComponent<SharedObjectProperties>().ID);
	}

	/// <summary>
	/// Calling this records the sent values, so HasData returns false until the grip changes again.
	/// </summary>
	public object GetData() {
		var h = new Hashtable();

		puppetGripped = gripped;
		h.Add("gripped", puppetGripped);
		puppetObj = holding == null ? -1 : holding.GetComponent<SharedObjectProperties>().ID;
		h.Add("objId", puppetObj);
		h.Add("objPos", new[] {holdingPosition.x, holdingPosition.y, holdingPosition.z});
		h.Add("objRot", new[] {holdingRotation.x, holdingRotation.y, holdingRotation.z, holdingRotation.w});

		return h;
	}

	public void PutData(object data) {
		var h = (Hashtable) data;
		// Releases first so the incoming state replaces the local one; a negative objId still
		// marks the grip closed with nothing held.
		Release();
		if ((bool) h["gripped"]) {
			var objId = (int) h["objId"];
			if (objId < 0) {
				Hold(null);
			} else {
				// First throws if no SharedObjectProperties carries this ID.
				Hold(FindObjectsOfType(typeof (SharedObjectProperties))
				     .Cast<SharedObjectProperties>()
				     .First(so => so.ID == objId).rigidbody);
			}

			// The sender's offsets overwrite the ones Hold just computed.
			var r = (float[]) h["objRot"];
			holdingRotation = new Quaternion(r[0], r[1], r[2], r[3]);
			var p = (float[]) h["objPos"];
			holdingPosition = new Vector3(p[0], p[1], p[2]);
		}
	}

	/// <summary>
	/// True only when each gripper's position times its scale reaches its threshold, and true with
	/// no grippers; e.g. 0.5 × 1 against 0.6 gives false.
	/// </summary>
	public bool IsClosed() {
		for (int i = 0; i < grippers.Length; i++) {
			if (grippers[i].Position * scales[i] < thresholds[i])
				return false;
		}
		return true;
	}

	public IEnumerable<Rigidbody> Held {
		get { return holding == null ? new Rigidbody[0] : new[] {holding}; }
	}

	/// <summary>
	/// Wait for this method to return true before allowing magnetization
	/// </summary>
	/// <param name="obj">The object to be magnetized</param>
	/// <returns>True if it should be magnetized</returns>
	protected virtual bool HoldRequirement(Rigidbody obj) {
		return true;
	}

	protected virtual bool HoldCondition(Rigidbody obj) {
		return true;
	}

	bool debug = true;

	/// <summary>
	/// Takes the body by setting its HeldObject owner; refuses one lacking HeldObject, failing
	/// HoldRequirement, or already owned.
	/// </summary>
	public bool Hold(Rigidbody held) {
		if (held != null) {
			var heldObject = held.GetComponent<HeldObject>();
			if (heldObject == null)
				return false;

			if (!HoldRequirement(held))
				return false;

			if (heldObject.owner != null) 
				return false;

			heldObject.owner = transform;
			holding = held;
			
			//find a position in this gameobject on which the object sits 

			HashSet<Collider> containedColliders;
			// Prefers this body's colliders now touching the trigger, otherwise any Grabbable
			// collider beneath it; the nearest becomes the contact.
			var possibleTransforms = contained.TryGetValue(held, out containedColliders) && containedColliders.Count > 0 ?
				                         (IEnumerable<Collider>) containedColliders
				                         : held.FindComponentsInDescendents<Collider>().Where(c => c.CompareTag("Grabbable"));

			var possibleTransform = transform;
			if (possibleTransforms.Any())
				possibleTransform = possibleTransforms.MinBy(c => Vector3.Distance(transform.position, c.transform.position)).transform;

			// Combines the sideways offset from the contact with the offset from this transform
			// along the contact's up direction.
			holdingPosition = Vector3.Exclude(possibleTransform.up, held.transform.InverseTransformDirection(held.transform.position - possibleTransform.position))
				               + Vector3.Project(held.transform.InverseTransformDirection(held.transform.position - transform.position), possibleTransform.up); //remove local y component

			holdingRotation = Quaternion.Inverse(transform.rotation) * held.rotation;
			for (int i = 0; i < grippers.Length; i++) {
				// Parks each gripper 5% of its range past its threshold, undoing the scale; e.g.
				// threshold 0.6, range 0–1, scale 1 gives 0.65.
				grippers[i].Position = (thresholds[i] + 0.05f * (grippers[i].MaxPosition - grippers[i].MinPosition)) / scales[i];
			}
			gripped = true;
			return true;
		}

		// A null argument still marks the grip closed, so FixedUpdate stops searching until
		// Release clears gripped.
		gripped = true;
		return false;
	}

	public void Release() {
		// Does nothing unless gripped; clearing the owner lets any holder take the body again.
		if (gripped) {
			if (holding != null) {
				var heldObject = holding.GetComponent<HeldObject>();
				if (heldObject != null)
					heldObject.owner = null;
			}

			holding = null;
			gripped = false;
		}
	}

	void FixedUpdate() {
		// Check to see if the grippers are closed enough
		if (IsClosed()) {
			// Find new payload to hold on to
			if (!gripped) {
				Rigidbody best = null;
				var valid = contained.Keys.Where(t => HoldCondition(t));
				if (valid.Any()) {
					// Tries bodies nearest this transform's local x = 0 plane first and keeps the
					// first one Hold accepts.
					foreach (var target in valid
					         .OrderBy(t => Mathf.Abs(transform.InverseTransformPoint(t.position).x))) {
						// If someone else is already holding this object, try next item
						if (Hold(target))
							break;
					}
				}
				Hold(best);
			}
			// Position and rotation objects well
			if (holding != null) {
				if (!matchPayloadRotation) {
					holding.position = holding.transform.TransformDirection(holdingPosition) + transform.position;
					holding.rotation = transform.rotation * holdingRotation;
				} else {
					// Uses the payload's per-robot offsets chosen by robotIndex instead of the
					// grab-time offset.
					holding.position =
						transform.TransformPoint(transform.localPosition + holding.GetComponent<HeldObject>().positionOffset[robotIndex]);
					holding.rotation =
						transform.rotation
						* Quaternion.Euler(holding.GetComponent<HeldObject>().eulerOffset[robotIndex]);
				}

				// Zeroing velocity keeps physics from carrying the payload away between pinnings.
				if (!holding.isKinematic) {
					holding.velocity = Vector3.zero;
					holding.angularVelocity = Vector3.zero;
				}
			}
		} else {
			Release();
		}
		
		if (holding != null) {
			for (int i = 0; i < grippers.Length; i++) {
				// A gripper closing more than 6% of its range past threshold is reset to 5% past,
				// e.g. above 0.66 back to 0.65.
				if (grippers[i].Position * scales[i] > thresholds[i] + 0.06f * (grippers[i].MaxPosition - grippers[i].MinPosition)) {
					grippers[i].Position = (thresholds[i] + 0.05f * (grippers[i].MaxPosition - grippers[i].MinPosition)) / scales[i];
				}
			}
		}
	}

	// For infrequently-running users, let's run this code on Update
	void Update() {
		FixedUpdate();
	}

	void LateUpdate() {
		// Uses the same target as FixedUpdate, so a collision that knocks the payload beyond
		// breakDistance releases it.
		if (holding != null &&
		    Vector3.Distance(holding.transform.position, !matchPayloadRotation ? holding.transform.TransformDirection(holdingPosition) + transform.position
		                     : transform.TransformPoint(transform.localPosition + holding.GetComponent<HeldObject>().positionOffset[robotIndex])) > breakDistance) {
			Release();
		}
	}

	void OnTriggerEnter(Collider c) {
		if (!c.CompareTag("Grabbable"))
			return;
		if (c.attachedRigidbody && c.attachedRigidbody.GetComponent<HeldObject>()) {
			if (contained.ContainsKey(c.attachedRigidbody))
			{
				contained[c.attachedRigidbody].Add(c);
			}
			else
			{
				contained.Add(c.attachedRigidbody, new HashSet<Collider> {c});
			}
		}
	}

	void OnTriggerExit(Collider c) {
		// The body's entry is dropped only when its last touching collider leaves.
		if (c.attachedRigidbody != null && contained.ContainsKey(c.attachedRigidbody) && contained[c.attachedRigidbody].Remove(c))
		{
			if (contained[c.attachedRigidbody].Count <= 0)
			{
				contained.Remove(c.attachedRigidbody);
			}
		}
	}
}
