/// <summary>
/// Four rotation modes declared as Idle, Start, Middle and End.
/// </summary>
public enum RotationMode
{
    Idle,
    Start,
    Middle,
    End,
    
}
