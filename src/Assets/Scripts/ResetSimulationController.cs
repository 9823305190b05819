/*
 * The Start button resumes the robot program when it is paused or in the clicked state, and
 * otherwise pauses it. The Back button restarts the challenge through the ChallengeManager.
 */
using UnityEngine;

public class ResetSimulationController : MonoBehaviour 
{
  ChallengeManager cm;

  void Awake ()
  {
    // The scene must contain a ChallengeManager for the Back button to work.
    cm = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
  }

  void Update () 
  {
	  if (Input.GetButtonDown ("Start")) 
    {
      if (BinderData.EmulatorState == TEmulatorState.ESPausedProgram)
        RobotCControl.StartProgram();
      else if (BinderData.EmulatorState == TEmulatorState.ESClicked)
        RobotCControl.StartProgram();
	    else 
		    RobotCControl.PauseProgram();
    }

    if(Input.GetButtonDown ("Back"))
    {
      Debug.Log("Back");
      cm.RestartChallenge();
    }
  }
}
