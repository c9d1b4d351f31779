/*
 * Parses a small framed stream: two flag bytes, a length-prefixed header masked with a four-byte
 * key, then a body that is inflated or copied into a rewound memory stream.
 */
using System.IO;

internal sealed class XorStreamDecoder
{
	public static MemoryStream DecodeStream(Stream source)
	{
		BinaryReader reader = new BinaryReader(source);
		// The first flag is read only to advance past it.
		reader.ReadBoolean();
		bool packed = reader.ReadBoolean();
		int length = reader.ReadUInt16();
		byte[] header = new byte[length];
		reader.Read(header, 0, length);
		byte[] key = new byte[4];
		reader.Read(key, 0, 4);
		// The key repeats every four bytes, so header byte 5 uses key[1].
		for (int index = 0; index < length; index++)
		{
			header[index] = (byte)(header[index] ^ key[index % 4]);
		}
		// The unmasked string is read and discarded.
		new BinaryReader(new MemoryStream(header, writable: false)).ReadString();
		MemoryStream output = new MemoryStream();
		if (packed)
		{
			Inflater.Decompress(reader.BaseStream, output);
		}
		else
		{
			CopyStream(reader.BaseStream, output);
		}
		// Rewinds so the caller reads from the start.
		output.Position = 0L;
		return output;
	}

	private static void CopyStream(Stream source, Stream destination)
	{
		byte[] buffer = new byte[4096];
		int count;
		// Copies until Read returns zero, the end of the source.
		while ((count = source.Read(buffer, 0, buffer.Length)) > 0)
		{
			destination.Write(buffer, 0, count);
		}
	}
}
