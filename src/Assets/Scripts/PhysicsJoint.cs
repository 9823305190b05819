/*
 * Drives a hinge through its JointMotor and reports angle, smoothed velocity, limits and motion
 * state to RobotJoint. RunJoint turns torque and speed into a motor target. When the joint is not
 * moving, RunJoint resets the body to lastRot and matches the connected body's spin, which holds
 * the joint still. neutralRotation, captured in Init, is the reference for both Position and
 * lastRot.
 */
using UnityEngine;
using System;

/**
 * @brief A hinged robot joint which communicates with RobotManager
 * @details Acts as an interface for configuring a joint between RobotManager and UnityEngine
 */
[RequireComponent(typeof(HingeJoint))]
[RequireComponent(typeof(Rigidbody))]
public class PhysicsJoint : RobotJoint
{
    private float smoothedVelocity;
    private bool isMoving;
    public bool freeSpin = true;
    public float stickingSpeed = 15;
    public float stickingTorque = 0.03f;
    private Quaternion lastRot = Quaternion.identity;

    Quaternion neutralRotation = Quaternion.identity;

    protected override void Init()
    {
        base.Init();
        neutralRotation = transform.localRotation;
        lastRot = transform.localRotation;
        // Joints that are not free-spinning start kinematic.
        this.rigidbody.isKinematic = !freeSpin;
    }

    void OnEnable()
    {
        // Keeps only the rotation about the hinge axis, relative to neutral, as the hold pose.
        lastRot = neutralRotation * VectorHelper.AlignedComponent(
            Quaternion.Inverse(neutralRotation) * transform.localRotation,
            Axis);
        hingeJoint.useMotor = true;
    }

    void OnDisable()
    {
        RunJoint(0, 0); // safety stop
        if (freeSpin)
            hingeJoint.useMotor = false;
        if (!rigidbody.isKinematic)
        {
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;
        }
    }

    public override float Position
    {
        get { return hingeJoint.angle; }
        // Builds the rotation as value degrees about the hinge axis, applied to the neutral
        // rotation.
        set { setPosition(this.neutralRotation * Quaternion.AngleAxis(value, Axis)); }
    }

    protected void setPosition(Quaternion q)
    {
        lastRot = q;
        // Free-spinning, non-puppet joints move the rigidbody in world space, so the parent
        // rotation is prepended.
        if (freeSpin && !enablePuppet)
            rigidbody.rotation = transform.parent.rotation * q;
        else
            transform.localRotation = q;
    }

    public override float Velocity
    {
        get { return smoothedVelocity; }
    }

    public override Vector3 Axis
    {
        get { return hingeJoint.axis; }
    }

    public override bool IsMoving
    {
        get { return isMoving; }
    }

    public override float MinPosition
    {
        get { return hingeJoint.useLimits ? hingeJoint.limits.min : -180.0f; }
    }

    public override float MaxPosition
    {
        get { return hingeJoint.useLimits ? hingeJoint.limits.max : 180.0f; }
    }

    public override RobotJoint.Type JointType
    {
        get { return RobotJoint.Type.Rotational; }
    }

    protected override void MoveToward(float target)
    {
        // Each step covers 5 × dt of the remaining angle, about 10% at 0.02 s, taking the shorter
        // way around.
        Position = Mathf.LerpAngle(Position, target, Time.fixedDeltaTime * 5);
    }

    protected override void RunJoint(float torque, float speed)
    {
        rigidbody.isKinematic = enablePuppet;

        if (rigidbody.isKinematic)
        {
            smoothedVelocity = 0;
            return;
        }

        // Averages the previous value with the current reading: 20 and 40 give 30.
        smoothedVelocity = smoothedVelocity * 0.5f + hingeJoint.velocity * 0.5f;
        var vTarget = Mathf.Sign(torque) * speed;
        // Free-spinning joints judge motion by measured speed, others by commanded speed.
        isMoving = Mathf.Abs(freeSpin ? smoothedVelocity : vTarget) > stickingSpeed;
        if (Mathf.Abs(vTarget) < stickingSpeed)
        {
            vTarget = 0;
            // Below stickingSpeed the motor targets zero speed with a small holding force.
            torque = stickingTorque;
        }

        // Apparently, JointMotor can change.            
        JointMotor ms = hingeJoint.motor;
        ms.targetVelocity = vTarget;
        // Direction comes from the sign in targetVelocity, so force takes the magnitude.
        ms.force = Mathf.Abs(torque);
        hingeJoint.motor = ms;

        if (IsMoving)
        {
            lastRot = this.neutralRotation * VectorHelper.AlignedComponent(
                Quaternion.Inverse(this.neutralRotation) * transform.localRotation,
                this.Axis);
        }
        else
        {
            // Rigidbody, including position & velocity, updated by default during FixedUpdate, loses sync.
            // Special handling is needed, lest it causes perpetual motion or destruction.
            setPosition(lastRot);
            rigidbody.angularVelocity = hingeJoint.connectedBody.angularVelocity;
        }
    }
}
