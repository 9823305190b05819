/*
 * Runs a ball-scoring match. Awake picks the mode from the level name (competition, robot skills,
 * programming skills, or anything else as practice), sets the period lengths and ball pools, and
 * subscribes to the ChallengeManager so each loaded robot gets preloads. Update works out the
 * remaining time from the manager's timer. It pauses the robot program when autonomous ends and
 * gives a 10-point bonus, reads the goal scores, adds a late bonus, and tracks whether the robot
 * sits in a loading zone. When time runs out it freezes the scores and, in a CS2N session, checks
 * the stored high score. OnGUI draws the scoreboard, the end window and the ball buttons, and
 * those buttons start the AddBall coroutine. The isLoading flag lets only one load run at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NothinButNetGame : MonoBehaviour {
  /// <summary>
  /// These are compared against the lowercased level name, so they must stay lowercase.
  /// </summary>
  const string vexCompetition = "vex competition";
  const string rSkills = "robot skills";
  const string pSkills = "programming skills";
  /// <summary>
  /// This is the shared ball pool for competition and practice. Preloads and the add-ball buttons
  /// take from it, and AddBall puts a ball back when it cannot load.
  /// </summary>
  private int numOfBalls = 32;
  private int redHighScore, redLowScore, redBuildingScore, redTotal;
  private int blueHighScore, blueLowScore, blueBuildingScore, blueTotal;
  private int autonScoreRed, autonScoreBlue;
  public HighGoal redHighGoal;
  public LowGoal redLowGoal;
  public HighGoal blueHighGoal;
  public LowGoal blueLowGoal;
  /// <summary>
  /// autonEnded makes sure the autonomous bonus is given once. matchEndOverride is set by the
  /// continue button; it hides the end window and stops Update from pausing the program at time
  /// zero.
  /// </summary>
  private bool isAuton, autonEnded, gameEnded, matchEndOverride;
  private bool isPSkills, isRSkills;
  /// <summary>
  /// matchTime is the time left in seconds, clamped at 0. matchDuration is the sum of the two
  /// periods.
  /// </summary>
  private float matchTime, matchDuration, autonDuration, driveDuration;
  private AllianceColor teamColor;
  private ChallengeManager cm;

  //preload balls for skills
  public GameObject preloadPrefab;
  public Transform currentRobot;
  public Collider[] loadingZones;

  /// <summary>
  /// 0 means the red side and 1 the blue side. It picks the loading zone used in competition and
  /// decides which alliance can earn the building bonus.
  /// </summary>
  private int loadingIdx;
  private bool inZone;
  private bool inRedZone;
  private bool inBlueZone;
  private Bounds loadingBounds;
  /// <summary>
  /// These are the per-color ball banks used only in the two skills modes.
  /// </summary>
  private int redBalls;
  private int blueBalls;
  public GameObject dummyRobot;
  public string loadingRedMessage;
  public string loadingBlueMessage; 
  public string isloadingMessage = "Please Wait, Loading Ball: ";
  public string loadingMessage;

  //Joystick stuff
  private bool joysticksDenied;
  public Texture2D noJoysticksImage;
  /// <summary>
  /// When set, any connected joystick during autonomous or programming skills pauses the program
  /// and covers the screen with noJoysticksImage.
  /// </summary>
  public bool joyAllounceOverride;

  //submit on reaching the end of the match
  private string submitMessage = string.Empty;
  private bool showEndButtons;
  private bool showSubmitLink;
  public bool isComp;
  private string cs2nCompetitionID;
  /// <summary>
  /// This is refreshed every frame until the match ends, so it keeps the last score from before
  /// time ran out.
  /// </summary>
  private int submitScore;

  public Vector2 scorePosition;
  public Texture2D background;
  public Rect redScoreRect, blueScoreRect;
  public GUIStyle scoreStyle;

  public Rect timerRect;
  public GUIStyle timerStyle;

  public GUIStyle matchCompletedWindowStyle, matchCompletedTextStyle;
  public GUIStyle continueButtonStyle, exitButtonStyle;
  public GUIStyle submitScoreButton;
  public GUIStyle submitScoreMessageStyle;

  public GUIStyle addBallText;
  public GUIStyle addBallButton;
  public Rect addBallRect;

  //show add balls button in skills only if robot has preload capability
  private bool addBalls;
  /// <summary>
  /// True when the robot can hold several balls in IntakeLauncher.holding slots; otherwise it holds
  /// one ball in a HoldObject.
  /// </summary>
  private bool MultiBall;
  public Rect bankRect;
  public Rect addRedBallRect;
  public Rect addBlueBallRect;
  /// <summary>
  /// Stays true for the whole AddBall coroutine; while it is set, the buttons are disabled and
  /// clicks are ignored.
  /// </summary>
  private bool isLoading;

  void Awake() {
    isAuton = false;
    gameEnded = false;
    matchEndOverride = false;

    joysticksDenied = false;
    inZone = true;
    addBalls = true;
    MultiBall = false;
    submitScore = 0;
    autonScoreRed = 0;
    autonScoreBlue = 0;
    loadingIdx = 0;
    
    // The scene must contain a ChallengeManager, because the next line uses it straight away.
    cm = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
    cm.RobotLoaded += OnRobotLoaded;

    // The name is lowercased so that the constants match regardless of the level name's case.
    switch (LevelInfo.current.name.ToLower()) {
      case vexCompetition:
        isAuton = true;
        autonDuration = 15f;
        driveDuration = 105f;
        cs2nCompetitionID = string.Empty;
        break;
      case rSkills:
        isAuton = false; //so you dont see auton UI
        autonDuration = 0f;
        driveDuration = 60f;
        isComp = true; //so it saves score on CS2N
        isRSkills = true;
        redBalls = 30;
        blueBalls = 30;
        cs2nCompetitionID = "vex-nothingbutnet-Rskills-2015-16";
        break;
      case pSkills:
        isPSkills = true;
        autonDuration = 60f;
        driveDuration = 0f;
        isComp = true;
        redBalls = 30;
        blueBalls = 30;
        cs2nCompetitionID = "vex-nothingbutnet-Pskills-2015-16";
        break;
      default: //practice field or any other field with this script for testing.
        isAuton = true;
        autonDuration = 0f; //change this to 15f to test auton.
        driveDuration = 60;
        cs2nCompetitionID = string.Empty;
        break;
    }

    // Any color other than Blue counts as Red.
    teamColor = LevelInfo.TeamColor == AllianceColor.Blue ? AllianceColor.Blue : AllianceColor.Red;
    if (teamColor == AllianceColor.Blue) loadingIdx = 1;
    //if the challenge manager had a robot before us
    if (cm.currentRobot) OnRobotLoaded(cm.currentRobot.transform);
    // The player's zone bounds are cached once. loadingZones needs at least two entries, since
    // blue uses index 1 and skills tests both.
    loadingBounds = loadingZones[loadingIdx].bounds;
    if (isPSkills || isRSkills) {
      dummyRobot.SetActive(false);
    }

    // For example, competition gives 15 + 105 = 120 s and programming skills gives 60 + 0 = 60 s.
    matchDuration = autonDuration + driveDuration;
    if (!joyAllounceOverride)
      joysticksDenied = false;
  }

  /// <summary>
  /// Sorts the robot into a type and gives it its starting balls. A HoldObject takes precedence
  /// over an IntakeLauncher when the robot has both.
  /// </summary>
  private void OnRobotLoaded(Transform robot) {
    currentRobot = robot;
    if (robot.FindComponentInDescendents<HoldObject>() != null) {
      MultiBall = false;
    } else if (robot.FindComponentInDescendents<IntakeLauncher>() != null) {
      MultiBall = true;
    } else {
      MultiBall = false;
      addBalls = false;
    }

    if (addBalls) {
      // For an IntakeLauncher, the preload count is the number of empty (null) holding slots; for
      // example, 4 slots with 1 filled gives 3.
      int preloadsCount = 1;      //anyone robot can hold 1 preload
      if (MultiBall)
        preloadsCount =
          robot.FindComponentInDescendents<IntakeLauncher>().holding.Where(a => a == null).Count();

      // For each preload, a fresh ball is tried on each gripper in turn. The first gripper whose
      // Hold accepts it keeps it, and each rejected copy is renamed and destroyed. Every pass of
      // the loop takes one ball from the mode's pool: numOfBalls outside skills, otherwise the
      // team color's bank.
      for (int i = 0; i < preloadsCount; i++) {
        var grippers = robot.FindComponentsInDescendents<IHoldObject>();
        foreach (var gripper in grippers) {
          var preload = Instantiate(preloadPrefab, gripper.transform.position, gripper.transform.rotation) as GameObject;
          preload.name = "preload";
          if (gripper.Hold(preload.rigidbody))
            break;

          preload.name = "ball";
          Destroy(preload);
        }
        if (!isPSkills && !isRSkills)
          numOfBalls--;
        else
          if (teamColor == AllianceColor.Blue)
            blueBalls--;
          else
            redBalls--;
      }
    }
  }

  void Update() {
    // Time left equals duration minus elapsed, never below 0. For example, 120 - 20 gives 100.
    matchTime = Mathf.Max(0, matchDuration - cm.getTimer());

    //At the end of the auton period time, pause the match and determine a winner
    if (isAuton || isPSkills) {

      // Joysticks are polled every frame here, so unplugging them clears the block.
      if (joyAllounceOverride) {
        if (Input.GetJoystickNames().Length > 0) {
          joysticksDenied = true;
          if (BinderData.EmulatorState != TEmulatorState.ESPausedProgram)
            RobotCControl.PauseProgram();
        } else {
          joysticksDenied = false;
        }
      }

      // Autonomous is over once the time left drops below the drive duration, e.g. under 105 of
      // 120 s. In programming skills the limit is 60 - 60 = 0, and the clamped time can never be
      // below it. In practice the limit is 60 - 0 = 60, so it ends as soon as the timer moves.
      if (matchTime < (matchDuration - autonDuration)) {
        if (BinderData.EmulatorState != TEmulatorState.ESPausedProgram) {
          // Pins the time at the period boundary while the program is paused here.
          matchTime = (matchDuration - autonDuration);
          RobotCControl.PauseProgram();
        }

        if (!autonEnded) {
          // The leader takes a 10-point bonus and a tie gives none. The totals come from the
          // previous frame, because they are recomputed further down.
          if ((blueTotal > redTotal)) autonScoreBlue = 10;
          else if (redTotal > blueTotal) autonScoreRed = 10;

          autonEnded = true;
        }

        // Outside programming skills, this makes the block above run only until autonomous ends.
        isAuton = false;
      }
    } else { joysticksDenied = false; }

    // Scores freeze once the match has ended.
    if (!gameEnded) {
      redHighScore = redHighGoal.getScore();
      redLowScore = redLowGoal.getScore();
      // In competition and practice, 25 points go to red only in the last 30 s, only when the
      // player is on the red side, and only when LowElavation holds. The blue branch mirrors this
      // for the blue side.
      if (!isPSkills && !isRSkills)
        redBuildingScore =  
          matchTime <= 30f 
            ? (loadingIdx < 1 && LowElavation() 
              ? 25 
              : 0)
            : 0;
      else
        redBuildingScore = 0;
      
      blueHighScore = blueHighGoal.getScore();
      blueLowScore = blueLowGoal.getScore();
      if (!isPSkills && !isRSkills)
        blueBuildingScore = matchTime <= 30f
          ? (loadingIdx > 0 && LowElavation()
            ? 25
            : 0)
          : 0;
      else
        blueBuildingScore = 0;

      redTotal = redHighScore + redLowScore + redBuildingScore + autonScoreRed; 
      blueTotal = blueHighScore + blueLowScore + blueBuildingScore + autonScoreBlue;
    }

    // Zone checks test the top corner (bounds.max) of the robot, not its centre.
    if (!isPSkills && !isRSkills) 
    {
      if (addBalls) 
      {
        var robotBounds = currentRobot.GetComponent<RobotControl>().CalculateBounds();
        var pos = robotBounds.max;
        if (loadingBounds.Contains(pos))
          inZone = true;
        else
          inZone = false;
      }
    } 
    else if (addBalls) 
    {
      var robotBounds = currentRobot.GetComponent<RobotControl>().CalculateBounds();
      var pos = robotBounds.max;
      // In skills, the red zone is tested first. Both flags are cleared only when that corner is
      // in neither zone.
      if (loadingZones[0].bounds.Contains(pos))
        inRedZone = true;
      else if (loadingZones[1].bounds.Contains(pos))
        inBlueZone = true;
      else
      {
        inBlueZone = false;
        inRedZone = false;
      }
    }
    
    //submit score at the end of the match.
    if (matchTime < 0.01f) {
      // The program is paused only while it is running, and not after the player pressed continue.
      if (!matchEndOverride && RobotCControl.state == TEmulatorState.ESRunning)
        RobotCControl.PauseProgram(); //Pausing the program not just the timer.  Only way to Pause two players.
      // gameEnded latches below, so the high-score request is sent once per match.
      if (!gameEnded) {
        if (Session.current is CS2N) {
          // If joysticks blocked the run, no submission is offered.
          if (!joysticksDenied) {
            submitMessage = "Please wait...";
            showEndButtons = false;
            ((CS2N)Session.current).GetCompetitionScore(cs2nCompetitionID, highScore => {
              showEndButtons = true;
              // Submission is offered when no high score is stored or when this score reaches it.
              // The 0.0001 slack compares the integer score with the double; for example, 50
              // against 50.00005 passes.
              if (!highScore.HasValue || submitScore > highScore.Value - 0.0001) { //ignore floating point precision
                showSubmitLink = true;
                submitMessage = "SUBMIT SCORE";
              } else {
                submitMessage = "High score is " + Mathf.FloorToInt(highScore.Value);
              }
            }, error => {
              Debug.Log("error");
              showEndButtons = true;
              if (isComp)
                submitMessage = "Competitions " + error;
              else
                submitMessage = string.Empty;
            });
          } else {
            submitMessage = string.Empty;
            showEndButtons = true;
          }
        } else {
          
          if (isComp)
            submitMessage = "Login to submit.";
          else
            submitMessage = string.Empty;
          
          showEndButtons = true;
        }
      }
      gameEnded = true;
    } else {
      // In skills, both alliances' totals count toward the submitted score. Otherwise only the
      // player's color counts.
      if (isRSkills || isPSkills) {
        submitScore = blueTotal + redTotal;
      } else if (teamColor == AllianceColor.Blue)
        submitScore = blueTotal;
      else
        submitScore = redTotal;
    }
  }

  void OnGUI() {
    // Rects for the score and timer are relative to this group, which sits at scorePosition and
    // takes the size of the background texture.
    GUI.BeginGroup(new Rect(scorePosition.x, scorePosition.y, background.width, background.height), background);
    GUI.Label(redScoreRect, redTotal.ToString(), scoreStyle);
    GUI.Label(blueScoreRect, blueTotal.ToString(), scoreStyle);
    //The displayed numbers appear not to change as fast as the actual simulation of the bots due to render cycles.
    //The better end result is to have the displayed number and simulation match.
    //We have adjusted the timer using the extra Time.deltaTime to match the simulation timer.
    float displayTime = matchTime + 2 * Time.deltaTime;

    //display timer
    int minutes = Mathf.FloorToInt(displayTime / 60F);
    // For example, a displayTime of 75.4 gives minutes 1 and seconds 15, shown as 1:15.
    int seconds = Mathf.FloorToInt(displayTime % 60F);
    GUI.Label(timerRect, string.Format("{0}:{1:D2}", minutes, seconds), timerStyle);
    GUI.EndGroup();

    //show gameover window
    if (gameEnded && !matchEndOverride) {
      var matchCompletedWindowRect = new Rect(
        (Screen.width - matchCompletedWindowStyle.fixedWidth) / 2,
        (Screen.height - matchCompletedWindowStyle.fixedHeight) / 2,
        matchCompletedWindowStyle.fixedWidth,
        matchCompletedWindowStyle.fixedHeight);

      GUILayout.BeginArea(matchCompletedWindowRect, matchCompletedWindowStyle);
      // Outside skills, the side comes from LevelInfo.currentStartingPoint.color. Skills shows the
      // combined submitScore.
      if(!isPSkills && !isRSkills)
        GUILayout.Label("You scored " +
          Math.Round((double)(LevelInfo.currentStartingPoint.color == AllianceColor.Red ? redTotal : blueTotal),2)
          + " points",
          matchCompletedTextStyle); 
        else
        GUILayout.Label("You scored " + Math.Round((double)submitScore) + " points", matchCompletedTextStyle);
      GUILayout.BeginHorizontal();
      GUILayout.FlexibleSpace();

      if (GUILayout.Button(GUIContent.none, continueButtonStyle)) {
        matchEndOverride = true;
      }
      GUILayout.FlexibleSpace();
      if (GUILayout.Button(GUIContent.none, exitButtonStyle)) {
        cm.ExitToMenu();
      }
      GUILayout.FlexibleSpace();
      GUILayout.EndHorizontal();

      if (isComp) {
        // The button appears only after the high-score check allowed it. Clearing showSubmitLink
        // on click lets the score be sent once, and the submission page opens only when the reply
        // shows this score is at least the returned high score.
        if (showSubmitLink && isComp) {
          GUILayout.BeginHorizontal();
          if (GUILayout.Button(GUIContent.none, submitScoreButton)) {
            showSubmitLink = false;
            submitMessage = "Submitting score...";
            showEndButtons = false;
            ((CS2N)Session.current).SendCompetitionScore(cs2nCompetitionID, submitScore, highScore => {
              showEndButtons = true;
              if (submitScore >= highScore - 0.0001) {
                submitMessage = string.Empty;
                ((CS2N)Session.current).OpenCompetitionSubmissionPage(cs2nCompetitionID);
              } else {
                submitMessage = "High score is " + Mathf.FloorToInt(highScore);
              }
            }, error => {
              showEndButtons = true;
              submitMessage = error;
            });
          }
          GUILayout.EndHorizontal();
        }
        else
          GUILayout.Label(submitMessage, submitScoreMessageStyle);
      }

      GUILayout.EndArea();
    }

    if (joyAllounceOverride && joysticksDenied == true) {
      GUI.Box(new Rect((Screen.width - noJoysticksImage.width) / 2, (Screen.height - noJoysticksImage.height) / 2,
                       noJoysticksImage.width, noJoysticksImage.height), noJoysticksImage, GUIStyle.none);
    }
    //add balls
    if (addBalls) {
      // Free room on the robot: the number of empty slots for an IntakeLauncher, or 1 for a
      // HoldObject that is not holding anything.
      int emptyLoads = 0;
      
       if (MultiBall)
        emptyLoads = currentRobot.FindComponentInDescendents<IntakeLauncher>().holding.Where(a => a == null).Count();
      else
        emptyLoads = currentRobot.FindComponentInDescendents<HoldObject>().holding? 0 : 1;
      
      if (!isPSkills && !isRSkills) {
      // Buttons work only in the player's zone, after autonomous, with room on the robot, and with
      // no load running.
      if (inZone && !isAuton && emptyLoads > 0 && !isLoading) {
        GUI.enabled = true;
      } else {
        GUI.enabled = false;
      }

      GUILayout.BeginArea(addBallRect);
      GUILayout.Label("Balls Remaining: " + numOfBalls.ToString(), addBallText);
      GUILayout.BeginVertical();

      GUILayout.BeginHorizontal();
      // Lays the buttons out four per row. When i reaches 4, 8 and so on, a new row starts; for
      // example, 10 balls give rows of 4, 4 and 2.
      int iterator = 1;
      for (int i = 0; i < numOfBalls; i++) {
        if (i == (4 * iterator)) {
          iterator++;
          GUILayout.EndHorizontal();
          GUILayout.EndVertical();
          GUILayout.BeginVertical();
          GUILayout.BeginHorizontal();
        }
        if (GUILayout.Button(GUIContent.none, addBallButton)) {
          if (!isLoading) {
            StartCoroutine(AddBall(AllianceColor.None));
            // The pool drops on the click. AddBall adds the ball back if the robot has no room
            // when it runs.
            numOfBalls--;
          }
        }
      }
      GUILayout.EndHorizontal();
      GUILayout.EndVertical();
      GUILayout.EndArea();
      } 
     else 
     {
        // Skills shows two banks, and each one is enabled only while the robot's top corner is in
        // that color's zone.
        GUILayout.BeginArea(bankRect);
        GUILayout.BeginVertical();
        GUI.enabled = false;
        if(inRedZone && emptyLoads > 0 && !isLoading)
        {
            GUI.enabled = true;
        }
        GUILayout.BeginArea(addRedBallRect);
        GUILayout.Label(loadingRedMessage + redBalls.ToString(), addBallText);
        GUILayout.BeginVertical();

        GUILayout.BeginHorizontal();
        int iterator = 1;
        for (int i = 0; i < redBalls; i++) 
        {
            if (i == (4 * iterator)) 
            {
                iterator++;
                GUILayout.EndHorizontal();
                GUILayout.EndVertical();
                GUILayout.BeginVertical();
                GUILayout.BeginHorizontal();
            }
            if (GUILayout.Button(GUIContent.none, addBallButton)) 
            {
              if (!isLoading) {
                StartCoroutine(AddBall(AllianceColor.Red));
                redBalls--;
                }
            }
        }
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.EndArea();

        GUI.enabled = false;
        if (inBlueZone && emptyLoads > 0 && !isLoading)
        {
            GUI.enabled = true;
        }

        GUILayout.BeginArea(addBlueBallRect);
        GUILayout.Label(loadingBlueMessage + blueBalls.ToString(), addBallText);
        GUILayout.BeginVertical();

        GUILayout.BeginHorizontal();
        int iterator2 = 1;
        for (int i = 0; i < blueBalls; i++) 
        {
            if (i == (4 * iterator2)) {
                iterator2++;
                GUILayout.EndHorizontal();
                GUILayout.EndVertical();
                GUILayout.BeginVertical();
                GUILayout.BeginHorizontal();
            }
            if (GUILayout.Button(GUIContent.none, addBallButton)) {
              if (!isLoading) {
                StartCoroutine(AddBall(AllianceColor.Blue));
                blueBalls--;
                }
            }
        }
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.EndArea();

        // Turns GUI input back on, so nothing drawn after this in the frame stays disabled.
        GUI.enabled = true;
        GUILayout.EndVertical();
        GUILayout.EndArea();
      }
    }
  }

  /// <summary>
  /// Loads one ball after a 1 s delay, with every loading label swapped to isloadingMessage in the
  /// meantime. It checks again for room, because the robot may have filled up during the wait. If
  /// there is room, it hands the ball to the first gripper that accepts it; if not, it refunds the
  /// ball to the bank it came from (None means numOfBalls). The labels are restored at the end.
  /// </summary>
  IEnumerator AddBall(AllianceColor bank) {
    isLoading = true;
    // The current labels are saved so they can be put back after the wait.
    string tempRed = loadingRedMessage;
    string tempBlue = loadingBlueMessage;
    string allTemp = loadingMessage;
    loadingMessage = isloadingMessage;
    loadingRedMessage = isloadingMessage;
    loadingBlueMessage = isloadingMessage;
    yield return new WaitForSeconds(1);

    int emptyLoads = 0;
    if (MultiBall)
      emptyLoads = currentRobot.FindComponentInDescendents<IntakeLauncher>().holding.Where(a => a == null).Count();
    else 
      emptyLoads = currentRobot.FindComponentInDescendents<HoldObject>().holding? 0 : 1;
    if (emptyLoads > 0) {
      var grippers = currentRobot.FindComponentsInDescendents<IHoldObject>();
      foreach (var gripper in grippers) {
        var preload = Instantiate(preloadPrefab, gripper.transform.position, gripper.transform.rotation) as GameObject;

        //this should avoid bugs caused by the cache.
        preload.name = "preload";
        if (gripper.Hold(preload.rigidbody))
          break;

        preload.name = "ball";
        Destroy(preload);
      }
    } else {
      // inZone is set again on the next Update from the robot's position.
      inZone = false;
      if (bank == AllianceColor.Red) redBalls++;
      else if (bank == AllianceColor.Blue) blueBalls++;
      else numOfBalls++;
    }
    
    isLoading = false;
    loadingMessage = allTemp;
    loadingRedMessage = tempRed;
    loadingBlueMessage = tempBlue;
  }
  /// <summary>
  /// True only when the robot's top corner is in the player's loading zone and the bottom of its
  /// bounds is at y ≥ 0.059. For example, min.y 0.06 passes and 0.05 fails.
  /// </summary>
  public bool LowElavation() {
    var robotBounds = currentRobot.GetComponent<RobotControl>().CalculateBounds();
    var pos = robotBounds.max;
    if (!loadingBounds.Contains(pos)) {
      return false;
    }
    if (robotBounds.min.y >= 0.059f) {
      return true;
    } else {
      return false;
    }
  }
}
