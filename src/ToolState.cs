/// <summary>
/// Three tool states: in cream, in chocolate or in lemon.
/// </summary>
public enum ToolState
{
    InCream,
    InChocolate,
    InLemon
}
