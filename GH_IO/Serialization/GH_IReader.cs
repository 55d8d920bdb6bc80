using System;
using System.Collections.Generic;
using System.Drawing;
using GH_IO.Types;

namespace GH_IO.Serialization;

/// <summary>
/// Read access to a chunk. Get methods throw when the item is missing or holds another kind of
/// value; TryGet methods then return false and leave the value as it was.
/// </summary>
public interface GH_IReader : GH_IChunk
{
  bool ItemExists(string name);
  bool ItemExists(string name, int index);
  /// <summary>
  /// The item with this name and no index, or null.
  /// </summary>
  GH_Item FindItem(string name);

  List<GH_IReader> Chunks { get; }
  bool ChunkExists(string name);
  /// <summary>
  /// The first sub-chunk with this name and no index, or null.
  /// </summary>
  GH_IReader FindChunk(string name);
  /// <summary>
  /// The first sub-chunk with this name and index, or null.
  /// </summary>
  GH_IReader FindChunk(string name, int index);

  bool GetBoolean(string name);
  bool GetBoolean(string name, int index);
  int GetInt32(string name);
  int GetInt32(string name, int index);
  long GetInt64(string name);
  float GetSingle(string name);
  double GetDouble(string name);
  double GetDouble(string name, int index);
  decimal GetDecimal(string name);
  decimal GetDecimal(string name, int index);
  DateTime GetDate(string name);
  DateTime GetDate(string name, int index);
  Guid GetGuid(string name);
  Guid GetGuid(string name, int index);
  string GetString(string name);
  string GetString(string name, int index);
  byte[] GetByteArray(string name);
  /// <summary>
  /// The places a path stored with SetPath may be found now: the absolute path it was stored with
  /// and, when it was stored relative to its archive, that relative path applied to
  /// archiveLocation. Null when the item is missing.
  /// </summary>
  string[] GetPath(string name, string archiveLocation);
  Color GetDrawingColor(string name);
  Point GetDrawingPoint(string name);
  PointF GetDrawingPointF(string name);
  Bitmap GetDrawingBitmap(string name);
  Bitmap GetDrawingBitmap(string name, int index);
  GH_Point2D GetPoint2D(string name, int index);
  GH_Point3D GetPoint3D(string name);
  GH_Interval1D GetInterval1D(string name);
  GH_Interval2D GetInterval2D(string name);
  GH_Plane GetPlane(string name);
  GH_Version GetVersion(string name);

  bool TryGetBoolean(string name, ref bool value);
  bool TryGetInt32(string name, ref int value);
  bool TryGetInt64(string name, ref long value);
  bool TryGetDouble(string name, ref double value);
  bool TryGetDouble(string name, int index, ref double value);
  bool TryGetDecimal(string name, ref decimal value);
  bool TryGetDecimal(string name, int index, ref decimal value);
  bool TryGetGuid(string name, ref Guid value);
  bool TryGetGuid(string name, int index, ref Guid value);
  bool TryGetString(string name, ref string value);
  bool TryGetString(string name, int index, ref string value);
  bool TryGetDrawingColor(string name, ref Color value);
  bool TryGetDrawingColor(string name, int index, ref Color value);
  bool TryGetDrawingPointF(string name, ref PointF value);
  bool TryGetDrawingRectangle(string name, ref Rectangle value);
  bool TryGetDrawingRectangleF(string name, ref RectangleF value);
}
