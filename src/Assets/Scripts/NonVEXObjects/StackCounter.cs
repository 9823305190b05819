using UnityEngine;

// The cone stack of a mobile goal, and the alliance the goal belongs to.
public class StackCounter : MonoBehaviour
{
    public AllianceColor goalColor;
}
