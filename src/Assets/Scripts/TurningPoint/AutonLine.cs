/*
 * Records the first time a robot enters this trigger, after Awake moves the line along x by
 * plusMinus according to the team color.
 */
using UnityEngine;

public class AutonLine : RobotCollisionBehaviour
{
    public float plusMinus;
    public bool hasCrossed;
    
	void Awake() {
        // Blue moves it toward negative x, while Red and None move it toward positive x. Once
        // hasCrossed is set it stays true.
        if (LevelInfo.TeamColor == AllianceColor.Blue) {
            transform.position -= Vector3.right * plusMinus;
        } else {
            transform.position += Vector3.right * plusMinus;
        }
    }

    void OnTriggerEnter(Collider c) {
        if (hasCrossed) {
            return;
        }

        if (IsRobotCollision(c)) {
            hasCrossed = true;
        }
    }
}
