/*
 * While superKick is on, each colliding Rigidbody gets an instant velocity change of direction
 * times speed.
 */
using UnityEngine;

public class SuperKick : MonoBehaviour {
    public bool superKick;
    public float speed;
    public Vector3 direction;

    void OnCollisionEnter(Collision collision)
    {
        if( superKick && collision.transform.GetComponent<Rigidbody>())
        {
            // direction is read in the root object's local space.
            collision.transform.GetComponent<Rigidbody>().AddForce(transform.root.TransformDirection(direction) * speed, ForceMode.VelocityChange);
        }
    }

}
