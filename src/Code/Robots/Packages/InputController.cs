using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lets human axis input drive the robot's motors. Awake subscribes to the ChallengeManager's
/// RobotLoaded event, and builds the mappings at once if a robot is already loaded. OnRobotLoaded
/// turns each driverControls entry into a Mapping by finding child objects by name and taking their
/// RobotMotor components, dropping any that are missing with a warning. FixedUpdate then drives
/// each mapping's motors from its strongest axis, but only while the emulator is not running or the
/// override flag is set. InUse reports whether any motor was driven in the last step.
/// </summary>
public class InputController : MonoBehaviour {
	class Mapping {
		public Axis[] axes;
		public RobotMotor[] motors;
	}

	public bool allowInputControllerAlways = false;

	private List<Mapping> mapping = new List<Mapping>();
	public float powerScale = 1;
	public bool InUse { get; private set; }
	
	void Awake() {
		ChallengeManager c = (ChallengeManager)GameObject.FindObjectOfType (typeof(ChallengeManager));
		if (c != null) {
			c.RobotLoaded += OnRobotLoaded;
			if (c.currentRobot) {
				OnRobotLoaded(c.currentRobot.transform);
			}
		}
	}
	
	void OnRobotLoaded (Transform robot)
	{
		// Cleared first so that loading a new robot replaces the old mappings instead of adding to
		// them.
		mapping.Clear();
		if (RobotInfo.current.levelsettings.driverControls == null) return;
		foreach (var m in RobotInfo.current.levelsettings.driverControls) {
			if (m.motors == null) continue;
			if (m.axes == null) continue;
			var jm = new Mapping();
			jm.axes = m.axes;
			jm.motors = m.motors
				.SelectMany(mr => { var matches = robot.FindAllInChildren(mr.name);
					if (!matches.Any()) {
						Debug.LogWarning("Input Controller could not find motor object for " + mr.name);
					} return matches; })
				.Select(mo => { if (!mo) return null; var motor = mo.GetComponent<RobotMotor>();
							   if (!motor) Debug.LogWarning("Input Controller could not find motor component for " + mo.name);					
							   return motor; })
				.Where(mi => mi).ToArray();
			mapping.Add(jm);
		}
	}

	void OnDisable() {
		InUse = false;
	}

	void FixedUpdate () {

		if (RobotCControl.state != TEmulatorState.ESRunning || allowInputControllerAlways) {
			InUse = false;
			foreach (var m in mapping) {
				// Picks the axis with the largest magnitude and keeps its sign; for example, axes
				// 0.3 and -0.8 give -0.8.
				float value = m.axes.Select(a => a.Get()).MaxBy(a => Mathf.Abs (a));
				value *= powerScale;
				if (Mathf.Abs (value) > 0.01f) {
					InUse = true;
					foreach (var motor in m.motors) {
						// The scaled value is rounded before dividing; for example, 37.6 becomes
						// 38 and then 38/maxPower, while 0.4 rounds to 0.
						motor.RunMotor(Mathf.RoundToInt(value) / (float)RobotMotor.maxPower);
					}
				}
			}
		} else {
			// While the robot's program is running, InUse is cleared once and manual input is
			// ignored.
			if (InUse) {
				OnDisable ();
			}
		}
	}
}
