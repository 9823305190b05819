// The start: plays Unity's part for the game's scripts. It registers the levels as Unity's build
// settings would (sign-in and splash, the menu, a Nothin' But Net field), the robot prefabs and blank
// placeholder art, then plays as a new user would and prints what each screen drew.
// With the command-line launch's arguments (RBC) the menu goes straight to the level asked for.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    static void Main()
    {
        Host.Reset();
        // Levels are added in build order, so Application.LoadLevel(0) below opens Login first.
        Host.AddLevel("Login", Login);
        Host.AddLevel("Menu", Menu);
        Host.AddLevel("NothinButNet", Field);
        // Motors and sensors are children named by these strings. RobotMotor and RobotSensor look
        // their channels up by GameObject name in the robot data, so the strings must match the
        // device names there. A name that isn't found leaves that device on channel -1, where it
        // reads no binder command or sensor slot.
        Host.Resources["Robots/Fantasticbot"] = Robot("Fantasticbot", "armMotor", "clawMotor", "armPotentiometer");
        Host.Resources["Robots/Scissorbot"] = Robot("Scissorbot", "liftMotor", "intakeMotor", "liftPotentiometer");
        Host.Resources["Arrows/forward"] = new GameObject("forward arrow");
        Host.Resources["Arrows/double"] = new GameObject("double arrow");
        // The third dash-separated part of each slug picks the icon. "3", as in a slug x-y-3,
        // gives a two-second MovieTexture, and any other value gives a 1x1 blank. A slug with
        // fewer than two dashes throws IndexOutOfRangeException. Each icon is kept under the path
        // that ResourceImage loads it from.
        foreach (var badge in ProductInfo.current.achievements)
            Host.Resources[badge.icon] = badge.slug.Split('-')[2] == "3"
                ? new MovieTexture { name = badge.icon, duration = 2 } : (Texture)Blank(badge.icon);

        Application.LoadLevel(0);
        Show("sign-in", null);
        // The GUI stub matches a click string against a control's text, its texture's name or its
        // style's name.
        Show("local account tab", "tabLocal");
        Show("continue as guest: the splash goes on to the menu", "buttonSigninGuest");
        // The robot, table and start point are chosen only when the guest sign-in reached the
        // menu.
        if (Application.loadedLevelName == "Menu")
        {
            // Each choice is clicked by its button label: a robot's name, then a level's name,
            // then a start point's desc.
            Show("choose robot", "VEX Scissorbot");
            Show("choose table", "chooseGameModeButton");
            Show("VEX COMPETITION", "VEX COMPETITION");
            Show("choose start point", "chooseStartPointButton");
            Show("RED 1", "RED 1");
            Show("start", "startButton", 2);
        }

        // Reports what the menu choices set: the current level, the robot, the start point ("none"
        // when none was chosen) and what the first HoldObject found holds.
        Console.WriteLine("== match: " + LevelInfo.current.name + ", " + RobotInfo.current.name +
            ", start point " + (LevelInfo.currentStartingPoint == null ? "none" : LevelInfo.currentStartingPoint.name) +
            ", gripper holds " + (((HoldObject)UnityEngine.Object.FindObjectOfType(typeof(HoldObject))).holding ?? (object)"nothing"));
        Host.Press("Start");
        Show("program started", null);
        var ball = GameObject.Find("field ball");
        var goal = GameObject.Find("red high goal");
        // The ball is moved into the goal and OnTriggerEnter is sent by hand with its collider, so
        // the goal's trigger handlers run without waiting for physics to detect the overlap.
        ball.transform.position = goal.transform.position;
        goal.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
        // 50 frames are taken as one second, as the 30 * 50 below counts as 30 s.
        Show("ball in the red high goal", null, 50);
        // Runs at most 10 rounds of 1500 frames, 300 s at that rate. It stops as soon as any
        // control drawn in the last frame starts with "You scored".
        for (int i = 0; i < 10 && !Host.Drawn.Any(d => d.StartsWith("You scored")); i++)
        {
            // A paused program, which FailedChallenge leaves behind, is started again before the
            // next 30 s.
            if (RobotCControl.state == TEmulatorState.ESPausedProgram)
                Host.Press("Start");
            Show("30 s later", null, 30 * 50);
        }
    }

    /// <summary>
    /// Clicks, then runs one frame on its own, because the GUI stub clears the click at the end of
    /// each pass; the frames after that show the click's result. Host.Drawn holds only the last
    /// frame's controls, since each pass starts a new list.
    /// </summary>
    static void Show(string title, string click, int frames = 1)
    {
        if (click != null)
        {
            Host.Click(click);
            Host.Frame();
        }
        Host.Frame(frames);
        Console.WriteLine("== " + title + " [" + Application.loadedLevelName + "]");
        Console.WriteLine("   " + string.Join(" | ", Host.Drawn.Where(d => d != string.Empty)));
    }

    static Texture2D Blank(string name)
    {
        return new Texture2D(1, 1) { name = name };
    }

    // Gives each texture field a scene would set a blank placeholder named after the field.
    public static T Art<T>(T component) where T : Component
    {
        // Takes only public instance fields whose declared type is exactly Texture2D or Texture,
        // fields inherited by T included. Fields of type MovieTexture, arrays and properties are
        // left as they are. Each blank's name is what the GUI stub records where that texture is
        // drawn.
        foreach (var f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (f.FieldType == typeof(Texture2D) || f.FieldType == typeof(Texture))
                f.SetValue(component, Blank(f.Name));
        return component;
    }

    static GameObject Child(GameObject parent, string name, Vector3 position)
    {
        var g = new GameObject(name);
        g.transform.parent = parent.transform;
        g.transform.localPosition = position;
        return g;
    }

    static void Login()
    {
        var screen = new GameObject("Login");
        Art(screen.AddComponent<LoginGUI>());
        Art(screen.AddComponent<Splash>());
    }

    public static void Menu()
    {
        var menu = new GameObject("Menu");
        Art(menu.AddComponent<MenuNavigation>()).hasLogin = true;
        menu.AddComponent<ChooseRobot>();
        menu.AddComponent<ChooseGameMode>();
        menu.AddComponent<ChooseStartingPoint>();
        menu.AddComponent<PDFGeneration>();
        menu.AddComponent<RBC>();
        var camera = new GameObject("Preview Camera", typeof(Camera));
        var preview = Art(new GameObject("Robot Preview").AddComponent<RobotPreview>());
        preview.previewCamera = camera.AddComponent<MouseOrbitImproved>();
        preview.rect = new Rect(500, 100, 280, 400);
        // The backward arrow is the same object as the forward one; no separate backward art is
        // registered.
        preview.forwardArrow = preview.backwardArrow = (GameObject)Resources.Load("Arrows/forward");
        preview.doubleArrow = (GameObject)Resources.Load("Arrows/double");
    }

    static void Field()
    {
        var control = new GameObject("Challenge");
        control.AddComponent<ChallengeManager>();
        control.AddComponent<BadgeNotifier>();
        control.AddComponent<ResetSimulationController>();
        control.AddComponent<InputController>();
        control.AddComponent<SwitchCamera>();
        control.AddComponent<SmallMainGUI>();
        new GameObject("Camera", typeof(Camera), typeof(AudioSource));
        // The points are redpoint1 (-1.2, 0, -0.6), redpoint2 (-1.2, 0, 0.6), bluepoint1 (1.2, 0,
        // -0.6) and bluepoint2 (1.2, 0, 0.6). ChallengeManager finds the chosen start point by
        // name, so these names must equal the level data's start point names. If none matches, the
        // robot appears at the origin.
        string[] points = { "redpoint1", "redpoint2", "bluepoint1", "bluepoint2" };
        for (int i = 0; i < points.Length; i++)
            new GameObject(points[i]).transform.position = new Vector3(i < 2 ? -1.2f : 1.2f, 0, i % 2 == 0 ? -0.6f : 0.6f);

        var game = Art(new GameObject("Nothin' But Net").AddComponent<NothinButNetGame>());
        game.redHighGoal = Trigger("red high goal", new Vector3(-1.6f, 1, 1.6f)).AddComponent<HighGoal>();
        game.redLowGoal = Trigger("red low goal", new Vector3(-1.6f, 0.2f, 1.6f)).AddComponent<LowGoal>();
        game.blueHighGoal = Trigger("blue high goal", new Vector3(1.6f, 1, 1.6f)).AddComponent<HighGoal>();
        game.blueLowGoal = Trigger("blue low goal", new Vector3(1.6f, 0.2f, 1.6f)).AddComponent<LowGoal>();
        game.loadingZones = new Collider[] {
            Trigger("red loading zone", new Vector3(-1.6f, 0.2f, -1.6f)).GetComponent<Collider>(),
            Trigger("blue loading zone", new Vector3(1.6f, 0.2f, -1.6f)).GetComponent<Collider>() };
        game.dummyRobot = new GameObject("Dummy Robot");
        var ball = BallObject("ball");
        // One object is both the Balls/preload resource and preloadPrefab.
        Host.Resources["Balls/preload"] = ball;
        game.preloadPrefab = ball;
        // Main finds this ball by the name "field ball" to drop it into the red high goal.
        BallObject("field ball").transform.position = new Vector3(0, 0.05f, 0);
    }

    /// <summary>
    /// A 0.4-unit trigger cube: goals and loading zones notice what enters them rather than
    /// blocking it.
    /// </summary>
    static GameObject Trigger(string name, Vector3 position)
    {
        var g = new GameObject(name);
        g.transform.position = position;
        var box = g.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(0.4f, 0.4f, 0.4f);
        return g;
    }

    static GameObject BallObject(string name)
    {
        var ball = new GameObject(name, typeof(Rigidbody), typeof(BoxCollider), typeof(Ball), typeof(BallType), typeof(SharedObjectProperties));
        ball.tag = "Grabbable";
        ball.GetComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.1f);
        var held = ball.AddComponent<HeldObject>();
        held.positionOffset = new[] { Vector3.zero };
        held.eulerOffset = new[] { Vector3.zero };
        return ball;
    }

    // A robot prefab: RobotControl at the root, wheels, a lift and a gripper, each joint driven by
    // the motor the product data names, and its sensors.
    public static GameObject Robot(string name, string liftMotor, string gripMotor, string potentiometer)
    {
        var root = new GameObject(name, typeof(RobotControl), typeof(Rigidbody));
        var body = root.AddComponent<BoxCollider>();
        body.size = new Vector3(0.4f, 0.3f, 0.4f);
        body.center = new Vector3(0, 0.15f, 0);
        // Each joint is a child hinged to the root's rigidbody, so it moves relative to the
        // chassis.
        Func<string, Vector3, PhysicsJoint> joint = (jointName, position) =>
        {
            var j = Child(root, jointName, position).AddComponent<PhysicsJoint>();
            j.hingeJoint.connectedBody = root.rigidbody;
            return j;
        };
        // The motor child sits at its joint's position and drives only that joint. RunMotor
        // divides the torque by drivenJoints.Length, which is 1 here, so each joint gets the full
        // torque.
        Action<string, PhysicsJoint> motor = (motorName, driven) =>
            Child(root, motorName, driven.transform.localPosition).AddComponent<RobotMotor>().drivenJoints = new RobotJoint[] { driven };
        motor("leftMotor", joint("leftWheel", new Vector3(-0.2f, 0.05f, 0)));
        motor("rightMotor", joint("rightWheel", new Vector3(0.2f, 0.05f, 0)));
        var lift = joint("lift", new Vector3(0, 0.3f, 0.1f));
        motor(liftMotor, lift);
        var claw = joint("claw", new Vector3(0, 0.3f, 0.25f));
        motor(gripMotor, claw);
        // The gripper's trigger lets HoldObject see what enters it. The claw is its single
        // gripper, with a threshold of 20.
        var gripper = Child(root, "gripper", Vector3.zero);
        gripper.AddComponent<BoxCollider>().isTrigger = true;
        var hold = gripper.AddComponent<HoldObject>();
        hold.grippers = new RobotJoint[] { claw };
        hold.thresholds = new[] { 20f };
        // The potentiometer reads the lift joint's position; its name is the sensor name looked up
        // in the robot data.
        Child(root, potentiometer, lift.transform.localPosition).AddComponent<Potentiometer>().measuredJoint = lift;
        Child(root, "gyro", Vector3.zero).AddComponent<GyroSensor>();
        return root;
    }
}
