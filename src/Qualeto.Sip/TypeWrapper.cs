/// <summary>
/// Type reference that wraps an element type.
/// </summary>
internal abstract class TypeWrapper : TypeRef
{
    /// <summary>
    /// The wrapped type
    /// </summary>
    public TypeRef ElementType { get; set; }

    public override string Name
    {
        get
        {
            return ElementType?.Name;
        }
    }

    public override bool IsFunctionPointer
    {
        get
        {
            return true;
        }
    }

    public override string FullName
    {
        get
        {
            if (Scope == null)
            {
                return Name;
            }
            return Name + Strings.GetString("", 58098) + Scope.Name;
        }
    }

    public override ScopeRef Scope
    {
        get
        {
            return ElementType?.Scope;
        }
        set
        {
            ElementType.Scope = value;
        }
    }

    /// <summary>
    /// Creates instance of the class
    /// </summary>
    internal TypeWrapper(TypeRef elementType)
    {
        ElementType = elementType;
    }
}
