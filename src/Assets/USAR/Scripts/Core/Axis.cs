using System.Xml.Serialization;
using UnityEngine;

public class Axis {
    [XmlAttribute]
    public string name;

    // The joystick axis of this name, in motor power units.
    public float Get() {
        // Scales the input axis, -1 to 1, to motor power. The name must be an axis defined in the
        // Input Manager.
        return Input.GetAxis(name) * RobotMotor.maxPower;
    }
}
