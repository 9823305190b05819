/*
 * Runs after the frame's updates, keeping the camera on a sphere round Target and facing it;
 * left-button drags change the angles.
 */
using UnityEngine;

// Orbits Target at distance, at angles x and y, which mouse drags turn.
public class MouseOrbitImproved : MonoBehaviour {
	public Transform Target;
	public float distance = 5.0f;
	public float xSpeed = 120.0f;
	public float ySpeed = 120.0f;
	public float distanceMin = 0.5f;
	public float distanceMax = 15f;
	public float x = 0.0f;
	public float y = 0.0f;

	public void LateUpdate() {
		// With no target the camera is left where it is.
		if (!Target)
			return;
		if (Input.GetMouseButton(0)) {
			x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
			y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
		}
		distance = Mathf.Clamp(distance, distanceMin, distanceMax);
		Quaternion rotation = Quaternion.Euler(y, x, 0);
		transform.rotation = rotation;
		// With x and y at zero and distance 5, the camera sits at Target plus (0, 0, -5), looking
		// along +z.
		transform.position = rotation * new Vector3(0.0f, 0.0f, -distance) + Target.position;
	}
}
