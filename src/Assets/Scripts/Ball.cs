/*
 * An empty marker component that Program attaches to each ball object.
 */
using UnityEngine;

public class Ball : MonoBehaviour {
}
