using System.Text;

/// <summary>
/// Base of all type references.
/// </summary>
internal abstract class TypeRef
{
    public virtual string Name { get; }

    public virtual string FullName
    {
        get
        {
            return Name;
        }
    }

    public virtual ScopeRef Scope { get; set; }

    public virtual bool IsTypeDefinition
    {
        get
        {
            return false;
        }
    }

    public virtual bool IsGenericParameter
    {
        get
        {
            return false;
        }
    }

    public virtual bool IsGenericType
    {
        get
        {
            return false;
        }
    }

    public virtual bool IsArray
    {
        get
        {
            return false;
        }
    }

    public virtual bool IsPointer
    {
        get
        {
            return false;
        }
    }

    public virtual bool IsByRef
    {
        get
        {
            return false;
        }
    }

    public virtual bool IsFunctionPointer
    {
        get
        {
            return false;
        }
    }

    public virtual int GenericArgCount
    {
        get
        {
            return 0;
        }
    }

    /// <summary>
    /// Creates instance of the class
    /// </summary>
    protected TypeRef()
    {
    }

    /// <summary>
    /// Creates instance of the class with the given name
    /// </summary>
    protected TypeRef(string name)
    {
        Name = name;
    }

    /// <summary>
    /// Builds the list of generic arguments that follows the name of a generic type.
    /// </summary>
    protected static string BuildTypeName(TypeRef[] arguments)
    {
        var builder = new StringBuilder();
        builder.Append(Strings.GetString("", 58602));
        for (var i = 0; i < arguments.Length; i++)
        {
            if (i > 0)
            {
                builder.Append(Strings.GetString("", 62514));
            }
            builder.Append(arguments[i].Name);
        }
        builder.Append(Strings.GetString("", 58508));
        return builder.ToString();
    }
}
