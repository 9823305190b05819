/*
 * Reads the process command-line arguments once per run and uses them to pick the robot, the level
 * and a starting point, and can load the level straight away. Arguments are matched
 * case-insensitively, and unknown ones are ignored. A later argument in the same category
 * overwrites an earlier one. The starting point is resolved only after every argument is read, so
 * it can come before or after the level argument.
 */
using System.Collections.Generic;
using UnityEngine;

public class RBC : MonoBehaviour
{
    // Load RBC params
    public static bool bRBCAlreadyRun = false;
    void Awake()
    {
        if (!bRBCAlreadyRun)
        {
            bRBCAlreadyRun = true;
            parseRBCData();
        }
    }
 
    void parseRBCData()
    {
	    bool bAutoLoadGame = false;

	    string startingPoint = null;
	
        // The first element is normally the executable path; it matches no case and is skipped.
        foreach (string key in System.Environment.GetCommandLineArgs())
        {
            // Lower-casing makes "ScissorBot" and "SCISSORBOT" both select the scissor robot.
            switch (key.ToLower())
            {
	            // robot selection
				case "fantasticbot":
                RobotInfo.current = RobotInfo.List.Lookup("VEX Fantasticbot");
                break;
				case "scissorbot":
                RobotInfo.current = RobotInfo.List.Lookup("VEX Scissorbot");                
	                break;
				
				// game selection
				case "vex_comp":
					LevelInfo.current = ProductInfo.current.levels.Lookup("VEX COMPETITION");
					break;
				case "robot_skills":
					LevelInfo.current = ProductInfo.current.levels.Lookup("ROBOT SKILLS");
					break;
				case "programming_skills":
					LevelInfo.current = ProductInfo.current.levels.Lookup("PROGRAMMING SKILLS");
					break;
				
				// starting points selection
				case "redpoint1":
	                startingPoint = "redpoint1";
	                break;
	            case "redpoint2":
	                startingPoint = "redpoint2";
	                break;
	            case "bluepoint1":
	                startingPoint = "bluepoint1";
	                break;
	            case "bluepoint2":
	                startingPoint = "bluepoint2";
	                break;
				
				case "autoloadgame":
	                bAutoLoadGame = true;
	                break;
	        }
        }
	
	    // Looked up against whichever level is current after the loop, so "redpoint1 vex_comp"
	    // still finds the start point in the competition level.
	    if (startingPoint != null)
        {
	        LevelInfo.currentStartingPoint = LevelInfo.current.startpoints.Lookup(startingPoint);
        }
	
	    // Auto-loading needs both the flag and a current robot with a name.
	    if (bAutoLoadGame && RobotInfo.current.name != null)
        {
            LevelInfo.current.scene.Load();
        }
    }
}
