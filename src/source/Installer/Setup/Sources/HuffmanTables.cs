internal static class HuffmanTables
{
    /// <summary>
    /// Order in which a dynamic block lists the lengths of the code-length code, as DEFLATE defines
    /// it; symbol 16 comes first and symbol 1 last.
    /// </summary>
    public static readonly int[] CodeLengthOrder = { 16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15 };

    /// <summary>
    /// Distance code d covers DistanceBase[d] up to DistanceBase[d] + 2^DistanceExtraBits[d] - 1.
    /// For example, code 4 plus one extra bit gives 5 or 6.
    /// </summary>
    public static readonly int[] DistanceBase =
    {
        1, 2, 3, 4, 5, 7, 9, 13, 17, 25, 33, 49, 65, 97, 129, 193, 257, 385, 513, 769,
        1025, 1537, 2049, 3073, 4097, 6145, 8193, 12289, 16385, 24577
    };

    public static readonly int[] DistanceExtraBits =
    {
        0, 0, 0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9, 9, 10, 10, 11, 11, 12, 12, 13, 13
    };

    /// <summary>
    /// Index i holds length symbol 257 + i. The last entry, symbol 285, is exactly 258 and takes no
    /// extra bits.
    /// </summary>
    private static readonly int[] LengthBase =
    {
        3, 4, 5, 6, 7, 8, 9, 10, 11, 13, 15, 17, 19, 23, 27, 31, 35, 43, 51, 59, 67, 83, 99, 115, 131, 163, 195, 227, 258
    };

    private static readonly int[] LengthExtraBits =
    {
        0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 4, 4, 4, 4, 5, 5, 5, 5, 0
    };

    public static readonly HuffmanCodes FixedCodes = CreateFixedCodes();

    /// <summary>
    /// The symbol must be 257 to 285; any other value throws IndexOutOfRangeException.
    /// </summary>
    public static void GetLengthInfo(int symbol, out int lengthBase, out int extraBits)
    {
        lengthBase = LengthBase[symbol - 257];
        extraBits = LengthExtraBits[symbol - 257];
    }

    public static HuffmanCodes CreateCodes(HuffmanEntry[] literals, HuffmanEntry[] distances)
    {
        return new HuffmanCodes
        {
            LiteralTree = BuildTree(literals),
            DistanceTree = BuildTree(distances)
        };
    }

    public static HuffmanEntry[] CreateEntries(int[] codeLengths)
    {
        var entries = new HuffmanEntry[codeLengths.Length];
        for (var i = 0; i < codeLengths.Length; i++)
        {
            entries[i].length = codeLengths[i];
        }

        AssignCodes(entries);
        return entries;
    }

    public static void AssignCodes(HuffmanEntry[] entries)
    {
        // Code lengths must be 0 to 15; a longer length throws here.
        var lengthCounts = new int[16];
        foreach (var entry in entries)
        {
            lengthCounts[entry.length]++;
        }

        // Zero-length entries are counted above but take no code, so their count must not shift
        // the first codes.
        lengthCounts[0] = 0;
        var nextCodes = new int[16];
        var code = 0;
        for (var length = 1; length < 16; length++)
        {
            // Worked example: lengths {2, 1, 3, 3} give counts 1, 1, 2 for lengths 1 to 3 and
            // first codes 0, 2 and 6. That makes codes 0, 10, 110 and 111.
            code = (code + lengthCounts[length - 1]) << 1;
            nextCodes[length] = code;
        }

        for (var i = 0; i < entries.Length; i++)
        {
            if (entries[i].length > 0)
            {
                // Codes of the same length go up in symbol order.
                entries[i].code = nextCodes[entries[i].length]++;
            }
        }
    }

    public static HuffmanNode BuildTree(HuffmanEntry[] entries)
    {
        var root = new HuffmanNode();
        for (var symbol = 0; symbol < entries.Length; symbol++)
        {
            var length = entries[symbol].length;
            if (length == 0)
            {
                continue;
            }

            var node = root;
            // The walk starts at the most significant bit of the code, which is the order a code
            // is read in.
            for (var bit = length - 1; bit >= 0; bit--)
            {
                if (((entries[symbol].code >> bit) & 1) > 0)
                {
                    node = node.One ?? (node.One = new HuffmanNode());
                }
                else
                {
                    node = node.Zero ?? (node.Zero = new HuffmanNode());
                }
            }

            node.IsLeaf = true;
            node.Symbol = symbol;
        }

        return root;
    }

    private static HuffmanCodes CreateFixedCodes()
    {
        var literals = new int[288];
        for (var i = 0; i < literals.Length; i++)
        {
            // Fixed literal lengths: 0-143 take 8 bits, 144-255 take 9, 256-279 take 7 and 280-287
            // take 8.
            literals[i] = i < 144 ? 8 : i < 256 ? 9 : i < 280 ? 7 : 8;
        }

        var distances = new int[32];
        for (var i = 0; i < distances.Length; i++)
        {
            distances[i] = 5;
        }

        return CreateCodes(CreateEntries(literals), CreateEntries(distances));
    }
}

internal sealed class HuffmanCodes
{
    public HuffmanNode LiteralTree;
    public HuffmanNode DistanceTree;
}

internal sealed class HuffmanNode
{
    public bool IsLeaf;
    public int Symbol;
    public HuffmanNode Zero;
    public HuffmanNode One;
}
