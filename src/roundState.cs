/// <summary>
/// Four round phases: start, fish, enemies and cinematic, from zero.
/// </summary>
public enum roundState
{
    start,
    fish,
    enemies,
    cinematic,
    
}
