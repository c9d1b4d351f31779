/// <summary>
/// Generic type together with its generic arguments.
/// </summary>
internal sealed class GenericInstanceType : TypeWrapper
{
    /// <summary>
    /// Built on the first Name read and then cached, so later changes to GenericArguments never
    /// show in Name.
    /// </summary>
    private string _argumentsSuffix;

    public TypeRef[] GenericArguments;

    public override int GenericArgCount
    {
        get
        {
            return 2;
        }
    }

    public override bool IsGenericType
    {
        get
        {
            return true;
        }
    }

    public bool HasGenericArguments
    {
        get
        {
            // A null array and an empty array both count as having no arguments.
            return GenericArguments != null && GenericArguments.Length != 0;
        }
    }

    /// <summary>
    /// Creates instance of the class
    /// </summary>
    public GenericInstanceType(TypeRef elementType) : base(elementType)
    {
    }

    public override string Name
    {
        get
        {
            return string.Concat(base.Name, GetArgumentsSuffix());
        }
    }

    private string GetArgumentsSuffix()
    {
        if (_argumentsSuffix == null)
        {
            // With no arguments the suffix is empty, so Name equals the element type's name. The
            // empty string is cached too, so this branch runs only once.
            _argumentsSuffix = HasGenericArguments ? BuildTypeName(GenericArguments) : "";
        }
        return _argumentsSuffix;
    }
}
