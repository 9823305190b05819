using System.Collections.Generic;
using UnityEngine;

// A field element that tells the robot's colliders from the others, and remembers those touching it.
public class RobotCollisionBehaviour : MonoBehaviour {
    readonly HashSet<Collider> robotColliders = new HashSet<Collider>();

    protected bool IsRobotCollision(Collider c) {
        // A collider belongs to the robot when its root carries a RobotControl.
        return c.transform.root.GetComponent<RobotControl>() != null;
    }

    protected bool CollisionEnterIsRobot(Collider c) {
        if (!IsRobotCollision(c))
            return false;
        // Only robot colliders are recorded, so HasRobotCollision counts robot contacts alone.
        robotColliders.Add(c);
        return true;
    }

    protected bool CollisionExitIsRobot(Collider c) {
        robotColliders.Remove(c);
        return IsRobotCollision(c);
    }

    // True when the robot's last collider touching this one has left.
    protected bool CollisionExitIsEndRobot(Collider c) {
        return CollisionExitIsRobot(c) && robotColliders.Count == 0;
    }

    protected bool HasRobotCollision() {
        return robotColliders.Count > 0;
    }
}
