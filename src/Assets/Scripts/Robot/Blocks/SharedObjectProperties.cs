/*
 * Attaches a public integer ID to a game object.
 */
using UnityEngine;

public class SharedObjectProperties : MonoBehaviour {
	public int ID;
}
