/// <summary>
/// Scope (assembly) that a type reference lives in.
/// </summary>
internal sealed class ScopeRef
{
    public string Name { get; set; }
}
