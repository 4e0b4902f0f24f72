/// <summary>
/// Two values recording whether something is poisoned or not poisoned.
/// </summary>
public enum PoisonState
{
    Poisoned,
    NotPoisoned,
}
