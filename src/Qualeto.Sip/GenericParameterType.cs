/// <summary>
/// Type reference that points to another entry by index.
/// </summary>
internal sealed class GenericParameterType : TypeRef
{
    public int LinkedIndex { get; set; }

    /// <summary>
    /// Creates instance of the class
    /// </summary>
    public GenericParameterType(int linkedIndex)
    {
        LinkedIndex = linkedIndex;
    }

    public override bool IsTypeDefinition
    {
        get
        {
            return true;
        }
    }
}
