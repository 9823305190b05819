using UnityEngine;

public class MobileGoal : MonoBehaviour
{
    // The scoring zone the goal rests in, set by the GoalZones it touches.
    public GoalZones currentZone = GoalZones.none;
}
