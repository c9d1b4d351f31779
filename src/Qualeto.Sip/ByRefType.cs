/// <summary>
/// Wrapped type marked as by reference.
/// </summary>
internal sealed class ByRefType : TypeWrapper
{
    public override int GenericArgCount
    {
        get
        {
            return 5;
        }
    }

    public override bool IsByRef
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Creates instance of the class
    /// </summary>
    public ByRefType(TypeRef type) : base(type)
    {
    }

    public override string Name
    {
        get
        {
            return string.Concat(base.Name, Strings.GetString("", 58611));
        }
    }
}
