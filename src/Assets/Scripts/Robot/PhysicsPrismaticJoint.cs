/*
 * Drives a sliding joint along its ConfigurableJoint axis through a velocity-mode x drive, and
 * measures position as displacement from the pose recorded at Init. Each RunJoint call sets the
 * target velocity and force limit and smooths the measured or commanded velocity. A moving joint
 * is clamped to minPos..maxPos, while a stopped one is pinned at lastPos. In puppet mode the body
 * is made kinematic and Position is written directly.
 */
using UnityEngine;
using System;

/**
 * @brief A prismatic robot joint (translational) which communicates with CortexProcess
 * @details Acts as an interface for configuring a translational joint between CortexProcess and UnityEngine
 */
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(ConfigurableJoint))]
public class PhysicsPrismaticJoint : RobotJoint
{
    private float lastPos;
    private float smoothedVelocity;
    public float minPos;
    public float maxPos;
    public bool freeSpin = true;
    public float stickingSpeed = 0.01f;
    public float stickingForce = 3f;

    Vector3 neutralPosition = Vector3.zero;
    Quaternion neutralRotation = Quaternion.identity;

    protected override void Init()
    {
        base.Init();
        neutralPosition = transform.localPosition;
        neutralRotation = transform.localRotation;
        // OnEnable runs again after the neutral pose is stored, so lastPos is measured from that
        // pose.
        OnEnable();
    }

    void OnEnable()
    {
        lastPos = Vector3.Dot(this.transform.localPosition - neutralPosition, Axis);
        var drive = GetComponent<ConfigurableJoint>().xDrive;
        drive.mode = JointDriveMode.Velocity;
        GetComponent<ConfigurableJoint>().xDrive = drive;
    }

    void OnDisable()
    {
        RunJoint(0, 0); // safety stop
        // With freeSpin, the drive is switched off so the joint slides freely while disabled.
        if (freeSpin)
        {
            var drive = GetComponent<ConfigurableJoint>().xDrive;
            drive.mode = JointDriveMode.None;
            GetComponent<ConfigurableJoint>().xDrive = drive;
        }
        if (!rigidbody.isKinematic)
        {
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;
        }
    }

    public override float Position
    {
        get { return Vector3.Dot(this.transform.localPosition - this.neutralPosition, Axis); }
        set
        {
            // Example: with the range 0..1, a value of 1.3 becomes 1.
            value = Mathf.Clamp(value, minPos, maxPos);
            // When physics moves the joint, the world position is set through the rigidbody from
            // the parent's space. Otherwise the local transform is written directly.
            if (freeSpin && !enablePuppet)
                rigidbody.position = transform.parent.TransformPoint(neutralPosition + value * Axis);
            else
                transform.localPosition = neutralPosition + value * Axis;
            lastPos = value;
        }
    }

    public override float Velocity
    {
        get { return smoothedVelocity; }
    }

    public override Vector3 Axis
    {
        get { return GetComponent<ConfigurableJoint>().axis.normalized; }
    }

    public override float MinPosition
    {
        get { return minPos; }
    }

    public override float MaxPosition
    {
        get { return maxPos; }
    }

    public override bool IsMoving
    {
        // Speeds at or below stickingSpeed count as stopped.
        get { return Mathf.Abs(smoothedVelocity) > stickingSpeed; }
    }

    public override RobotJoint.Type JointType
    {
        get { return RobotJoint.Type.Prismatic; }
    }

    protected override void MoveToward(float target)
    {
        // Example: with fixedDeltaTime 0.02, each step closes 10% of the remaining gap.
        Position = Mathf.Lerp(Position, target, Time.fixedDeltaTime * 5);
    }

    protected override void RunJoint(float force, float speed)
    {
        // The rotation is reset each step, so only translation along the axis remains.
        transform.localRotation = neutralRotation;

        rigidbody.isKinematic = enablePuppet;
        if (rigidbody.isKinematic)
        {
            smoothedVelocity = 0;
            return;
        }

        // Below stickingSpeed the drive holds still with stickingForce, so tiny commands do not
        // cause creeping.
        if (Mathf.Abs(speed) < stickingSpeed)
        {
            speed = 0;
            force = stickingForce;
        }

        var drive = GetComponent<ConfigurableJoint>().xDrive;
        // Example: force -3 and speed 0.5 give a target velocity of -0.5 with a force limit of 3.
        var outVelocity = Mathf.Sign(force) * speed;
        GetComponent<ConfigurableJoint>().targetVelocity = new Vector3(outVelocity, 0, 0);

        drive.maximumForce = Mathf.Abs(force);
        GetComponent<ConfigurableJoint>().xDrive = drive;

        // Halves the old value each step. Example: 0.2 smoothed with a new reading of 0.4 gives
        // 0.3.
        smoothedVelocity = smoothedVelocity * 0.5f + (
            freeSpin ? Vector3.Dot(transform.InverseTransformDirection(rigidbody.velocity), Axis) :
            outVelocity) * 0.5f;

        if (IsMoving)
        {
            lastPos = Position;
            // Writing Position clamps an out-of-range position back into range.
            if (lastPos < minPos || lastPos > maxPos)
                Position = lastPos;
        }
        else
        {
            // A stopped joint is held at its last recorded position, and its spin is matched to
            // the connected body.
            Position = lastPos;
            rigidbody.angularVelocity = GetComponent<ConfigurableJoint>().connectedBody.angularVelocity;
        }
    }
}
