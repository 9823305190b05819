/*
 * Awake sets the match and autonomous lengths from the current level's name, then calls the game's
 * Init. Each Update turns the challenge manager's program time into time left and ends the
 * autonomous period once. It lets the game update redTotal and blueTotal until time runs out, then
 * pauses the program and ends the match. OnGUI draws the score board every frame and, after the
 * end, the game's score card with an exit button.
 */
using UnityEngine;

// Runs a level's match as NothinButNetGame and Starstruck run theirs: the clock, the end of the
// autonomous period, the score board and, at the end, the score card. A game fills in the scoring.
public abstract class GameManager : MonoBehaviour
{
    public class TeamScoreValues
    {
        public int multiplier;
        public int redScore;
        public int blueScore;
    }

    [Header("Match")]
    public Vector2 scorePosition;
    public Texture2D background;
    public Rect redScoreRect, blueScoreRect, timerRect;
    public GUIStyle scoreStyle, timerStyle;
    public GUIStyle scoreCardWindowStyle, exitButtonStyle;
    public GUIStyle scoreCardText, redAllyText, blueAllyText;
    public float pointsSpcae;

    public bool isSkills { get; private set; }
    protected bool hasAutonEnded;
    protected int redTotal, blueTotal;

    ChallengeManager cm;
    float matchTime, matchDuration, autonDuration;
    bool gameEnded;

    void Awake() {
        cm = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));

        // Names are matched in lower case; any other name gets a 60-second match with no
        // autonomous period, so EvaluateAuton never runs.
        switch (LevelInfo.current.name.ToLower()) {
            case "vex competition":
                autonDuration = 15;
                // A 120-second match whose first 15 seconds are autonomous.
                matchDuration = 15 + 105;
                break;
            case "robot skills":
                isSkills = true;
                matchDuration = 60;
                break;
            case "programming skills":
                isSkills = true;
                autonDuration = matchDuration = 60;
                break;
            default: // practice field
                matchDuration = 60;
                break;
        }
        Init();
    }

    protected virtual void Init() { }
    protected abstract void GenerateScores();
    protected abstract void EvaluateAuton();
    protected abstract void GenerateScoreCardGUI();

    void Update() {
        // The timer counts only while the program runs, so with 120 seconds and a timer of 20 this
        // is 100 left.
        matchTime = Mathf.Max(0, matchDuration - cm.getTimer());

        // With 120 and 15 this fires once matchTime drops below 105: it snaps the clock to 105,
        // pauses the program and scores autonomous, and hasAutonEnded keeps it from firing again.
        if (!hasAutonEnded && autonDuration > 0 && matchTime < matchDuration - autonDuration) {
            matchTime = matchDuration - autonDuration;
            RobotCControl.PauseProgram();
            EvaluateAuton();
            hasAutonEnded = true;
        }

        if (!gameEnded)
            GenerateScores();

        if (matchTime < 0.01f) {
            if (RobotCControl.state == TEmulatorState.ESRunning)
                RobotCControl.PauseProgram();
            gameEnded = true;
        }
    }

    void OnGUI() {
        GUI.BeginGroup(new Rect(scorePosition.x, scorePosition.y, background.width, background.height), background);
        GUI.Label(redScoreRect, redTotal.ToString(), scoreStyle);
        GUI.Label(blueScoreRect, blueTotal.ToString(), scoreStyle);
        // Two frames are added before flooring, so 104.98 left at 0.02-second frames shows 1:45.
        int seconds = Mathf.FloorToInt(matchTime + 2 * Time.deltaTime); // shown as the other games show it
        GUI.Label(timerRect, string.Format("{0}:{1:D2}", seconds / 60, seconds % 60), timerStyle);
        GUI.EndGroup();

        if (gameEnded) {
            GUILayout.BeginArea(new Rect((Screen.width - scoreCardWindowStyle.fixedWidth) / 2, (Screen.height - scoreCardWindowStyle.fixedHeight) / 2,
                scoreCardWindowStyle.fixedWidth, scoreCardWindowStyle.fixedHeight), scoreCardWindowStyle);
            GenerateScoreCardGUI();
            if (GUILayout.Button(GUIContent.none, exitButtonStyle))
                cm.ExitToMenu();
            GUILayout.EndArea();
        }
    }
}
