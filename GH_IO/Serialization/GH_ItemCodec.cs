using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;
using GH_IO.Types;

namespace GH_IO.Serialization;

/// <summary>
/// Turns item values into their plain fields and back, and writes those fields in the XML form
/// (text, or one child element per field) and the binary form (one primitive after the other).
/// </summary>
internal static class GH_ItemCodec
{
  /// <summary>
  /// Each kind is stored as one CLR type. Split must box exactly that type and Join unboxes it, so
  /// a Color's channels travel as byte, not int.
  /// </summary>
  internal enum Kind { Bool, Byte, Int, Long, Float, Double, Decimal, Date, Guid, Text, Bytes }

  /// <summary>
  /// Field names and kinds, in the order Split yields and Join expects. That order is the binary
  /// layout and also names the XML child elements, so reordering breaks reading of files already
  /// written.
  /// </summary>
  private sealed class Layout
  {
    public readonly string[] Names;
    public readonly Kind[] Kinds;
    public Layout(Kind kind)
    {
      Names = new[] { "value" };
      Kinds = new[] { kind };
    }
    public Layout(Kind kind, params string[] names)
    {
      Names = names;
      Kinds = new Kind[names.Length];
      for (int i = 0; i < names.Length; i++) Kinds[i] = kind;
    }
  }

  /// <summary>
  /// Every type the codec handles needs an entry here, or LayoutOf throws for it on both write and
  /// read. The number of names must equal the length of the array Split returns for that type.
  /// </summary>
  private static readonly Dictionary<GH_Types, Layout> Layouts = new Dictionary<GH_Types, Layout>
  {
    { GH_Types.gh_bool, new Layout(Kind.Bool) },
    { GH_Types.gh_byte, new Layout(Kind.Byte) },
    { GH_Types.gh_int32, new Layout(Kind.Int) },
    { GH_Types.gh_int64, new Layout(Kind.Long) },
    { GH_Types.gh_single, new Layout(Kind.Float) },
    { GH_Types.gh_double, new Layout(Kind.Double) },
    { GH_Types.gh_decimal, new Layout(Kind.Decimal) },
    { GH_Types.gh_date, new Layout(Kind.Date) },
    { GH_Types.gh_guid, new Layout(Kind.Guid) },
    { GH_Types.gh_string, new Layout(Kind.Text) },
    { GH_Types.gh_path, new Layout(Kind.Text, "Absolute", "Relative") },
    { GH_Types.gh_bytearray, new Layout(Kind.Bytes) },
    { GH_Types.gh_drawing_bitmap, new Layout(Kind.Bytes) },
    { GH_Types.gh_drawing_point, new Layout(Kind.Int, "X", "Y") },
    { GH_Types.gh_drawing_pointf, new Layout(Kind.Float, "X", "Y") },
    { GH_Types.gh_drawing_size, new Layout(Kind.Int, "W", "H") },
    { GH_Types.gh_drawing_sizef, new Layout(Kind.Float, "W", "H") },
    { GH_Types.gh_drawing_rectangle, new Layout(Kind.Int, "X", "Y", "W", "H") },
    { GH_Types.gh_drawing_rectanglef, new Layout(Kind.Float, "X", "Y", "W", "H") },
    { GH_Types.gh_drawing_color, new Layout(Kind.Byte, "A", "R", "G", "B") },
    { GH_Types.gh_point2d, new Layout(Kind.Double, "X", "Y") },
    { GH_Types.gh_point3d, new Layout(Kind.Double, "X", "Y", "Z") },
    { GH_Types.gh_point4d, new Layout(Kind.Double, "X", "Y", "Z", "W") },
    { GH_Types.gh_interval1d, new Layout(Kind.Double, "A", "B") },
    { GH_Types.gh_interval2d, new Layout(Kind.Double, "U0", "U1", "V0", "V1") },
    { GH_Types.gh_line, new Layout(Kind.Double, "Ax", "Ay", "Az", "Bx", "By", "Bz") },
    { GH_Types.gh_plane, new Layout(Kind.Double, "Ox", "Oy", "Oz", "Xx", "Xy", "Xz", "Yx", "Yy", "Yz") },
    { GH_Types.gh_boundingbox, new Layout(Kind.Double, "Minx", "Miny", "Minz", "Maxx", "Maxy", "Maxz") },
    { GH_Types.gh_version, new Layout(Kind.Int, "Major", "Minor", "Revision") },
  };

  private static Layout LayoutOf(GH_Types type)
  {
    Layout layout;
    if (!Layouts.TryGetValue(type, out layout))
      throw new InvalidDataException(string.Format("Item type code {0} is not known.", (int)type));
    return layout;
  }

  #region values <-> fields
  /// <summary>
  /// Returns one field per layout name, in layout order. A gh_path value must be a string[] of
  /// exactly two (Absolute, Relative), and that array itself is returned.
  /// </summary>
  private static object[] Split(GH_Types type, object v)
  {
    switch (type)
    {
      case GH_Types.gh_path: return (string[])v;
      case GH_Types.gh_drawing_point: { Point p = (Point)v; return new object[] { p.X, p.Y }; }
      case GH_Types.gh_drawing_pointf: { PointF p = (PointF)v; return new object[] { p.X, p.Y }; }
      case GH_Types.gh_drawing_size: { Size s = (Size)v; return new object[] { s.Width, s.Height }; }
      case GH_Types.gh_drawing_sizef: { SizeF s = (SizeF)v; return new object[] { s.Width, s.Height }; }
      case GH_Types.gh_drawing_rectangle: { Rectangle r = (Rectangle)v; return new object[] { r.X, r.Y, r.Width, r.Height }; }
      case GH_Types.gh_drawing_rectanglef: { RectangleF r = (RectangleF)v; return new object[] { r.X, r.Y, r.Width, r.Height }; }
      case GH_Types.gh_drawing_color: { Color c = (Color)v; return new object[] { c.A, c.R, c.G, c.B }; }
      case GH_Types.gh_point2d: { GH_Point2D p = (GH_Point2D)v; return new object[] { p.x, p.y }; }
      case GH_Types.gh_point3d: return Point((GH_Point3D)v);
      case GH_Types.gh_point4d: { GH_Point4D p = (GH_Point4D)v; return new object[] { p.x, p.y, p.z, p.w }; }
      case GH_Types.gh_interval1d: { GH_Interval1D i = (GH_Interval1D)v; return new object[] { i.a, i.b }; }
      case GH_Types.gh_interval2d: { GH_Interval2D i = (GH_Interval2D)v; return new object[] { i.u.a, i.u.b, i.v.a, i.v.b }; }
      // Points flatten to x, y, z, so a line is Ax, Ay, Az then Bx, By, Bz: six doubles.
      case GH_Types.gh_line: { GH_Line l = (GH_Line)v; return Concat(Point(l.A), Point(l.B)); }
      // Nine doubles: origin, X axis, Y axis. Join reads them back from offsets 0, 3 and 6.
      case GH_Types.gh_plane: { GH_Plane p = (GH_Plane)v; return Concat(Concat(Point(p.Origin), Point(p.XAxis)), Point(p.YAxis)); }
      case GH_Types.gh_boundingbox: { GH_BoundingBox b = (GH_BoundingBox)v; return Concat(Point(b.Min), Point(b.Max)); }
      case GH_Types.gh_version: { GH_Version n = (GH_Version)v; return new object[] { n.major, n.minor, n.revision }; }
      // Single-field types pass the value through unchanged.
      default: return new object[] { v };
    }
  }
  /// <summary>
  /// Inverse of Split. The casts unbox, so each field must already be its kind's exact type, and
  /// only text and byte fields may be null.
  /// </summary>
  private static object Join(GH_Types type, object[] f)
  {
    switch (type)
    {
      case GH_Types.gh_path: return new string[] { (string)f[0], (string)f[1] };
      case GH_Types.gh_drawing_point: return new Point((int)f[0], (int)f[1]);
      case GH_Types.gh_drawing_pointf: return new PointF((float)f[0], (float)f[1]);
      case GH_Types.gh_drawing_size: return new Size((int)f[0], (int)f[1]);
      case GH_Types.gh_drawing_sizef: return new SizeF((float)f[0], (float)f[1]);
      case GH_Types.gh_drawing_rectangle: return new Rectangle((int)f[0], (int)f[1], (int)f[2], (int)f[3]);
      case GH_Types.gh_drawing_rectanglef: return new RectangleF((float)f[0], (float)f[1], (float)f[2], (float)f[3]);
      // Gives a plain ARGB colour. A named colour such as Color.Red comes back unnamed, and
      // Color.Equals treats that as a different value.
      case GH_Types.gh_drawing_color: return Color.FromArgb((byte)f[0], (byte)f[1], (byte)f[2], (byte)f[3]);
      case GH_Types.gh_point2d: return new GH_Point2D((double)f[0], (double)f[1]);
      case GH_Types.gh_point3d: return Point(f, 0);
      case GH_Types.gh_point4d: return new GH_Point4D((double)f[0], (double)f[1], (double)f[2], (double)f[3]);
      case GH_Types.gh_interval1d: return new GH_Interval1D((double)f[0], (double)f[1]);
      case GH_Types.gh_interval2d: return new GH_Interval2D((double)f[0], (double)f[1], (double)f[2], (double)f[3]);
      case GH_Types.gh_line: return new GH_Line(Point(f, 0), Point(f, 3));
      case GH_Types.gh_plane: return new GH_Plane(Point(f, 0), Point(f, 3), Point(f, 6));
      case GH_Types.gh_boundingbox: return new GH_BoundingBox(Point(f, 0), Point(f, 3));
      case GH_Types.gh_version: return new GH_Version((int)f[0], (int)f[1], (int)f[2]);
      default: return f[0];
    }
  }
  private static object[] Point(GH_Point3D p)
  {
    return new object[] { p.x, p.y, p.z };
  }
  private static GH_Point3D Point(object[] f, int start)
  {
    return new GH_Point3D((double)f[start], (double)f[start + 1], (double)f[start + 2]);
  }
  private static object[] Concat(object[] a, object[] b)
  {
    object[] rc = new object[a.Length + b.Length];
    a.CopyTo(rc, 0);
    b.CopyTo(rc, a.Length);
    return rc;
  }
  #endregion

  #region xml
  /// <summary>
  /// Writes &lt;item name index type_name type_code&gt; with the value as text, or as one child
  /// element per field. A null text is marked with null="true" instead of a value.
  /// </summary>
  internal static void WriteXml(XmlWriter xml, GH_Item item)
  {
    Layout layout = LayoutOf(item.Type);
    object[] fields = Split(item.Type, item.InternalData);

    xml.WriteStartElement("item");
    xml.WriteAttributeString("name", item.Name);
    // A negative index is left out, and ReadXml reads a missing one as -1, so -5 comes back as -1.
    if (item.Index >= 0) xml.WriteAttributeString("index", item.Index.ToString(CultureInfo.InvariantCulture));
    // For readers only; ReadXml goes by type_code.
    xml.WriteAttributeString("type_name", item.Type.ToString());
    xml.WriteAttributeString("type_code", ((int)item.Type).ToString(CultureInfo.InvariantCulture));
    // A single field is written as the item element's own text, so its layout name never appears.
    if (fields.Length == 1)
    {
      WriteXmlField(xml, layout.Kinds[0], fields[0]);
    }
    else
    {
      for (int i = 0; i < fields.Length; i++)
      {
        xml.WriteStartElement(layout.Names[i]);
        WriteXmlField(xml, layout.Kinds[i], fields[i]);
        xml.WriteEndElement();
      }
    }
    xml.WriteEndElement();
  }
  private static void WriteXmlField(XmlWriter xml, Kind kind, object value)
  {
    // The null attribute must come before any text of the element, as XmlWriter allows no
    // attributes after content. A null reads back as null, not as empty text.
    if (value == null)
    {
      xml.WriteAttributeString("null", "true");
      return;
    }
    xml.WriteString(FieldToText(kind, value));
  }
  private static string FieldToText(Kind kind, object value)
  {
    CultureInfo ci = CultureInfo.InvariantCulture;
    switch (kind)
    {
      case Kind.Bool: return (bool)value ? "true" : "false";
      // "R" with the invariant culture parses back to the same value on any locale, e.g. 0.1 as
      // "0.1" and 1e20 as "1E+20".
      case Kind.Float: return ((float)value).ToString("R", ci);
      case Kind.Double: return ((double)value).ToString("R", ci);
      // The round-trip form keeps the Kind (UTC, local or unspecified), which RoundtripKind
      // restores on reading.
      case Kind.Date: return ((DateTime)value).ToString("o", ci);
      case Kind.Guid: return ((Guid)value).ToString("D");
      case Kind.Text: return (string)value;
      case Kind.Bytes: return Convert.ToBase64String((byte[])value);
      // Byte, Int, Long and Decimal.
      default: return ((IFormattable)value).ToString(null, ci);
    }
  }
  private static object TextToField(Kind kind, string text)
  {
    CultureInfo ci = CultureInfo.InvariantCulture;
    switch (kind)
    {
      case Kind.Bool: return XmlConvert.ToBoolean(text.Trim());
      case Kind.Byte: return byte.Parse(text, ci);
      case Kind.Int: return int.Parse(text, ci);
      case Kind.Long: return long.Parse(text, ci);
      // The Float style accepts the exponent form that "R" can produce.
      case Kind.Float: return float.Parse(text, NumberStyles.Float, ci);
      case Kind.Double: return double.Parse(text, NumberStyles.Float, ci);
      case Kind.Decimal: return decimal.Parse(text, NumberStyles.Float, ci);
      case Kind.Date: return DateTime.Parse(text, ci, DateTimeStyles.RoundtripKind);
      case Kind.Guid: return new Guid(text);
      case Kind.Text: return text;
      // Bytes: Base64, as FieldToText writes it.
      default: return Convert.FromBase64String(text);
    }
  }
  internal static GH_Item ReadXml(XmlElement node)
  {
    string name = node.GetAttribute("name");
    int index = node.HasAttribute("index") ? int.Parse(node.GetAttribute("index"), CultureInfo.InvariantCulture) : -1;
    // type_name is ignored. An unknown code throws in LayoutOf.
    GH_Types type = (GH_Types)int.Parse(node.GetAttribute("type_code"), CultureInfo.InvariantCulture);
    Layout layout = LayoutOf(type);

    object[] fields = new object[layout.Kinds.Length];
    if (fields.Length == 1)
    {
      fields[0] = ReadXmlField(node, layout.Kinds[0]);
    }
    else
    {
      for (int i = 0; i < fields.Length; i++)
      {
        // Takes the first child of that name; any other children are ignored.
        XmlElement child = node[layout.Names[i]];
        if (child == null) throw new InvalidDataException(string.Format("Item {0} lacks its {1} field.", name, layout.Names[i]));
        fields[i] = ReadXmlField(child, layout.Kinds[i]);
      }
    }
    return new GH_Item(name, index, type, Join(type, fields));
  }
  private static object ReadXmlField(XmlElement node, Kind kind)
  {
    if (node.GetAttribute("null") == "true") return null;
    return TextToField(kind, node.InnerText);
  }
  #endregion

  #region binary
  /// <summary>
  /// Writes name, index, type code and then the fields in order. Text and byte fields are preceded
  /// by a flag telling whether they are null.
  /// </summary>
  internal static void WriteBinary(BinaryWriter bin, GH_Item item)
  {
    Layout layout = LayoutOf(item.Type);
    object[] fields = Split(item.Type, item.InternalData);

    // No names or lengths are stored for fields, so this order and each kind's width must match
    // ReadBinary exactly. BinaryWriter rejects a null name.
    bin.Write(item.Name);
    bin.Write(item.Index);
    bin.Write((int)item.Type);
    for (int i = 0; i < fields.Length; i++)
    {
      object v = fields[i];
      switch (layout.Kinds[i])
      {
        case Kind.Bool: bin.Write((bool)v); break;
        case Kind.Byte: bin.Write((byte)v); break;
        case Kind.Int: bin.Write((int)v); break;
        case Kind.Long: bin.Write((long)v); break;
        case Kind.Float: bin.Write((float)v); break;
        case Kind.Double: bin.Write((double)v); break;
        case Kind.Decimal: bin.Write((decimal)v); break;
        // ToBinary keeps the Kind. A local time comes back converted to the reading machine's time
        // zone.
        case Kind.Date: bin.Write(((DateTime)v).ToBinary()); break;
        // Always 16 bytes, so no length is written.
        case Kind.Guid: bin.Write(((Guid)v).ToByteArray()); break;
        case Kind.Text:
          // The flag goes first because BinaryWriter cannot write a null string.
          bin.Write(v != null);
          if (v != null) bin.Write((string)v);
          break;
        case Kind.Bytes:
          // An empty array is written as true, 0 and no bytes, so it reads back empty, not null.
          bin.Write(v != null);
          if (v != null)
          {
            bin.Write(((byte[])v).Length);
            bin.Write((byte[])v);
          }
          break;
      }
    }
  }
  internal static GH_Item ReadBinary(BinaryReader bin)
  {
    string name = bin.ReadString();
    int index = bin.ReadInt32();
    GH_Types type = (GH_Types)bin.ReadInt32();
    Layout layout = LayoutOf(type);

    object[] fields = new object[layout.Kinds.Length];
    for (int i = 0; i < fields.Length; i++)
    {
      switch (layout.Kinds[i])
      {
        case Kind.Bool: fields[i] = bin.ReadBoolean(); break;
        case Kind.Byte: fields[i] = bin.ReadByte(); break;
        case Kind.Int: fields[i] = bin.ReadInt32(); break;
        case Kind.Long: fields[i] = bin.ReadInt64(); break;
        case Kind.Float: fields[i] = bin.ReadSingle(); break;
        case Kind.Double: fields[i] = bin.ReadDouble(); break;
        case Kind.Decimal: fields[i] = bin.ReadDecimal(); break;
        case Kind.Date: fields[i] = DateTime.FromBinary(bin.ReadInt64()); break;
        case Kind.Guid: fields[i] = new Guid(ReadExactly(bin, 16)); break;
        case Kind.Text: fields[i] = bin.ReadBoolean() ? bin.ReadString() : null; break;
        case Kind.Bytes: fields[i] = bin.ReadBoolean() ? ReadExactly(bin, bin.ReadInt32()) : null; break;
      }
    }
    return new GH_Item(name, index, type, Join(type, fields));
  }
  /// <summary>
  /// BinaryReader.ReadBytes returns fewer bytes at the end of the stream instead of throwing. A
  /// short read throws here, e.g. a length of 10 with only 4 bytes left.
  /// </summary>
  private static byte[] ReadExactly(BinaryReader bin, int count)
  {
    // A negative length from corrupt data is reported as bad data rather than as an argument
    // error.
    if (count < 0) throw new InvalidDataException("Negative block length.");
    byte[] data = bin.ReadBytes(count);
    if (data.Length != count) throw new EndOfStreamException();
    return data;
  }
  #endregion
}
