/*
 * Keeps a running total for Grabbable colliders inside the trigger. Each enter adds 10 for a bonus
 * ball or 5 otherwise, and each exit subtracts the same amount. For example, one bonus ball and
 * two regular balls inside give 20.
 */
using UnityEngine;

public class HighGoal : MonoBehaviour
{
    int score;

    int bonusValue = 10;
    int normalValue = 5;

    void Awake()
    {
        score = 0;
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Grabbable"))
        {
            if (c.GetComponent<BallType>().value == BallType.Type.bonus)
                score += bonusValue;
            else
                score += normalValue;
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.CompareTag("Grabbable"))
        {
            if (c.GetComponent<BallType>().value == BallType.Type.bonus)
                score -= bonusValue;
            else
                score -= normalValue;
        }
    }

    public int getScore()
    {
        return score;
    }
}
