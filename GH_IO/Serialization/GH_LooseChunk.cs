namespace GH_IO.Serialization;

/// <summary>
/// A chunk that stands alone, outside any archive: settings, undo records, user objects and
/// clipboard states are written into one and stored in either form. Deserialize replaces the whole
/// contents and throws when the data is corrupt; it has no archive to report to.
/// </summary>
public class GH_LooseChunk : GH_Chunk
{
  public GH_LooseChunk(string name)
    : base(name, -1, null)
  {
  }

  public string Serialize_Xml()
  {
    return GH_ArchiveFormat.ToXml(this);
  }
  public void Deserialize_Xml(string xml)
  {
    TakeContents(GH_ArchiveFormat.FromXml(xml, null));
  }
  public byte[] Serialize_Binary()
  {
    return GH_ArchiveFormat.ToBinary(this);
  }
  public void Deserialize_Binary(byte[] data)
  {
    TakeContents(GH_ArchiveFormat.FromBinary(data, null));
  }
}
