/*
 * Each physics step, checks whether an object that no owner is holding has gone past ±maxX or
 * ±maxZ, or below -maxY, and sets the once flag the first time it does. Nothing in this class
 * clears the flag, so later escapes go unrecorded.
 */
using UnityEngine;

public class BoundPosition : MonoBehaviour
{
	public float maxX = 1.9f;

	public float maxY = 1f;

	public float maxZ = 1.9f;

	public float dropX = 1.47f;

	public float dropY = 0.5f;

  private bool once;

	private void FixedUpdate()
	{
		HeldObject component = base.GetComponent<HeldObject>();
    // A held object is skipped, so carrying it past the bounds never sets the flag.
    if (component && component.owner) {
      return;
    }
		Vector3 position = base.transform.position;
		if (position.x > this.maxX && !this.once)
		{
      //file object lost
			this.once = true;
		}
		else
		{
			if (position.x < -this.maxX && !this.once)
			{ 
        //file object lost
				this.once = true;
			}
		}
		if (position.z > this.maxZ && !this.once)
		{
      //file object lost
			this.once = true;
		}
		else
		{
			if (position.z < -this.maxZ && !this.once)
			{ 
        //file object lost
				this.once = true;
			}
		}
		if (position.y < -this.maxY && !this.once)
		{
      //file object lost
			this.once = true;
		}
	}
}
