/*
 * Reports a joint angle as a rounded analog reading. Angles below zeroPoint wrap by 360, then are
 * offset and scaled.
 */
using UnityEngine;

public class Potentiometer : RobotSensor
{
    public PositionedDevice measuredJoint;
    public float zeroPoint;
    BinderData.AnalogSensor handler;
    public float scale = 1;

    protected override BinderData.Sensor Handler { get { return handler; } }

    protected override void Init(int channelIndex)
    {
        handler = new BinderData.AnalogSensor(channelIndex);
        base.Init(channelIndex);
    }

    void Reset()
    {
        scale = 15.394737f;
        zeroPoint = -133;
    }

    protected override void RunSensor()
    {
		float value;
		// With the defaults, -140 becomes 220, then 353, and times scale rounds to 5434.
		if (measuredJoint.Position >= zeroPoint)
			value = measuredJoint.Position;
		else
			value = measuredJoint.Position + 360f;
		value -= zeroPoint;
        value *= scale;
        handler.Value = Mathf.RoundToInt(value);
    }
}
