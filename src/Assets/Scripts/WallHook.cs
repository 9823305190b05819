/*
 * Turns off every listed wall collider after Hooked(true) and back on after Hooked(false),
 * reapplied each physics step.
 */
using UnityEngine;

public class WallHook : MonoBehaviour 
{
	private bool isHooked;
	public Collider[] walls;

	public void Hooked(bool value)
	{
    isHooked = value;
	}

	void FixedUpdate () 
	{
		if (isHooked) {
			foreach (Collider w in walls) w.enabled = false;
		} else {
			foreach (Collider w in walls) w.enabled = true;
		}
	}
}
