/*
 * Gives mobile goals resting in this trigger its zone value, and clears it while a goal is held or
 * once it leaves. Outside skills mode, only goals whose colour matches zoneColor count.
 */
using UnityEngine;

public class GoalZone : MonoBehaviour 
{
    public AllianceColor zoneColor;
	public GoalZones zone;

    private InTheZone gl;
    
    void Start()
    {
        gl = FindObjectOfType(typeof (InTheZone)) as InTheZone;
    }

    void OnTriggerStay(Collider goal) 
	{
        if (!goal.CompareTag("Goal")) return;
        if (!gl.isSkills && goal.transform.parent.GetComponent<StackCounter>().goalColor != zoneColor) return;

        MobileGoal mg = goal.transform.parent.GetComponent<MobileGoal>();
        // A goal with an owner loses its zone and gets none back until dropped.
        if (goal.transform.parent.GetComponent<HeldObject>().owner != null)
        {
            if (mg.currentZone != GoalZones.none)
                mg.currentZone = GoalZones.none;

            return;
        }
		SetGoalPriority (mg);
	}

    void OnTriggerExit(Collider goal)
    {
        if (!goal.CompareTag("Goal"))
            return;

        goal.transform.parent.GetComponent<MobileGoal>().currentZone = GoalZones.none;
    }

    void SetGoalPriority(MobileGoal mg)
    {
        // A goal already in twenty is never changed, and ten is not lowered to five, but five can
        // still rise to ten or twenty.
        if(mg.currentZone == zone)
            return;
        if(mg.currentZone == GoalZones.twenty)
            return;
        if(mg.currentZone == GoalZones.ten && zone == GoalZones.five)
            return;
        
        mg.currentZone = zone;
        return;
    }
}
