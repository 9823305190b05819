/*
 * The tests build a small field for each game in code, then drive it by sending Unity messages
 * such as OnTriggerEnter, OnTriggerStay and OnCollisionEnter straight to components, and by
 * running frames of 0.02 s. They check the drawn score board, the program state and the loaded
 * level. Setup resets Host and sets the level, start point and robot statics. Challenge adds start
 * points and a ChallengeManager, and the per-game helpers fill in each game's public fields. At 50
 * frames a second, 760 frames is 15.2 s and 105 * 50 + 10 frames is 105.2 s.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{
    // The chosen level and start point, a robot prefab (RobotControl, a HoldObject gripper) and a Menu level.
    static void Setup(string level, string start)
    {
        // Host.Reset comes first because it clears the level list, the resources and the scene
        // that the next lines fill.
        Host.Reset();
        Host.AddLevel("Menu", () => { });
        LevelInfo.current = ProductInfo.current.levels.Lookup(level);
        LevelInfo.currentStartingPoint = LevelInfo.current.startpoints.Lookup(start);
        RobotInfo.current = RobotInfo.List[0];
        Session.current = new NullSession();
        BinderData.EmulatorState = TEmulatorState.ESClicked;
        // Storing the robot under Robots/Fantasticbot turns it and its gripper into an asset and
        // removes both from the scene. The ChallengeManager's robot is therefore a separate copy,
        // reached through currentRobot.
        var robot = new GameObject("bot", typeof(RobotControl), typeof(BoxCollider));
        new GameObject("gripper", typeof(BoxCollider), typeof(HoldObject)).transform.parent = robot.transform;
        Host.Resources["Robots/Fantasticbot"] = robot;
    }

    static GameObject Challenge()
    {
        // Each object's name matches a start point. The restart test expects the robot to appear
        // at redpoint1's position (1, 0, 2).
        new GameObject("redpoint1").transform.position = new Vector3(1, 0, 2);
        new GameObject("bluepoint1").transform.position = new Vector3(-1, 0, 2);
        return new GameObject("Challenge", typeof(ChallengeManager));
    }

    static void Field(string level, string start)
    {
        Setup(level, start);
        Challenge();
    }

    /// <summary>
    /// The ChallengeManager is looked up again on each call, because Field and each level load
    /// create a new one.
    /// </summary>
    static ChallengeManager CM() { return (ChallengeManager)Object.FindObjectOfType(typeof(ChallengeManager)); }
    static Collider Robot() { return CM().currentRobot.collider; }
    static Texture2D Board() { return new Texture2D(1, 1) { name = "board" }; }
    /// <summary>
    /// Totals skips the first drawn item, the "board" texture, and takes the next two, the red and
    /// blue totals. For the board "board 10 2 0:00 …", that gives { "10", "2" }.
    /// </summary>
    static string[] Totals() { return Host.Drawn.Skip(1).Take(2).ToArray(); }

    static GameObject Ball(string name, string tag = "Grabbable")
    {
        // Balls are tagged "Grabbable" unless a tag is given; the Starstruck cube passes "Cube".
        // The one zero position offset is used when a ball is held.
        var ball = new GameObject(name, typeof(Rigidbody), typeof(BoxCollider), typeof(Ball), typeof(BallType), typeof(HeldObject), typeof(ZonedObject)) { tag = tag };
        ball.GetComponent<HeldObject>().positionOffset = new[] { Vector3.zero };
        return ball;
    }

    static NothinButNetGame NothinButNet()
    {
        var game = new GameObject("Nothin' But Net").AddComponent<NothinButNetGame>();
        game.background = Board();
        game.redHighGoal = new GameObject("red high").AddComponent<HighGoal>();
        game.redLowGoal = new GameObject("red low").AddComponent<LowGoal>();
        game.blueHighGoal = new GameObject("blue high").AddComponent<HighGoal>();
        game.blueLowGoal = new GameObject("blue low").AddComponent<LowGoal>();
        // There are two loading zones, 2-unit cubes centred at (1, 0, 2) and (-1, 0, 3). The first
        // contains redpoint1.
        game.loadingZones = new[] { new Vector3(1, 0, 2), new Vector3(-1, 0, 3) }.Select(p =>
        {
            var zone = new GameObject("loading zone").AddComponent<BoxCollider>();
            zone.transform.position = p;
            zone.size = 2 * Vector3.one;
            return (Collider)zone;
        }).ToArray();
        game.dummyRobot = new GameObject("dummy robot");
        // The prefab is stored as "ball", which also takes it out of the scene.
        Host.Resources["ball"] = game.preloadPrefab = Ball("ball");
        return game;
    }

    [Fact]
    public void NothinButNetScoresGoalsAndTheAutonWinnerLoadsBallsAndEndsWithTheScore()
    {
        Field("VEX COMPETITION", "redpoint1");
        var game = NothinButNet();
        // Program.Robot replaces the bare robot prefab before any frame runs, so this is the robot
        // the match loads and grips its preload with.
        Host.Resources["Robots/Fantasticbot"] = Program.Robot("Fantasticbot", "armMotor", "clawMotor", "armPotentiometer");
        Host.Frame(3);
        var hold = (HoldObject)Object.FindObjectOfType(typeof(HoldObject));
        var preload = hold.holding;
        Assert.Equal("preload", preload.name);
        Assert.Equal(hold.transform, preload.GetComponent<HeldObject>().owner);
        // That expected position works out to 20 + 18 = 38.
        Assert.Equal(20 + 0.05f * 360, hold.grippers[0].Position, 3); // its threshold + 5 %

        var magnet = new GameObject("magnet").AddComponent<GoalMagnet>();
        magnet.target = game.redHighGoal.transform;
        var pulled = Ball("pulled");
        pulled.transform.position = new Vector3(0, 0, 1);
        var eaten = Ball("eaten");
        eaten.AddComponent<MeshFilter>();
        Host.Frame();
        magnet.SendMessage("OnTriggerEnter", pulled.collider);
        new GameObject("exit", typeof(BallEaterExit)).SendMessage("OnTriggerEnter", eaten.collider);
        Host.Frame(50);
        // pulled starts at z = 1. With a result of 0.5, the magnet moved it for half of the 50
        // frames (1 s) that were run.
        Assert.Equal(0.5f, 1 - pulled.transform.position.z, 1); // pulled for half a second
        Assert.Equal(RigidbodyConstraints.FreezeAll, eaten.rigidbody.constraints);
        Assert.False(eaten.activeSelf);

        // 760 frames is 15.2 s, just past the autonomous period. The drawn items after the board
        // are red 20, blue 1 and a clock of 1:45 left.
        RobotCControl.StartProgram();
        var regular = Ball("ball");
        regular.GetComponent<BallType>().value = BallType.Type.regular;
        game.redHighGoal.SendMessage("OnTriggerEnter", Ball("bonus").collider);
        game.blueLowGoal.SendMessage("OnTriggerEnter", regular.collider);
        Host.Frame(760);
        Assert.Equal(TEmulatorState.ESPausedProgram, RobotCControl.state);
        Assert.Equal(new[] { "20", "1", "1:45" }, Host.Drawn.Skip(1).Take(3));

        hold.Release();
        Host.Click("addBallButton");
        Host.Frame(60);
        // After the release and the add-ball click, a new object named preload is in the gripper.
        Assert.NotEqual(preload, hold.holding);
        Assert.Equal("preload", hold.holding.name);
        Assert.Contains("Balls Remaining: 30", Host.Drawn);

        RobotCControl.StartProgram();
        // 105.2 s runs the 1:45 of driver control out, so the program pauses and the end score is
        // shown.
        Host.Frame(105 * 50 + 10);
        Assert.Equal(TEmulatorState.ESPausedProgram, RobotCControl.state);
        Assert.Contains("You scored 20 points", Host.Drawn);
        Host.Click("exitButtonStyle");
        Host.Frame();
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void NothinButNetSkillsRunsWithoutAutonAndSubmitsBothAlliancesThroughCs2n()
    {
        Field("ROBOT SKILLS", "redpoint1");
        var cs2n = new CS2N();
        cs2n.Login("ann", "secret", r => { });
        Session.current = cs2n;
        var game = NothinButNet();
        Host.Frame();
        RobotCControl.StartProgram();
        game.redHighGoal.SendMessage("OnTriggerEnter", Ball("a").collider);
        game.blueLowGoal.SendMessage("OnTriggerEnter", Ball("b").collider);
        // After 1000 frames (20 s), skills has no autonomous pause: the program is still running,
        // and the dummy robot is expected to be inactive.
        Host.Frame(1000);
        Assert.Equal(TEmulatorState.ESRunning, RobotCControl.state);
        Assert.False(game.dummyRobot.activeSelf);

        // This brings the total to 3010 frames, about 60.2 s, after which the end score is shown
        // and can be submitted.
        Host.Frame(2010);
        Assert.Contains("You scored 12 points", Host.Drawn);
        Host.Click("submitScoreButton");
        Host.Frame();
        Assert.Equal(new[] { "http://www.cs2n.org/competitions/vex-nothingbutnet-Rskills-2015-16" }, Host.OpenedUrls);
    }

    static Starstruck StarstruckField()
    {
        Field("VEX COMPETITION", "redpoint1");
        // An InputController is added for this game only, before the Starstruck component.
        new GameObject("Input", typeof(InputController));
        var game = new GameObject("Starstruck").AddComponent<Starstruck>();
        game.background = Board();
        game.nearGoals = new[] { new GameObject("blue near").AddComponent<NearGoal>(), new GameObject("red near").AddComponent<NearGoal>() };
        // In each goal pair, index 1 is set to red, and index 0 keeps its default and is named
        // blue.
        game.nearGoals[1].color = NearGoal.Zone.red;
        game.farGoals = new[] { new GameObject("blue far").AddComponent<FarGoal>(), new GameObject("red far").AddComponent<FarGoal>() };
        game.farGoals[1].color = FarGoal.Zone.red;
        game.floorDetection = new GameObject("floor").AddComponent<RobotCollisionDetection>();
        game.setUp = new[] { new GameObject("setup"), new GameObject("skills setup") };
        game.sps = Enumerable.Range(0, 4).Select(i => new GameObject("cube spot").transform).ToArray();
        Host.Resources["star"] = game.preloadPrefab = Ball("gameStar");
        var cube = Ball("gameCube", "Cube");
        // The cube starts inactive. The test expects the add-ball click later in the match to
        // activate it.
        cube.SetActive(false);
        game.cube = cube.transform;
        return game;
    }

    [Fact]
    public void StarstruckScoresZonesHeldAndFloatingObjectsTheAutonBonusTheCubeElevationAndTheEndBonus()
    {
        var game = StarstruckField();
        var cube = game.cube.gameObject;
        var star = Ball("gameStar");
        var spots = Enumerable.Range(0, 4).Select(i => new GameObject("start spot").transform).ToArray();
        // Only spot 1 has a position. The box and the dummy robot are expected to move the cube
        // box and the dummy there, and the divider to (0, 0, 0.9).
        spots[1].position = new Vector3(2, 0, 1);
        var box = new GameObject("box").AddComponent<SetBox>();
        box.moveObj = new[] { new GameObject("divider").transform, new GameObject("cube box").transform };
        box.sps = spots;
        new GameObject("dummy", typeof(DummyRobot)).GetComponent<DummyRobot>().sps = spots;
        Host.Frame();
        Assert.Equal(new Vector3(0, 0, 0.9f), box.moveObj[0].position);
        Assert.Equal(spots[1].position, box.moveObj[1].position);
        Assert.Equal(spots[1].position, GameObject.Find("dummy").transform.position);

        // Touching floorDetection puts the robot on the floor, which the scoring below relies on.
        game.floorDetection.SendMessage("OnCollisionEnter", new Collision(Robot()));
        game.farGoals[1].SendMessage("OnTriggerStay", star.collider);
        RobotCControl.StartProgram();
        Host.Frame(760);
        // red: the star in its far zone (2) and the auton bonus (4); blue: the star the red robot holds on its side
        Assert.Equal(new[] { "6", "1" }, Totals());

        RobotCControl.StartProgram();
        // 75 s of driver control, then the add-ball click brings out the cube.
        Host.Frame(75 * 50);
        Host.Click("addBallButton");
        Host.Frame();
        Assert.True(cube.activeSelf);
        cube.SendMessage("OnCollisionEnter", new Collision(star.collider));
        Host.Frame(2);
        Assert.Equal(new[] { "10", "1" }, Totals());
        // The robot is taken off the floor and placed at the centre of the new loading bounds,
        // which the test expects to score as high elevation (red 22).
        game.loadingBounds = new Bounds(new Vector3(1, 1, 2), 2 * Vector3.one);
        game.floorDetection.SendMessage("OnCollisionExit", new Collision(Robot()));
        CM().currentRobot.transform.position = new Vector3(1, 1, 2);
        Host.Frame();
        Assert.Equal("22", Totals()[0]); // high elevation
        game.floorDetection.SendMessage("OnCollisionEnter", new Collision(Robot()));
        // 30.2 s ends the match, since 75 s plus 30.2 s is past the 105 s of driver control. Red
        // ends on 14 once the robot is back on the floor.
        Host.Frame(30 * 50 + 10);
        Assert.Contains("You scored 14 points", Host.Drawn);

        game = StarstruckField();
        Host.Frame();
        game.floorDetection.SendMessage("OnCollisionEnter", new Collision(Robot()));
        game.nearGoals[1].SendMessage("OnTriggerStay", Ball("gameStar").collider);
        RobotCControl.StartProgram();
        Host.Frame(760);
        Assert.Equal(new[] { "1", "1" }, Totals()); // a tie: no auton bonus
    }

    static TurningPoint TurningPointField(string level, string start)
    {
        Field(level, start);
        var field = new GameObject("Turning Point");
        // There are four parking platforms. Park sends a collision exit to every one of them and
        // an enter to the one chosen.
        field.AddComponent<TurningPointScoreMananger>().parkingCols =
            Enumerable.Range(0, 4).Select(i => new GameObject("platform").AddComponent<RobotCollisionDetection>()).ToArray();
        var tp = field.AddComponent<TurningPoint>();
        tp.background = Board();
        // These point values give the expected red 10: a high flag 2, a floor cap 1, parking 3 and
        // the autonomous bonus 4. Blue gets 2 for the capped post.
        tp.m_flagHigh = 2; tp.m_flagLow = 1; tp.m_post = 2; tp.m_floor = 1;
        tp.m_parkingTeam = 3; tp.m_parkingKing = 6; tp.m_auton = 4;
        new GameObject("auton line").AddComponent<AutonLine>();
        return tp;
    }

    static GameObject Cap(AllianceColor top, bool knob)
    {
        var cap = new GameObject("cap", typeof(Cap), typeof(HeldObject));
        cap.GetComponent<Cap>().topColor = top;
        new GameObject("rim", typeof(BoxCollider)) { tag = "Grabbable" }.transform.parent = cap.transform;
        if (knob) new GameObject("knob", typeof(KnobDetection)).transform.parent = cap.transform;
        return cap;
    }

    static void Park(int platform)
    {
        var platforms = ((TurningPointScoreMananger)Object.FindObjectOfType(typeof(TurningPointScoreMananger))).parkingCols;
        foreach (var p in platforms) p.SendMessage("OnCollisionExit", new Collision(Robot()));
        platforms[platform].SendMessage("OnCollisionEnter", new Collision(Robot()));
        Host.Frame();
    }

    [Fact]
    public void TurningPointScoresFlagsCapsParkingAndTheAutonWinnerOnTheScoreCard()
    {
        TurningPointField("VEX COMPETITION", "redpoint1");
        var flag = new GameObject("high flag", typeof(RotationAnimation));
        var redSide = new GameObject("red side");
        redSide.transform.parent = flag.transform;
        redSide.AddComponent<ToggleCollision>().color = AllianceColor.Red;
        flag.transform.eulerAngles = new Vector3(0, 0, 10); // a tilted flag turns as a straight one
        var floorCap = Cap(AllianceColor.Red, true);
        var lostCap = Cap(AllianceColor.Red, true);
        var postCap = Cap(AllianceColor.Blue, false);
        var post = new GameObject("post", typeof(FlagCap));
        post.transform.position = new Vector3(1, 0.5f, 0);
        var catcher = new GameObject("catcher", typeof(ObjectCatcher));
        var tile = new GameObject("tile", typeof(BoxCollider));
        Host.Frame();
        // Drawn[3] is the clock after the board and the two totals: 2:00 for a competition here,
        // 1:00 for skills later.
        Assert.Equal("2:00", Host.Drawn[3]);

        RobotCControl.StartProgram();
        // A ball hitting the red side at velocity (0, 0, 5) is what turns the flag to red.
        redSide.SendMessage("OnCollisionEnter", new Collision(Ball("ball").collider, new Vector3(0, 0, 5)));
        floorCap.transform.Find("knob").SendMessage("OnCollisionEnter", new Collision(tile.collider));
        lostCap.transform.Find("knob").SendMessage("OnCollisionEnter", new Collision(tile.collider));
        // The caught cap is also on the tile, yet the board shows only one floor cap for red, so
        // the caught cap is not counted.
        catcher.SendMessage("OnTriggerEnter", lostCap.transform.Find("rim").collider);
        post.SendMessage("OnTriggerStay", postCap.transform.Find("rim").collider);
        Park(2);
        Host.Frame(760);
        Assert.Equal(TEmulatorState.ESPausedProgram, RobotCControl.state);
        Assert.True(postCap.GetComponent<Cap>().capped);
        Assert.Equal(post.transform.position, postCap.transform.position);
        var secondCap = Cap(AllianceColor.Blue, false);
        post.SendMessage("OnTriggerStay", secondCap.transform.Find("rim").collider);
        // The second cap leaves the post's trigger without being moved.
        Assert.Equal(Vector3.zero, secondCap.transform.position); // the post keeps its cap

        RobotCControl.StartProgram();
        Host.Frame(105 * 50 + 10);
        Assert.Equal("board 10 2 0:00 High Flags: 02 00 Middle Flags: 00 00 Low Flags: 00 00 Posts: 00 02 Floor: 01 00 " +
            "Parking: 03 00 Autonomous: 04 00", string.Join(" ", Host.Drawn));
        Host.Click("exitButtonStyle");
        Host.Frame();
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void TurningPointParkingFollowsAllianceAutonAndDualSkillsAndCrossingTheLineLosesTheAuton()
    {
        TurningPointField("VEX COMPETITION", "bluepoint1");
        Host.Frame();
        RobotCControl.StartProgram();
        // Parking starts as blue: platforms 3 and 2 give blue nothing during autonomous, and
        // platform 1 gives 3.
        Park(3);
        Assert.Equal("0", Totals()[1]);
        Park(2);
        Assert.Equal("0", Totals()[1]);
        Park(1);
        Assert.Equal("3", Totals()[1]);
        ((Component)Object.FindObjectOfType(typeof(AutonLine))).SendMessage("OnTriggerEnter", Robot());
        Host.Frame(760);
        Assert.Equal(new[] { "0", "3" }, Totals());
        Park(3);
        // After autonomous, platform 3 is worth 6 to blue.
        Assert.Equal("6", Totals()[1]);

        // With skillsDualParking set in programming skills, both platforms 2 and 3 score for blue
        // (3, then 6).
        TurningPointField("PROGRAMMING SKILLS", "bluepoint1").skillsDualParking = true;
        Host.Frame();
        Assert.Equal("1:00", Host.Drawn[3]);
        Park(2);
        Assert.Equal("3", Totals()[1]);
        Park(3);
        Assert.Equal("6", Totals()[1]);
    }

    [Fact]
    public void InTheZoneScoresGoalsInTheirBestZoneParkingAndTheAutonWinnerOrAllForThePlayerInSkills()
    {
        // The same field is built twice. The skills pass stops at continue after the zone and
        // parking checks.
        foreach (var skills in new[] { false, true })
        {
            Field(skills ? "ROBOT SKILLS" : "VEX COMPETITION", "redpoint1");
            new GameObject("In The Zone").AddComponent<InTheZone>().background = Board();
            // Zones 0 to 2 are red (ten, twenty, five), and zone 3 is blue twenty.
            var zones = new[] { GoalZones.ten, GoalZones.twenty, GoalZones.five, GoalZones.twenty }.Select((z, i) =>
            {
                var zone = new GameObject("zone").AddComponent<GoalZone>();
                zone.zoneColor = i < 3 ? AllianceColor.Red : AllianceColor.Blue;
                zone.zone = z;
                return zone;
            }).ToArray();
            var goals = new[] { AllianceColor.Red, AllianceColor.Blue, AllianceColor.Red }.Select(color =>
            {
                var goal = new GameObject("goal", typeof(MobileGoal), typeof(StackCounter), typeof(HeldObject));
                goal.GetComponent<StackCounter>().goalColor = color;
                new GameObject("base", typeof(BoxCollider)) { tag = "Goal" }.transform.parent = goal.transform;
                return goal.GetComponent<MobileGoal>();
            }).ToArray();
            var parking = new[] { AllianceColor.Red, AllianceColor.Blue }.Select(color =>
            {
                var p = new GameObject("parking").AddComponent<Parking>();
                p.color = color;
                return p;
            }).ToArray();
            Host.Frame();
            System.Action<int, string, MobileGoal> send = (z, message, goal) =>
                zones[z].SendMessage(message, goal.transform.Find("base").collider);

            send(1, "OnTriggerStay", goals[0]);
            send(0, "OnTriggerStay", goals[0]);
            // A goal in two zones at once counts in the higher one. After the twenty zone's exit,
            // it falls back to ten.
            Assert.Equal(GoalZones.twenty, goals[0].currentZone);
            send(1, "OnTriggerExit", goals[0]);
            send(0, "OnTriggerStay", goals[0]);
            Assert.Equal(GoalZones.ten, goals[0].currentZone);
            goals[0].GetComponent<HeldObject>().owner = CM().currentRobot.transform;
            send(1, "OnTriggerStay", goals[0]);
            // A goal held by the robot counts in no zone.
            Assert.Equal(GoalZones.none, goals[0].currentZone);
            send(0, "OnTriggerStay", goals[1]);
            // A blue goal in a red zone counts only in skills.
            Assert.Equal(skills ? GoalZones.ten : GoalZones.none, goals[1].currentZone);

            foreach (var p in parking) p.SendMessage("OnTriggerEnter", Robot());
            Assert.True(parking[0].isRobotParked());
            // The red robot parks in blue's parking only in skills.
            Assert.Equal(skills, parking[1].isRobotParked());
            foreach (var p in parking) p.SendMessage("OnTriggerExit", Robot());
            Assert.False(parking[0].isRobotParked());
            Host.Frame();
            if (skills)
            {
                Assert.Equal(new[] { "10", "0" }, Totals()); // the blue goal scores for the player
                continue;
            }

            goals[0].GetComponent<HeldObject>().owner = null;
            send(1, "OnTriggerStay", goals[0]);
            send(0, "OnTriggerStay", goals[2]);
            send(2, "OnTriggerStay", goals[2]);
            Assert.Equal(GoalZones.ten, goals[2].currentZone);
            send(3, "OnTriggerStay", goals[1]);
            parking[0].SendMessage("OnTriggerEnter", Robot());
            RobotCControl.StartProgram();
            Host.Frame();
            // Red: goal 0 in twenty (20), goal 2 in ten (10), and parking 2, for 32. Goal 2 is in
            // the ten and five zones and keeps ten. Blue: goal 1 in the blue twenty zone, for 20.
            Assert.Equal(new[] { "32", "20" }, Totals());
            Host.Frame(760);
            // After autonomous, red's 10-point bonus makes 42.
            Assert.Equal(new[] { "42", "20" }, Totals());
            RobotCControl.StartProgram();
            Host.Frame(105 * 50 + 10);
            Assert.Equal("board 42 20 0:00 5 Point Zone: 00 00 10 Point Zone: 10 00 20 Point Zone: 20 20 Parking: 02 00 " +
                "Autonomous: 10 00", string.Join(" ", Host.Drawn));
        }
    }

    [Fact]
    public void ChallengeLoadsTheRobotAtItsStartTimesTheProgramFailsBelowTheEdgeAndRestarts()
    {
        // builds counts how many times the Table level is built. Pressing Back is expected to
        // build it a second time.
        int builds = 0;
        Setup("VEX COMPETITION", "redpoint1");
        Host.AddLevel("Table", () =>
        {
            builds++;
            Challenge().AddComponent<ResetSimulationController>();
            // The edge sits at y = -0.2. Moving the robot to y = -1 takes it below that, and the
            // program pauses with the fallen-off message.
            new GameObject("edge", typeof(CheckEdge)).transform.position = new Vector3(0, -0.2f, 0);
            var objects = new GameObject("field objects");
            objects.SetActive(false);
            // The field objects start inactive. GameObject.Find returns only active objects, so
            // finding them shows that the loader has activated them.
            new GameObject("loader").AddComponent<PhysicsLoader>().acitvationList = new[] { objects };
        });
        Application.LoadLevel("Table");
        Host.Frame();
        Assert.Equal(new Vector3(1, 0, 2), CM().currentRobot.transform.position);
        Assert.NotNull(GameObject.Find("field objects"));

        Host.Press("Start");
        Host.Frame(50);
        Assert.Equal(TEmulatorState.ESRunning, RobotCControl.state);
        Host.Press("Start");
        Host.Frame(50);
        Assert.Equal(TEmulatorState.ESPausedProgram, RobotCControl.state);
        // Start pressed twice gives 50 frames running and 50 paused. The timer reads about 1 s,
        // counting only the running part.
        Assert.Equal(1f, CM().getTimer(), 1);

        Host.Press("Start");
        Host.Frame();
        CM().currentRobot.transform.position = new Vector3(1, -1, 2);
        Host.Frame();
        Assert.Equal(TEmulatorState.ESPausedProgram, RobotCControl.state);
        Assert.Contains("You have fallen off the table", Host.Drawn);

        // With no start point left, the rebuilt table is expected to place the robot at the origin
        // and set the timer back to 0.
        LevelInfo.currentStartingPoint = null;
        Host.Press("Back");
        Host.Frame(2);
        Assert.Equal(2, builds);
        Assert.Equal(Vector3.zero, CM().currentRobot.transform.position);
        Assert.Equal(0f, CM().getTimer());
    }
}
