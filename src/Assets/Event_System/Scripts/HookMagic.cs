/*
 * Hangs a robot on a bar tagged "HangBar" and keeps it held there. The first contact records the
 * bar, passes it to the linked hooks, restricts the attached rigidbody to X and Z movement, turns
 * off gravity on the listed bodies, sets the arm and switches the camera view. After that, on each
 * physics step, the robot root is moved so that the hooked hooks sit centred on the bar and its
 * reference transform matches the bar's rotation. The static `moved` timestamp is shared by all
 * instances, so only one of them applies this correction per fixed step.
 */
using UnityEngine;
using System.Linq;

[RequireComponent(typeof(Collider))]
public class HookMagic: MonoBehaviour {
	public Transform hooked;
	public HookMagic[] hooks;
	public Rigidbody[] weightless;
	public Transform rotationReference;
	public RobotJoint arm;
	public float armThreshold;

	static float moved = 0;
	void FixedUpdate() {
		// Once one instance has moved the root in this step, every other instance skips, so the
		// correction is not applied twice.
		if (Time.fixedTime != moved && hooked != null) {
			var children = hooks
				.Where(h => h.hooked != null)
				.Select(h => h.transform.position);

			// Moves the root by the gap between the bar and the average position of the hooked
			// hooks, so that average lands on the bar.
			transform.root.position += hooked.position - children.Aggregate((a, b) => a + b) / children.Count();
			// The inverse of the reference's rotation relative to the root is applied after the
			// bar's rotation, so rotationReference ends up with exactly the bar's rotation.
			transform.root.rotation = hooked.rotation * Quaternion.Inverse(Quaternion.Inverse(transform.root.rotation) * rotationReference.rotation);
			transform.root.rigidbody.velocity = Vector3.zero;
			if (arm && arm.Position > armThreshold) {
				arm.Position = armThreshold;
			}
			moved = Time.fixedTime;
		}
	}

	void OnCollisionEnter(Collision c) {
		OnTriggerEnter(c.collider);
	}

	void OnTriggerEnter(Collider c) {
		// This early return also ends the mutual recursion through `hooks`, because each hook is
		// marked as hooked before it notifies the others.
		if (hooked != null) return;
		if (!c.CompareTag("HangBar")) return;
		hooked = c.transform;
		foreach(HookMagic hm in hooks) {
			hm.OnTriggerEnter(c);
		}
		if (collider.attachedRigidbody.GetComponent<ConstrainRotation>()) {
			GameObject.Destroy(collider.attachedRigidbody.GetComponent<ConstrainRotation>());
			GameObject.Destroy(collider.attachedRigidbody.hingeJoint);
			collider.attachedRigidbody.isKinematic = true;
		}
		collider.attachedRigidbody.constraints = RigidbodyConstraints.FreezeAll & ~RigidbodyConstraints.FreezePositionX & ~RigidbodyConstraints.FreezePositionZ;
		foreach (var r in weightless) {
			r.useGravity = false;
		}
		if (arm) {
			arm.Position = armThreshold;
		}


		collider.attachedRigidbody.transform.localRotation = Quaternion.Euler(40, 0, 180);

		((SwitchCamera)FindObjectOfType(typeof(SwitchCamera))).currentCamera = SwitchCamera.eCamera.CustomView;
	}
}
