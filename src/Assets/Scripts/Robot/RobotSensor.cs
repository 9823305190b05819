using UnityEngine;

// A sensor the program reads through its Handler, kept in BinderData under the sensor's channel.
public abstract class RobotSensor : MonoBehaviour {
    protected abstract BinderData.Sensor Handler { get; }
    protected abstract void RunSensor();

    protected virtual void Init(int channelIndex) {
        BinderData.Sensors[channelIndex] = Handler;
    }

    void Start() {
        int channel = RobotMotor.FindChannel(name, RobotInfo.current.sensors, RobotInfo.Device.Type.sensor);
        if (channel >= 0)
            Init(channel);
    }

    // A sensor on no port of the platform has no handler and measures nothing.
    void FixedUpdate() {
        if (Handler != null)
            RunSensor();
    }
}
