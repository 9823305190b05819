/*
 * Snaps a loose colored cap onto this point and keeps it there while it stays in the trigger.
 * OnTriggerStay claims the first qualifying cap with a DOTween move and rotate, then pins it on
 * each later step. When an owner picks that cap up, both capped flags are cleared so another cap
 * can be taken.
 */
using UnityEngine;
using DG.Tweening;

public class FlagCap : MonoBehaviour
{
    public bool capped;

    public float snapSpeed;
    
    AllianceColor cappedColor;
    Transform entryCap;

    void OnTriggerStay(Collider c) {
        if (!c.CompareTag("Grabbable")) {
            return;
        }

        if (!c.transform.parent.GetComponent<HeldObject>()) {
            return;
        }

        if (!c.transform.parent.GetComponent<Cap>())  {
            return;
        }

        Transform t = c.transform.parent;
        HeldObject held = t.GetComponent<HeldObject>();
        Cap cap = c.transform.parent.GetComponent<Cap>();

        // safety
        if (!cap) {
            return;
        }

        // A cap held by an owner is never snapped, and if it is the placed cap, lifting it frees
        // this spot.
        if (held.owner) {
            if (entryCap == t) {
                entryCap = null;
                capped = cap.capped = false;
            }
            return;
        } 

        if (cap.getColor() == AllianceColor.None) {
            return;
        }

        if (!entryCap) {
            if (!capped) {
                entryCap = t;
                capped = cap.capped = true;
                // SetSpeedBased makes snapSpeed a speed in units per second, and the rotation runs
                // at snapSpeed*360 degrees per second.
                t.DOMove(transform.position, snapSpeed).SetSpeedBased();
                t.DORotate(cap.flatAngles, snapSpeed * 360.0f).SetSpeedBased();
            }
        } else {
            // Only the claimed cap is pinned, and other caps that enter while one is placed are
            // ignored.
            if (capped && entryCap == t) {
                t.position = transform.position;
                t.eulerAngles = cap.flatAngles;
            }
        }
    }
}
