/*
 * Menu page that lists RobotInfo.List by name; a click sets RobotInfo.current, which
 * ChallengeManager instantiates.
 */
using System.Collections.Generic;

public class ChooseRobot : ChooseFromList<RobotInfo>
{
    protected override IEnumerable<RobotInfo> Choices { get { return RobotInfo.List; } }
    protected override string Label(RobotInfo robot) { return robot.name; }
    protected override void Choose(RobotInfo robot) { RobotInfo.current = robot; }
}
