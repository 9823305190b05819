/*
 * Marks a ball as bonus or regular; HighGoal reads this for points.
 */
using UnityEngine;
public class BallType : MonoBehaviour {
	public enum Type {
		bonus, regular
	}
	
	public Type value;
}
