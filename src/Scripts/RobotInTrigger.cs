/*
 * Tracks whether a robot is inside this trigger, set on a robot's entry and cleared on its exit.
 */
using UnityEngine;

public class RobotInTrigger : RobotCollisionBehaviour
{
	bool robotInZone = false;
	
	void OnTriggerEnter (Collider c) {
		if (CollisionEnterIsRobot (c) ) {
			robotInZone = true;
		}
	}
	
	void OnTriggerExit (Collider c) {
		if (CollisionExitIsEndRobot (c) ) {
			robotInZone = false;
		}
	}
	
	public bool isRobotInTrigger() { 
		return robotInZone; 
	}
}
