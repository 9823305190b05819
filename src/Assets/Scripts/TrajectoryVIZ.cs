using UnityEngine;

// Whether the launcher shows the ball's trajectory and its power slider.
public class TrajectoryVIZ : MonoBehaviour {
	public bool isShowing;
}
