/// <summary>
/// Alliance side used in scoring, where None stands for no alliance.
/// </summary>
public enum AllianceColor {
    None,
    Red,
    Blue
}
