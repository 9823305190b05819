using System;
using UnityEngine;

// Runs a challenge: loads the chosen robot at its start point, keeps the program's time and ends the challenge.
public class ChallengeManager : MonoBehaviour {
	public GameObject currentRobot;
	public bool IsCompetition;
	public event Action<Transform> RobotLoaded;

	public GUIStyle failedMessageStyle;

	private float programTime;
	private string failedMessage;

	void Awake() {
		GameObject start = LevelInfo.currentStartingPoint == null ? null : GameObject.Find(LevelInfo.currentStartingPoint.name);
		if (start)
			currentRobot = (GameObject)Instantiate(RobotInfo.current.model.Load(), start.transform.position, start.transform.rotation);
		else
			currentRobot = (GameObject)Instantiate(RobotInfo.current.model.Load(), Vector3.zero, Quaternion.identity);
		if (RobotLoaded != null)
			RobotLoaded(currentRobot.transform);
	}

	void FixedUpdate() {
		if (RobotCControl.state == TEmulatorState.ESRunning)
			programTime += Time.fixedDeltaTime;
	}

	// The seconds the program has run in this challenge.
	public float getTimer() {
		return programTime;
	}

	public void FailedChallenge(string message) {
		RobotCControl.PauseProgram();
		failedMessage = message;
	}

	public void RestartChallenge() {
		Application.LoadLevel(Application.loadedLevel);
	}

	public void ExitToMenu() {
		Application.LoadLevel(ProductInfo.current.menuLevel);
	}

	void OnGUI() {
		if (failedMessage != null)
			GUI.Label(new Rect(0, Screen.height / 2, Screen.width, 40), failedMessage, failedMessageStyle);
	}
}
