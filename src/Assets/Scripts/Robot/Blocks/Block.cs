/*
 * Marks a block with one of three colors: red, green or blue.
 */
using UnityEngine;

public class Block : MonoBehaviour {
	public Color color;

	public enum Color {
		Red,
		Green,
		Blue,
	}
}
