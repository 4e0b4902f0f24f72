/// <summary>
/// Five robot health levels, numbered upward from VeryLow at zero.
/// </summary>
public enum RobotHealthState
{
    VeryLow,
    Low,
    Medium,
    High,
    VeryHigh
}
