/*
 * Stops every Grabbable entering this trigger by freezing its rigidbody and deactivating its
 * MeshFilter.
 */
using UnityEngine;

public class BallEaterExit : MonoBehaviour
{
    void OnTriggerEnter(Collider c)
    {
        if(c.CompareTag("Grabbable"))
        {
            c.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
            c.transform.GetComponent<MeshFilter>().active=false;
        }
    }
}
