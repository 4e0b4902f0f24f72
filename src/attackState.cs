/// <summary>
/// Two attack directions, Forward and Backwards, with Forward as zero.
/// </summary>
public enum attackState
{    
    Forward,
    Backwards
}
