/*
 * Decompresses a block-structured stream of Huffman-coded literals and back-references. Decompress
 * pumps Decompressor.Read into an output stream. Read parses block headers and decodes block
 * contents on demand, so a caller's buffer may end mid-block or mid-match, and decoding resumes on
 * the next call. BitReader supplies least-significant-first bits and raw bytes. OutputWindow keeps
 * recent output so that distance codes can copy earlier bytes. HuffmanTables supplies the fixed
 * codes and builds trees from code lengths.
 */
using System;
using System.IO;

internal sealed class Inflater
{
    public static void Decompress(Stream input, Stream output)
    {
        // The loop ends when Read returns 0, which here happens only after the last block is fully
        // decoded.
        var buffer = new byte[80 * 1024];
        var decompressor = new Decompressor(input);
        int count;
        while ((count = decompressor.Read(buffer, 0, buffer.Length)) > 0)
        {
            output.Write(buffer, 0, count);
        }
    }

    public sealed class Decompressor
    {
        /// <summary>
        /// These are compared against the 4-bit type field that ReadBlockHeader reads after the
        /// last-block flag.
        /// </summary>
        private const int StoredBlock = 5;
        private const int FixedBlock = 8;
        private const int DynamicBlock = 14;
        /// <summary>
        /// Symbols below 256 are literal bytes, 256 ends a block, and 257 through 285 are match
        /// lengths decoded by ReadLength.
        /// </summary>
        private const int EndOfBlockSymbol = 256;
        private const int MaxLengthSymbol = 285;

        /// <summary>
        /// Survives across Read calls, so matches can reach bytes that were returned to the caller
        /// earlier.
        /// </summary>
        private readonly OutputWindow window = new OutputWindow(32769);
        private readonly BitReader reader;
        /// <summary>
        /// Null during a stored block, which has no Huffman data.
        /// </summary>
        private HuffmanCodes codes;
        /// <summary>
        /// A value of -1 means no block is active, so Read must parse a header first.
        /// </summary>
        private int blockType = -1;
        /// <summary>
        /// Kept together with pendingLength, so a match cut short by a full caller buffer can
        /// resume in the next call.
        /// </summary>
        private int distance = -1;
        private bool isLastBlock;
        private int storedRemaining;
        private long blockStart;
        private long blockEnd;
        private bool finished;
        private int pendingLength;
        /// <summary>
        /// Stored blocks set this at once, so that ReadBlock skips its Huffman branch for them.
        /// </summary>
        private bool endOfBlock;

        public Decompressor(Stream input)
        {
            reader = new BitReader(input);
        }

        /// <summary>
        /// Fills up to count bytes and may cross block boundaries. When ReadBlock yields nothing,
        /// the block is exhausted, blockType resets to -1, and the next header is read. It returns
        /// less than count only after the final block, and returns 0 once finished.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0 || finished)
            {
                return 0;
            }

            var total = 0;
            while (total < count)
            {
                while (blockType < 0 && !finished)
                {
                    finished = !ReadBlockHeader();
                }

                if (finished)
                {
                    break;
                }

                var read = ReadBlock(buffer, offset + total, count - total);
                if (read > 0)
                {
                    total += read;
                }
                else
                {
                    blockType = -1;
                }
            }

            return total;
        }

        /// <summary>
        /// Decodes and discards bytes in chunks of 1 KB. Returns true if all length bytes were
        /// skipped, and false if the data ended first. A zero or negative length returns true
        /// without reading.
        /// </summary>
        public bool SkipBytes(int length)
        {
            var buffer = new byte[1024];
            while (length > 0)
            {
                int count;
                var chunk = Math.Min(buffer.Length, length);
                if ((count = Read(buffer, 0, chunk)) <= 0) break;
                length -= count;
            }

            return length <= 0;
        }

        public void Drain()
        {
            var buffer = new byte[1024];
            while (Read(buffer, 0, buffer.Length) > 0)
            {
            }
        }

        /// <summary>
        /// Returns false without reading anything when the previous header carried the last-block
        /// flag, and Read turns that into finished. blockStart and blockEnd record bit positions
        /// around the header.
        /// </summary>
        private bool ReadBlockHeader()
        {
            if (isLastBlock)
            {
                return false;
            }

            blockStart = reader.BitPosition;
            isLastBlock = reader.ReadBits(1) > 0;
            blockType = reader.ReadBits(4);
            if (blockType == StoredBlock)
            {
                // Stored data begins on a byte boundary. Its 16-bit length field is XORed with a
                // fixed constant to give the byte count.
                reader.AlignToByte();
                storedRemaining = reader.ReadBits(16) ^ 25220;
                codes = null;
                endOfBlock = true;
            }
            else if (blockType == FixedBlock)
            {
                storedRemaining = 0;
                codes = HuffmanTables.FixedCodes;
                endOfBlock = false;
            }
            else if (blockType == DynamicBlock)
            {
                ReadDynamicTables(reader, out var literals, out var distances);
                storedRemaining = 0;
                codes = HuffmanTables.CreateCodes(literals, distances);
                endOfBlock = false;
            }

            blockEnd = reader.BitPosition;
            return true;
        }

        /// <summary>
        /// Returns the number of bytes placed in buffer; a return of 0 tells Read that the block is
        /// done. After the end-of-block symbol breaks the loop, endOfBlock stays true, so the next
        /// call returns 0.
        /// </summary>
        private int ReadBlock(byte[] buffer, int offset, int count)
        {
            var start = offset;
            if (blockType == StoredBlock)
            {
                if (storedRemaining > 0)
                {
                    var length = Math.Min(count, storedRemaining);
                    reader.ReadRawBytes(buffer, offset, length);
                    window.WriteBytes(buffer, offset, length);
                    storedRemaining -= length;
                    count -= length;
                    offset += length;
                }
            }
            else if (!endOfBlock)
            {
                // A match left over from the previous call must be finished before new symbols are
                // decoded, to keep the output in order.
                if (pendingLength > 0)
                {
                    CopyMatch(buffer, ref offset, ref count);
                }

                while (count > 0)
                {
                    var symbol = DecodeSymbol(reader, codes.LiteralTree);
                    endOfBlock = symbol == EndOfBlockSymbol;
                    if (endOfBlock)
                    {
                        break;
                    }

                    if (symbol < EndOfBlockSymbol)
                    {
                        buffer[offset++] = (byte)symbol;
                        window.WriteByte((byte)symbol);
                        count--;
                    }
                    else if (symbol <= MaxLengthSymbol)
                    {
                        var length = ReadLength(reader, symbol);
                        distance = ReadDistance(reader, codes.DistanceTree);
                        // A distance must reach back at least one byte and no further than the
                        // total output so far.
                        if (distance < 1 || distance > window.bytesWritten)
                        {
                            throw new InvalidDataException();
                        }

                        // If the caller's buffer fills first, CopyMatch leaves the remainder in
                        // pendingLength for the next call.
                        pendingLength = length;
                        CopyMatch(buffer, ref offset, ref count);
                    }
                }
            }

            blockEnd = reader.BitPosition;
            return offset - start;
        }

        /// <summary>
        /// Copies as much of the pending match as fits in count, and writes every copied byte to
        /// the window as ordinary output.
        /// </summary>
        private void CopyMatch(byte[] buffer, ref int offset, ref int count)
        {
            var length = Math.Min(pendingLength, count);
            // Only min(length, distance) distinct bytes lie behind the position, so overlapping
            // matches repeat them. For example, with "ab" at the end, distance 2 and length 5, the
            // loop copies "ab" twice and then the final piece adds "a", giving "ababa".
            var recent = window.CopyRecent(distance, Math.Min(length, distance));
            count -= length;
            pendingLength -= length;
            while (length > recent.Length)
            {
                Array.Copy(recent, 0, buffer, offset, recent.Length);
                offset += recent.Length;
                length -= recent.Length;
                window.WriteBytes(recent, 0, recent.Length);
            }

            Array.Copy(recent, 0, buffer, offset, length);
            offset += length;
            window.WriteBytes(recent, 0, length);
        }

        /// <summary>
        /// Follows One on a 1 bit and Zero on a 0 bit until it reaches a leaf. A missing child
        /// means the bits match no code.
        /// </summary>
        private static int DecodeSymbol(BitReader reader, HuffmanNode node)
        {
            while (node != null && !node.IsLeaf)
            {
                node = reader.ReadBits(1) > 0 ? node.One : node.Zero;
            }

            if (node == null)
            {
                throw new InvalidDataException();
            }

            return node.Symbol;
        }

        /// <summary>
        /// The base length and extra-bit count come from HuffmanTables. The extra bits are added to
        /// the base as an unsigned offset.
        /// </summary>
        private static int ReadLength(BitReader reader, int symbol)
        {
            HuffmanTables.GetLengthInfo(symbol, out var lengthBase, out var extraBits);
            if (extraBits > 0)
            {
                return lengthBase + reader.ReadBits(extraBits);
            }

            return lengthBase;
        }

        private static int ReadDistance(BitReader reader, HuffmanNode tree)
        {
            var code = DecodeSymbol(reader, tree);
            // Rejects codes that fall outside either distance table before indexing them.
            if (code < 0 || code >= HuffmanTables.DistanceBase.Length || code >= HuffmanTables.DistanceExtraBits.Length)
            {
                throw new InvalidDataException();
            }

            var distanceBase = HuffmanTables.DistanceBase[code];
            var extraBits = HuffmanTables.DistanceExtraBits[code];
            if (extraBits <= 0)
            {
                return distanceBase;
            }

            return distanceBase + reader.ReadBits(extraBits);
        }

        /// <summary>
        /// Reads the header of a dynamic block: three counts, then code-length code lengths in
        /// CodeLengthOrder, then the literal and distance code lengths encoded with that
        /// code-length tree.
        /// </summary>
        private void ReadDynamicTables(BitReader reader, out HuffmanEntry[] literals, out HuffmanEntry[] distances)
        {
            // For example, 5-bit fields of 0 and 0 with a 4-bit field of 15 give 257 literal
            // codes, 1 distance code and 19 code-length codes.
            var literalCount = reader.ReadBits(5) + 257;
            var distanceCount = reader.ReadBits(5) + 1;
            var codeLengthCount = reader.ReadBits(4) + 4;
            var order = HuffmanTables.CodeLengthOrder;
            // Entries that the count does not reach stay 0.
            var codeLengths = new int[19];
            for (var i = 0; i < codeLengthCount; i++)
            {
                codeLengths[order[i]] = reader.ReadBits(3);
            }

            var codeLengthTree = HuffmanTables.BuildTree(HuffmanTables.CreateEntries(codeLengths));
            // The literal and distance lengths are read as one sequence, so a repeat run can cross
            // from the literal part into the distance part; the sequence is split below.
            var lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);

            literals = new HuffmanEntry[literalCount];
            for (var i = 0; i < literalCount; i++)
            {
                literals[i].length = lengths[i];
            }

            HuffmanTables.AssignCodes(literals);

            distances = new HuffmanEntry[distanceCount];
            for (var i = 0; i < distanceCount; i++)
            {
                distances[i].length = lengths[i + literalCount];
            }

            HuffmanTables.AssignCodes(distances);
        }

        /// <summary>
        /// Expands run-length-coded code lengths. Symbols 0 through 15 are lengths themselves, and
        /// 16 through 18 are repeat codes followed by extra bits.
        /// </summary>
        private static int[] ReadCodeLengths(BitReader reader, HuffmanNode tree, int count)
        {
            var lengths = new int[count];
            for (var i = 0; i < count; i++)
            {
                var symbol = DecodeSymbol(reader, tree);
                if (symbol < 16)
                {
                    lengths[i] = symbol;
                }
                else if (symbol == 16)
                {
                    // Symbol 16 repeats the previous length 3 to 6 times. That is invalid at i = 0
                    // because there is no previous length.
                    var repeat = reader.ReadBits(2) + 3;
                    if (i == 0 || i + repeat > count)
                    {
                        throw new InvalidDataException();
                    }

                    for (var j = 0; j < repeat; j++)
                    {
                        lengths[i + j] = lengths[i - 1];
                    }

                    // The loop's own i++ supplies the last step.
                    i += repeat - 1;
                }
                else if (symbol == 17)
                {
                    // The array already holds zeros, so only i moves. For example, at i = 10 with
                    // extra bits 2, zeros is 5, so slots 10 to 14 stay 0 and the next symbol fills
                    // slot 15.
                    var zeros = reader.ReadBits(3) + 3;
                    if (i + zeros > count)
                    {
                        throw new InvalidDataException();
                    }

                    i += zeros - 1;
                }
                else if (symbol == 18)
                {
                    // Symbol 18 covers longer zero runs, from 11 to 138.
                    var zeros = reader.ReadBits(7) + 11;
                    if (i + zeros > count)
                    {
                        throw new InvalidDataException();
                    }

                    i += zeros - 1;
                }
            }

            return lengths;
        }
    }

    /// <summary>
    /// Buffers whole bytes in a uint and hands out bits from the low end, so the first bit in the
    /// stream is the lowest bit of the first byte.
    /// </summary>
    private sealed class BitReader
    {
        private readonly Stream stream;
        private uint bitBuffer;
        private int bitOffset;
        private int bitCount;
        /// <summary>
        /// Counts consumed bits, including alignment bits that were skipped and raw bytes read.
        /// </summary>
        internal long BitPosition;

        internal BitReader(Stream stream)
        {
            this.stream = stream;
        }

        internal int ReadBits(int count)
        {
            BitPosition += count;
            var missing = count - (bitCount - bitOffset);
            while (missing > 0)
            {
                // At end of stream ReadByte returns -1, and the checked cast then throws
                // OverflowException.
                bitBuffer |= checked((uint)stream.ReadByte()) << bitCount;
                bitCount += 8;
                missing -= 8;
            }

            var value = (int)(bitBuffer >> bitOffset) & ((1 << count) - 1);
            bitOffset += count;
            // When every buffered bit is used, the buffer resets, so the next read starts on a
            // fresh byte.
            if (bitCount == bitOffset)
            {
                bitCount = bitOffset = 0;
                bitBuffer = 0u;
                return value;
            }

            // Dropping consumed bits keeps the value within 32 bits. For example, a 16-bit read
            // can need at most 7 + 16 + 7 = 30 bits.
            if (bitOffset >= 8)
            {
                bitBuffer >>= bitOffset;
                bitCount -= bitOffset;
                bitOffset = 0;
            }

            return value;
        }

        /// <summary>
        /// After any ReadBits call, fewer than 8 unread bits stay buffered, so discarding them
        /// skips only the rest of the current byte.
        /// </summary>
        internal void AlignToByte()
        {
            if (bitCount != bitOffset)
            {
                BitPosition += bitCount - bitOffset;
            }

            bitCount = bitOffset = 0;
            bitBuffer = 0u;
        }

        internal void ReadRawBytes(byte[] buffer, int offset, int count)
        {
            // Stream.Read may return fewer bytes than requested, so the position advances by the
            // number actually read.
            var read = stream.Read(buffer, offset, count);
            BitPosition += read << 3;
        }
    }

    /// <summary>
    /// A circular buffer of recent output; position is the next write index.
    /// </summary>
    private sealed class OutputWindow
    {
        private readonly byte[] buffer;
        private int position;
        internal int windowSize;
        /// <summary>
        /// The total of all bytes ever written, not limited by windowSize. Read uses it to check
        /// distances.
        /// </summary>
        internal long bytesWritten;

        internal OutputWindow(int size)
        {
            windowSize = size;
            buffer = new byte[size];
        }

        internal void WriteByte(byte value)
        {
            buffer[position++] = value;
            if (position >= windowSize)
            {
                position = 0;
            }

            bytesWritten++;
        }

        internal void WriteBytes(byte[] source, int offset, int count)
        {
            bytesWritten += count;
            // Only the last windowSize bytes of a large write can be kept.
            if (count >= windowSize)
            {
                Array.Copy(source, offset + count - windowSize, buffer, 0, windowSize);
                position = 0;
                return;
            }

            // The write wraps, so its first part fills the end of the buffer and the rest starts
            // again at index 0.
            if (position + count > windowSize)
            {
                var first = windowSize - position;
                var rest = position + count - windowSize;
                Array.Copy(source, offset, buffer, position, first);
                Array.Copy(source, offset + first, buffer, 0, rest);
                position = rest;
                return;
            }

            Array.Copy(source, offset, buffer, position, count);
            position += count;
            if (position == windowSize)
            {
                position = 0;
            }
        }

        /// <summary>
        /// Returns length bytes starting distance bytes behind position. Callers pass a length no
        /// greater than distance. For example, with windowSize 32769, position 10, distance 30 and
        /// length 25, tail is 20, so 20 bytes come from index 32749 and 5 from index 0.
        /// </summary>
        internal byte[] CopyRecent(int distance, int length)
        {
            var result = new byte[length];
            if (position < distance)
            {
                var tail = distance - position;
                if (tail < length)
                {
                    Array.Copy(buffer, windowSize - tail, result, 0, tail);
                    Array.Copy(buffer, 0, result, tail, length - tail);
                }
                else
                {
                    Array.Copy(buffer, windowSize - tail, result, 0, length);
                }

                return result;
            }

            Array.Copy(buffer, position - distance, result, 0, length);
            return result;
        }
    }
}
