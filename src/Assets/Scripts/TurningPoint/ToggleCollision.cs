/*
 * Turns a flag when a ball hits this collider hard enough, or a robot does when
 * allowRobotCollision is set. Awake maps the alliance color to a direction that OnCollisionEnter
 * passes to RotationAnimation.OnHit on the parent.
 */
using UnityEngine;

public class ToggleCollision : RobotCollisionBehaviour {
    public bool allowRobotCollision;
    public AllianceColor color;
    public float triggerForce = 4.0f;
    
    int toggleIndex;
    float toggleForce;
    
    RotationAnimation ra;

    void Awake()
    {
        ra = transform.parent.GetComponent<RotationAnimation>();

        // Blue gives 1 and Red gives -1. None, or any other value, logs a message and leaves
        // toggleIndex at 0.
        switch (color)
        {
            case AllianceColor.None:
            default:
                Debug.Log("NO color set for " + transform.name);
                break;
            case AllianceColor.Blue:
                toggleIndex = 1;
                break;
            case AllianceColor.Red:
                toggleIndex = -1;
                break;
        }
    }

    public void OnCollisionEnter(Collision col) {
        if (!allowRobotCollision && IsRobotCollision(col.collider)) {
            return;
        }

        if (!col.transform.GetComponent<Ball>() && !IsRobotCollision(col.collider)) {
            return;
        }

        // A robot only needs a relativeVelocity.z of 0 or more, while a ball needs at least
        // triggerForce. For example, a ball at z 3.5 with triggerForce 4 does nothing.
        float forceTriggerHit = 0;

        if (!IsRobotCollision(col.collider))
        {
            forceTriggerHit = triggerForce;
        }

        // With robot collisions off, a ball that an owner is holding is ignored. HeldObject is
        // looked up on the parent if there is one, otherwise on the object itself.
        if (!allowRobotCollision && col.transform.CompareTag("Grabbable"))
        {
            if (col.transform.parent)
            {
                if (col.transform.parent.GetComponent<HeldObject>() && col.transform.parent.GetComponent<HeldObject>().owner)
                {
                    return;
                }
            }
            else
            {
                if (col.transform.GetComponent<HeldObject>() && col.transform.GetComponent<HeldObject>().owner)
                {
                    return;
                }
            }
        }

        toggleForce = col.relativeVelocity.z;

        if (toggleForce >= forceTriggerHit)
        {
            ra.OnHit(toggleIndex);
        }
    }

}
