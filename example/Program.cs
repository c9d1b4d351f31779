using System.IO;

// Decodes a resource in XorStreamDecoder's format: DecodeResource <resource file> <output file>
using (var input = File.OpenRead(args[0]))
using (var output = File.Create(args[1]))
{
    XorStreamDecoder.DecodeStream(input).CopyTo(output);
}
