internal struct HuffmanEntry
{
    public int primary;
    public int secondary;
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
