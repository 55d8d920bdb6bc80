using System;
using System.Globalization;

using Rhino.Geometry;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// A location on the globe as a longitude and latitude in degrees (X is the longitude, Y the
  /// latitude). Valid when the longitude lies within ±180° and the latitude within ±90°.
  /// </summary>
  public class GH_LonLatCoordinate : GH_Goo<Point2d>
  {
    public GH_LonLatCoordinate()
    {
      m_value = new Point2d(0.0, 0.0);
    }
    public GH_LonLatCoordinate(GH_LonLatCoordinate other)
      : base(other.m_value)
    {
    }

    public override IGH_Goo Duplicate()
    {
      return new GH_LonLatCoordinate(this);
    }

    #region properties
    public override bool IsValid
    {
      // Both bounds are inclusive, so a longitude of exactly ±180 and a latitude of exactly ±90
      // are valid.
      get { return Math.Abs(m_value.X) <= 180.0 && Math.Abs(m_value.Y) <= 90.0; }
    }
    public override string ToString()
    {
      // The invariant culture always uses a decimal point, whatever the user's locale.
      return string.Format(CultureInfo.InvariantCulture, "Lon:{0:0.0000}°, Lat:{1:0.0000}°", m_value.X, m_value.Y);
    }
    public override string TypeName
    {
      get { return "Location"; }
    }
    public override string TypeDescription
    {
      get { return "A longitude-latitude coordinate"; }
    }
    #endregion

    #region casting
    /// <summary>
    /// Accepts another coordinate, a 2D or 3D point (X as longitude, Y as latitude) or text with two
    /// numbers "longitude, latitude".
    /// </summary>
    public override bool CastFrom(object source)
    {
      if (source == null) return false;
      // Other goo is unwrapped to its script value, for example a point. A coordinate is kept as
      // it is, so the branch below copies its value directly.
      if (source is IGH_Goo && !(source is GH_LonLatCoordinate))
        source = ((IGH_Goo)source).ScriptVariable();

      if (source is GH_LonLatCoordinate)
      {
        m_value = ((GH_LonLatCoordinate)source).m_value;
        return true;
      }
      if (source is Point2d)
      {
        m_value = (Point2d)source;
        return true;
      }
      if (source is Point3d)
      {
        Point3d pt = (Point3d)source;
        // The Z value is dropped.
        m_value = new Point2d(pt.X, pt.Y);
        return true;
      }
      string text = source as string;
      if (text != null)
        return Parse(text, ref m_value);
      return false;
    }
    private static bool Parse(string text, ref Point2d value)
    {
      // Degree signs are removed, then the text is split at commas and semicolons. Empty parts are
      // dropped, so "4.9°,, 52.3°" still yields two parts. Text with a decimal comma splits into
      // more than two parts and fails.
      string[] parts = text.Replace("°", string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
      if (parts.Length != 2) return false;
      double lon = 0.0, lat = 0.0;
      if (!GH_Convert.ToDouble(parts[0].Trim(), ref lon, GH_Conversion.Both)) return false;
      if (!GH_Convert.ToDouble(parts[1].Trim(), ref lat, GH_Conversion.Both)) return false;
      value = new Point2d(lon, lat);
      return true;
    }
    public override bool CastTo<Q>(out Q target)
    {
      // This succeeds only when the target type can hold a Point2d, such as Point2d itself or
      // object.
      if (typeof(Q).IsAssignableFrom(typeof(Point2d)))
      {
        object ptr = m_value;
        target = (Q)ptr;
        return true;
      }
      target = default(Q);
      return false;
    }
    #endregion

    #region serialization
    public override bool Write(GH_IWriter writer)
    {
      writer.SetDouble("Longitude", m_value.X);
      writer.SetDouble("Latitude", m_value.Y);
      return true;
    }
    public override bool Read(GH_IReader reader)
    {
      m_value = new Point2d(reader.GetDouble("Longitude"), reader.GetDouble("Latitude"));
      return true;
    }
    public override IGH_GooProxy EmitProxy()
    {
      return new GH_Proxy(this);
    }
    private class GH_Proxy : GH_GooProxy<GH_LonLatCoordinate>
    {
      private bool m_valid = true;
      public GH_Proxy(GH_LonLatCoordinate owner) : base(owner) { }

      public override bool IsParsable
      {
        get { return true; }
      }
      public override bool FromString(string @in)
      {
        Point2d value = Point2d.Origin;
        // m_valid reflects the last parse. On failure the owner's value is left as it was.
        m_valid = Parse(@in, ref value);
        if (m_valid) Owner.Value = value;
        return m_valid;
      }
      public override bool Valid
      {
        get { return m_valid; }
      }
    }
    #endregion
  }
}
