/*
 * Each frame, writes whether this knob is touching an element into the parent Cap's isColliding
 * flag, which the floor-cap count reads.
 */
using UnityEngine;

public class KnobDetection : ElementCollisionBehaviour {
    Cap cap;

    void Awake()
    {
        cap = transform.parent.GetComponent<Cap>();
    }

    void OnCollisionEnter(Collision collision)
    {
        elementEnter(collision.collider);
    }

    void OnCollisionExit(Collision collision)
    {
        elementExit(collision.collider);
    }

    void Update()
    {
        cap.isColliding = hasCollision();
    }
}
