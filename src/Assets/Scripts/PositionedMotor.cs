/*
 * A RobotMotor with no members of its own; all behaviour comes from RobotMotor.
 */
using UnityEngine;

public class PositionedMotor : RobotMotor
{
}
