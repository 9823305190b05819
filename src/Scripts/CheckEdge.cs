/*
 * Fails the current challenge once the active robot sinks below this object's starting height,
 * checked on every physics step.
 */
using UnityEngine;

public class CheckEdge : MonoBehaviour {
	private float edge;
	private ChallengeManager challengemanager;
	
	
	private void Awake () {
		 edge = transform.position.y;
		challengemanager = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
	}
	
	void FixedUpdate () {
		if (challengemanager.currentRobot.transform.position.y < edge)
			challengemanager.FailedChallenge("You have fallen off the table");
	}
}
