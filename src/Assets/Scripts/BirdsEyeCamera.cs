using UnityEngine;

// A camera looking down on the field; mouse drags pan it.
public class BirdsEyeCamera : MonoBehaviour {
	public float xSpeed = 2.0f;
	public float zSpeed = 2.0f;

	void LateUpdate() {
		// Moves opposite the mouse motion while the left button is held, scaled by speed and 0.02.
		if (Input.GetMouseButton(0))
			transform.position -= new Vector3(Input.GetAxis("Mouse X") * xSpeed, 0, Input.GetAxis("Mouse Y") * zSpeed) * 0.02f;
	}
}
