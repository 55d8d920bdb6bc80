/*
 * Describes a scaling with separate X, Y and Z factors measured along the axes of a frame plane,
 * and turns it into a Rhino scale matrix on demand. The point and single-factor constructors build
 * uniform scales, the point version using a world-aligned frame. Reversing takes the reciprocal of
 * each factor, and serialization stores the frame as origin plus X and Y axes.
 */
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types.Transforms;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types.Transforms
{
  /// <summary>
  /// Represents a non-uniform scaling transformation.
  /// </summary>
  public class Scale : ITransform, GH_IO.GH_ISerializable
  {
    #region members

    private Plane m_frame;
    private double m_x;
    private double m_y;
    private double m_z;

    #endregion

    #region constructors

    public Scale()
    {
    }

    /// <summary>
    /// Builds a frame at the point with world X and Y axes, so the scale is uniform about that
    /// point.
    /// </summary>
    public Scale(Point3d point, double scale)
      : this(new Plane(point, Vector3d.XAxis, Vector3d.YAxis), scale, scale, scale)
    {
    }

    public Scale(Plane frame, double scale)
      : this(frame, scale, scale, scale)
    {
    }

    public Scale(Plane frame, double xscale, double yscale, double zscale)
    {
      m_frame = frame;
      m_x = xscale;
      m_y = yscale;
      m_z = zscale;
    }

    #endregion

    #region methods

    public ITransform Duplicate()
    {
      return new Scale(m_frame, m_x, m_y, m_z);
    }

    public ITransform Reverse()
    {
      double x0 = 0.0;
      double y0 = 0.0;
      double z0 = 0.0;
      // A zero factor has no reciprocal, so that axis is left at 1.0 in the reverse; e.g. factors
      // (2, 0, 4) reverse to (0.5, 1, 0.25), and the collapsed axis is not restored.
      if (m_x == 0.0)
        x0 = 1.0;
      else
        x0 = 1.0 / m_x;

      if (m_y == 0.0)
        y0 = 1.0;
      else
        y0 = 1.0 / m_y;

      if (m_z == 0.0)
        z0 = 1.0;
      else
        z0 = 1.0 / m_z;

      return new Scale(ScalingFrame, x0, y0, z0);
    }

    #endregion

    #region properties

    public Plane ScalingFrame
    {
      get { return m_frame; }
      set { m_frame = value; }
    }

    public double ScaleXFactor
    {
      get { return m_x; }
      set { m_x = value; }
    }

    public double ScaleYFactor
    {
      get { return m_y; }
      set { m_y = value; }
    }

    public double ScaleZFactor
    {
      get { return m_z; }
      set { m_z = value; }
    }

    public string Name
    {
      get { return "Scale"; }
    }
    #endregion

    #region overrides

    public Transform ToMatrix()
    {
      // All factors equal to 1.0 give Identity without building a scale matrix.
      if (m_x == 1.0 && m_y == 1.0 && m_z == 1.0)
        return Transform.Identity;
      return Transform.Scale(m_frame, m_x, m_y, m_z);
    }

    public override string ToString()
    {
      // Checks run from most to least specific: uniform, then two equal factors with the third at
      // 1.0, then a single factor off 1.0; e.g. (2, 2, 1) gives "Scale2D XY(2)", (1, 3, 1) gives
      // "Scale1D Y(3)", and (1, 1, 1) is caught first as "Scale (1)".
      if (m_x == m_y && m_x == m_z)
        return string.Format("Scale ({0:0.#})", m_x);

      if (m_x == m_y && m_z == 1.0)
        return string.Format("Scale2D XY({0:0.#})", m_x);
      if (m_x == m_z && m_y == 1.0)
        return string.Format("Scale2D XZ({0:0.#})", m_x);
      if (m_y == m_z && m_x == 1.0)
        return string.Format("Scale2D YZ({0:0.#})", m_z);

      if (m_x != 1.0 && m_y == 1.0 && m_z == 1.0)
        return string.Format("Scale1D X({0:0.#})", m_x);
      if (m_x == 1.0 && m_y != 1.0 && m_z == 1.0)
        return string.Format("Scale1D Y({0:0.#})", m_y);
      if (m_x == 1.0 && m_y == 1.0 && m_z != 1.0)
        return string.Format("Scale1D Z({0:0.#})", m_z);

      // Any combination not matched above, such as three different factors, is listed in full.
      return string.Format("ScaleNU ({0:0.#},{1:0.#},{2:0.#})", m_x, m_y, m_z);
    }

    #endregion

    #region serialization

    #region IGH_ISerializable Members

    public bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // The frame's Z axis is not stored; Read rebuilds the plane from origin and the two stored
      // axes.
      writer.SetDouble("frame.origin.x", m_frame.OriginX);
      writer.SetDouble("frame.origin.y", m_frame.OriginY);
      writer.SetDouble("frame.origin.z", m_frame.OriginZ);
      writer.SetDouble("frame.xaxis.x", m_frame.XAxis.X);
      writer.SetDouble("frame.xaxis.y", m_frame.XAxis.Y);
      writer.SetDouble("frame.xaxis.z", m_frame.XAxis.Z);
      writer.SetDouble("frame.yaxis.x", m_frame.YAxis.X);
      writer.SetDouble("frame.yaxis.y", m_frame.YAxis.Y);
      writer.SetDouble("frame.yaxis.z", m_frame.YAxis.Z);
      writer.SetDouble("x", m_x);
      writer.SetDouble("y", m_y);
      writer.SetDouble("z", m_z);

      return true;
    }

    public bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      Point3d orgn = new Point3d(
        reader.GetDouble("frame.origin.x"),
        reader.GetDouble("frame.origin.y"),
        reader.GetDouble("frame.origin.z")
        );

      Vector3d xaxs = new Vector3d(
        reader.GetDouble("frame.xaxis.x"),
        reader.GetDouble("frame.xaxis.y"),
        reader.GetDouble("frame.xaxis.z")
        );

      Vector3d yaxs = new Vector3d(
        reader.GetDouble("frame.yaxis.x"),
        reader.GetDouble("frame.yaxis.y"),
        reader.GetDouble("frame.yaxis.z")
        );

      // The Plane constructor derives the Z axis from the stored X and Y axes, so the frame is
      // reconstructed from these nine values.
      m_frame = new Plane(orgn, xaxs, yaxs);

      m_x = reader.GetDouble("x");
      m_y = reader.GetDouble("y");
      m_z = reader.GetDouble("z");

      return true;
    }

    #endregion

    #endregion
  }
}
