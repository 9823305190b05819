/// <summary>
/// Four goal zone values, with none as the last entry.
/// </summary>
public enum GoalZones {
    five,
    ten,
    twenty,
    none
}
