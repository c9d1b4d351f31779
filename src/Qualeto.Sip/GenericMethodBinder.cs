using System;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Binder that selects members by exact parameter types and, optionally, by generic arguments and return type.
/// </summary>
internal sealed class GenericMethodBinder : Binder
{
    #region Fields
    private Type _returnType;
    private Type[] _genericArguments;
    private bool _hasGenericArguments;
    #endregion Fields

    #region Constructors
    /// <summary>
    /// Creates instance of the class
    /// </summary>
    public GenericMethodBinder()
    {
    }

    /// <summary>
    /// Creates instance of the class that requires the given return type.
    /// </summary>
    public GenericMethodBinder(Type returnType)
    {
        _returnType = returnType;
    }

    /// <summary>
    /// Creates instance of the class that requires the given return type and generic arguments.
    /// </summary>
    public GenericMethodBinder(Type returnType, Type[] genericArguments)
    {
        _returnType = returnType;
        _genericArguments = genericArguments;
        _hasGenericArguments = genericArguments != null && genericArguments.Length != 0;
    }
    #endregion Constructors

    #region Binder Functions Overriden
    /// <summary>
    /// Returns the first field whose type equals the type of the value.
    /// </summary>
    public override FieldInfo BindToField(BindingFlags bindingAttr, FieldInfo[] match, object value, CultureInfo culture)
    {
        for (var i = 0; i < match.Length; i++)
        {
            var field = match[i];
            if (field.FieldType.Equals(value.GetType()))
            {
                return field;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first method whose parameter types equal the types of the arguments.
    /// </summary>
    public override MethodBase BindToMethod(BindingFlags bindingAttr, MethodBase[] match, ref object[] args, ParameterModifier[] modifiers, CultureInfo culture, string[] names, out object state)
    {
        state = null;
        for (var i = 0; i < match.Length; i++)
        {
            var method = match[i];
            if (_hasGenericArguments != method.IsGenericMethodDefinition)
            {
                continue;
            }

            var parameters = method.GetParameters();
            if (ArgumentsMatch(parameters, args))
            {
                return method;
            }
        }
        return null;
    }

    /// <summary>
    /// Converts the value to the given type, or returns null if the cast is invalid.
    /// </summary>
    public override object ChangeType(object value, Type type, CultureInfo culture)
    {
        try
        {
            return Convert.ChangeType(value, type);
        }
        catch (InvalidCastException)
        {
            return null;
        }
    }

    /// <summary>
    /// Arguments are never reordered.
    /// </summary>
    public override void ReorderArgumentArray(ref object[] args, object state)
    {
    }

    /// <summary>
    /// Returns the first method matching the generic arguments, the return type and the parameter types.
    /// </summary>
    public override MethodBase SelectMethod(BindingFlags bindingAttr, MethodBase[] match, Type[] types, ParameterModifier[] modifiers)
    {
        for (var i = 0; i < match.Length; i++)
        {
            var method = match[i];
            if (_hasGenericArguments != method.IsGenericMethodDefinition)
            {
                continue;
            }

            if (_hasGenericArguments && method.GetGenericArguments().Length != _genericArguments.Length)
            {
                continue;
            }

            if (method is MethodInfo methodInfo)
            {
                if (_hasGenericArguments)
                {
                    try
                    {
                        method = methodInfo = methodInfo.MakeGenericMethod(_genericArguments);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }

                if (_returnType != null && !methodInfo.ReturnType.Equals(_returnType))
                {
                    continue;
                }
            }

            var parameters = method.GetParameters();
            if (ParametersMatch(parameters, types))
            {
                return method;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first property matching the return type and the index parameter types.
    /// </summary>
    public override PropertyInfo SelectProperty(BindingFlags bindingAttr, PropertyInfo[] match, Type returnType, Type[] indexes, ParameterModifier[] modifiers)
    {
        for (var i = 0; i < match.Length; i++)
        {
            var property = match[i];
            if (property.PropertyType.Equals(returnType) && ParametersMatch(property.GetIndexParameters(), indexes))
            {
                return property;
            }
        }
        return null;
    }
    #endregion Binder Functions Overriden

    #region Helpers
    private bool ArgumentsMatch(ParameterInfo[] parameters, object[] args)
    {
        if (parameters.Length != args.Length)
        {
            return false;
        }

        for (var i = 0; i < parameters.Length; i++)
        {
            if (!parameters[i].ParameterType.Equals(args[i].GetType()))
            {
                return false;
            }
        }
        return true;
    }

    private static bool ParametersMatch(ParameterInfo[] parameters, Type[] types)
    {
        if (parameters.Length != types.Length)
        {
            return false;
        }

        for (var i = 0; i < parameters.Length; i++)
        {
            if (!parameters[i].ParameterType.Equals(types[i]))
            {
                return false;
            }
        }
        return true;
    }
    #endregion Helpers
}
