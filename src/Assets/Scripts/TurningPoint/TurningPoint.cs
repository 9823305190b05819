/*
 * Computes the Turning Point score for both alliances and draws the score card. Init copies the
 * inspector point values into one TeamScoreValues per scoring element. GenerateScores multiplies
 * counts from the TurningPointScoreMananger on the same object by those values and sums them into
 * redTotal and blueTotal. EvaluateAuton sets the auton bonus from those totals and the AutonLine,
 * and later GenerateScores calls add that bonus into the totals. GenerateScoreCardGUI prints each
 * element's points.
 */
using UnityEngine;
using DG.Tweening;

public class TurningPoint : GameManager
{
    [Header("Turning Point")]
    public bool skillsDualParking;
    /// <summary>
    /// Points per counted element. Init copies each value into the matching multiplier, so changing
    /// these after Init does not change scoring.
    /// </summary>
    public int m_flagHigh;
    public int m_flagMid;
    public int m_flagLow;
    public int m_post;
    public int m_floor;
    public int m_parkingTeam;
    public int m_parkingKing;
    public int m_auton;

    /// <summary>
    /// Row labels read in this order by GenerateScoreCardGUI. The order must match the rows it
    /// draws, and Autonomous must stay last because that row is skipped in skills.
    /// </summary>
    public string[] scoringElements = new string[] { "High Flags", "Middle Flags", "Low Flags", "Posts", "Floor", "Parking", "Autonomous" };
    /// <summary>
    /// Red and blue points for each element, written by GenerateScores or EvaluateAuton and read
    /// for the totals and the score card.
    /// </summary>
    GameManager.TeamScoreValues flagsHigh = new TeamScoreValues();
    GameManager.TeamScoreValues flagsMid = new TeamScoreValues();
    GameManager.TeamScoreValues flagsLow = new TeamScoreValues();
    GameManager.TeamScoreValues posts = new TeamScoreValues();
    GameManager.TeamScoreValues floor = new TeamScoreValues();
    GameManager.TeamScoreValues parkingTeam = new TeamScoreValues();
    GameManager.TeamScoreValues parkingKing = new TeamScoreValues();
    GameManager.TeamScoreValues auton = new TeamScoreValues();

    TurningPointScoreMananger pointMananger;
    AutonLine line;

	/// <summary>
	/// Caches the score manager on this GameObject and an AutonLine from the scene, then copies the
	/// point values into the multipliers. GenerateScores and EvaluateAuton both rely on these
	/// references.
	/// </summary>
	protected override void Init() {
        pointMananger = GetComponent<TurningPointScoreMananger>();
        line = (AutonLine)FindObjectOfType(typeof(AutonLine));

        flagsHigh.multiplier = m_flagHigh;
        flagsMid.multiplier = m_flagMid;
        flagsLow.multiplier = m_flagLow;
        posts.multiplier = m_post;
        floor.multiplier = m_floor;
        parkingTeam.multiplier = m_parkingTeam;
        parkingKing.multiplier = m_parkingKing;
        auton.multiplier = m_auton;
    }


    protected override void GenerateScores() {
        // For example, with m_flagHigh at 2 and three high flags turned to red, flagsHigh.redScore
        // becomes 6.
        flagsHigh.redScore = pointMananger.GetFlagCount(AllianceColor.Red, RotationAnimation.level.high) * flagsHigh.multiplier;
        flagsHigh.blueScore = pointMananger.GetFlagCount(AllianceColor.Blue, RotationAnimation.level.high) * flagsHigh.multiplier;

        flagsMid.redScore = pointMananger.GetFlagCount(AllianceColor.Red, RotationAnimation.level.mid) * flagsMid.multiplier;
        flagsMid.blueScore = pointMananger.GetFlagCount(AllianceColor.Blue, RotationAnimation.level.mid) * flagsMid.multiplier;

        flagsLow.redScore = pointMananger.GetFlagCount(AllianceColor.Red, RotationAnimation.level.low) * flagsLow.multiplier;
        flagsLow.blueScore = pointMananger.GetFlagCount(AllianceColor.Blue, RotationAnimation.level.low) * flagsLow.multiplier;

        posts.redScore = pointMananger.GetPostCapsCount(AllianceColor.Red) * posts.multiplier;
        posts.blueScore = pointMananger.GetPostCapsCount(AllianceColor.Blue) * posts.multiplier;

        floor.redScore = pointMananger.GetFloorCapsCount(AllianceColor.Red) * floor.multiplier;
        floor.blueScore = pointMananger.GetFloorCapsCount(AllianceColor.Blue) * floor.multiplier;

        // This is the first touched parking zone in manager order, and it is also 0 when no zone
        // is touched. Index 0 never scores parking in either branch below.
        int parkingIndex = pointMananger.GetParkingIndex();

        // parking is different for dual programming skills
        if (skillsDualParking && isSkills) {
            // get the alliance color
            if (LevelInfo.TeamColor == AllianceColor.Blue) {
                // blue alliance
                if (parkingIndex == 1 || parkingIndex == 2) {
                    // In dual skills parking, zone 1 or 2 scores team parking and zone 3 scores
                    // king parking, and the other parking value is zeroed so both never count
                    // together. Only the player's alliance fields are written, and the other
                    // alliance's parking values are left as they were.
                    parkingTeam.blueScore = parkingTeam.multiplier;
                    parkingKing.blueScore = 0;
                } else if (parkingIndex == 3) {
                    parkingKing.blueScore = parkingKing.multiplier;
                    parkingTeam.blueScore = 0;
                } else {
                    parkingTeam.blueScore = 0;
                    parkingKing.blueScore = 0;
                }
            } else {
                // red alliance
                if (parkingIndex == 2 || parkingIndex == 1) {
                    parkingTeam.redScore = parkingTeam.multiplier;
                    parkingKing.redScore = 0;
                } else if (parkingIndex == 3) {
                    parkingKing.redScore = parkingKing.multiplier;
                    parkingTeam.redScore = 0;
                } else {
                    parkingTeam.redScore = 0;
                    parkingKing.redScore = 0;
                }
            }
        } else {
            // normal parking for a single robot
            if (LevelInfo.TeamColor == AllianceColor.Blue) {
                if (parkingIndex == 1) {
                    // In single-robot parking, blue scores team parking only in zone 1 and red
                    // only in zone 2.
                    parkingTeam.blueScore = parkingTeam.multiplier;
                    parkingKing.blueScore = 0;
                } else if (parkingIndex == 3) {
                    // Zone 3 scores king parking only after auton has ended, and before that both
                    // values are zeroed. For example, a blue robot in zone 3 during auton scores
                    // 0, and after auton it scores m_parkingKing.
                    if (hasAutonEnded) {
                        parkingKing.blueScore = parkingKing.multiplier;
                        parkingTeam.blueScore = 0;
                    } else {
                        parkingKing.blueScore = 0;
                        parkingTeam.blueScore = 0;
                    }
                } else {
                    parkingKing.blueScore = 0;
                    parkingTeam.blueScore = 0;
                }
            } else {
                if (parkingIndex == 2) {
                    parkingTeam.redScore = parkingTeam.multiplier;
                    parkingKing.redScore = 0;
                } else if (parkingIndex == 3) {
                    if (hasAutonEnded) {
                        parkingKing.redScore = parkingKing.multiplier;
                        parkingTeam.redScore = 0;
                    } else {
                        parkingKing.redScore = 0;
                        parkingTeam.redScore = 0;
                    }
                } else {
                    parkingKing.redScore = 0;
                    parkingTeam.redScore = 0;
                }
            }
        }
        
        // The totals include whatever auton values EvaluateAuton last stored.
        redTotal = flagsHigh.redScore + flagsMid.redScore + flagsLow.redScore + posts.redScore + floor.redScore + parkingTeam.redScore + parkingKing.redScore + auton.redScore;
        blueTotal = flagsHigh.blueScore + flagsMid.blueScore + flagsLow.blueScore + posts.blueScore + floor.blueScore + parkingTeam.blueScore + parkingKing.blueScore + auton.blueScore;
    }

    /// <summary>
    /// Gives the auton bonus to the alliance that leads the current totals. A tie, or an AutonLine
    /// with hasCrossed set, gives both alliances zero.
    /// </summary>
    protected override void EvaluateAuton() {
        Debug.Log("Evaluating Auton");
        // For example, red 12 and blue 9 with the line not crossed gives red m_auton points and
        // blue 0.
        if (line.hasCrossed || redTotal == blueTotal) {
            auton.redScore = 0;
            auton.blueScore = 0;
        } else if (redTotal > blueTotal) {
            auton.redScore = auton.multiplier;
            auton.blueScore = 0;
        } else {
            auton.blueScore = auton.multiplier;
            auton.redScore = 0;
        }
    }

    /// <summary>
    /// Draws one row per element with the name, red points, then blue points. The index i walks
    /// scoringElements in step with the rows, so a new row needs its label inserted at the matching
    /// position.
    /// </summary>
    protected override void GenerateScoreCardGUI() {
        int i = 0;

        GUILayout.BeginHorizontal();
        GUILayout.Label(scoringElements[i] + ":", scoreCardText);
        GUILayout.FlexibleSpace();
        // The D2 format pads to at least two digits, so 6 shows as 06 and 120 as 120.
        GUILayout.Label(flagsHigh.redScore.ToString("D2"), redAllyText);
        GUILayout.Space(pointsSpcae);
        GUILayout.Label(flagsHigh.blueScore.ToString("D2"), blueAllyText);
        GUILayout.EndHorizontal();
        i++;

        GUILayout.BeginHorizontal();
        GUILayout.Label(scoringElements[i] + ":", scoreCardText);
        GUILayout.FlexibleSpace();
        GUILayout.Label(flagsMid.redScore.ToString("D2"), redAllyText);
        GUILayout.Space(pointsSpcae);
        GUILayout.Label(flagsMid.blueScore.ToString("D2"), blueAllyText);
        GUILayout.EndHorizontal();
        i++;

        GUILayout.BeginHorizontal();
        GUILayout.Label(scoringElements[i] + ":", scoreCardText);
        GUILayout.FlexibleSpace();
        GUILayout.Label(flagsLow.redScore.ToString("D2"), redAllyText);
        GUILayout.Space(pointsSpcae);
        GUILayout.Label(flagsLow.blueScore.ToString("D2"), blueAllyText);
        GUILayout.EndHorizontal();
        i++;

        GUILayout.BeginHorizontal();
        GUILayout.Label(scoringElements[i] + ":", scoreCardText);
        GUILayout.FlexibleSpace();
        GUILayout.Label(posts.redScore.ToString("D2"), redAllyText);
        GUILayout.Space(pointsSpcae);
        GUILayout.Label(posts.blueScore.ToString("D2"), blueAllyText);
        GUILayout.EndHorizontal();
        i++;

        GUILayout.BeginHorizontal();
        GUILayout.Label(scoringElements[i] + ":", scoreCardText);
        GUILayout.FlexibleSpace();
        GUILayout.Label(floor.redScore.ToString("D2"), redAllyText);
        GUILayout.Space(pointsSpcae);
        GUILayout.Label(floor.blueScore.ToString("D2"), blueAllyText);
        GUILayout.EndHorizontal();
        i++;

        GUILayout.BeginHorizontal();
        GUILayout.Label(scoringElements[i] + ":", scoreCardText);
        GUILayout.FlexibleSpace();
        // The Parking row shows team and king parking added together for each alliance.
        GUILayout.Label((parkingTeam.redScore + parkingKing.redScore).ToString("D2"), redAllyText);
        GUILayout.Space(pointsSpcae);
        GUILayout.Label((parkingTeam.blueScore + parkingKing.blueScore).ToString("D2"), blueAllyText);
        GUILayout.EndHorizontal();
        i++;
        
        // The autonomous row is hidden in skills matches, but the auton values still count in the
        // totals.
        if (!isSkills) {
            GUILayout.BeginHorizontal();
            GUILayout.Label(scoringElements[i] + ":", scoreCardText);
            GUILayout.FlexibleSpace();
            GUILayout.Label(auton.redScore.ToString("D2"), redAllyText);
            GUILayout.Space(pointsSpcae);
            GUILayout.Label(auton.blueScore.ToString("D2"), blueAllyText);
            GUILayout.EndHorizontal();
        }
    }

}
