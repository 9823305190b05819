/*
 * Each physics step sets the hinge spring stiffness by side, using springLess below the target
 * position and springGreater otherwise.
 */
using UnityEngine;

[RequireComponent(typeof(HingeJoint))]
public class OneSidedSpring : MonoBehaviour
{
    public float springLess;
    public float springGreater;

    void FixedUpdate()
    {
        JointSpring spring = this.hingeJoint.spring;
        spring.spring = (this.hingeJoint.angle < this.hingeJoint.spring.targetPosition)? springLess : springGreater;
        this.hingeJoint.spring = spring;
    }
}
