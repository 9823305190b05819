using UnityEngine;
using DG.Tweening;

// A Turning Point flag: a hit on an alliance's side turns the flag to that alliance.
public class RotationAnimation : MonoBehaviour
{
    public enum level { high, mid, low }

    public level flagLevel;
    public float turnSpeed = 360; // degrees a second

    int toggle; // ToggleCollision's index: +1 blue, -1 red, 0 before any hit

    /// <summary>
    /// A hit from the current side or with index 0 is ignored. The first hit only records its side,
    /// and each later change turns the flag 180 degrees.
    /// </summary>
    public void OnHit(int toggleIndex) {
        if (toggleIndex == toggle || toggleIndex == 0)
            return;
        if (toggle != 0)
            transform.DORotate(transform.eulerAngles + new Vector3(0, 180, 0), turnSpeed).SetSpeedBased();
        toggle = toggleIndex;
    }

    public AllianceColor GetToggleFlip() {
        if (toggle > 0)
            return AllianceColor.Blue;
        if (toggle < 0)
            return AllianceColor.Red;
        return AllianceColor.None;
    }
}
