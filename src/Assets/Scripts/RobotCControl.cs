// Runs and pauses the robot's RobotC program. The program itself is another program, not run
// here: its state is the one BinderData carries.
public static class RobotCControl {
    public static TEmulatorState state {
        get { return BinderData.EmulatorState; }
    }

    public static void StartProgram() {
        BinderData.EmulatorState = TEmulatorState.ESRunning;
    }

    public static void PauseProgram() {
        BinderData.EmulatorState = TEmulatorState.ESPausedProgram;
    }
}
