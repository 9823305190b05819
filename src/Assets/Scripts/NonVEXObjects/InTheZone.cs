/*
 * Scores an In The Zone match. GenerateScores counts the mobile goals in each point zone and the
 * parked robots by alliance, multiplies each count by the value Init copies from the inspector
 * fields, and adds the autonomous bonus into redTotal and blueTotal. EvaluateAuton gives that
 * bonus to the alliance ahead at that moment. The score card draws one row for each scoring
 * element.
 */
using System.Linq;
using UnityEngine;

// The In The Zone field's match: the mobile goals in the zones, the parked robot and the autonomous
// bonus. Its goal zones and parking read isSkills; in skills all points go to the player's alliance.
public class InTheZone : GameManager
{
    [Header("In The Zone")]
    public int m_five = 5;
    public int m_ten = 10;
    public int m_twenty = 20;
    public int m_parking = 2;
    public int m_auton = 10;

    public string[] scoringElements = new string[] { "5 Point Zone", "10 Point Zone", "20 Point Zone", "Parking", "Autonomous" };
    GameManager.TeamScoreValues five = new TeamScoreValues();
    GameManager.TeamScoreValues ten = new TeamScoreValues();
    GameManager.TeamScoreValues twenty = new TeamScoreValues();
    GameManager.TeamScoreValues parking = new TeamScoreValues();
    GameManager.TeamScoreValues auton = new TeamScoreValues();

    protected override void Init() {
        five.multiplier = m_five;
        ten.multiplier = m_ten;
        twenty.multiplier = m_twenty;
        parking.multiplier = m_parking;
        auton.multiplier = m_auton;
    }

    /// <summary>
    /// In skills, every goal and parked robot counts for LevelInfo.TeamColor whatever its own
    /// color; otherwise each counts for its own alliance.
    /// </summary>
    AllianceColor ScoresFor(AllianceColor color) {
        return isSkills ? LevelInfo.TeamColor : color;
    }

    void ScoreZone(GameManager.TeamScoreValues values, GoalZones zone) {
        // Only goals whose currentZone equals this zone count. For example, two red goals and one
        // blue goal in the ten zone give red 20 and blue 10.
        var goals = FindObjectsOfType(typeof(MobileGoal)).Cast<MobileGoal>().Where(g => g.currentZone == zone)
            .Select(g => ScoresFor(g.GetComponent<StackCounter>().goalColor)).ToList();
        values.redScore = goals.Count(c => c == AllianceColor.Red) * values.multiplier;
        values.blueScore = goals.Count(c => c == AllianceColor.Blue) * values.multiplier;
    }

    protected override void GenerateScores() {
        ScoreZone(five, GoalZones.five);
        ScoreZone(ten, GoalZones.ten);
        ScoreZone(twenty, GoalZones.twenty);

        var parked = FindObjectsOfType(typeof(Parking)).Cast<Parking>().Where(p => p.isRobotParked()).Select(p => ScoresFor(p.color)).ToList();
        // Parking is flat: one or more parked robots of an alliance earn the multiplier once, so
        // two red robots still score 2.
        parking.redScore = parked.Contains(AllianceColor.Red) ? parking.multiplier : 0;
        parking.blueScore = parked.Contains(AllianceColor.Blue) ? parking.multiplier : 0;

        redTotal = five.redScore + ten.redScore + twenty.redScore + parking.redScore + auton.redScore;
        blueTotal = five.blueScore + ten.blueScore + twenty.blueScore + parking.blueScore + auton.blueScore;
    }

    protected override void EvaluateAuton() {
        // A tie gives neither alliance the bonus. The totals compared are those from the last
        // GenerateScores, which include auton's own earlier value.
        auton.redScore = redTotal > blueTotal ? auton.multiplier : 0;
        auton.blueScore = blueTotal > redTotal ? auton.multiplier : 0;
    }

    void ScoreCardRow(string element, GameManager.TeamScoreValues values) {
        GUILayout.BeginHorizontal();
        GUILayout.Label(element + ":", scoreCardText);
        GUILayout.FlexibleSpace();
        // D2 pads to two digits, so 5 shows as 05; 100 or more shows all its digits.
        GUILayout.Label(values.redScore.ToString("D2"), redAllyText);
        GUILayout.Space(pointsSpcae);
        GUILayout.Label(values.blueScore.ToString("D2"), blueAllyText);
        GUILayout.EndHorizontal();
    }

    protected override void GenerateScoreCardGUI() {
        // Rows take scoringElements by fixed index, so the array needs its five names in this
        // order.
        ScoreCardRow(scoringElements[0], five);
        ScoreCardRow(scoringElements[1], ten);
        ScoreCardRow(scoringElements[2], twenty);
        ScoreCardRow(scoringElements[3], parking);
        if (!isSkills)
            ScoreCardRow(scoringElements[4], auton);
    }
}
