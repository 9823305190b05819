/*
 * Keeps a set of the colliders now touching, which subclasses add to and remove from, then ask
 * whether any remain.
 */
using System.Collections.Generic;
using UnityEngine;

// Remembers the colliders touching this one.
public class ElementCollisionBehaviour : MonoBehaviour {
    readonly HashSet<Collider> touching = new HashSet<Collider>();

    protected void elementEnter(Collider c) {
        // Being a set, a collider added twice counts once, so one exit removes it.
        touching.Add(c);
    }

    protected void elementExit(Collider c) {
        touching.Remove(c);
    }

    protected bool hasCollision() {
        return touching.Count > 0;
    }
}
