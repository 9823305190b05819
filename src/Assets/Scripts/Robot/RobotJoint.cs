using UnityEngine;

// A joint its motors drive. A puppet joint (enablePuppet) follows the position put into it instead.
public abstract class RobotJoint : PositionedDevice, ComponentPuppet, ComponentSerializer {
    public enum Type { Rotational, Prismatic }

    public bool enablePuppet;
    float torque, speed, puppetPosition, sentPosition = float.NaN;

    public abstract float Velocity { get; }
    public abstract Vector3 Axis { get; }
    public abstract float MinPosition { get; }
    public abstract float MaxPosition { get; }
    public abstract bool IsMoving { get; }
    public abstract Type JointType { get; }

    protected virtual void Init() { }
    protected abstract void RunJoint(float torque, float speed);
    protected abstract void MoveToward(float target);

    // What its motor asks; the joint runs it each FixedUpdate.
    public void Drive(float torque, float speed) {
        this.torque = torque;
        this.speed = speed;
    }

    void Start() {
        Init();
    }

    // RunJoint still runs for a puppet: the joints make their bodies kinematic there.
    void FixedUpdate() {
        if (enablePuppet)
            MoveToward(puppetPosition);
        RunJoint(torque, speed);
    }

    public string GetDataName() {
        return name + ":Joint";
    }

    public bool HasData() {
        return sentPosition != Position;
    }

    public object GetData() {
        sentPosition = Position;
        return sentPosition;
    }

    public void PutData(object data) {
        puppetPosition = (float)data;
    }
}
