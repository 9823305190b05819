using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Drives its joints with the command (-1 to 1) that the program or the driver gives it.
public class RobotMotor : MonoBehaviour {
    public const int maxPower = 127;
    public RobotJoint[] drivenJoints;
    public float command;
    public float maxTorque = 1.668f;
    public float maxSpeed = 600;
    int channel = -1;
    int givenIn; // the step the command was given in

    // The binder channel of the port the robot data connects the named device to, or -1.
    public static int FindChannel(string name, List<RobotInfo.Device> devices, RobotInfo.Device.Type type) {
        var dinfo = devices.Lookup(name);
        var cinfo = dinfo == null ? null : dinfo.connections.FirstOrDefault(c => c.platform == PlatformInfo.current.id);
        var pinfo = cinfo == null ? null : PlatformInfo.current.ports.Where(p => p.type == type).Lookup(cinfo.port);
        return pinfo == null ? -1 : pinfo.binderChannel;
    }

    protected virtual void Init() {
        channel = FindChannel(name, RobotInfo.current.motors, RobotInfo.Device.Type.motor);
    }

    void Start() {
        Init();
    }

    public void ApplyBinderCommand() {
        if (channel >= 0)
            command = BinderData.Motors[channel] / (float)maxPower;
    }

    public void RunMotor(float command) {
        this.command = command;
        givenIn = Time.frameCount;
        foreach (var joint in drivenJoints)
            joint.Drive(command * maxTorque / drivenJoints.Length, Mathf.Abs(command) * maxSpeed);
    }

    void FixedUpdate() {
        if (BinderData.EmulatorState == TEmulatorState.ESRunning)
            ApplyBinderCommand();
        else if (givenIn != Time.frameCount)
            command = 0; // a driver's command lasts for its step
        RunMotor(command);
    }
}
