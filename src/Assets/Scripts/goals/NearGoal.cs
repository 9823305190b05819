using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/*
	This script is attatched to the Near_Zone on the floor. 

	Functions: 
		1. Whenever a StarShip exits zone, the tag of this script will update accordingly. 
*/
public class NearGoal : RobotCollisionBehaviour
{
	/// <summary>
	/// color picks which near tags, blueNear or redNear, this zone writes and counts, and which far
	/// tag it yields to.
	/// </summary>
	public Zone color;

	/// <summary>
	/// Set from the first robot that enters and kept after it leaves; hasRobot tells whether a
	/// robot is inside now.
	/// </summary>
	ZonedObject robot;
	bool hasRobot = false;

	public List<ZonedObject> stars = new List<ZonedObject>();
	List<ZonedObject> box = new List<ZonedObject>();

	public enum Zone { blue, red };


	/// <summary>
	/// An object joins a list only while nobody holds it and drops out once picked up, without its
	/// current tag being reset.
	/// </summary>
	private void OnTriggerStay(Collider c)
	{
		if (c.CompareTag("Grabbable"))
		{
			// If star, checks if script is already in the list. If yes, remove it when it's being held. If no, check if it's being held currently. If no, add star to list.
			if (c.attachedRigidbody.name == "gameStar")
			{
				if (stars.Contains(c.attachedRigidbody.GetComponent<ZonedObject>()))
				{
					if (c.attachedRigidbody.GetComponent<HeldObject>().owner)
					{
						stars.Remove(c.attachedRigidbody.GetComponent<ZonedObject>());
					}
				}
				else if (!(c.attachedRigidbody.GetComponent<HeldObject>().owner))
				{
					stars.Add(c.attachedRigidbody.GetComponent<ZonedObject>());
				}
			}
			// If cube, checks if script is already in the list. If yes, remove it when it's being held. If no, check if it's being held currently. If no, add cube to list.
			else if (c.attachedRigidbody.name == "gameCube")
			{
				if (box.Contains(c.attachedRigidbody.GetComponent<ZonedObject>()))
				{
					if (c.attachedRigidbody.GetComponent<HeldObject>().owner)
					{
						box.Remove(c.attachedRigidbody.GetComponent<ZonedObject>());
					}
				}
				else if (!c.attachedRigidbody.GetComponent<HeldObject>().owner)
				{
					box.Add(c.attachedRigidbody.GetComponent<ZonedObject>());
				}
			}
		}
	}


	private void OnTriggerEnter(Collider c)
	{
		if (CollisionEnterIsRobot(c))
		{
			if (robot == null)
			{
				robot = c.transform.root.GetComponent<ZonedObject>();
			}

			if (!hasRobot)
			{
				hasRobot = true;
			}
		}
	}

	private void OnTriggerExit(Collider c)
	{
		// Remove tags from ZonedObject when leaving 
		if (c.CompareTag("Grabbable"))
		{
			// Remove star from NearGoal list and change star's status to 'none'
			if (c.attachedRigidbody.name == "gameStar")
			{
				// Only objects still listed are reset, so one carried out while held keeps its
				// last tag.
				if (stars.Contains(c.attachedRigidbody.GetComponent<ZonedObject>()))
				{
					c.attachedRigidbody.GetComponent<ZonedObject>().current = ZonedObject.Zone.none;
					if (color == Zone.blue)
					{
						c.attachedRigidbody.GetComponent<ZonedObject>().previous = ZonedObject.Zone.blueNear;
					}
					else
					{
						c.attachedRigidbody.GetComponent<ZonedObject>().previous = ZonedObject.Zone.redNear;
					}
					stars.Remove(c.attachedRigidbody.GetComponent<ZonedObject>());
				}
			}
			// Remove cube from NearGoal list and change cube's status to 'none'
			else if (c.attachedRigidbody.name == "gameCube")
			{
				if (box.Contains(c.attachedRigidbody.GetComponent<ZonedObject>()))
				{
					c.attachedRigidbody.GetComponent<ZonedObject>().current = ZonedObject.Zone.none;
					if (color == Zone.blue)
					{
						c.attachedRigidbody.GetComponent<ZonedObject>().previous = ZonedObject.Zone.blueNear;
					}
					else
					{
						c.attachedRigidbody.GetComponent<ZonedObject>().previous = ZonedObject.Zone.redNear;
					}
					box.Remove(c.attachedRigidbody.GetComponent<ZonedObject>());
				}
			}
		}
		CollisionExitIsRobot(c);

		if (CollisionExitIsEndRobot(c))
		{
			hasRobot = false;
			robot.current = ZonedObject.Zone.none;
		}
	}
    /*
	The far zone takes priority: as soon as an object already tagged as far is found, 
	the near zone stops updating tags for this frame.
	*/

	// Updates ObjectList tags
	private void Update()
	{
		if (color == Zone.blue)
		{
			// The robot is tagged near unless the far zone has already tagged it far. In the blue
			// branch this happens before the loops, so an early return cannot skip it.
			if (hasRobot && robot.current != ZonedObject.Zone.blueFar)
			{
				robot.current = ZonedObject.Zone.blueNear;
			}
			foreach (ZonedObject zonedObject in stars)
			{
                // Example: stars A, B, C with B tagged blueFar give A blueNear, while C keeps its
                // old tag and no box is visited this frame.
                if (zonedObject.current == ZonedObject.Zone.blueFar)
                {
                    return;
                }
                    zonedObject.current = ZonedObject.Zone.blueNear;
                    zonedObject.previous = ZonedObject.Zone.blueNear;
            }
			foreach (ZonedObject zonedObject in box)
			{
                if (zonedObject.current == ZonedObject.Zone.blueFar)
                {
                    return;
                }
                    zonedObject.current = ZonedObject.Zone.blueNear;
                    zonedObject.previous = ZonedObject.Zone.blueNear;
            }
		}
		else
		{
            // In the red branch the robot is tagged here and again after the loops; that second
            // step runs only when no listed object was tagged redFar.
            if (hasRobot && robot.current != ZonedObject.Zone.redFar)
            {   
            	robot.current = ZonedObject.Zone.redNear;
            }
			foreach (ZonedObject zonedObject in stars)
			{
                if (zonedObject.current == ZonedObject.Zone.redFar)
                {
                    return;
                }
                    zonedObject.current = ZonedObject.Zone.redNear;
                    zonedObject.previous = ZonedObject.Zone.redNear;
            }
			foreach (ZonedObject zonedObject in box)
			{
                if (zonedObject.current == ZonedObject.Zone.redFar)
                {
                    return;
                }
                    zonedObject.current = ZonedObject.Zone.redNear;
                    zonedObject.previous = ZonedObject.Zone.redNear;
            }
			if (hasRobot)
			{
                if (robot.current == ZonedObject.Zone.redFar)
                {
                    return;
                }
				robot.current = ZonedObject.Zone.redNear;
			}
		}
	}


	/// <summary>
	/// Far-tagged objects are not counted even while listed, so an object inside both zones scores
	/// only for the far zone. Example: four listed stars, one blueFar and three blueNear, give 3.
	/// </summary>
	public int getScore()
	{
		if (color == Zone.blue)
		{
			return stars.Where(x => x.current == ZonedObject.Zone.blueNear).Count();
		}
		return stars.Where(x => x.current == ZonedObject.Zone.redNear).Count();
	}

	public int getBoxScore()
	{
		if (color == Zone.blue)
		{
			return box.Where(x => x.current == ZonedObject.Zone.blueNear).Count();
		}
		return box.Where(x => x.current == ZonedObject.Zone.redNear).Count();
	}
}
