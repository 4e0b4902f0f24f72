/// <summary>
/// Three health levels, declared low to high, so Low is zero.
/// </summary>
public enum HealthState
{
    Low,
    Medium,
    High
}
