using UnityEngine;

// The In The Zone field's match. Its goal zones and parking read isSkills; it keeps no score of its own.
public class InTheZone : GameManager
{
    protected override void GenerateScores() { }

    protected override void EvaluateAuton() { }

    protected override void GenerateScoreCardGUI() { }
}
