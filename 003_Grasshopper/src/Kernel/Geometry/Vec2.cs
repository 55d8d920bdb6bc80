using System;
using System.Diagnostics;

namespace Grasshopper.Kernel.Geometry
{
  /// <summary>
  /// Mutable 2D vector with public fields; the planar twin of Vec3.
  /// </summary>
  [DebuggerDisplay("{x}, {y}")]
  public class Vec2
  {
    private const double m_unit_tolerance = 1e-32;

    public double x;
    public double y;

    public Vec2(double nX, double nY)
    {
      x = nX;
      y = nY;
    }

    public static Vec2 operator *(Vec2 V, double F)
    {
      return new Vec2(V.x * F, V.y * F);
    }

    public double Length()
    {
      return Math.Sqrt(x * x + y * y);
    }

    /// <summary>
    /// A near-zero vector becomes (1,0), so it still ends with length 1.
    /// </summary>
    public void Unitize()
    {
      double length = Length();
      if (length < m_unit_tolerance)
      {
        x = 1.0;
        y = 0.0;
        return;
      }
      x /= length;
      y /= length;
    }

    /// <summary>
    /// The vector turned a quarter turn clockwise, e.g. (1,0) gives (0,-1), like Vec3 crossed with Z.
    /// </summary>
    public Vec2 CreatePerpendicular()
    {
      return new Vec2(y, -x);
    }

    /// <summary>
    /// Parallel or AntiParallel when the angle between the vectors is within the tolerance (radians)
    /// of 0 or 180 degrees; a zero-length vector is Divergent.
    /// </summary>
    public Parallax ParallelTo(Vec2 v, double angle_tol)
    {
      double length = Length() * v.Length();
      if (length <= 0.0) return Parallax.Divergent;
      double cosine = (x * v.x + y * v.y) / length;
      double test = Math.Cos(angle_tol);
      if (cosine >= test) return Parallax.Parallel;
      if (cosine <= -test) return Parallax.AntiParallel;
      return Parallax.Divergent;
    }
  }
}
