using System.IO;
using System.IO.Compression;

namespace GH_IO.Serialization;

/// <summary>
/// Deflate compression of whole byte blocks, used for the binary archive form.
/// </summary>
public static class GH_Compression
{
  /// <summary>
  /// Compresses all of data. A null block compresses to null.
  /// </summary>
  public static byte[] Compress(byte[] data)
  {
    if (data == null) return null;
    using (MemoryStream output = new MemoryStream())
    {
      using (DeflateStream deflate = new DeflateStream(output, CompressionLevel.Optimal, true))
      {
        deflate.Write(data, 0, data.Length);
      }
      return output.ToArray();
    }
  }
  /// <summary>
  /// Inflates a block made by Compress. Data that is not a deflate stream throws InvalidDataException.
  /// </summary>
  public static byte[] Decompress(byte[] data)
  {
    if (data == null) return null;
    using (MemoryStream input = new MemoryStream(data))
    using (DeflateStream inflate = new DeflateStream(input, CompressionMode.Decompress))
    using (MemoryStream output = new MemoryStream())
    {
      inflate.CopyTo(output);
      return output.ToArray();
    }
  }
}
