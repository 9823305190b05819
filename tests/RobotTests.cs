/*
 * Unit tests for the robot simulation: motors driving hinge, prismatic and animation joints, a
 * kicker lock, springs and rotation constraints, potentiometer, gyro and IR seeker readings,
 * grippers, an intake, a goal, hooks and field bounds. Every test calls Start first to reset the
 * static state it shares with other tests in Host, RobotInfo, PlatformInfo and BinderData. It then
 * builds GameObjects by hand or through the helpers, advances the scene with Host.Frame and
 * asserts on joint, sensor and object state. Program commands go in through BinderData.Motors, and
 * sensor values come back through BinderData.Sensors.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RobotTests
{
    /// <summary>
    /// Must run at the top of each test because these fields are static and outlive a test. Motors
    /// gets a fresh ten-slot array so no command from an earlier test is still set, and Sensors is
    /// emptied so the channel indexes read by later asserts start from zero.
    /// </summary>
    static void Start()
    {
        Host.Reset();
        RobotInfo.current = RobotInfo.List.Lookup("VEX Fantasticbot");
        PlatformInfo.current = PlatformInfo.Find(TPlatformType.WinPlayer);
        BinderData.EmulatorState = TEmulatorState.ESClicked;
        BinderData.Motors = new int[10];
        BinderData.Sensors.Clear();
    }

    /// <summary>
    /// Parenting matters: tests later find joints and sensors by name under the robot's transform,
    /// or place them with localPosition relative to the parent.
    /// </summary>
    static GameObject Part(string name, GameObject parent, params System.Type[] types)
    {
        var g = new GameObject(name, types);
        g.transform.parent = parent.transform;
        return g;
    }

    /// <summary>
    /// Motors are made on new root objects, outside any robot, and their joints are wired in
    /// directly; passing no joints gives a motor that drives nothing, as the intake motor does.
    /// </summary>
    static T Motor<T>(string name, params RobotJoint[] joints) where T : RobotMotor
    {
        var motor = new GameObject(name).AddComponent<T>();
        motor.drivenJoints = joints;
        return motor;
    }

    /// <summary>
    /// The clip is named after the object so asserts can read its state back through
    /// animation[name]. The second test shows the link: a joint position divided by positionScale
    /// gives the normalized time, so with scale 2 a position of 0.02 reads as 0.01.
    /// </summary>
    static AnimationJoint Animated(string name, GameObject parent, float positionScale)
    {
        var g = Part(name, parent, typeof(Animation));
        g.GetComponent<Animation>().clip = new AnimationClip { name = name };
        var joint = g.AddComponent<AnimationJoint>();
        joint.positionScale = positionScale;
        return joint;
    }

    /// <summary>
    /// ID is the name's length, so "near" (4) and "faraway" (7) get different IDs.
    /// </summary>
    static GameObject Ball(string name, Vector3 position)
    {
        var ball = new GameObject(name, typeof(Rigidbody), typeof(BoxCollider), typeof(Ball), typeof(HeldObject), typeof(SharedObjectProperties));
        ball.tag = "Grabbable";
        ball.transform.position = position;
        ((BoxCollider)ball.collider).size = Vector3.one * 0.1f;
        ball.GetComponent<HeldObject>().positionOffset = new[] { Vector3.zero };
        ball.GetComponent<SharedObjectProperties>().ID = name.Length;
        return ball;
    }

    /// <summary>
    /// The tests reach its "lift" joint, "armPotentiometer" sensor and HoldObject children.
    /// </summary>
    static GameObject Robot()
    {
        return Program.Robot("Fantasticbot", "armMotor", "clawMotor", "armPotentiometer");
    }

    [Fact]
    public void JoystickThenProgramDriveTheArmHingeWhichSticksAtLowSpeed()
    {
        Start();
        Host.Resources["Robots/Fantasticbot"] = Robot();
        var control = new GameObject("Challenge");
        control.AddComponent<ChallengeManager>();
        var input = control.AddComponent<InputController>();
        // With the Arm axis at 1 the input controller is in use, and the lift hinge gets the full
        // target velocity 600 and force 1.668.
        Host.Axes["Arm"] = 1;
        Host.Frame(2);
        var lift = control.GetComponent<ChallengeManager>().currentRobot.transform.Find("lift").GetComponent<PhysicsJoint>();
        Assert.True(input.InUse);
        Assert.Equal(600, lift.hingeJoint.motor.targetVelocity, 3);
        Assert.Equal(1.668f, lift.hingeJoint.motor.force, 3);
        Host.Axes["Arm"] = 0;
        Host.Frame(2);
        Assert.Equal(0, lift.hingeJoint.motor.targetVelocity);

        // Once the program runs, the input controller is no longer in use and Motors[5] drives the
        // lift. A command of -64 out of 127 scales both values: -64 / 127 × 600 ≈ -302.4 velocity,
        // and 64 / 127 × 1.668 ≈ 0.841 force, the force taking the magnitude.
        RobotCControl.StartProgram();
        BinderData.Motors[5] = -64;
        Host.Frame(2);
        Assert.False(input.InUse);
        Assert.Equal(-64 / 127f * 600, lift.hingeJoint.motor.targetVelocity, 2);
        Assert.Equal(64 / 127f * 1.668f, lift.hingeJoint.motor.force, 3);

        // A command of 3 is too small to move the hinge. Velocity drops to 0, the motor force
        // becomes stickingTorque, and the hinge stays at the 30 it was set to.
        BinderData.Motors[5] = 3;
        lift.Position = 30;
        Host.Frame(2);
        Assert.Equal(0, lift.hingeJoint.motor.targetVelocity);
        Assert.Equal(lift.stickingTorque, lift.hingeJoint.motor.force);
        Assert.Equal(30, lift.Position, 3);

        // After the robot's RobotControl is deactivated, the full command of 127 no longer reaches
        // the hinge.
        BinderData.Motors[5] = 127;
        Host.Frame();
        control.GetComponent<ChallengeManager>().currentRobot.GetComponent<RobotControl>().Deactivate();
        Host.Frame();
        Assert.Equal(0, lift.hingeJoint.motor.targetVelocity); // its joints are driven by nothing
    }

    [Fact]
    public void ProgramDrivesPrismaticAndAnimationJoints()
    {
        Start();
        var body = new GameObject("body", typeof(Rigidbody));
        var slide = Part("slide", body, typeof(PhysicsPrismaticJoint)).GetComponent<PhysicsPrismaticJoint>();
        slide.transform.localPosition = new Vector3(0.2f, 0.3f, 0);
        slide.GetComponent<ConfigurableJoint>().connectedBody = body.rigidbody;
        slide.maxPos = 0.5f;
        var door = Animated("door", body, 2);
        // One motor drives both joints. At full command the slide's target velocity along x is
        // maxSpeed 0.5, and its drive force is half the 1.668 the hinge got.
        Motor<PositionedMotor>("armMotor", slide, door).maxSpeed = 0.5f;
        BinderData.EmulatorState = TEmulatorState.ESRunning;
        BinderData.Motors[5] = 127;
        Host.Frame(3);
        var slideJoint = slide.GetComponent<ConfigurableJoint>();
        Assert.Equal(new Vector3(0.5f, 0, 0), slideJoint.targetVelocity);
        Assert.Equal(1.668f / 2, slideJoint.xDrive.maximumForce, 4);
        // After three frames at full command the door has moved 0.02, and 0.02 / positionScale 2
        // gives normalized time 0.01.
        Assert.Equal(0.02f, door.Position, 4);
        Assert.Equal(0.01f, door.animation["door"].normalizedTime, 4);

        // A command of 1 makes the slide stick with stickingForce and zero velocity. Its Position
        // 0.2 is measured along x from the starting local position, so local x goes from 0.2 to
        // 0.4. The door, set to 5, ends at 2, which is normalized time 1 at scale 2.
        slide.Position = 0.2f;
        door.Position = 5;
        BinderData.Motors[5] = 1;
        Host.Frame(2);
        Assert.Equal(Vector3.zero, slideJoint.targetVelocity);
        Assert.Equal(slide.stickingForce, slideJoint.xDrive.maximumForce);
        Assert.Equal(new Vector3(0.4f, 0.3f, 0), slide.transform.localPosition);
        Assert.Equal(0.2f, slide.Position, 4);
        Assert.Equal(2, door.Position);
        Assert.Equal(1, door.animation["door"].normalizedTime);
    }

    [Fact]
    public void KickerLockCocksHoldsInTheDeadbandThenKicks()
    {
        Start();
        var body = new GameObject("robot", typeof(Rigidbody));
        var kicker = Part("kicker", body, typeof(PhysicsJoint), typeof(SuperKick)).GetComponent<PhysicsJoint>();
        kicker.hingeJoint.connectedBody = body.rigidbody;
        kicker.hingeJoint.limits = new JointLimits { min = -10, max = 30 };
        var kick = kicker.GetComponent<SuperKick>();
        kick.speed = 5;
        kick.direction = Vector3.forward;
        Motor<KickerLock>("armMotor", kicker).superkick = kick;
        BinderData.EmulatorState = TEmulatorState.ESRunning;
        // Four frames of full reverse cock the lock: the hinge's lower limit is raised to the
        // upper limit 30.
        BinderData.Motors[5] = -127;
        Host.Frame(4);
        Assert.Equal(30, kicker.hingeJoint.limits.min);

        // A command of 15 keeps the lock cocked and does not arm the kick.
        BinderData.Motors[5] = 15;
        Host.Frame(2);
        Assert.Equal(30, kicker.hingeJoint.limits.min);
        Assert.False(kick.superKick);

        // Full forward drops the lower limit back to -10. A collision then gives the ball speed 5
        // along direction forward, which is (0, 0, 5).
        BinderData.Motors[5] = 127;
        Host.Frame();
        Assert.Equal(-10, kicker.hingeJoint.limits.min);
        var ball = new GameObject("ball", typeof(Rigidbody), typeof(BoxCollider));
        kicker.SendMessage("OnCollisionEnter", new Collision(ball.collider));
        Assert.Equal(new Vector3(0, 0, 5), ball.rigidbody.velocity);
        // After 25 more frames superKick reads false again.
        Host.Frame(25);
        Assert.False(kick.superKick);
    }

    [Fact]
    public void OneSidedSpringAndConstrainRotationHoldTheirHinges()
    {
        Start();
        var spring = new GameObject("spring", typeof(OneSidedSpring)).GetComponent<OneSidedSpring>();
        spring.springLess = 5;
        spring.springGreater = 50;
        // The unturned hinge sits below the spring target 10, so the stiffness springLess 5
        // applies.
        spring.hingeJoint.spring = new JointSpring { targetPosition = 10 };
        var arm = new GameObject("arm", typeof(ConstrainRotation));
        Host.Frame();
        Assert.Equal(5, spring.hingeJoint.spring.spring);

        // Turned 20 degrees, past the target, the spring switches to springGreater 50.
        // ConstrainRotation strips the 25-degree turn about y and keeps the 30 degrees about x.
        spring.transform.rotation = Quaternion.AngleAxis(20, Vector3.right);
        arm.transform.localRotation = Quaternion.AngleAxis(30, Vector3.right) * Quaternion.AngleAxis(25, Vector3.up);
        Host.Frame();
        Assert.Equal(50, spring.hingeJoint.spring.spring);
        Assert.True(arm.transform.localRotation == Quaternion.AngleAxis(30, Vector3.right));
    }

    [Fact]
    public void PotentiometerAndGyroReportOnTheirChannelsWithAccumulationAndRateWindow()
    {
        Start();
        var robot = Robot();
        var pot = robot.transform.Find("armPotentiometer").GetComponent<Potentiometer>();
        // When the lift moves from 30 to -150, the reading rises by 180 × 15.394737 ≈ 2771, from
        // 2509 to 5280.
        pot.scale = 15.394737f;
        pot.zeroPoint = -133;
        var lift = robot.transform.Find("lift").GetComponent<PhysicsJoint>();
        Host.Frame();
        lift.Position = 30;
        // Five 10-degree turns, one per frame, read as gyro position 500 and rate 100.
        for (int i = 0; i < 5; i++)
        {
            robot.transform.rotation *= Quaternion.AngleAxis(10, Vector3.up);
            Host.Frame();
        }
        var gyro = (BinderData.Gyro)BinderData.Sensors[1];
        Assert.Equal(2509, ((BinderData.AnalogSensor)BinderData.Sensors[0]).Value);
        Assert.Equal(500, gyro.Position.Value);
        Assert.Equal(100, gyro.Rate.Value);

        // After one still frame the rate is 67. That fits a three-frame window, (100 + 100 + 0) /
        // 3 ≈ 67, and two more still frames bring it to 0.
        lift.Position = -150;
        Host.Frame();
        Assert.Equal(5280, ((BinderData.AnalogSensor)BinderData.Sensors[0]).Value);
        Assert.Equal(67, gyro.Rate.Value);
        Host.Frame(2);
        Assert.Equal(0, gyro.Rate.Value);

        // Ten turns of 0.04 degrees add 0.4 degrees in all, and the position moves from 500 to
        // 504. Small turns therefore build up across frames instead of being lost each frame.
        for (int i = 0; i < 10; i++)
        {
            robot.transform.rotation *= Quaternion.AngleAxis(0.04f, Vector3.up);
            Host.Frame();
        }
        Assert.Equal(504, gyro.Position.Value);
    }

    [Fact]
    public void IRSeekerReportsTheBeaconUnlessAWallHidesIt()
    {
        Start();
        // Only the seeker is listed, connected on port in3 for the WinPlayer platform that Start
        // selected; its readings land in Sensors[2].
        RobotInfo.current = new RobotInfo { sensors = new List<RobotInfo.Device> { new RobotInfo.Device { name = "seeker",
            connections = new List<RobotInfo.Connection> { new RobotInfo.Connection { platform = TPlatformType.WinPlayer, port = "in3" } } } } };
        new GameObject("seeker", typeof(IRSeeker));
        new GameObject("beacon") { tag = "IR Emitter" }.transform.position = new Vector3(1, 0, 1);
        Host.Frame();
        var ir = (BinderData.IRSeeker)BinderData.Sensors[2];
        // Direction first, then the five strengths.
        var readings = new[] { ir.Direction, ir.Strength1, ir.Strength2, ir.Strength3, ir.Strength4, ir.Strength5 };
        Assert.Equal(new[] { 7, 0, 0, 44, 154, 0 }, readings.Select(r => r.Value));

        // A box collider halfway between the seeker and the beacon drops every reading to 0.
        new GameObject("wall", typeof(BoxCollider)).transform.position = new Vector3(0.5f, 0, 0.5f);
        Host.Frame();
        Assert.All(readings, r => Assert.Equal(0, r.Value));
    }

    [Fact]
    public void GripperHoldsTheNearestBallWhileClosedAndHandsItsHoldOver()
    {
        Start();
        var hold = Robot().GetComponentsInChildren<HoldObject>()[0];
        var near = Ball("near", new Vector3(0.02f, 0, 0.05f));
        var far = Ball("faraway", new Vector3(0.08f, 0, 0));
        Host.Frame();
        // The far ball enters first, yet the closed gripper takes the near one, about 0.054 away
        // against 0.08. The choice goes by distance, not by order of entry.
        hold.SendMessage("OnTriggerEnter", far.collider);
        hold.SendMessage("OnTriggerEnter", near.collider);
        hold.grippers[0].Position = 25;
        Host.Frame();
        Assert.Equal(near.rigidbody, hold.holding);
        Assert.Equal(hold.transform, near.GetComponent<HeldObject>().owner);
        Assert.Equal(hold.transform.position, near.transform.position);

        // GetData and PutData hand the hold to another HoldObject: after Release, the puppet holds
        // the same ball and becomes its owner.
        var data = hold.GetData();
        hold.Release();
        var puppet = new GameObject("puppet", typeof(BoxCollider)).AddComponent<HoldObject>();
        puppet.PutData(data);
        Assert.Equal(near.rigidbody, puppet.holding);
        Assert.Equal(puppet.transform, near.GetComponent<HeldObject>().owner);

        // Opening the gripper to 0 lets go, clearing both the hold and the ball's owner.
        hold.Hold(far.rigidbody);
        hold.grippers[0].Position = 0;
        Host.Frame();
        Assert.Null(hold.holding);
        Assert.Null(far.GetComponent<HeldObject>().owner);
    }

    [Fact]
    public void GripperGripsOnlyPastItsThresholdAndKeepsThePayloadAtItsGrabOffset()
    {
        Start();
        var hold = Robot().GetComponentsInChildren<HoldObject>()[0];
        var ball = Ball("ball", new Vector3(0, 0.2f, 0));
        Host.Frame();
        hold.SendMessage("OnTriggerEnter", ball.collider);
        // At 19 the gripper is not past its threshold, so the ball is not taken and the gripper
        // stays at 19.
        hold.grippers[0].Position = 19;
        Host.Frame();
        Assert.Null(ball.GetComponent<HeldObject>().owner);

        Assert.Equal(19, hold.grippers[0].Position, 3);

        // At 21 it grips, and the gripper is then found at 20 + 0.05 × 360 = 38.
        hold.grippers[0].Position = 21;
        Host.Frame();
        Assert.Equal(20 + 0.05f * 360, hold.grippers[0].Position, 3);
        // On the next frame the grip still holds, and the ball stays at (0, 0.2, 0), where it was
        // taken.
        Host.Frame();
        Assert.Equal(hold.transform, ball.GetComponent<HeldObject>().owner); // not let go by the break check
        Assert.Equal(new Vector3(0, 0.2f, 0), ball.transform.position);
    }

    [Fact]
    public void IntakeTakesABallInShiftsItAlongTheTreadAndEjectsIt()
    {
        Start();
        // An empty level named Field is loaded before the cameras and trajectory display are
        // created.
        Host.AddLevel("Field", () => { });
        Application.LoadLevel("Field");
        Host.Frame();
        new GameObject("cameras", typeof(BirdsEyeCamera), typeof(MouseOrbitImproved));
        new GameObject("trajectory").AddComponent<TrajectoryVIZ>().isShowing = true;
        var robot = new GameObject("robot");
        var tread = Animated("tread", robot, 10);
        tread.position = 1;
        var treadMotor = Motor<RobotMotor>("treadMotor", tread);
        RobotCControl.StartProgram(); // the program gives the motors' commands
        treadMotor.maxSpeed = 0.6f;
        treadMotor.command = 1;
        var intake = Part("intake", robot, typeof(BoxCollider), typeof(LineRenderer)).AddComponent<IntakeLauncher>();
        intake.ballWidth = 0.1f;
        intake.treadPositionScale = 1;
        intake.ejectForce = 2;
        // Two slots: a ball in slot 0 moves to slot 1 as the tread runs forward.
        intake.holding = new Rigidbody[2];
        intake.tread = tread;
        intake.intakeMotor = Motor<RobotMotor>("intakeMotor");
        intake.intakeMotor.command = -1;
        intake.ballSetter = new GameObject("setter").transform;
        var ball = Ball("ball", Vector3.one);
        Host.Frame();
        // After entering and two frames, the ball sits in slot 0 at z -0.024; three more frames
        // shift it to slot 1 at z -0.06.
        intake.SendMessage("OnTriggerEnter", ball.collider);
        Host.Frame(2);
        Assert.Equal(ball.rigidbody, intake.holding[0]);
        Assert.Equal(intake.transform, ball.GetComponent<HeldObject>().owner);
        Assert.Equal(-0.024f, ball.transform.position.z, 4);
        Assert.Contains("100", Host.Drawn);

        Host.Frame(3);
        Assert.Equal(ball.rigidbody, intake.holding[1]);
        Assert.Equal(-0.06f, ball.transform.position.z, 4);

        // Reversing the tread moves the ball back to slot 0, and nine more frames eject it. Both
        // slots are then empty, its owner is cleared, and its velocity is (0, 0, 2), matching
        // ejectForce 2.
        treadMotor.command = -1;
        Host.Frame(3);
        Assert.Equal(ball.rigidbody, intake.holding[0]);
        Host.Frame(9);
        Assert.All(intake.holding, Assert.Null);
        Assert.Null(ball.GetComponent<HeldObject>().owner);
        Assert.Equal(new Vector3(0, 0, 2), ball.rigidbody.velocity);
    }

    [Fact]
    public void BallGoalKeepsAScoredBall()
    {
        Start();
        var goal = new GameObject("goal", typeof(BoxCollider), typeof(BallGoal));
        var ball = Ball("ball", Vector3.zero);
        // The ball enters the goal, then leaves at height 2. After a frame the goal still lists it
        // and has set it back to (0, 0.5, 0).
        goal.SendMessage("OnTriggerEnter", ball.collider);
        ball.transform.position = new Vector3(0, 2, 0);
        goal.SendMessage("OnTriggerExit", ball.collider);
        Host.Frame();
        Assert.Equal(new[] { ball }, goal.GetComponent<BallGoal>().ScoredBalls);
        Assert.Equal(new Vector3(0, 0.5f, 0), ball.transform.position);
    }

    [Fact]
    public void HooksHangTheRobotOnTheBarAndDropTheWalls()
    {
        Start();
        var cameras = new GameObject("cameras").AddComponent<SwitchCamera>();
        var bar = new GameObject("bar", typeof(BoxCollider)) { tag = "HangBar" };
        bar.transform.position = new Vector3(0, 1, 0.5f);
        var robot = new GameObject("robot", typeof(Rigidbody), typeof(PhysicsHook));
        var physicsHook = robot.GetComponent<PhysicsHook>();
        physicsHook.mainBot = robot.rigidbody;
        physicsHook.slider = Part("slider", robot, typeof(Rigidbody)).rigidbody;
        physicsHook.weightless = new[] { physicsHook.slider };
        // The hook lists itself in hooks and measures its rotation against the robot's transform.
        var hook = Part("hook", robot, typeof(BoxCollider), typeof(ConstrainRotation), typeof(HookMagic));
        hook.transform.localPosition = new Vector3(0, 0.3f, 0.2f);
        hook.GetComponent<HookMagic>().hooks = new[] { hook.GetComponent<HookMagic>() };
        hook.GetComponent<HookMagic>().rotationReference = robot.transform;
        var walls = robot.AddComponent<WallHook>();
        walls.walls = new[] { bar.collider };
        Host.Frame();
        // After the bar enters both triggers and Hooked(true) runs, the robot's rotation is
        // frozen, the slider listed in weightless stops using gravity, and the hook loses
        // ConstrainRotation. The hook is frozen in rotation and Y and moved onto the bar. The
        // camera switches to CustomView, and the listed wall collider is disabled.
        robot.SendMessage("OnTriggerEnter", bar.collider);
        hook.SendMessage("OnTriggerEnter", bar.collider);
        walls.Hooked(true);
        Host.Frame();
        Assert.Equal(RigidbodyConstraints.FreezeRotation, robot.rigidbody.constraints);
        Assert.False(physicsHook.slider.useGravity);
        Assert.Null(hook.GetComponent<ConstrainRotation>());
        Assert.Equal(RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY, hook.rigidbody.constraints);
        Assert.Equal(bar.transform.position, hook.transform.position);
        Assert.Equal(SwitchCamera.eCamera.CustomView, cameras.currentCamera);
        Assert.False(bar.collider.enabled);
    }

    [Fact]
    public void BoundsMarkALostObjectAndDropAnotherBackIntoItsLastZone()
    {
        Start();
        var lost = new GameObject("lost", typeof(HeldObject), typeof(BoundPosition));
        lost.transform.position = new Vector3(2, 0, 0);
        // The cone's previous zone is blueFar. It starts at z -2.5 with velocity one, and the
        // frame drops it back onto the field.
        var cone = new GameObject("cone", typeof(Rigidbody), typeof(ZonedObject), typeof(BoundPositionDropZone));
        cone.GetComponent<ZonedObject>().previous = ZonedObject.Zone.blueFar;
        cone.transform.position = new Vector3(0, 0, -2.5f);
        cone.rigidbody.velocity = Vector3.one;
        Host.Frame();
        // The private field "once" is read by reflection; true shows the object at x 2 was
        // flagged.
        Assert.True((bool)typeof(BoundPosition).GetField("once", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(lost.GetComponent<BoundPosition>()));
        // The cone ends at y 0.8 and z 1.35 with x inside ±1.47, and its velocity is zeroed.
        Assert.Equal(new Vector2(0.8f, 1.35f), new Vector2(cone.transform.position.y, cone.transform.position.z));
        Assert.InRange(cone.transform.position.x, -1.47f, 1.47f);
        Assert.Equal(Vector3.zero, cone.rigidbody.velocity);
    }
}
