/// <summary>
/// Platform ids; Null, the first and 0, is the value of an unset id.
/// </summary>
public enum TPlatformType {
    Null,
    WinPlayer,
    Holonomic,
    GTCompatible,
    FRC,
    IPacRobot2012,
    UnityFlashHolonomic,
    UnityFlash
}
