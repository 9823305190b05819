/*
 * Counts field state for TurningPoint: caps on the floor or on posts per alliance, flags per level
 * and alliance, and which parking zone a robot touches. Awake fills the cap and toggle arrays from
 * the scene, so the counts only see objects that exist at Awake, and the array lengths follow the
 * scene.
 */
using UnityEngine;

public class TurningPointScoreMananger : MonoBehaviour
{
    /// <summary>
    /// Set in the inspector and checked in index order by GetParkingIndex.
    /// </summary>
    public RobotCollisionDetection[] parkingCols = new RobotCollisionDetection[4];

    Cap[] caps = new Cap[8];
    RotationAnimation[] toggles = new RotationAnimation[9];

    void Awake() {
        caps = (Cap[])FindObjectsOfType(typeof(Cap));
        toggles = (RotationAnimation[])FindObjectsOfType(typeof(RotationAnimation));
    }

    /// <summary>
    /// A floor cap must not be lost, must match the given color, must not be capped, and must have
    /// its knob colliding, as KnobDetection reports.
    /// </summary>
    public int GetFloorCapsCount(AllianceColor color) {
        int count = 0;

        int i;
        for (i = 0; i < caps.Length; i++) {
            if (caps[i].lost) 
                continue;

            if (color == caps[i].getColor() && !caps[i].capped && caps[i].isColliding) {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// A post cap is any cap that is not lost, matches the given color, and has its capped flag
    /// set.
    /// </summary>
    public int GetPostCapsCount(AllianceColor color) {
        int count = 0;

        int i;
        for (i = 0; i < caps.Length; i++) {
            if (caps[i].lost) 
                continue;
            
            if (color == caps[i].getColor() && caps[i].capped) {
                count++;
            }
        }

        return count;
    }

    public int GetFlagCount(AllianceColor color, RotationAnimation.level flagLevel) {
        int count = 0;

        int i;
        for (i = 0; i < toggles.Length; i++) {
            if (toggles[i].flagLevel == flagLevel && color == toggles[i].GetToggleFlip()) {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Returns the first touched zone, so a lower index wins. It returns 0 both for zone 0 and when
    /// no zone is touched.
    /// </summary>
    public int GetParkingIndex() {
        if (parkingCols[0].isRobotTouching()) {
            return 0;
        } else if (parkingCols[1].isRobotTouching()) {
            return 1;
        } else if (parkingCols[2].isRobotTouching()) {
            return 2;
        } else if (parkingCols[3].isRobotTouching()) {
            return 3;
        }

        return 0;
    }
}
