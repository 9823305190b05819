/*
 * Each physics step, takes the local rotation relative to the pose captured in Awake, passes it
 * through AlignedComponent for the hinge axis, and reapplies the result on that pose.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(HingeJoint))]
public class ConstrainRotation : MonoBehaviour {
	private Quaternion neutralRotation;
	private Quaternion inverseNeutral;

	void Awake() {
		neutralRotation = transform.localRotation;
		inverseNeutral = Quaternion.Inverse(neutralRotation);
	}

	void FixedUpdate() {
		var r = neutralRotation * (inverseNeutral * transform.localRotation).AlignedComponent(hingeJoint.axis);
		transform.localRotation = r;
	}
}
