/*
 * Decompresses a block-structured stream made of stored blocks and Huffman-coded blocks holding
 * literal bytes and length/distance back-references. Decompress pulls output through a Decoder in
 * 81920-byte chunks. The Decoder reads a block header, then drains that block through its
 * literal/length and distance trees, keeping partial-match state between Read calls so output can
 * stop at any byte. BitReader supplies bits least-significant first and counts consumed bits in
 * Position, while SlidingWindow keeps recent output so back-references can copy from it.
 */
using System;
using System.IO;

internal sealed class Inflater
{
    public static void Decompress(Stream input, Stream output)
    {
        byte[] buffer = new byte[81920];
        Inflater.Decoder decoder = new Inflater.Decoder(input);
        int read;
        // Stops only when Read returns 0, which happens once the final block is exhausted.
        while ((read = decoder.Read(buffer, 0, buffer.Length)) > 0)
        {
            output.Write(buffer, 0, read);
        }
    }

    public sealed class Decoder
    {
        /// <summary>
        /// ReadBlockHeader compares a 3-bit type field against these three values.
        /// </summary>
        private const int StoredBlockType = 5;
        private const int FixedBlockType = 6;
        private const int DynamicBlockType = 2;
        private const int StoredLengthMask = 43822;
        /// <summary>
        /// Literal/length symbols below 256 are bytes, 256 ends a block, and 257 through
        /// MaxLengthSymbol start a back-reference.
        /// </summary>
        private const int EndOfBlockSymbol = 256;
        private const int MaxLengthSymbol = 285;

        private Inflater.BitReader reader;
        /// <summary>
        /// Null for stored blocks; otherwise supplies the literal/length tree (atg) and the
        /// distance tree (ath).
        /// </summary>
        private q tables;
        private bool finalBlock;
        /// <summary>
        /// Bytes still to copy from the current stored block.
        /// </summary>
        private int storedRemaining;
        private long blockStart;
        private long position;
        private bool finished;
        /// <summary>
        /// Bytes of the current back-reference not yet written, carried over when the caller's
        /// buffer fills mid-match.
        /// </summary>
        private int matchRemaining;
        /// <summary>
        /// True once a Huffman block has produced its end symbol; also set for stored blocks so the
        /// Huffman path is skipped.
        /// </summary>
        private bool endOfBlock;
        private Inflater.SlidingWindow window = new Inflater.SlidingWindow(32769);
        /// <summary>
        /// A negative value means the next header must be read before any data.
        /// </summary>
        private int blockType = -1;
        /// <summary>
        /// Kept across calls so an interrupted match resumes from the same distance.
        /// </summary>
        private int distance = -1;

        public Decoder(Stream input)
        {
            reader = new Inflater.BitReader(input);
        }

        /// <summary>
        /// Fills up to count bytes, crossing block boundaries as needed; returns fewer only when
        /// the stream ends, and 0 after that.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0 || finished)
            {
                return 0;
            }
            int total = 0;
            while (total < count)
            {
                while (blockType < 0 && !finished)
                {
                    // ReadBlockHeader returns false only after the final block, which ends
                    // decoding for good.
                    finished = !ReadBlockHeader();
                }
                if (finished)
                {
                    break;
                }
                int read = ReadBlockData(buffer, offset + total, count - total);
                if (read > 0)
                {
                    total += read;
                }
                else
                {
                    // A block that yields nothing is finished, so the next pass reads a new
                    // header.
                    blockType = -1;
                }
            }
            return total;
        }

        /// <summary>
        /// Reads the final-block bit and the type, then prepares the state the type needs.
        /// </summary>
        private bool ReadBlockHeader()
        {
            if (finalBlock)
            {
                return false;
            }
            blockStart = reader.Position;
            finalBlock = reader.ReadBits(1) > 0;
            blockType = reader.ReadBits(3);
            if (blockType == StoredBlockType)
            {
                // Stored data starts on a byte boundary, so leftover bits of the current byte are
                // dropped.
                reader.AlignToByte();
                // The 16-bit field is XORed with StoredLengthMask to give the byte count.
                int length = reader.ReadBits(16) ^ StoredLengthMask;
                storedRemaining = length;
                tables = null;
                endOfBlock = true;
            }
            else if (blockType == FixedBlockType)
            {
                storedRemaining = 0;
                tables = k.arv;
                endOfBlock = false;
            }
            else if (blockType == DynamicBlockType)
            {
                HuffmanCode[] literals;
                HuffmanCode[] distances;
                ReadDynamicTables(reader, out literals, out distances);
                storedRemaining = 0;
                tables = k.asf(literals, distances);
                endOfBlock = false;
            }
            position = reader.Position;
            return true;
        }

        /// <summary>
        /// Returns the number of bytes written; 0 means the current block is exhausted.
        /// </summary>
        private int ReadBlockData(byte[] buffer, int offset, int count)
        {
            int start = offset;
            if (blockType == StoredBlockType)
            {
                if (storedRemaining > 0)
                {
                    int length = Math.Min(count, storedRemaining);
                    reader.ReadBytes(buffer, offset, length);
                    window.Write(buffer, offset, length);
                    storedRemaining -= length;
                    count -= length;
                    offset += length;
                }
            }
            else if (!endOfBlock)
            {
                if (matchRemaining > 0)
                {
                    // Finishes a match left over from the previous call before decoding new
                    // symbols.
                    CopyMatch(buffer, ref offset, ref count);
                }
                while (count > 0)
                {
                    int symbol = ReadSymbol(reader, tables.atg);
                    // Once set, later calls skip this branch and return 0 so Read moves to the
                    // next header.
                    endOfBlock = symbol == EndOfBlockSymbol;
                    if (endOfBlock)
                    {
                        break;
                    }
                    if (symbol < 256)
                    {
                        buffer[offset++] = (byte)symbol;
                        window.Write((byte)symbol);
                        count--;
                    }
                    else if (symbol <= MaxLengthSymbol)
                    {
                        int length = ReadLength(reader, symbol);
                        distance = ReadDistance(reader, tables.ath);
                        // Rejects distances reaching before the first output byte or beyond what
                        // the window can hold.
                        if (distance < 1 || distance >= window.Size || distance > window.TotalWritten)
                        {
                            throw new InvalidDataException();
                        }
                        matchRemaining = length;
                        CopyMatch(buffer, ref offset, ref count);
                    }
                }
            }
            position = reader.Position;
            return offset - start;
        }

        /// <summary>
        /// Writes min(matchRemaining, count) bytes. Only min(length, distance) bytes are read back,
        /// and that chunk is repeated, which handles a match overlapping its own output: distance
        /// 1, length 5 reads one byte and writes it five times.
        /// </summary>
        private void CopyMatch(byte[] buffer, ref int offset, ref int count)
        {
            int length = Math.Min(matchRemaining, count);
            byte[] bytes = window.ReadBack(distance, Math.Min(length, distance));
            count -= length;
            matchRemaining -= length;
            while (length > bytes.Length)
            {
                Array.Copy(bytes, 0, buffer, offset, bytes.Length);
                offset += bytes.Length;
                length -= bytes.Length;
                // Each copied chunk also goes into the window so later matches can refer to it.
                window.Write(bytes, 0, bytes.Length);
            }
            Array.Copy(bytes, 0, buffer, offset, length);
            offset += length;
            window.Write(bytes, 0, length);
        }

        /// <summary>
        /// Decodes and discards count bytes; returns false if the stream ended before that many
        /// were produced.
        /// </summary>
        public bool Skip(int count)
        {
            byte[] buffer = new byte[1024];
            int read;
            while (count > 0 && (read = Read(buffer, 0, Math.Min(1024, count))) > 0)
            {
                count -= read;
            }
            return count <= 0;
        }

        /// <summary>
        /// Decodes and discards everything left in the stream.
        /// </summary>
        public void ReadToEnd()
        {
            byte[] buffer = new byte[1024];
            while (Read(buffer, 0, 1024) > 0)
            {
            }
        }

        /// <summary>
        /// Walks from the root taking the child given by each bit (1 to atf, 0 to ate) until a node
        /// with atc set, and returns its atd; falling off the tree throws InvalidDataException.
        /// </summary>
        private static int ReadSymbol(Inflater.BitReader reader, p node)
        {
            while (node != null && !node.atc)
            {
                node = reader.ReadBits(1) > 0 ? node.atf : node.ate;
            }
            if (node == null)
            {
                throw new InvalidDataException();
            }
            return node.atd;
        }

        /// <summary>
        /// Gets the base length and extra-bit count for the symbol from k.asi, then adds that many
        /// raw bits to the base.
        /// </summary>
        private static int ReadLength(Inflater.BitReader reader, int symbol)
        {
            int baseLength;
            int extraBits;
            k.asi(symbol, out baseLength, out extraBits);
            if (extraBits > 0)
            {
                return baseLength + reader.ReadBits(extraBits);
            }
            return baseLength;
        }

        private static int ReadDistance(Inflater.BitReader reader, p tree)
        {
            int code = ReadSymbol(reader, tree);
            // Codes outside either table are rejected before indexing.
            if (code < 0 || code >= k.arz.Length || code >= k.asa.Length)
            {
                throw new InvalidDataException();
            }
            int baseDistance = k.arz[code];
            int extraBits = k.asa[code];
            if (extraBits > 0)
            {
                return baseDistance + reader.ReadBits(extraBits);
            }
            return baseDistance;
        }

        /// <summary>
        /// Reads the header counts (5 bits + 257 literal/length codes, 5 bits + 1 distance codes, 4
        /// bits + 4 code-length codes), builds the code-length tree, then decodes one combined
        /// length sequence and splits it; with 260 literals and 3 distances, lengths 260 to 262 go
        /// to distances.
        /// </summary>
        private void ReadDynamicTables(Inflater.BitReader reader, out HuffmanCode[] literals, out HuffmanCode[] distances)
        {
            int literalCount = reader.ReadBits(5) + 257;
            int distanceCount = reader.ReadBits(5) + 1;
            int codeLengthCount = reader.ReadBits(4) + 4;
            int[] order = k.arw;
            int[] codeLengths = new int[19];
            for (int i = 0; i < codeLengthCount; i++)
            {
                // The i-th 3-bit length is stored at the index order[i] gives; entries never read
                // stay 0.
                codeLengths[order[i]] = reader.ReadBits(3);
            }
            p codeLengthTree = k.asg(k.asd(codeLengths));
            int[] lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);
            literals = new HuffmanCode[literalCount];
            for (int i = 0; i < literalCount; i++)
            {
                literals[i].Length = lengths[i];
            }
            k.ase(literals);
            distances = new HuffmanCode[distanceCount];
            for (int i = 0; i < distanceCount; i++)
            {
                distances[i].Length = lengths[i + literalCount];
            }
            k.ase(distances);
        }

        private static int[] ReadCodeLengths(Inflater.BitReader reader, p tree, int count)
        {
            // Starts all zero, so skipped runs need no explicit writes.
            int[] lengths = new int[count];
            int index = 0;
            while (index < count)
            {
                int symbol = ReadSymbol(reader, tree);
                if (symbol < 16)
                {
                    lengths[index] = symbol;
                }
                else if (symbol == 16)
                {
                    // Symbol 16 repeats the previous length 3 to 6 times, so it cannot come first
                    // or run past the end.
                    int repeat = reader.ReadBits(2) + 3;
                    if (index == 0 || index + repeat > count)
                    {
                        throw new InvalidDataException();
                    }
                    for (int i = 0; i < repeat; i++)
                    {
                        lengths[index + i] = lengths[index - 1];
                    }
                    // Together with the index++ below this advances by repeat: repeat 4 at index
                    // 10 fills 10 to 13 and moves to 14.
                    index += repeat - 1;
                }
                else if (symbol == 17)
                {
                    // Symbol 17 leaves 3 to 10 zero lengths by advancing only.
                    int repeat = reader.ReadBits(3) + 3;
                    index += repeat - 1;
                }
                else if (symbol == 18)
                {
                    // Symbol 18 leaves 11 to 138 zero lengths the same way.
                    int repeat = reader.ReadBits(7) + 11;
                    index += repeat - 1;
                }
                index++;
            }
            return lengths;
        }
    }

    /// <summary>
    /// Buffers stream bytes in a 32-bit accumulator; bits below consumed are already used and bits
    /// from consumed up to available are pending.
    /// </summary>
    private sealed class BitReader
    {
        private uint bits;
        private int consumed;
        private int available;
        private Stream stream;
        /// <summary>
        /// Running count of bits consumed, including bits dropped by AlignToByte.
        /// </summary>
        internal long Position;

        internal BitReader(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// New bytes go above the pending bits and values come from the low end. From empty,
        /// ReadBits(3) loads one byte and takes its low 3 bits; ReadBits(7) then loads a second
        /// byte, takes bits 3 to 9, and the shift below leaves 6 pending bits.
        /// </summary>
        internal int ReadBits(int count)
        {
            Position += count;
            int needed = count - (available - consumed);
            while (needed > 0)
            {
                // At end of stream ReadByte returns -1, and the checked cast throws
                // OverflowException.
                bits |= checked((uint)stream.ReadByte()) << available;
                available += 8;
                needed -= 8;
            }
            int value = (int)(bits >> consumed) & ((1 << count) - 1);
            consumed += count;
            if (available == consumed)
            {
                // When every loaded bit is used the accumulator is cleared rather than shifted.
                available = consumed = 0;
                bits = 0u;
                return value;
            }
            if (consumed >= 8)
            {
                // Drops fully used bytes so the accumulator keeps room for the next loads.
                bits >>= consumed;
                available -= consumed;
                consumed = 0;
            }
            return value;
        }

        /// <summary>
        /// Discards the rest of the partly read byte and counts those bits in Position.
        /// </summary>
        internal void AlignToByte()
        {
            if (available != consumed)
            {
                Position += available - consumed;
            }
            available = consumed = 0;
            bits = 0u;
        }

        /// <summary>
        /// Reads straight from the stream after alignment; Position grows by eight per byte
        /// actually read.
        /// </summary>
        internal void ReadBytes(byte[] buffer, int offset, int count)
        {
            int read = stream.Read(buffer, offset, count);
            Position += read << 3;
        }
    }

    /// <summary>
    /// Circular buffer of recent output; position is the next write slot and TotalWritten counts
    /// every byte ever written.
    /// </summary>
    private sealed class SlidingWindow
    {
        private byte[] buffer;
        private int position;
        internal int Size;
        internal long TotalWritten;

        internal SlidingWindow(int size)
        {
            Size = size;
            buffer = new byte[size];
        }

        internal void Write(byte value)
        {
            buffer[position++] = value;
            if (position >= Size)
            {
                position = 0;
            }
            TotalWritten++;
        }

        /// <summary>
        /// With Size 10, position 8 and count 5, two bytes fill slots 8 to 9, three wrap to slots 0
        /// to 2, and position becomes 3.
        /// </summary>
        internal void Write(byte[] data, int offset, int count)
        {
            TotalWritten += count;
            if (count >= Size)
            {
                // Only the last Size bytes matter, so they are stored from slot 0.
                Array.Copy(data, offset + count - Size, buffer, 0, Size);
                position = 0;
                return;
            }
            if (position + count > Size)
            {
                int first = Size - position;
                int rest = position + count - Size;
                Array.Copy(data, offset, buffer, position, first);
                Array.Copy(data, offset + first, buffer, 0, rest);
                position = rest;
                return;
            }
            Array.Copy(data, offset, buffer, position, count);
            position += count;
            if (position == Size)
            {
                position = 0;
            }
        }

        /// <summary>
        /// Returns length bytes starting distance back from position. With Size 10, position 3,
        /// distance 5 and length 4, back is 2, so slots 8 to 9 are followed by slots 0 to 1.
        /// </summary>
        internal byte[] ReadBack(int distance, int length)
        {
            byte[] result = new byte[length];
            if (position >= distance)
            {
                Array.Copy(buffer, position - distance, result, 0, length);
                return result;
            }
            int back = distance - position;
            if (back < length)
            {
                Array.Copy(buffer, Size - back, result, 0, back);
                Array.Copy(buffer, 0, result, back, length - back);
            }
            else
            {
                Array.Copy(buffer, Size - back, result, 0, length);
            }
            return result;
        }
    }
}
