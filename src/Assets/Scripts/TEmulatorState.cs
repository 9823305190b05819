/// <summary>
/// Three states; pvsSimulating and the EMULE names are aliases of ESRunning and ESPausedProgram.
/// </summary>
public enum TEmulatorState {
    ESClicked,
    ESRunning,
    ESPausedProgram,
    pvsSimulating = ESRunning,
    EMULE_STATE_REAL = ESRunning,
    EMULE_STATE_VIRTUAL = ESPausedProgram
}
