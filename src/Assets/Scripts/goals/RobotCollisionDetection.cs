/*
 * Passes each collision's collider on enter and exit to inherited handlers, and isRobotTouching
 * returns the inherited HasRobotCollision result.
 */
using UnityEngine;
using UnityEngine.Events;

public class RobotCollisionDetection : RobotCollisionBehaviour
{
	private void OnCollisionEnter(Collision c)
	{
		CollisionEnterIsRobot(c.collider);
	}

	private void OnCollisionExit(Collision c)
	{
		CollisionExitIsRobot(c.collider);
	}

	public bool isRobotTouching()
	{
		return HasRobotCollision();
	}
}
