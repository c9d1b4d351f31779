/*
 * Builds the display name of an array type by appending a rank suffix to the element type's name,
 * which the wrapper base supplies. The suffix depends only on the rank, so it is built once on the
 * first read of Name and then cached.
 */
using System.Text;

/// <summary>
/// Array of an element type with a given rank.
/// </summary>
internal sealed class ArrayType : TypeWrapper
{
    private int _rank;
    /// <summary>
    /// Stays null until the first Name read, and is reused after that.
    /// </summary>
    private string _rankSuffix;

    public int Rank
    {
        get
        {
            return _rank;
        }
    }

    public override int GenericArgCount
    {
        get
        {
            return 4;
        }
    }

    public override bool IsArray
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Creates instance of the class
    /// </summary>
    public ArrayType(TypeRef elementType, int rank) : base(elementType)
    {
        _rank = rank;
    }

    public override string Name
    {
        get
        {
            return string.Concat(base.Name, GetRankSuffix());
        }
    }

    private string GetRankSuffix()
    {
        if (_rankSuffix == null)
        {
            var builder = new StringBuilder();
            builder.Append(Strings.GetString("", 58602));
            // One separator string is appended for each index below _rank - 1. Rank 3 gets two,
            // while rank 1 or 0 gets none between the opening and closing strings.
            for (var i = 0; i < _rank; i++)
            {
                if (i < _rank - 1)
                {
                    builder.Append(Strings.GetString("", 62514));
                }
            }
            builder.Append(Strings.GetString("", 58508));
            _rankSuffix = builder.ToString();
        }
        return _rankSuffix;
    }
}
