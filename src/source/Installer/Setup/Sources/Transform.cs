/// <summary>
/// Plain data holders; HuffmanEntry pairs a code with its bit length for Inflater's tables.
/// </summary>
internal struct HuffmanEntry
{
    public int code;
    public int length;
}

internal interface IStreamStatus
{
    long Position { get; }
    bool IsReady { get; }
    bool IsClosed { get; }

    object Invoke(object target, object[] arguments);
}

internal struct IndexedValue
{
    public int Index;
    public object Value;
}

internal struct IntRange
{
    public int Start;
    public int End;
}
