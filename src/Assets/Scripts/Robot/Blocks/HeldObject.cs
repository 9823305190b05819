/*
 * Plain data: an owner transform with arrays of position and euler-angle offsets.
 */
using UnityEngine;

public class HeldObject : MonoBehaviour {
	public Transform owner;
	public Vector3[] positionOffset;
	public Vector3[] eulerOffset;
}
