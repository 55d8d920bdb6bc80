using System;
using System.Drawing;
using GH_IO.Types;

namespace GH_IO.Serialization;

/// <summary>
/// Write access to a chunk. Setting an item whose name and index are already present replaces it.
/// </summary>
public interface GH_IWriter : GH_IChunk
{
  GH_IWriter CreateChunk(string name);
  GH_IWriter CreateChunk(string name, int index);
  /// <summary>
  /// Removes a direct sub-chunk. Returns false when it is not one.
  /// </summary>
  bool RemoveChunk(GH_IChunk chunk);
  /// <summary>
  /// Adds a note for people reading the XML form; it is not an item.
  /// </summary>
  void AddComment(string comment);

  void SetBoolean(string name, bool value);
  void SetBoolean(string name, int index, bool value);
  void SetByte(string name, byte value);
  void SetInt32(string name, int value);
  void SetInt32(string name, int index, int value);
  void SetInt64(string name, long value);
  void SetSingle(string name, float value);
  void SetDouble(string name, double value);
  void SetDouble(string name, int index, double value);
  void SetDecimal(string name, decimal value);
  void SetDecimal(string name, int index, decimal value);
  void SetDate(string name, DateTime value);
  void SetDate(string name, int index, DateTime value);
  void SetGuid(string name, Guid value);
  void SetGuid(string name, int index, Guid value);
  void SetString(string name, string value);
  void SetString(string name, int index, string value);
  void SetByteArray(string name, byte[] value);
  /// <summary>
  /// Stores a file path, and also its form relative to the folder of archiveLocation when both
  /// are absolute, so GetPath can find the file after the archive and file moved together.
  /// </summary>
  void SetPath(string name, string path, string archiveLocation);
  void SetDrawingColor(string name, Color value);
  void SetDrawingColor(string name, int index, Color value);
  void SetDrawingPoint(string name, Point value);
  void SetDrawingPointF(string name, PointF value);
  void SetDrawingSize(string name, Size value);
  void SetDrawingRectangle(string name, Rectangle value);
  void SetDrawingRectangleF(string name, RectangleF value);
  /// <summary>
  /// Stores the bitmap as PNG.
  /// </summary>
  void SetDrawingBitmap(string name, Bitmap value);
  void SetDrawingBitmap(string name, int index, Bitmap value);
  void SetPoint2D(string name, int index, GH_Point2D value);
  void SetPoint3D(string name, GH_Point3D value);
  void SetInterval1D(string name, GH_Interval1D value);
  void SetInterval2D(string name, GH_Interval2D value);
  void SetPlane(string name, GH_Plane value);
  void SetVersion(string name, GH_Version value);
}
