/*
 * Each physics step, puts an object that no owner is holding back onto the field when it leaves
 * ±maxX, ±maxZ or drops below -maxY, and stops its motion. InboundObject picks the return point: a
 * random x within ±dropX at height dropY, with z set by the zone the ZonedObject last recorded. If
 * both the x and z checks fire in one step, InboundObject runs twice and the second random point
 * wins.
 */
using System;
using UnityEngine;

public class BoundPositionDropZone : MonoBehaviour
{
	public float maxX = 1.9f;

	public float maxZ = 1.9f;

  /// <summary>
  /// Private, so the Inspector cannot change it; only an object falling below y = -10 is caught by
  /// the height check.
  /// </summary>
  private float maxY = 10f; //should be plenty of room

	public float dropX = 1.47f;

	public float dropY = 0.8f;

	public float farZ = 1.35f;

	public float nearZ = 0.5f;

	private void FixedUpdate()
	{
		HeldObject component = base.GetComponent<HeldObject>();
    if (component && component.owner) {
      return;
    }
		// The position is read once, so each check below tests where the object was before any
		// reset in this step.
		Vector3 position = base.transform.position;
		if (position.x > this.maxX)
		{
			base.transform.position = this.InboundObject();
			base.rigidbody.velocity = Vector3.zero;
		}
		else if (position.x < -this.maxX)
		{
			base.transform.position = this.InboundObject();
			base.rigidbody.velocity = Vector3.zero;
		}
		if (position.z > this.maxZ)
		{
			base.transform.position = this.InboundObject();
			base.rigidbody.velocity = Vector3.zero;
		}
		else if (position.z < -this.maxZ)
		{
			base.transform.position = this.InboundObject();
			base.rigidbody.velocity = Vector3.zero;
		}
		if (position.y < -this.maxY)
		{
			base.transform.position = this.InboundObject();
			base.rigidbody.velocity = Vector3.zero;
		}
	}

	/// <summary>
	/// Builds the return point. The field's x is random in [-dropX, dropX], e.g. within ±1.47 by
	/// default, and y is always dropY.
	/// </summary>
	private Vector3 InboundObject()
	{
    Vector3 position;
    // This needs a ZonedObject on the same object. Blue zones map to positive z and red zones to
    // negative z, at farZ or nearZ.
    ZonedObject.Zone zone = base.transform.GetComponent<ZonedObject>().previous;
    position.x = UnityEngine.Random.Range(-dropX, dropX);
    position.y = dropY;
    switch (zone) {
      case ZonedObject.Zone.blueFar: position.z = farZ; break;
      case ZonedObject.Zone.redFar: position.z = -farZ; break;
      case ZonedObject.Zone.blueNear: position.z = nearZ; break;
      case ZonedObject.Zone.redNear: position.z = -nearZ; break;
      default:
        // The integer Random.Range excludes its upper bound, so this gives 0 or 1 and picks either
        // near side with even odds.
        if (UnityEngine.Random.Range(0, 2) == 0) position.z = nearZ;
        else position.z = -nearZ;
        break;
      }
    return position;
  }
}
