using System.IO;
using System.Text;
using Xunit;

public class InflaterTests
{
    // pack.py --stored and --fixed of "hello" and of Abc
    private static readonly byte[] StoredHello = { 0x0B, 0x81, 0x62, 0x68, 0x65, 0x6C, 0x6C, 0x6F };
    private static readonly byte[] FixedAbc = { 0x31, 0x31, 0x29, 0x39, 0x11, 0x15, 0x29, 0x02, 0x00 };
    private const string Abc = "abcabcabcabcabcabc!";

    private static string Inflate(byte[] packed)
    {
        var output = new MemoryStream();
        Inflater.Decompress(new MemoryStream(packed), output);
        return Encoding.ASCII.GetString(output.ToArray());
    }

    [Fact]
    public void EachBlockKindGivesBackItsInput()
    {
        Assert.Equal("hello", Inflate(StoredHello));
        Assert.Equal(Abc, Inflate(FixedAbc));
        var dynamicBlock = new byte[]
        {
            0x3D, 0x14, 0x07, 0x26, 0x00, 0x00, 0x20, 0x10, 0x02, 0x67, 0xD5, 0xA2, 0xDA, 0x7F, 0x82, 0xFE,
            0x40, 0x74, 0xA0, 0xB1, 0x1C, 0xC4, 0x4D, 0xD1, 0x12, 0x6B, 0xE6, 0xF1
        };
        Assert.Equal("bfaadabcbfababgbabbbbdbaaaagbbaabha", Inflate(dynamicBlock));
    }

    [Fact]
    public void DecompressorReadsInPiecesAcrossABackReference()
    {
        var decompressor = new Inflater.Decompressor(new MemoryStream(FixedAbc));
        // After "ab" is skipped, the 4-byte buffer splits the remaining 17 characters into reads
        // of 4, 4, 4, 4 and 1. Every piece must still come back intact.
        Assert.True(decompressor.SkipBytes(2));
        var text = new StringBuilder();
        var buffer = new byte[4];
        int count;
        while ((count = decompressor.Read(buffer, 0, buffer.Length)) > 0)
        {
            text.Append(Encoding.ASCII.GetString(buffer, 0, count));
        }

        Assert.Equal(Abc.Substring(2), text.ToString());
        // StoredHello holds only 5 bytes, so skipping 6 runs past the end and gives false.
        Assert.False(new Inflater.Decompressor(new MemoryStream(StoredHello)).SkipBytes(6));
    }

    [Theory]
    [InlineData(new byte[] { 0x11, 0x08, 0x00 })] // a back-reference before any byte is written
    [InlineData(new byte[] { 0x31, 0x11, 0xF8, 0x00 })] // 'a', then distance code 30
    public void BadDistanceThrows(byte[] packed)
    {
        // The decoder must report InvalidDataException for these inputs, not another exception
        // type.
        Assert.Throws<InvalidDataException>(() => Inflate(packed));
    }
}
