using UnityEngine;

// The root of a robot prefab.
public class RobotControl : MonoBehaviour {
    // Its motors, sensors and joints stop running.
    public void Deactivate() {
        foreach (var m in gameObject.FindComponentsInDescendents<RobotMotor>())
            m.enabled = false;
        foreach (var s in gameObject.FindComponentsInDescendents<RobotSensor>())
            s.enabled = false;
        foreach (var j in gameObject.FindComponentsInDescendents<RobotJoint>())
            j.enabled = false;
    }

    public void turnOffPhysics() {
        foreach (var r in gameObject.FindComponentsInDescendents<Rigidbody>())
            r.isKinematic = true;
    }

    public Bounds CalculateBounds() {
        return gameObject.CalculateBounds();
    }
}
