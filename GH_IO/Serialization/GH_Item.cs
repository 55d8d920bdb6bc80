using System;
using System.Drawing;
using GH_IO.Types;

namespace GH_IO.Serialization;

/// <summary>
/// One named (and optionally indexed) value inside a chunk. The value is kept as its plain .NET
/// type; the underscore accessors cast it and throw when the item holds another type.
/// </summary>
public class GH_Item
{
  private readonly string m_name;
  private readonly int m_index;
  private readonly GH_Types m_type;
  private readonly object m_data;

  internal GH_Item(string name, int index, GH_Types type, object data)
  {
    m_name = name;
    m_index = index;
    m_type = type;
    m_data = data;
  }

  public string Name
  {
    get { return m_name; }
  }
  /// <summary>
  /// Index of the item, or -1 for an item set without one.
  /// </summary>
  internal int Index
  {
    get { return m_index; }
  }
  public GH_Types Type
  {
    get { return m_type; }
  }
  public bool HasType
  {
    get { return m_type != GH_Types.unset; }
  }
  /// <summary>
  /// The stored value itself (a path is a string[2] of absolute and relative path, a bitmap its
  /// PNG bytes).
  /// </summary>
  public object InternalData
  {
    get { return m_data; }
  }

  public bool _bool { get { return (bool)m_data; } }
  public byte _byte { get { return (byte)m_data; } }
  public int _int32 { get { return (int)m_data; } }
  public long _int64 { get { return (long)m_data; } }
  public float _single { get { return (float)m_data; } }
  public double _double { get { return (double)m_data; } }
  public decimal _decimal { get { return (decimal)m_data; } }
  public DateTime _date { get { return (DateTime)m_data; } }
  public Guid _guid { get { return (Guid)m_data; } }
  public string _string { get { return (string)m_data; } }
  public GH_Version _version { get { return (GH_Version)m_data; } }
  public Color _drawing_color { get { return (Color)m_data; } }
  public Point _drawing_point { get { return (Point)m_data; } }
  public PointF _drawing_pointf { get { return (PointF)m_data; } }
  public Size _drawing_size { get { return (Size)m_data; } }
  public SizeF _drawing_sizef { get { return (SizeF)m_data; } }
  public GH_Interval1D _interval1d { get { return (GH_Interval1D)m_data; } }
  public GH_Interval2D _interval2d { get { return (GH_Interval2D)m_data; } }
  public GH_Point2D _point2d { get { return (GH_Point2D)m_data; } }
  public GH_Point3D _point3d { get { return (GH_Point3D)m_data; } }
  public GH_Point4D _point4d { get { return (GH_Point4D)m_data; } }
  public GH_Line _line { get { return (GH_Line)m_data; } }
  public GH_Plane _plane { get { return (GH_Plane)m_data; } }
}
