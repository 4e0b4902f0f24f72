/// <summary>
/// Three introduction states: controls, introduction and instructions, starting at zero.
/// </summary>
public enum IntroductionState
{
    Controls,
    Introduction,
    Instructions
}
