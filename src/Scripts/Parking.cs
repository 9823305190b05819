/*
 * Reports a robot parked in this zone; outside skills mode, only zones matching the team's color
 * count.
 */
using UnityEngine;

public class Parking : RobotInTrigger
{
	
	public AllianceColor color;
	InTheZone gl;
	
	bool isValid =true;
	
	void Start(){
		gl = (InTheZone)FindObjectOfType(typeof(InTheZone));
		if ( ! gl.isSkills && LevelInfo.TeamColor != color)
			isValid = false;
	}
	
	public bool isRobotParked()
	{
		if (!isValid)
			return false;
		return isRobotInTrigger();
	}
}
