using System.Collections.Generic;

namespace Grasshopper.Kernel.Geometry
{
  /// <summary>
  /// Origin plus three axes. All constructors except the four-axis one and the Rhino one build a
  /// unit, mutually perpendicular frame.
  /// </summary>
  public class Plane
  {
    #region members
    public Node3 origin;
    public Vec3 x_axis;
    public Vec3 y_axis;
    public Vec3 z_axis;
    #endregion

    #region constructors
    public Plane()
    {
      origin = new Node3();
      x_axis = Vec3.Unit_X;
      y_axis = Vec3.Unit_Y;
      z_axis = Vec3.Unit_Z;
    }

    public Plane(Plane other)
    {
      origin = other.origin.Duplicate();
      x_axis = other.x_axis.Duplicate();
      y_axis = other.y_axis.Duplicate();
      z_axis = other.z_axis.Duplicate();
    }

    public Plane(Node3 nOrigin, Vec3 nNormal)
    {
      origin = nOrigin.Duplicate();
      z_axis = nNormal.Duplicate();
      // A zero normal falls back to world Z.
      if (z_axis.LengthSquared() == 0.0) { z_axis.Set(0.0, 0.0, 1.0); }
      else { z_axis.Unitize(); }
      x_axis = z_axis.CreatePerpendicular();
      x_axis.Unitize();
      // Z x X gives Y, keeping the frame right-handed.
      y_axis = Vec3.CrossProduct(z_axis, x_axis);
      y_axis.Unitize();
    }

    public Plane(Node3 nOrigin, Vec3 nXAxis, Vec3 nYAxis)
    {
      origin = nOrigin.Duplicate();
      x_axis = nXAxis.Duplicate();
      x_axis.Unitize();
      // Removes the x-axis component of nYAxis, so y ends up perpendicular even when the input is
      // not. For example, x = (1,0,0) with nYAxis = (1,1,0) gives (0,1,0).
      y_axis = nYAxis - (x_axis * (nYAxis * x_axis));
      y_axis.Unitize();
      z_axis = Vec3.CrossProduct(x_axis, y_axis);
      z_axis.Unitize();
    }

    /// <summary>
    /// Axes are copied without unitizing or orthogonalising. Null arguments keep the world XY
    /// values from this().
    /// </summary>
    public Plane(Node3 nOrigin, Vec3 nXAxis, Vec3 nYAxis, Vec3 nZAxis)
      : this()
    {
      if (nOrigin != null) { origin = nOrigin.Duplicate(); }
      if (nXAxis != null) { x_axis = nXAxis.Duplicate(); }
      if (nYAxis != null) { y_axis = nYAxis.Duplicate(); }
      if (nZAxis != null) { z_axis = nZAxis.Duplicate(); }
    }


    public Plane(Rhino.Geometry.Plane other) : this()
    {
      // An invalid Rhino plane leaves the world XY plane in place.
      if (!other.IsValid) { return; }
      origin = new Node3(other.Origin, -1);
      x_axis = new Vec3(other.XAxis);
      y_axis = new Vec3(other.YAxis);
      z_axis = new Vec3(other.ZAxis);
    }

    #endregion

    #region Constants
    public static Plane World_XY
    {
      get
      {
        return new Plane(new Node3(), Vec3.Unit_X, Vec3.Unit_Y, Vec3.Unit_Z);
      }
    }
    #endregion

    #region position
    /// <summary>
    /// Project a point on top of the plan.
    /// </summary>
    /// <param name="pt">      Point to project. </param>
    /// <param name="s">       x parameter. </param>
    /// <param name="t">       y parameter.</param>
    public void Project(Node3 pt, ref double s, ref double t)
    {
      Vec3 v = pt - origin;
      // These are true plane coordinates only if the axes are unit and perpendicular. The offset
      // along z_axis is dropped.
      s = v * x_axis;
      t = v * y_axis;
    }

    /// <summary>
    /// Project a node on top of this plane
    /// </summary>
    /// <param name="pt" />
    public void Project(Node3 pt)
    {
      double x = 0, y = 0;
      Project(pt, ref x, ref y);
      Node3 p = PointAt(x, y);
      // Moves the given node in place instead of returning a new one.
      pt.Set(p.x, p.y, p.z);
    }

    public void Project(IList<Node3> pts)
    {
      foreach (var p in pts)
      {
        Project(p);
      }
    }

    /// <summary>
    /// Create a position on the plane based on its internal reference.
    /// </summary>
    /// <param name="u"/>
    /// <param name="v"/>
    public Node3 PointAt(double u, double v)
    {
      return origin + x_axis * u + y_axis * v;
    }

    /// <summary>
    /// Create a position on the plane, assuming its normalized.
    /// </summary>
    /// <param name="u" />
    /// <param name="v" />
    /// <param name="w" />
    public Node3 PointAt(double u, double v, double w)
    {
      return origin + x_axis * u + y_axis * v + z_axis * w;
    }
    #endregion

    #region geometry

    /// <summary>
    /// Unitizes all the axis.
    /// </summary>
    public void Unitize()
    {
      x_axis.Unitize();
      y_axis.Unitize();
      z_axis.Unitize();
    }
    #endregion
  }
}
