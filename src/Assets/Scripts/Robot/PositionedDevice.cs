using UnityEngine;

// A device whose position a sensor can measure.
public abstract class PositionedDevice : MonoBehaviour {
    public abstract float Position { get; set; }
}
