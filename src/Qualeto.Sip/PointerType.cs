/// <summary>
/// Wrapped type marked as pointer.
/// </summary>
internal sealed class PointerType : TypeWrapper
{
    /// <summary>
    /// Creates instance of the class
    /// </summary>
    public PointerType(TypeRef type) : base(type)
    {
    }

    public override int GenericArgCount
    {
        get
        {
            return 3;
        }
    }

    public override bool IsPointer
    {
        get
        {
            return true;
        }
    }

    public override string Name
    {
        get
        {
            return string.Concat(base.Name, Strings.GetString("", 58500));
        }
    }
}
