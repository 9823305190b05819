/*
 * One test runs the built example as a separate dotnet process with a robot, a level, a start
 * point and an autoload flag, and checks what it prints. The other builds a robot preview from two
 * Program.Robot prefabs, checks the listed ports, the arrows and the orbit distance, then switches
 * robots.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchAndPreviewTests
{
    [Fact]
    public void CommandLineLaunchLoadsTheChosenRobotLevelAndStartPoint()
    {
        // The process runs from the test assembly's folder, where Example.dll is looked for.
        // Standard output is read to the end before WaitForExit, so a full output pipe cannot
        // leave both processes waiting on each other.
        var start = new ProcessStartInfo("dotnet", "Example.dll scissorbot robot_skills bluepoint1 autoloadgame")
        {
            WorkingDirectory = Path.GetDirectoryName(typeof(Program).Assembly.Location),
            RedirectStandardOutput = true,
        };
        using (var example = Process.Start(start))
        {
            string output = example.StandardOutput.ReadToEnd();
            example.WaitForExit();
            Assert.Equal(0, example.ExitCode);
            Assert.Contains("== match: ROBOT SKILLS, VEX Scissorbot, start point bluepoint1", output);
            // With the autoload arguments, the launch is expected to go straight to the match
            // without printing a robot-choice step.
            Assert.DoesNotContain("choose robot", output);
        }
    }

    [Fact]
    public void PreviewListsThePortsOfTheCurrentRobotAndAnArrowPerJoint()
    {
        Host.Reset();
        Host.Resources["Robots/Fantasticbot"] = Program.Robot("Fantasticbot", "armMotor", "clawMotor", "armPotentiometer");
        Host.Resources["Robots/Scissorbot"] = Program.Robot("Scissorbot", "liftMotor", "intakeMotor", "liftPotentiometer");
        RobotInfo.current = RobotInfo.List.Lookup("VEX Fantasticbot");
        PlatformInfo.current = PlatformInfo.Find(TPlatformType.WinPlayer);
        var preview = new GameObject("Robot Preview").AddComponent<RobotPreview>();
        preview.previewCamera = new GameObject("Preview Camera", typeof(Camera)).AddComponent<MouseOrbitImproved>();
        preview.forwardArrow = preview.backwardArrow = preview.doubleArrow = new GameObject("arrow");
        // Storing the arrow as a resource takes it out of the scene, so the name search below
        // finds only the clones, one per joint.
        Host.Resources["arrow"] = preview.forwardArrow;

        Host.Frame();
        Assert.Equal(new[] { "MOTOR AND SENSOR PORTS:", "leftMotor: Port 2", "rightMotor: Port 3", "armMotor: Port 6",
            "clawMotor: Port 7", "armPotentiometer: Analog 1", "gyro: Analog 2" }, Host.Drawn.Take(7));
        var arrows = Object.FindObjectsOfType(typeof(GameObject)).Select(g => g.name).Where(n => n.StartsWith("arrow")).ToList();
        Assert.Equal(new[] { "arrow(Clone) (leftWheel)", "arrow(Clone) (rightWheel)", "arrow(Clone) (lift)", "arrow(Clone) (claw)" }, arrows);
        // The camera is expected to stand at its orbit distance from the preview, to three decimal
        // places.
        Assert.Equal(preview.previewCamera.distance, Vector3.Distance(preview.previewCamera.transform.position, preview.transform.position), 3);

        RobotInfo.current = RobotInfo.List.Lookup("VEX Scissorbot");
        // After the switch, the count stays at 4, so the Fantasticbot's arrows must be gone rather
        // than added to.
        Host.Frame(2);
        Assert.Contains("liftPotentiometer: Analog 1", Host.Drawn);
        Assert.DoesNotContain("armMotor: Port 6", Host.Drawn);
        Assert.Equal(4, Object.FindObjectsOfType(typeof(GameObject)).Count(g => g.name.StartsWith("arrow")));
    }
}
