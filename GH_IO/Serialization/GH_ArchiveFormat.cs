using System;
using System.IO;
using System.Text;
using System.Xml;

namespace GH_IO.Serialization;

/// <summary>
/// The two stored forms of a chunk tree. XML: the root &lt;chunk name index&gt; element holding
/// &lt;item name index type_name type_code&gt; elements and nested chunks. Binary: the four bytes
/// "GHIO", a format version byte, then the deflated tree written field by field.
/// </summary>
internal static class GH_ArchiveFormat
{
  private static readonly byte[] Magic = { (byte)'G', (byte)'H', (byte)'I', (byte)'O' };
  private const byte BinaryVersion = 1;

  private sealed class Utf8StringWriter : StringWriter
  {
    public override Encoding Encoding
    {
      get { return new UTF8Encoding(false); }
    }
  }

  internal static string ToXml(GH_Chunk root)
  {
    XmlWriterSettings settings = new XmlWriterSettings();
    settings.Indent = true;
    settings.IndentChars = "  ";
    // Carriage returns inside values are written as entities, so they survive reading back.
    settings.NewLineHandling = NewLineHandling.Entitize;
    using (Utf8StringWriter text = new Utf8StringWriter())
    {
      using (XmlWriter xml = XmlWriter.Create(text, settings))
      {
        xml.WriteStartDocument();
        root.WriteXml(xml);
        xml.WriteEndDocument();
      }
      return text.ToString();
    }
  }
  /// <summary>
  /// Parses the XML form. Malformed text or content throws (XmlException, InvalidDataException,
  /// FormatException, ...).
  /// </summary>
  internal static GH_Chunk FromXml(string text, GH_Archive archive)
  {
    if (text == null) throw new ArgumentNullException("text");
    XmlDocument doc = new XmlDocument();
    doc.PreserveWhitespace = true;
    doc.LoadXml(text);
    if (doc.DocumentElement == null) throw new InvalidDataException("The XML has no root element.");
    return GH_Chunk.ReadXml(doc.DocumentElement, archive);
  }

  internal static byte[] ToBinary(GH_Chunk root)
  {
    byte[] payload;
    using (MemoryStream stream = new MemoryStream())
    {
      using (BinaryWriter bin = new BinaryWriter(stream, Encoding.UTF8, true))
      {
        root.WriteBinary(bin);
      }
      payload = stream.ToArray();
    }
    byte[] packed = GH_Compression.Compress(payload);
    byte[] rc = new byte[Magic.Length + 1 + packed.Length];
    Magic.CopyTo(rc, 0);
    rc[Magic.Length] = BinaryVersion;
    packed.CopyTo(rc, Magic.Length + 1);
    return rc;
  }
  internal static bool IsBinary(byte[] data)
  {
    if (data == null || data.Length < Magic.Length + 1) return false;
    for (int i = 0; i < Magic.Length; i++)
    {
      if (data[i] != Magic[i]) return false;
    }
    return true;
  }
  /// <summary>
  /// Parses the binary form. Data without the header, of another format version, or truncated or
  /// damaged throws InvalidDataException or EndOfStreamException.
  /// </summary>
  internal static GH_Chunk FromBinary(byte[] data, GH_Archive archive)
  {
    if (data == null) throw new ArgumentNullException("data");
    if (!IsBinary(data)) throw new InvalidDataException("The data is not a binary archive.");
    if (data[Magic.Length] != BinaryVersion)
      throw new InvalidDataException(string.Format("Binary archive format version {0} is not known.", data[Magic.Length]));

    byte[] packed = new byte[data.Length - Magic.Length - 1];
    Array.Copy(data, Magic.Length + 1, packed, 0, packed.Length);
    byte[] payload = GH_Compression.Decompress(packed);
    using (BinaryReader bin = new BinaryReader(new MemoryStream(payload), Encoding.UTF8))
    {
      GH_Chunk rc = GH_Chunk.ReadBinary(bin, archive);
      if (bin.BaseStream.Position != bin.BaseStream.Length)
        throw new InvalidDataException("The binary archive has data after its root chunk.");
      return rc;
    }
  }
}
