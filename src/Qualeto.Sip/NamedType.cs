/// <summary>
/// Type reference known by its name.
/// </summary>
internal sealed class NamedType : TypeRef
{
    public object Tag { get; set; }

    public int Ordinal { get; set; }

    public override int GenericArgCount
    {
        get
        {
            return 1;
        }
    }

    public override bool IsGenericParameter
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Creates instance of the class
    /// </summary>
    public NamedType(string name) : base(name)
    {
    }
}
