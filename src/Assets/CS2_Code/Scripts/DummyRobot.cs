/*
 * Moves this object onto one of four spawn transforms picked by the current starting point's name,
 * with each name mapped to a different index, and destroys the object when the name matches none
 * of the four.
 */
using UnityEngine;

public class DummyRobot : MonoBehaviour
{
    public Transform[] sps;

    void Awake()
    {
        // LevelInfo.currentStartingPoint must be set before Awake runs, and sps needs at least
        // four entries.
        switch (LevelInfo.currentStartingPoint.name)
        {
            case "redpoint1":
                transform.position = sps[1].position;
                transform.rotation = sps[1].rotation;
                break;
            case "redpoint2":
                transform.position = sps[0].position;
                transform.rotation = sps[0].rotation;
                break;
            case "bluepoint1":
                transform.position = sps[3].position;
                transform.rotation = sps[3].rotation;
                break;
            case "bluepoint2":
                transform.position = sps[2].position;
                transform.rotation = sps[2].rotation;
                break;
	        default:
				Destroy(gameObject);		
		        break;
        }
    }
}
