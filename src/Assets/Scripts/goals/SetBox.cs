/*
 * On enable, the current starting point's color picks the side for the first object, and its name
 * picks which of four sps points the second moves to.
 */
using UnityEngine;

public class SetBox : MonoBehaviour
{
    public Transform[] moveObj;
    public Transform[] sps;

    private void OnEnable()
    {
        if (LevelInfo.currentStartingPoint.color == AllianceColor.Red)
        {
            moveObj[0].position = new Vector3(0f, 0f, 0.9f);
            if (LevelInfo.currentStartingPoint.name == "redpoint1")
                MoveBox(1);
            else
                MoveBox(0);
        }
        else
        {
            moveObj[0].position = new Vector3(0f, 0f, -0.9f);
            if (LevelInfo.currentStartingPoint.name == "bluepoint1")
                MoveBox(3);
            else
                MoveBox(2);
        }
    }

    private void MoveBox(int place)
    {
        // Takes x and z from the target but keeps the box's own height.
        moveObj[1].position = new Vector3(sps[place].position.x, moveObj[1].position.y, sps[place].position.z);
        Debug.Log(moveObj[1].position);
    }
}
