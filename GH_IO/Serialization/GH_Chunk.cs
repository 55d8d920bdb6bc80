using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;
using GH_IO.Types;

namespace GH_IO.Serialization;

/// <summary>
/// A node of an archive: named (and optionally indexed) items and nested chunks. The same object is
/// written through GH_IWriter and read through GH_IReader. Items are unique by name and index;
/// chunks keep the order they were created in and are found by name and index, first one first.
/// </summary>
public class GH_Chunk : GH_IReader, GH_IWriter
{
  private string m_name;
  private int m_index;
  private readonly GH_Archive m_archive;

  private readonly List<GH_Item> m_items = new List<GH_Item>();
  /// <summary>
  /// Maps Key(name, index) to the item's position in m_items; the two are only changed together.
  /// </summary>
  private readonly Dictionary<string, int> m_itemLookup = new Dictionary<string, int>(StringComparer.Ordinal);
  private readonly List<GH_Chunk> m_chunks = new List<GH_Chunk>();
  private readonly List<string> m_comments = new List<string>();

  internal GH_Chunk(string name, int index, GH_Archive archive)
  {
    m_name = name ?? string.Empty;
    m_index = index;
    m_archive = archive;
  }

  #region GH_IChunk
  public string Name
  {
    get { return m_name; }
  }
  public int Index
  {
    get { return m_index; }
  }
  public GH_Archive Archive
  {
    get { return m_archive; }
  }
  public string ArchiveLocation
  {
    get { return m_archive == null ? null : m_archive.Path; }
  }
  /// <summary>
  /// A copy of the item list, in the order the items were first set.
  /// </summary>
  public List<GH_Item> Items
  {
    // The list is new but the items in it are the chunk's own objects.
    get { return new List<GH_Item>(m_items); }
  }
  public int ItemCount
  {
    get { return m_items.Count; }
  }
  public int ChunkCount
  {
    get { return m_chunks.Count; }
  }
  /// <summary>
  /// Messages go to the archive; a loose chunk has no archive to keep them in and drops them.
  /// </summary>
  public void AddMessage(string message, GH_Message_Type type)
  {
    if (m_archive != null) m_archive.AddMessage(message, type);
  }
  #endregion

  #region items
  /// <summary>
  /// Index first, so "Width" at -1 gives "-1:Width" and at index 2 gives "2:Width"; a colon inside
  /// a name cannot collide.
  /// </summary>
  private static string Key(string name, int index)
  {
    return index.ToString(System.Globalization.CultureInfo.InvariantCulture) + ":" + name;
  }
  private GH_Item Find(string name, int index)
  {
    int i;
    // Without the null check a null name would build the same key as an empty one and find that
    // item.
    if (name != null && m_itemLookup.TryGetValue(Key(name, index), out i)) return m_items[i];
    return null;
  }
  private void Put(GH_Item item)
  {
    string key = Key(item.Name, item.Index);
    int i;
    // Setting an existing name and index replaces the item where it stands, so item order stays
    // that of first setting.
    if (m_itemLookup.TryGetValue(key, out i))
    {
      m_items[i] = item;
    }
    else
    {
      m_itemLookup.Add(key, m_items.Count);
      m_items.Add(item);
    }
  }
  private void Set(string name, int index, GH_Types type, object value)
  {
    // Rejected because a null name would share its key with the empty name.
    if (name == null) throw new ArgumentNullException("name");
    Put(new GH_Item(name, index, type, value));
  }
  private T Get<T>(string name, int index)
  {
    GH_Item item = Find(name, index);
    if (item == null)
      throw new KeyNotFoundException(string.Format("Item {0} does not exist in chunk {1}.", Describe(name, index), m_name));
    // No conversion is made: an Int32 item read through GetDouble throws. A stored null passes
    // only when T can hold null, so a null string reads back as null but a null read as Int32
    // throws.
    if (!(item.InternalData is T) && !(item.InternalData == null && default(T) == null))
      throw new InvalidCastException(string.Format("Item {0} in chunk {1} holds {2}, not {3}.", Describe(name, index), m_name, item.Type, typeof(T).Name));
    return (T)item.InternalData;
  }
  /// <summary>
  /// Returns false on a missing item or a type mismatch and then leaves value untouched.
  /// </summary>
  private bool TryGet<T>(string name, int index, ref T value)
  {
    GH_Item item = Find(name, index);
    if (item == null) return false;
    if (item.InternalData is T)
    {
      value = (T)item.InternalData;
      return true;
    }
    if (item.InternalData == null && default(T) == null)
    {
      value = default(T);
      return true;
    }
    return false;
  }
  private static string Describe(string name, int index)
  {
    return index < 0 ? name : string.Format("{0}[{1}]", name, index);
  }

  public bool ItemExists(string name)
  {
    // Name-only lookups use index -1, as do the setters without an index, so an indexed item is
    // never found by name alone.
    return Find(name, -1) != null;
  }
  public bool ItemExists(string name, int index)
  {
    return Find(name, index) != null;
  }
  public GH_Item FindItem(string name)
  {
    return Find(name, -1);
  }
  #endregion

  #region chunks
  public List<GH_IReader> Chunks
  {
    get { return new List<GH_IReader>(m_chunks); }
  }
  public bool ChunkExists(string name)
  {
    return FindChunk(name) != null;
  }
  public GH_IReader FindChunk(string name)
  {
    return FindChunk(name, -1);
  }
  /// <summary>
  /// First match in creation order. A null name never matches, since chunk names are never null.
  /// </summary>
  public GH_IReader FindChunk(string name, int index)
  {
    foreach (GH_Chunk chunk in m_chunks)
    {
      if (chunk.m_index == index && string.Equals(chunk.m_name, name, StringComparison.Ordinal)) return chunk;
    }
    return null;
  }
  public GH_IWriter CreateChunk(string name)
  {
    return CreateChunk(name, -1);
  }
  /// <summary>
  /// Names are not checked for uniqueness; a second chunk with the same name and index is stored
  /// but FindChunk always returns the first.
  /// </summary>
  public GH_IWriter CreateChunk(string name, int index)
  {
    if (name == null) throw new ArgumentNullException("name");
    // The child shares this archive, so its messages go to the same place.
    GH_Chunk chunk = new GH_Chunk(name, index, m_archive);
    m_chunks.Add(chunk);
    return chunk;
  }
  public bool RemoveChunk(GH_IChunk chunk)
  {
    GH_Chunk own = chunk as GH_Chunk;
    // Removes only a direct child, matched by reference; other GH_IChunk types give false.
    return own != null && m_chunks.Remove(own);
  }
  public void AddComment(string comment)
  {
    if (comment != null) m_comments.Add(comment);
  }
  #endregion

  #region getters
  public bool GetBoolean(string name) { return Get<bool>(name, -1); }
  public bool GetBoolean(string name, int index) { return Get<bool>(name, index); }
  public int GetInt32(string name) { return Get<int>(name, -1); }
  public int GetInt32(string name, int index) { return Get<int>(name, index); }
  public long GetInt64(string name) { return Get<long>(name, -1); }
  public float GetSingle(string name) { return Get<float>(name, -1); }
  public double GetDouble(string name) { return Get<double>(name, -1); }
  public double GetDouble(string name, int index) { return Get<double>(name, index); }
  public decimal GetDecimal(string name) { return Get<decimal>(name, -1); }
  public decimal GetDecimal(string name, int index) { return Get<decimal>(name, index); }
  public DateTime GetDate(string name) { return Get<DateTime>(name, -1); }
  public DateTime GetDate(string name, int index) { return Get<DateTime>(name, index); }
  public Guid GetGuid(string name) { return Get<Guid>(name, -1); }
  public Guid GetGuid(string name, int index) { return Get<Guid>(name, index); }
  public string GetString(string name) { return Get<string>(name, -1); }
  public string GetString(string name, int index) { return Get<string>(name, index); }
  public byte[] GetByteArray(string name) { return Get<byte[]>(name, -1); }
  public Color GetDrawingColor(string name) { return Get<Color>(name, -1); }
  public Point GetDrawingPoint(string name) { return Get<Point>(name, -1); }
  public PointF GetDrawingPointF(string name) { return Get<PointF>(name, -1); }
  public Bitmap GetDrawingBitmap(string name) { return GetBitmap(name, -1); }
  public Bitmap GetDrawingBitmap(string name, int index) { return GetBitmap(name, index); }
  public GH_Point2D GetPoint2D(string name, int index) { return Get<GH_Point2D>(name, index); }
  public GH_Point3D GetPoint3D(string name) { return Get<GH_Point3D>(name, -1); }
  public GH_Interval1D GetInterval1D(string name) { return Get<GH_Interval1D>(name, -1); }
  public GH_Interval2D GetInterval2D(string name) { return Get<GH_Interval2D>(name, -1); }
  public GH_Plane GetPlane(string name) { return Get<GH_Plane>(name, -1); }
  public GH_Version GetVersion(string name) { return Get<GH_Version>(name, -1); }

  private Bitmap GetBitmap(string name, int index)
  {
    GH_Item item = Find(name, index);
    // Any other item type is reported as missing rather than as a type mismatch.
    if (item == null || item.Type != GH_Types.gh_drawing_bitmap)
      throw new KeyNotFoundException(string.Format("Bitmap item {0} does not exist in chunk {1}.", Describe(name, index), m_name));
    byte[] png = (byte[])item.InternalData;
    // A null bitmap was stored as null and reads back as null.
    if (png == null) return null;
    // The stream stays open: a Bitmap reads from its stream for as long as it lives.
    return new Bitmap(new MemoryStream(png));
  }
  public string[] GetPath(string name, string archiveLocation)
  {
    GH_Item item = Find(name, -1);
    if (item == null || item.Type != GH_Types.gh_path) return null;
    // Index 0 holds the path as given, index 1 the path relative to the archive's folder or null,
    // as SetPath writes them.
    string[] stored = (string[])item.InternalData;

    List<string> rc = new List<string>();
    // Absolute path first, then the relative one resolved against the given archive location's
    // folder: "img\a.png" with "C:\proj\x.gh" gives "C:\proj\img\a.png". Either may be missing, so
    // the array can be empty.
    if (!string.IsNullOrEmpty(stored[0])) rc.Add(stored[0]);
    if (!string.IsNullOrEmpty(stored[1]) && !string.IsNullOrEmpty(archiveLocation))
    {
      string folder = System.IO.Path.GetDirectoryName(archiveLocation);
      if (!string.IsNullOrEmpty(folder))
        rc.Add(System.IO.Path.GetFullPath(System.IO.Path.Combine(folder, stored[1])));
    }
    return rc.ToArray();
  }
  #endregion

  #region try-getters
  public bool TryGetBoolean(string name, ref bool value) { return TryGet(name, -1, ref value); }
  public bool TryGetInt32(string name, ref int value) { return TryGet(name, -1, ref value); }
  public bool TryGetInt64(string name, ref long value) { return TryGet(name, -1, ref value); }
  public bool TryGetDouble(string name, ref double value) { return TryGet(name, -1, ref value); }
  public bool TryGetDouble(string name, int index, ref double value) { return TryGet(name, index, ref value); }
  public bool TryGetDecimal(string name, ref decimal value) { return TryGet(name, -1, ref value); }
  public bool TryGetDecimal(string name, int index, ref decimal value) { return TryGet(name, index, ref value); }
  public bool TryGetGuid(string name, ref Guid value) { return TryGet(name, -1, ref value); }
  public bool TryGetGuid(string name, int index, ref Guid value) { return TryGet(name, index, ref value); }
  public bool TryGetString(string name, ref string value) { return TryGet(name, -1, ref value); }
  public bool TryGetString(string name, int index, ref string value) { return TryGet(name, index, ref value); }
  public bool TryGetDrawingColor(string name, ref Color value) { return TryGet(name, -1, ref value); }
  public bool TryGetDrawingColor(string name, int index, ref Color value) { return TryGet(name, index, ref value); }
  public bool TryGetDrawingPointF(string name, ref PointF value) { return TryGet(name, -1, ref value); }
  public bool TryGetDrawingRectangle(string name, ref Rectangle value) { return TryGet(name, -1, ref value); }
  public bool TryGetDrawingRectangleF(string name, ref RectangleF value) { return TryGet(name, -1, ref value); }
  #endregion

  #region setters
  public void SetBoolean(string name, bool value) { Set(name, -1, GH_Types.gh_bool, value); }
  public void SetBoolean(string name, int index, bool value) { Set(name, index, GH_Types.gh_bool, value); }
  public void SetByte(string name, byte value) { Set(name, -1, GH_Types.gh_byte, value); }
  public void SetInt32(string name, int value) { Set(name, -1, GH_Types.gh_int32, value); }
  public void SetInt32(string name, int index, int value) { Set(name, index, GH_Types.gh_int32, value); }
  public void SetInt64(string name, long value) { Set(name, -1, GH_Types.gh_int64, value); }
  public void SetSingle(string name, float value) { Set(name, -1, GH_Types.gh_single, value); }
  public void SetDouble(string name, double value) { Set(name, -1, GH_Types.gh_double, value); }
  public void SetDouble(string name, int index, double value) { Set(name, index, GH_Types.gh_double, value); }
  public void SetDecimal(string name, decimal value) { Set(name, -1, GH_Types.gh_decimal, value); }
  public void SetDecimal(string name, int index, decimal value) { Set(name, index, GH_Types.gh_decimal, value); }
  public void SetDate(string name, DateTime value) { Set(name, -1, GH_Types.gh_date, value); }
  public void SetDate(string name, int index, DateTime value) { Set(name, index, GH_Types.gh_date, value); }
  public void SetGuid(string name, Guid value) { Set(name, -1, GH_Types.gh_guid, value); }
  public void SetGuid(string name, int index, Guid value) { Set(name, index, GH_Types.gh_guid, value); }
  public void SetString(string name, string value) { Set(name, -1, GH_Types.gh_string, value); }
  public void SetString(string name, int index, string value) { Set(name, index, GH_Types.gh_string, value); }
  public void SetByteArray(string name, byte[] value) { Set(name, -1, GH_Types.gh_bytearray, value); }
  public void SetDrawingColor(string name, Color value) { Set(name, -1, GH_Types.gh_drawing_color, value); }
  public void SetDrawingColor(string name, int index, Color value) { Set(name, index, GH_Types.gh_drawing_color, value); }
  public void SetDrawingPoint(string name, Point value) { Set(name, -1, GH_Types.gh_drawing_point, value); }
  public void SetDrawingPointF(string name, PointF value) { Set(name, -1, GH_Types.gh_drawing_pointf, value); }
  public void SetDrawingSize(string name, Size value) { Set(name, -1, GH_Types.gh_drawing_size, value); }
  public void SetDrawingRectangle(string name, Rectangle value) { Set(name, -1, GH_Types.gh_drawing_rectangle, value); }
  public void SetDrawingRectangleF(string name, RectangleF value) { Set(name, -1, GH_Types.gh_drawing_rectanglef, value); }
  /// <summary>
  /// Bitmaps are kept as PNG bytes, so later changes to the Bitmap do not reach the chunk; null is
  /// stored as null.
  /// </summary>
  public void SetDrawingBitmap(string name, Bitmap value) { Set(name, -1, GH_Types.gh_drawing_bitmap, ToPng(value)); }
  public void SetDrawingBitmap(string name, int index, Bitmap value) { Set(name, index, GH_Types.gh_drawing_bitmap, ToPng(value)); }
  public void SetPoint2D(string name, int index, GH_Point2D value) { Set(name, index, GH_Types.gh_point2d, value); }
  public void SetPoint3D(string name, GH_Point3D value) { Set(name, -1, GH_Types.gh_point3d, value); }
  public void SetInterval1D(string name, GH_Interval1D value) { Set(name, -1, GH_Types.gh_interval1d, value); }
  public void SetInterval2D(string name, GH_Interval2D value) { Set(name, -1, GH_Types.gh_interval2d, value); }
  public void SetPlane(string name, GH_Plane value) { Set(name, -1, GH_Types.gh_plane, value); }
  public void SetVersion(string name, GH_Version value) { Set(name, -1, GH_Types.gh_version, value); }

  private static byte[] ToPng(Bitmap bitmap)
  {
    if (bitmap == null) return null;
    using (MemoryStream stream = new MemoryStream())
    {
      bitmap.Save(stream, ImageFormat.Png);
      return stream.ToArray();
    }
  }
  public void SetPath(string name, string path, string archiveLocation)
  {
    string relative = null;
    // A relative path is made only when both the path and the archive location are rooted.
    if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(archiveLocation) &&
        System.IO.Path.IsPathRooted(path) && System.IO.Path.IsPathRooted(archiveLocation))
    {
      string folder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(archiveLocation));
      if (!string.IsNullOrEmpty(folder))
      {
        // The trailing separator makes the folder read as a directory; without it the last folder
        // segment would be dropped. With folder "C:\proj", "C:\proj\img\a.png" becomes
        // "img/a.png", then "img\a.png".
        Uri from = new Uri(folder.TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar);
        Uri to = new Uri(System.IO.Path.GetFullPath(path));
        // Paths on another drive or host cannot be made relative and stay absolute only.
        if (from.Scheme == to.Scheme && from.Host == to.Host)
        {
          Uri rel = from.MakeRelativeUri(to);
          // An absolute result means no relative form exists. Otherwise escapes such as %20 for a
          // space are undone and slashes become the platform separator.
          if (!rel.IsAbsoluteUri)
            relative = Uri.UnescapeDataString(rel.ToString()).Replace('/', System.IO.Path.DirectorySeparatorChar);
        }
      }
    }
    // Both forms are stored; the relative one is null when it could not be made.
    Set(name, -1, GH_Types.gh_path, new string[] { path, relative });
  }
  #endregion

  #region storage
  /// <summary>
  /// Replaces name, index, items, comments and sub-chunks with those of another chunk.
  /// </summary>
  internal void TakeContents(GH_Chunk source)
  {
    // Name and index are taken too, so this chunk takes the source's place entirely; its archive
    // stays its own.
    m_name = source.m_name;
    m_index = source.m_index;
    m_items.Clear();
    m_itemLookup.Clear();
    foreach (GH_Item item in source.m_items) Put(item);
    m_comments.Clear();
    m_comments.AddRange(source.m_comments);
    m_chunks.Clear();
    // Sub-chunks are shared with the source, not copied, and keep their own archive.
    m_chunks.AddRange(source.m_chunks);
  }

  internal void WriteXml(XmlWriter xml)
  {
    xml.WriteStartElement("chunk");
    xml.WriteAttributeString("name", m_name);
    // Index is written only when 0 or more; ReadXml treats a missing attribute as -1.
    if (m_index >= 0) xml.WriteAttributeString("index", m_index.ToString(System.Globalization.CultureInfo.InvariantCulture));
    foreach (string comment in m_comments)
    {
      // An XML comment may hold no "--" and may not end in "-".
      string text = comment.Replace("--", "- -");
      // Example: "a--b-" is written as "a- -b- ".
      xml.WriteComment(text.EndsWith("-") ? text + " " : text);
    }
    foreach (GH_Item item in m_items) GH_ItemCodec.WriteXml(xml, item);
    foreach (GH_Chunk chunk in m_chunks) chunk.WriteXml(xml);
    xml.WriteEndElement();
  }
  internal static GH_Chunk ReadXml(XmlElement node, GH_Archive archive)
  {
    if (node.Name != "chunk") throw new InvalidDataException(string.Format("Expected a chunk element, found {0}.", node.Name));
    int index = -1;
    if (node.HasAttribute("index")) index = int.Parse(node.GetAttribute("index"), System.Globalization.CultureInfo.InvariantCulture);
    // A missing name attribute gives an empty name.
    GH_Chunk rc = new GH_Chunk(node.GetAttribute("name"), index, archive);
    // Comments and items are picked out; any other element is read as a sub-chunk and must itself
    // be a chunk element. Repeated item keys keep the last. Text nodes are skipped.
    foreach (XmlNode child in node.ChildNodes)
    {
      if (child is XmlComment)
        rc.m_comments.Add(child.Value);
      else if (child is XmlElement element && element.Name == "item")
        rc.Put(GH_ItemCodec.ReadXml(element));
      else if (child is XmlElement sub)
        rc.m_chunks.Add(ReadXml(sub, archive));
    }
    return rc;
  }

  internal void WriteBinary(BinaryWriter bin)
  {
    // Layout: name, index, comment count and comments, item count and items, chunk count and
    // sub-chunks; ReadBinary reads in exactly this order.
    bin.Write(m_name);
    bin.Write(m_index);
    bin.Write(m_comments.Count);
    foreach (string comment in m_comments) bin.Write(comment);
    bin.Write(m_items.Count);
    foreach (GH_Item item in m_items) GH_ItemCodec.WriteBinary(bin, item);
    bin.Write(m_chunks.Count);
    foreach (GH_Chunk chunk in m_chunks) chunk.WriteBinary(bin);
  }
  internal static GH_Chunk ReadBinary(BinaryReader bin, GH_Archive archive)
  {
    // Arguments are evaluated left to right, so the name is read before the index, as written.
    GH_Chunk rc = new GH_Chunk(bin.ReadString(), bin.ReadInt32(), archive);
    int comments = bin.ReadInt32();
    for (int i = 0; i < comments; i++) rc.m_comments.Add(bin.ReadString());
    int items = bin.ReadInt32();
    // Repeated keys in the stream keep the last, so ItemCount can come out below the stored count.
    for (int i = 0; i < items; i++) rc.Put(GH_ItemCodec.ReadBinary(bin));
    int chunks = bin.ReadInt32();
    for (int i = 0; i < chunks; i++) rc.m_chunks.Add(ReadBinary(bin, archive));
    return rc;
  }
  #endregion
}
