/*
 * Menu page that lists the current level's start points by desc; a click sets
 * LevelInfo.currentStartingPoint, whose name ChallengeManager looks up to place the robot.
 */
using System.Collections.Generic;

public class ChooseStartingPoint : ChooseFromList<LevelInfo.StartPoint>
{
    protected override IEnumerable<LevelInfo.StartPoint> Choices { get { return LevelInfo.current.startpoints; } }
    protected override string Label(LevelInfo.StartPoint point) { return point.desc; }
    protected override void Choose(LevelInfo.StartPoint point) { LevelInfo.currentStartingPoint = point; }
}
