/*
 * Describes a rotation by center point, axis and angle in radians, and turns it into a Rhino
 * rotation matrix on demand. It can also be built from two directions, deriving the axis from
 * their cross product and measuring the angle between them in the plane normal to that axis.
 * Reversing keeps center and axis and negates the angle.
 */
using System;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types.Transforms;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types.Transforms
{
  /// <summary>
  /// Represents a Rotation
  /// </summary>
  public class Rotation : ITransform, GH_IO.GH_ISerializable
  {
    #region members

    private Point3d m_center;
    private Vector3d m_axis;
    private double m_angle;

    #endregion

    #region constructors

    /// <summary>
    /// Create a Rotation transformation
    /// </summary>
    public Rotation()
    {
    }

    /// <summary>
    /// Create a Rotation transformation
    /// </summary>
    public Rotation(Point3d center, Vector3d axis, double angle)
    {
      m_center = center;
      m_axis = axis;
      m_angle = angle;
    }

    public Rotation(Point3d center, Vector3d dir0, Vector3d dir1)
    {
      m_center = center;
      m_axis = Vector3d.CrossProduct(dir0, dir1);
      // Parallel, antiparallel or zero-length directions give a cross product that cannot be
      // unitized; the rotation then has a zero axis and zero angle, which ToMatrix turns into
      // Identity.
      if ((!m_axis.IsValid) || (!m_axis.Unitize()))
      {
        m_axis = Vector3d.Zero;
        m_angle = 0.0;
      }
      else
      {
        // Because the plane normal is dir0×dir1, the projected cross product points along the
        // normal and the angle is returned unchanged; e.g. dir0 = X, dir1 = Y gives axis Z and
        // angle π/2.
        m_angle = Angle_2D(dir0, dir1, new Plane(m_center, m_axis));
      }
    }

    #endregion

    #region methods

    public ITransform Duplicate()
    {
      return new Rotation(m_center, m_axis, m_angle);
    }

    public ITransform Reverse()
    {
      return new Rotation(RotationCenter, RotationAxis, -RotationAngle);
    }

    /// <summary>
    /// Project v0 and v1 onto a valid plane, measure the angle between them on 
    /// the valid plane and then return the angle as a value between 0 and 2 pi.
    /// </summary>
    /// <param name="v0">first vector</param>
    /// <param name="v1">second vector</param>
    /// <param name="plane">valid plane used for measurement</param>
    /// <returns>
    /// The angle between v0 and v1 projected onto the plane.  
    /// This angle will always be between 0 and 2 pi. 
    /// </returns>
    static double Angle_2D(Vector3d v0, Vector3d v1, Plane plane)
    {
      // Offsetting both vectors from the plane origin and taking closest points projects them onto
      // the plane; a vector along the normal projects to zero length and the method returns NaN.
      Point3d p0 = plane.Origin + v0;
      Point3d p1 = plane.Origin + v1;
      p0 = plane.ClosestPoint(p0);
      p1 = plane.ClosestPoint(p1);
      Vector3d a = p0 - plane.Origin;
      Vector3d b = p1 - plane.Origin;
      if (!a.Unitize())
        return double.NaN;
      if (!b.Unitize())
        return double.NaN;
      double cos_angle = a * b;
      // Rounding can push the dot product of two unit vectors slightly past ±1, where Math.Acos
      // would return NaN, so it is clamped first.
      if (cos_angle < -1.0)
        cos_angle = -1.0;
      else if (cos_angle > 1.0)
        cos_angle = 1.0;
      double angle = Math.Acos(cos_angle);
      if (Math.Abs(angle) < 1.0e-32)
        return 0.0; // v0 and v1 are equal
      if (Math.Abs(angle - Math.PI) < 1.0e-32)
        return Math.PI; // v0 and v1 are oppisite
      Vector3d c = Vector3d.CrossProduct(a, b);
      // Acos only gives 0 to π, so the side is settled by the cross product: aligned with the
      // normal keeps the angle, otherwise it is 2π minus it; e.g. a = X, b = −Y in the XY plane
      // gives cross −Z, so π/2 becomes 3π/2.
      return (plane.ZAxis.IsParallelTo(c) == 1) ? angle : 2.0 * Math.PI - angle;
    }

    #endregion

    #region properties

    public Point3d RotationCenter
    {
      get { return m_center; }
      set { m_center = value; }
    }

    public Vector3d RotationAxis
    {
      get { return m_axis; }
      set { m_axis = value; }
    }

    public double RotationAngle
    {
      get { return m_angle; }
      set { m_angle = value; }
    }

    public string Name
    {
      get { return "Rotation"; }
    }
    #endregion

    #region overrides

    public Transform ToMatrix()
    {
      // A zero angle gives Identity directly, which also covers the zero axis left by degenerate
      // construction.
      if (m_angle == 0.0)
        return Transform.Identity;
      return Transform.Rotation(m_angle, m_axis, m_center);
    }

    public override string ToString()
    {
      string name;
      // IsParallelTo returns 1 for same direction and −1 for opposite within 0.1 degrees; any
      // other axis gets no suffix.
      if (1 == m_axis.IsParallelTo(Vector3d.XAxis, Rhino.RhinoMath.ToRadians(0.1)))
        name = " about +X";
      else if (-1 == m_axis.IsParallelTo(Vector3d.XAxis, Rhino.RhinoMath.ToRadians(0.1)))
        name = " about -X";
      else if (1 == m_axis.IsParallelTo(Vector3d.YAxis, Rhino.RhinoMath.ToRadians(0.1)))
        name = " about +Y";
      else if (-1 == m_axis.IsParallelTo(Vector3d.YAxis, Rhino.RhinoMath.ToRadians(0.1)))
        name = " about -Y";
      else if (1 == m_axis.IsParallelTo(Vector3d.ZAxis, Rhino.RhinoMath.ToRadians(0.1)))
        name = " about +Z";
      else if (-1 == m_axis.IsParallelTo(Vector3d.ZAxis, Rhino.RhinoMath.ToRadians(0.1)))
        name = " about -Z";
      else
        name = string.Empty;
      // The angle is shown in degrees; e.g. π/2 about Z reads "Rotate (90.0°) about +Z".
      return string.Format("Rotate ({0:0.0#}°){1}", Rhino.RhinoMath.ToDegrees(m_angle), name);
    }

    #endregion

    #region serialization

    #region IGH_ISerializable Members

    /// <summary>
    /// Seven values are written: center, axis and angle; Read expects exactly these keys.
    /// </summary>
    public bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetDouble("cx", m_center.X);
      writer.SetDouble("cy", m_center.Y);
      writer.SetDouble("cz", m_center.Z);
      writer.SetDouble("ax", m_axis.X);
      writer.SetDouble("ay", m_axis.Y);
      writer.SetDouble("az", m_axis.Z);
      writer.SetDouble("angle", m_angle);
      return true;
    }

    public bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      m_center = new Point3d(
        reader.GetDouble("cx"),
        reader.GetDouble("cy"),
        reader.GetDouble("cz")
        );
      m_axis = new Vector3d(
        reader.GetDouble("ax"),
        reader.GetDouble("ay"),
        reader.GetDouble("az")
        );
      m_angle = reader.GetDouble("angle");
      return true;
    }

    #endregion

    #endregion
  }
}
