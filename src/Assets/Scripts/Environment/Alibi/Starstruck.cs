/*
 * Keeps score for a two-alliance match scene and runs its clock, end-of-match flow and score
 * submission. Awake reads the level name to pick the mode (competition, programming skills, robot
 * skills or default) and its autonomous and driver durations. OnRobotLoaded preloads objects into
 * the robot's holders. Each Update recomputes both alliance totals from goal counts, held and
 * floating objects, robot elevation and a one-time autonomous bonus, and at time zero asks the
 * CS2N session for the high score. OnGUI reads the same fields (matchTime, totals, gameEnded,
 * hasAdded, submitMessage) to draw the scoreboard, the end window and the cube-loading buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Starstruck : MonoBehaviour
{
    /// <summary>
    /// Compared against the lower-cased level name in Awake, so these must stay lower case to
    /// match.
    /// </summary>
    private const string vexCompetition = "vex competition";
    private const string rSkills = "robot skills";
    private const string pSkills = "programming skills";
    /// <summary>
    /// Per-alliance totals and their parts are rebuilt every Update until gameEnded; after that
    /// they only change through the one-time penBonus.
    /// </summary>
    private int blueTotal, redTotal;
    private int blueFar, redFar;
    private int blueNear, redNear;
    /// <summary>
    /// Index 0 is scored as blue and index 1 as red in Update.
    /// </summary>
    public NearGoal[] nearGoals;
    public FarGoal[] farGoals;

    /// <summary>
    /// With the defaults, far placements are worth twice near ones and boxes twice stars.
    /// </summary>
    public int nearGoalValue = 1;
    public int nearBoxValue = 2;
    public int farGoalValue = 2;
    public int farBoxValue = 4;
    public int lowElValue = 4;
    public int highElaVaule = 12;
    public int auntonBonus = 4;
    /// <summary>
    /// Added once after the match ends, unless addCheck is already true.
    /// </summary>
    private int penBonus = 4;

    /// <summary>
    /// Objects checked each frame for floating points; filled in Start, and InsertCube adds the
    /// cube if it is not already listed.
    /// </summary>
    List<ZonedObject> scoringObjects = new List<ZonedObject>();
    /// <summary>
    /// Elevation points for the player's robot: 0 on the floor, otherwise lowElValue or
    /// highElaVaule.
    /// </summary>
    private int robotElav;
    /// <summary>
    /// Points for the first object the robot holds; Update only writes one of these, chosen by
    /// starting colour, and clears both when nothing is held.
    /// </summary>
    private int redHolding;
    private int blueHolding;
    /// <summary>
    /// Autonomous bonus, given once to the alliance leading when autonomous ends; on a tie both
    /// stay 0.
    /// </summary>
    private int redBonus;
    private int blueBonus;
    /// <summary>
    /// Points for objects outside every zone that still touch one; reset to 0 each frame before
    /// counting.
    /// </summary>
    private int redFloating;
    private int blueFloating;
    public RobotCollisionDetection floorDetection;

    private bool isAuton;
    private bool autonEnded;
    private bool gameEnded;
    private bool matchEndOverride;

    private bool isPSkills;
    private bool isRSkills;

    /// <summary>
    /// matchTime counts down from matchDuration (autonDuration + driveDuration) and is clamped at
    /// 0.
    /// </summary>
    private float matchTime, matchDuration, autonDuration, driveDuration;
    private AllianceColor teamColor;
    ChallengeManager cm;
    public GameObject[] setUp;
    public GameObject preloadPrefab;
    public Transform currentRobot;

    /// <summary>
    /// Region the top of the robot's bounds must lie in for HighElavation to return true.
    /// </summary>
    public Bounds loadingBounds;

    private bool joysticksDenied;
    public Texture2D noJoysticksImage;
    public bool joyAllounceOverride;

    private string submitMessage = string.Empty;

    private bool showEndButtons;
    private bool showSubmitLink;

    public bool isComp;
    string cs2nCompetitionID;
    /// <summary>
    /// Follows the player's alliance total while the match runs, then gains timeStamp once at the
    /// end.
    /// </summary>
    private float submitScore;
    
    public Vector2 scorePosition;
    public Texture2D background;
    public Rect redScoreRect;
    public Rect blueScoreRect;
    public GUIStyle scoreStyle;

    public Rect timerRect;
    public GUIStyle timerStyle;

    public GUIStyle matchCompletedWindowStyle;
    public GUIStyle matchCompletedTextStyle;
    public GUIStyle continueButtonStyle;
    public GUIStyle exitButtonStyle;
    public GUIStyle submitScoreButton;
    public GUIStyle submitScoreMessageStyle;

    //Ballz
    public GUIStyle addBallText;
    public GUIStyle addBallButton;
    public Rect addBallRect;
    private bool addBalls = true;
    private bool MultiBall = false;
    public Rect bankRect;
    public bool addCube = false;
    public bool hasAdded = false;
    public Transform cube;
    public Transform[] sps;
    public Rect addRedBallRect;
    public Rect addBlueBallRect;
    HoldObject ho;
    ZonedObject roZone;
    /// <summary>
    /// timeStamp is matchTime / 100 at the player's last score change, and scoreHasChanged holds
    /// the total last compared. Example: a last change with 42 s left gives 0.42.
    /// </summary>
    private float timeStamp;
    private float scoreHasChanged;

    /// <summary>
    /// Set once penBonus has been applied, or from the start in skills modes, so the bonus block
    /// runs at most once.
    /// </summary>
    private bool addCheck=false;

    void Awake()
    {
        isAuton = false;
        gameEnded = false;
        matchEndOverride = false;
        joysticksDenied = false;
        submitScore = 0;
        
        // Subscribing first and then calling OnRobotLoaded for an already loaded robot covers
        // robots loaded both before and after this Awake.
        cm = FindObjectOfType(typeof(ChallengeManager)) as ChallengeManager;
        cm.RobotLoaded += OnRobotLoaded;
        if (cm.currentRobot)
        {
            OnRobotLoaded(cm.currentRobot.transform);
        }

        InputController joyInstructions = FindObjectOfType(typeof(InputController)) as InputController;
        switch (LevelInfo.current.name.ToLower())
        {
            // 15 s autonomous plus 105 s driver gives a 120 s match.
            case vexCompetition:
                isAuton = true;
                autonDuration = 15;
                driveDuration = 105;
                cs2nCompetitionID = string.Empty;
                setUp[0].SetActive(true);
                hasAdded = false;
                joyInstructions.enabled = true;
                break;
            // isAuton stays false, but isPSkills still sends Update into the autonomous branch.
            // hasAdded and addCheck are set so the cube buttons never show and penBonus is
            // skipped.
            case pSkills:
				isPSkills = true;
                autonDuration = 60;
                driveDuration = 0;
                isComp = true;
                cm.IsCompetition = true;
                hasAdded = true;
				addCheck = true;
                cs2nCompetitionID = "vex-starstruck-programming-skills";
                setUp[1].SetActive(true);
                break;
            // Driver-only, 60 s. Joystick instructions are turned off, and the bonus and cube
            // flags are set as in programming skills.
            case rSkills:
				isRSkills=true;
                isAuton = false;
                autonDuration = 0;
                driveDuration = 60;
                isComp = true;
                cm.IsCompetition = true;
				hasAdded =true;
				addCheck = true;
                cs2nCompetitionID = "vex-starstruck-robot-skills";
                setUp[1].SetActive(true);
                joyInstructions.enabled = false;
                break;
            // autonDuration 0 makes autonomous end as soon as the timer moves past zero.
            default:
                isAuton = true;
                autonDuration = 0;
                driveDuration = 60;
                cs2nCompetitionID = string.Empty;
                break;
        }

		// Any team colour other than Blue is treated as Red.
		teamColor = (LevelInfo.TeamColor == AllianceColor.Blue)? AllianceColor.Blue: AllianceColor.Red;
		matchDuration = autonDuration + driveDuration;
        
        if (!joyAllounceOverride) joysticksDenied = false;

        

    }

    void Start()
    {
        // Unity returns only active objects here, which is why InsertCube adds the cube itself
        // when it is activated.
        ZonedObject[] temp = FindObjectsOfType(typeof(ZonedObject)) as ZonedObject[];
        scoringObjects = temp.ToList();
        // The robot's own ZonedObject, added in OnRobotLoaded, is removed so the robot never
        // counts as a floating object.
        if (scoringObjects.Exists(zo => zo.transform == currentRobot))
        {
            ZonedObject toRemove = scoringObjects.Find(zo => zo.transform == currentRobot);
            scoringObjects.Remove(toRemove);
        }

    }
	
    /// <summary>
    /// Picks the preload mode: a HoldObject takes one object and is kept in ho for the holding
    /// score. An IntakeLauncher takes one object per empty slot. With neither, addBalls is turned
    /// off, which also disables holding points.
    /// </summary>
    void OnRobotLoaded(Transform robot)
    {
        currentRobot = robot;
        if (robot.FindComponentInDescendents<HoldObject>() != null) {
            MultiBall = false;
            ho = robot.FindComponentInDescendents<HoldObject>();
        } else if (robot.FindComponentInDescendents<IntakeLauncher>() != null)
        {
            MultiBall = true;
        }
        else
        {
            MultiBall = false;
            addBalls = false;
        }

        if (addBalls)
        {
            int ballsToLoad = 1;
            if(MultiBall)
            {
                // Counts null entries in holding, e.g. 2 empty of 3 slots loads 2 objects.
                ballsToLoad = robot.FindComponentInDescendents<IntakeLauncher>().holding.Where(a => a == null).Count();
            }

            // For each object, every holder gets a fresh instance at its pose; the first
            // successful Hold stops the search, and a rejected instance is destroyed.
            for (int i = 0; i < ballsToLoad; i++)
            {
                IEnumerable<IHoldObject> holders = robot.FindComponentsInDescendents<IHoldObject>();
                foreach (IHoldObject holder in holders)
                {
                    GameObject ballInstance = Instantiate(preloadPrefab, holder.transform.position, holder.transform.rotation) as GameObject;
                    // The name "gameStar" is what Update uses to value a held object as a star
                    // rather than a box.
                    ballInstance.name = "gameStar";
                    if (holder.Hold(ballInstance.rigidbody)) break;
                    ballInstance.name = "gameStar";
                    Destroy(ballInstance);

                }
            }
        }
        // Gives the robot a zone tracker so Update can read which zone the robot is in through
        // roZone.current.
        roZone = robot.gameObject.AddComponent<ZonedObject>();
    }

    /// <summary>
    /// Moves the cube to the x and z of spawn point sps[place] at its current height. OnGUI uses
    /// 0/1 for the red left/right buttons and 2/3 for blue.
    /// </summary>
    private void InsertCube(int place)
    {
        cube.position = new Vector3(sps[place].position.x, cube.position.y, sps[place].position.z);
        cube.gameObject.SetActive(true);
        if (!scoringObjects.Contains(cube.GetComponent<ZonedObject>()))
            scoringObjects.Add(cube.GetComponent<ZonedObject>());

    }

    void Update()
    {
        // Example: a 120 s match with 20 s elapsed leaves matchTime at 100.
        matchTime = Mathf.Max(0, matchDuration - cm.getTimer());

        if (isAuton || isPSkills)
        {
            // With the override on, any connected joystick during autonomous sets joysticksDenied,
            // and a non-virtual program is paused.
            if (joyAllounceOverride)
            {
                if (Input.GetJoystickNames().Length > 0)
                {
                    joysticksDenied = true;
                    if (BinderData.EmulatorState != TEmulatorState.EMULE_STATE_VIRTUAL) RobotCControl.PauseProgram();

                }
                else joysticksDenied = false;
            }

            // Autonomous is over once remaining time drops below the driver share. Example: 100 <
            // 120 - 15, so 20 s into a competition match it has ended.
            if (matchTime < matchDuration - autonDuration)
            {
                // For a non-virtual emulator the clock is held at the start of driver time while
                // the program is paused.
                if (BinderData.EmulatorState != TEmulatorState.EMULE_STATE_VIRTUAL)
                {
                    matchTime = matchDuration - autonDuration;
                    RobotCControl.PauseProgram();
                }
                if (!autonEnded)
                {
                    if (blueTotal > redTotal)
                    {
                        blueBonus = auntonBonus;
                        redBonus = 0;
                    }
					else if (redTotal > blueTotal)
                    {
                        blueBonus = 0;
                        redBonus = auntonBonus;
                    }
                    autonEnded = true;
                }

                // Clearing isAuton keeps later frames out of this branch, except in programming
                // skills, where isPSkills keeps it entered.
                isAuton = false;

            }
        }
        else
            joysticksDenied = false;

        if (!gameEnded)
        {
			// Number of stars being held by the robot
            if (addBalls && ho != null)
            {
				// Only the first held object is valued: far values in the far zone named here,
				// otherwise near values.
				if (ho.Held.Count() > 0){

#region holding

                    if (LevelInfo.currentStartingPoint.color == AllianceColor.Red) {

                        if (roZone.current == ZonedObject.Zone.blueFar) {
                            blueHolding = (ho.Held.First().name == "gameStar") ? farGoalValue : farBoxValue;
                        }
                        else {
                            blueHolding = (ho.Held.First().name == "gameStar") ? nearGoalValue : nearBoxValue;
                        }

                    }
                    else  {
                        if (roZone.current == ZonedObject.Zone.redFar) {
                            redHolding = (ho.Held.First().name == "gameStar") ? farGoalValue : farBoxValue;
                        }
                        else {
                            redHolding = (ho.Held.First().name == "gameStar") ? nearGoalValue : nearBoxValue;
                        }
                    }

#endregion

                }
                else {
                
                    redHolding = blueHolding = 0;
                }
            }
            // Goal score is the object count times its value, e.g. 3 stars and 1 box in a far goal
            // give 3*2 + 1*4 = 10.
            blueFar = farGoals[0].getScore() * farGoalValue + farGoals[0].getBoxScore() * farBoxValue;
            redFar = farGoals[1].getScore() * farGoalValue + farGoals[1].getBoxScore() * farBoxValue;
            blueNear = nearGoals[0].getScore() * nearGoalValue + nearGoals[0].getBoxScore() * nearBoxValue;
            redNear = nearGoals[1].getScore() * nearGoalValue + nearGoals[1].getBoxScore() * nearBoxValue;

			blueFloating = 0; redFloating = 0;
            // Objects inside no zone are credited to the zone they touch. Here the tag "Grabbable"
            // selects goal values, while holding uses the name instead.
            foreach(ZonedObject zo in scoringObjects.Where(zo => zo.current == ZonedObject.Zone.none))
            {
                if ( zo.getZoneOfTouching() == ZonedObject.Zone.blueFar )
                {
                    if (zo.tag.Contains("Grabbable"))
                        blueFloating += farGoalValue;

                    else
                        blueFloating += farBoxValue;
                    
                }
                else if ( zo.getZoneOfTouching() == ZonedObject.Zone.blueNear)
                {
                    if (zo.tag.Contains("Grabbable"))
                        blueFloating += nearGoalValue;

                    else
                        blueFloating += nearBoxValue;
                }
                else if ( zo.getZoneOfTouching() == ZonedObject.Zone.redFar)
                {
                    if (zo.tag.Contains("Grabbable"))
                        redFloating += farGoalValue;

                    else
                        redFloating += farBoxValue;
                }
                else if ( zo.getZoneOfTouching() == ZonedObject.Zone.redNear) {
                    if (zo.tag.Contains("Grabbable"))
                        redFloating += nearGoalValue;

                    else
                        redFloating += nearBoxValue;
                }

            }
	        // Elevation counts only while the floor detector sees no contact.
	        if (!floorDetection.isRobotTouching()){
	            if (HighElavation()){
	                Debug.Log("ROBOT IS HIGH");
	                robotElav = highElaVaule;
	            }
	            else{
	                robotElav = lowElValue;
	            }
            }
            else{
                robotElav = 0;
    		}
            // The cube button in OnGUI is offered once 30 s or less remain.
            if (matchTime < 31)
            {
                addCube = true;
            }


            // Elevation goes only to the alliance matching the starting point's colour.
            if (LevelInfo.currentStartingPoint.color == AllianceColor.Red)
            {
                blueTotal = blueFar + blueNear + blueHolding + blueFloating + blueBonus;
                redTotal = redFar + redNear + robotElav + redHolding + redFloating + redBonus;
            }
            else
            {
                blueTotal = blueFar + blueNear + robotElav + blueHolding + blueFloating + blueBonus;
                redTotal = redFar + redNear + redHolding + redFloating + redBonus;
            }
            // Tracks the player alliance's total so the time of its latest change can be kept in
            // timeStamp.
            if (LevelInfo.currentStartingPoint.color == AllianceColor.Red)
            {
                if (scoreHasChanged != redTotal)
                {
                    timeStamp = matchTime / 100;
                    scoreHasChanged = redTotal;
                }
            }
            else
            {
                if (scoreHasChanged != blueTotal)
                {
                    timeStamp = matchTime / 100;
                    scoreHasChanged = blueTotal;
                }
            }

        }
        
        // Runs every frame once time is up. The program is paused until continue sets
        // matchEndOverride, and the session request runs only on the first such frame.
        if (matchTime < 0.01f)
        {
            if (!matchEndOverride)
            {
                if (RobotCControl.state == TEmulatorState.EMULE_STATE_REAL)
                {
                    RobotCControl.PauseProgram();
                }
            }

            if (!gameEnded)
            {
                if (Session.current is CS2N)
                {
                    if (!joysticksDenied)
                    {
                        submitMessage = "Please wait...";
                        showEndButtons = false;
                        // submitScore still holds the total from the previous frame, so only the
                        // timeStamp fraction is added here.
                        submitScore += timeStamp;
                        Debug.Log("SUBMITTED SCORE: " + submitScore);
                        ((CS2N)Session.current).GetCompetitionScore(cs2nCompetitionID, highScore =>
                        {
                            showEndButtons = true;

                            // Offers submission when no high score exists, or when this score is
                            // not below it by more than 0.0001.
                            if (!highScore.HasValue || submitScore > highScore.Value - 0.0001)
                            {
                                showSubmitLink = true;
                                submitMessage = "SUBMIT SCORE";
                            }
                            else
                            {
                                submitMessage = "High score is " + Mathf.FloorToInt(highScore.Value);
                            }

                        }, error =>
                        {
                            Debug.Log("error");
                            showEndButtons = true;

                            if (isComp) submitMessage = "Competitions " + error;
                            else submitMessage = string.Empty;
                        });
                    }
                    else
                    {
                        submitMessage = string.Empty;
                        showEndButtons = true;
                    }
                }
                else
                {
                    if (isComp) submitMessage = "Login to submit.";
                    else submitMessage = string.Empty;

                    showEndButtons = true;
                }
            }
            gameEnded = true;
        }
        else
        {
			// Uses teamColor from LevelInfo.TeamColor, while the totals themselves are split by
			// the starting point's colour.
			if ( teamColor == AllianceColor.Blue )
				submitScore = blueTotal;
			else
				submitScore = redTotal;

        }
        
        // After the end, the player's alliance gains penBonus. The other alliance also gains it
        // when no cube was loaded. This happens after submitScore was last taken from the totals.
        if(gameEnded && !addCheck)
        {
            if(LevelInfo.currentStartingPoint.color == AllianceColor.Red)
            {
                if (!hasAdded) blueTotal += penBonus;
                redTotal += penBonus;
            }
            else
            {
                if (!hasAdded) redTotal += penBonus;
                blueTotal += penBonus;
            }
            hasAdded = true;
            addCheck = true;

        }
    }

    void OnGUI()
    {
        GUI.BeginGroup(new Rect(scorePosition.x, scorePosition.y, background.width, background.height), background);
        GUI.Label(redScoreRect, redTotal.ToString(), scoreStyle);
        GUI.Label(blueScoreRect, blueTotal.ToString(), scoreStyle);
        // Adding two frame times nudges the display upward, e.g. 59.99 s plus about 0.03 shows
        // 1:00.
        float roundedTimer = matchTime + 2 * Time.deltaTime;
        // Example: 75.4 s gives 1 minute and 15 seconds, shown as 1:15.
        int minutes = Mathf.FloorToInt(roundedTimer / 60);
        int seconds = Mathf.FloorToInt(roundedTimer % 60);
        GUI.Label(timerRect, string.Format("{0}:{1:D2}", minutes, seconds), timerStyle);
        GUI.EndGroup();

        // The end window stays until continue sets matchEndOverride.
        if (gameEnded && !matchEndOverride)
        {
            Rect windowRect = new Rect((Screen.width - matchCompletedWindowStyle.fixedWidth) / 2, (Screen.height - matchCompletedWindowStyle.fixedHeight) / 2, matchCompletedWindowStyle.fixedWidth, matchCompletedWindowStyle.fixedHeight);

            GUILayout.BeginArea(windowRect, matchCompletedWindowStyle);
            {
                // Skills modes show submitScore rounded to whole points, which drops the timeStamp
                // fraction. Other modes show the starting colour's total.
                if (!isPSkills && !isRSkills)
                    GUILayout.Label("You scored " + System.Math.Round((double)((LevelInfo.currentStartingPoint.color == AllianceColor.Red) ? redTotal : blueTotal), 2) + " points", matchCompletedTextStyle);
                else
                    GUILayout.Label("You scored " + System.Math.Round(submitScore) + " points", matchCompletedTextStyle);
                    
            }
            GUILayout.BeginHorizontal();
            {
                GUILayout.FlexibleSpace();
                if (GUILayout.Button(GUIContent.none, continueButtonStyle)) matchEndOverride = true;
                GUILayout.FlexibleSpace();

                if (GUILayout.Button(GUIContent.none, exitButtonStyle)) cm.ExitToMenu();

                GUILayout.FlexibleSpace();
            }
            GUILayout.EndHorizontal();


            if (isComp)
            {
                // The submit button replaces the message label only while showSubmitLink is set by
                // the high-score reply.
                if (showSubmitLink && isComp)
                {
                    GUILayout.BeginHorizontal();
                    {
                        if (GUILayout.Button(GUIContent.none, submitScoreButton))
                        {
                            showSubmitLink = false;
                            submitMessage = "Submitting score...";
                            showEndButtons = false;

                            ((CS2N)Session.current).SendCompetitionScore(cs2nCompetitionID, submitScore, highScore =>
                            {
                                showEndButtons = true;


                                // The submission page opens only when the returned high score does
                                // not exceed this score by more than 0.0001.
                                if (submitScore >= highScore - 0.0001)
                                {
                                    submitMessage = string.Empty;

                                    ((CS2N)Session.current).OpenCompetitionSubmissionPage(cs2nCompetitionID);
                                }
                                else
                                {
                                    submitMessage = "High score is " + Mathf.FloorToInt(highScore);
                                }


                            }, error =>
                            {
                                showEndButtons = true;

                                submitMessage = error;
                            });
                        }
                    }
                    GUILayout.EndHorizontal();
                }
                else
                {
                    GUILayout.Label(submitMessage, submitScoreMessageStyle);
                }
            }
            GUILayout.EndArea();

        }

        // Covers the screen centre with the image while joysticks are refused.
        if(joyAllounceOverride && joysticksDenied)
        {
            GUI.Box(new Rect(((Screen.width - noJoysticksImage.width) / 2), ((Screen.height - noJoysticksImage.height) / 2), noJoysticksImage.width, noJoysticksImage.height), noJoysticksImage, GUIStyle.none);
        }

        // Shown from 30 s remaining until a cube is placed or the match ends; pressing either
        // button sets hasAdded, which also decides the other alliance's penBonus.
        if (addCube && !hasAdded && !gameEnded)
        {
            GUILayout.BeginArea(addBallRect);
            {
                GUILayout.Label("Load Game Cube", addBallText);
                GUILayout.BeginHorizontal();
                GUILayout.BeginVertical();
                GUILayout.Label("Left", addBallText);
                GUILayout.Space(5);
				if(GUILayout.Button(GUIContent.none, addBallButton))
				{
					hasAdded = true;
					if (LevelInfo.currentStartingPoint.color == AllianceColor.Red){
						InsertCube(0);
                    }

                    else{
						InsertCube(2);
                    }

				}
                GUILayout.EndVertical();

                GUILayout.Space(10);
                GUILayout.BeginVertical();
				GUILayout.Label("Right", addBallText);
                GUILayout.Space(5);
                if(GUILayout.Button(GUIContent.none, addBallButton))
				{
				    hasAdded = true;
                    if (LevelInfo.currentStartingPoint.color == AllianceColor.Red){
						InsertCube(1);
                    }

                    else{
						InsertCube(3);
                    }
				}
                GUILayout.EndVertical();
                GUILayout.EndHorizontal();
            }
            GUILayout.EndArea();
        }

    }

    /// <summary>
    /// High elevation needs the top corner of the robot's bounds inside loadingBounds and the
    /// bottom at or above y 0.33. Example: min.y 0.4 is high, 0.2 is low.
    /// </summary>
    public bool HighElavation()
    {
        Bounds robotBounds = currentRobot.GetComponent<RobotControl>().CalculateBounds();
        Vector3 point = robotBounds.max;

        if (!loadingBounds.Contains(point)) return false;

        point = robotBounds.min;
       
        return (point.y >= 0.33);

    }
}
