using UnityEngine;

// The root of a robot prefab.
public class RobotControl : MonoBehaviour {
    // Its motors and sensors stop running; its joints stay enabled, driven by nothing (RobotPreview
    // draws an arrow for each enabled joint of a deactivated robot).
    public void Deactivate() {
        foreach (var m in gameObject.FindComponentsInDescendents<RobotMotor>())
            m.enabled = false;
        foreach (var s in gameObject.FindComponentsInDescendents<RobotSensor>())
            s.enabled = false;
        foreach (var j in gameObject.FindComponentsInDescendents<RobotJoint>())
            j.Drive(0, 0);
    }

    /// <summary>
    /// Every rigidbody becomes kinematic, so the robot no longer responds to forces or collisions.
    /// </summary>
    public void turnOffPhysics() {
        foreach (var r in gameObject.FindComponentsInDescendents<Rigidbody>())
            r.isKinematic = true;
    }

    /// <summary>
    /// Covers this object and its descendants through the GameObject extension.
    /// </summary>
    public Bounds CalculateBounds() {
        return gameObject.CalculateBounds();
    }
}
