/// <summary>
/// Enumerates the two tape kinds, USER and GOAL.
/// </summary>
public enum TapeType {
    USER,
    GOAL
}
