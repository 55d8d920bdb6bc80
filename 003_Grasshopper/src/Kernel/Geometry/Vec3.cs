using System;
using System.Diagnostics;

namespace Grasshopper.Kernel.Geometry
{
  /// <summary>
  /// Mutable 3D vector with public fields. Instances order by x, then y, then z, using exact
  /// comparison with no tolerance.
  /// </summary>
  [DebuggerDisplay("{DebuggerDisplay()}")]
  public class Vec3 : IComparable<Vec3>
  {
    /// <summary>
    /// Angle tolerance in radians. The parallel and perpendicular tests use it when no tolerance is
    /// passed.
    /// </summary>
    private static double m_angle_tolerance = 0.0017453292519943296; //0.1 degree
    /// <summary>
    /// Below this a vector counts as zero. CreatePerpendicular compares it with the squared length,
    /// but Unitize compares it with the plain length.
    /// </summary>
    private static double m_unit_tolerance = 1.0e-32;

    /// <summary>
    /// px coordinate
    /// </summary>
    public double x;
    /// <summary>
    /// py coordinate
    /// </summary>
    public double y;
    /// <summary>
    /// pz coordinate
    /// </summary>
    public double z;

    #region constructors

    /// <summary>
    /// Default constrcutor - prepares an empty <see cref="Vec3"/>
    /// </summary>
    public Vec3()
    { }

    /// <summary>
    /// Creates a new <see cref="Vec3"/> with specified coordinates.
    /// </summary>
    /// <param name="nX"></param>
    /// <param name="nY"></param>
    /// <param name="nZ"></param>
    public Vec3(double nX, double nY, double nZ)
    {
      x = nX;
      y = nY;
      z = nZ;
    }

    /// <summary>
    /// Creates a duplicate of the <see cref="Vec3"/> specified.
    /// </summary>
    /// <param name="other"></param>
    public Vec3(Vec3 other)
    {
      x = other.x;
      y = other.y;
      z = other.z;
    }

    public Vec3(Rhino.Geometry.Vector3d other)
    {
      x = other.X;
      y = other.Y;
      z = other.Z;
    }

    public Vec3(Rhino.Geometry.Vector3f other)
    {
      x = other.X;
      y = other.Y;
      z = other.Z;
    }
    #endregion

    #region duplicate

    /// <summary>
    /// Creates a duplicate of this instance.
    /// </summary>
    public Vec3 Duplicate()
    {
      return new Vec3(this);
    }

    /// <summary>
    /// Copies all values in the other vector to this vector.
    /// </summary>
    /// <param name="other"></param>
    public void Set(Vec3 other)
    {
      x = other.x;
      y = other.y;
      z = other.z;
    }

    /// <summary>
    /// Sets all values in this instance.
    /// </summary>
    /// <param name="nX"></param>
    /// <param name="nY"></param>
    /// <param name="nZ"></param>
    public void Set(double nX, double nY, double nZ)
    {
      x = nX;
      y = nY;
      z = nZ;
    }
    #endregion

    #region operators
    public static Vec3 operator +(Vec3 A, Vec3 B)
    {
      return new Vec3(A.x + B.x, A.y + B.y, A.z + B.z);
    }

    public static Vec3 operator -(Vec3 A, Vec3 B)
    {
      return new Vec3(A.x - B.x, A.y - B.y, A.z - B.z);
    }

    /// <summary>
    /// Vec3 * Vec3 is the dot product and gives a scalar, while Vec3 * double scales the vector.
    /// </summary>
    public static double operator *(Vec3 A, Vec3 B)
    {
      return A.x * B.x + A.y * B.y + A.z * B.z;
    }

    public static Vec3 operator *(Vec3 V, double F)
    {
      return new Vec3(V.x * F, V.y * F, V.z * F);
    }
    #endregion

    #region cross product
    public static Vec3 CrossProduct(Vec3 A, Vec3 B)
    {
      return CrossProduct(A.x, A.y, A.z, B.x, B.y, B.z);
    }

    public static Vec3 CrossProduct(double ax, double ay, double az,
      double bx, double by, double bz)
    {
      // Right-handed, so Unit_X x Unit_Y gives (0,0,1).
      return new Vec3(ay * bz - by * az, az * bx - bz * ax, ax * by - bx * ay);
    }
    #endregion


    #region Some useful constants
    /// <summary>
    /// Each get builds a new instance, so callers such as Plane may mutate the result without
    /// changing the constant.
    /// </summary>
    public static Vec3 Unit_X
    {
      get
      {
        return new Vec3(1.0, 0.0, 0.0);
      }
    }

    public static Vec3 Unit_Y
    {
      get
      {
        return new Vec3(0.0, 1.0, 0.0);
      }
    }

    public static Vec3 Unit_Z
    {
      get
      {
        return new Vec3(0.0, 0.0, 1.0);
      }
    }
    #endregion

    #region length

    /// <summary>
    /// Returns the length of this instance.
    /// </summary>
    public double Length()
    {
      return Math.Sqrt(LengthSquared());
    }

    /// <summary>
    /// Returns the length of this <see cref="Vec3"/> parallel to the X, Y plane.
    /// </summary>
    public double LengthFlat()
    {
      return Math.Sqrt(LengthSquaredFlat());
    }

    /// <summary>
    /// Returns the squared length of this instance.
    /// </summary>
    public double LengthSquared()
    {
      return x * x + y * y + z * z;
    }

    /// <summary>
    /// Returns the squared length of this <see cref="Vec3"/> parallel to the X,Y plane.
    /// </summary>
    public double LengthSquaredFlat()
    {
      return x * x + y * y;
    }

    #endregion

    #region geometry

    /// <summary>
    /// Verifies if all components in this instance have valid double values (not Nan).
    /// </summary>
    public bool IsValid
    {
      get
      {
        // Only NaN is rejected; infinite components still count as valid.
        if (double.IsNaN(x)) { return false; }
        if (double.IsNaN(y)) { return false; }
        if (double.IsNaN(z)) { return false; }
        return true;
      }
    }

    public override string ToString()
    {
      return string.Format("{0:0.00}, {1:0.00}, {2:0.00}", x, y, z);
    }

    public string DebuggerDisplay
    {
      get { return ToString(); }
    }
    #endregion

    #region IComparable

    public int CompareTo(Vec3 other)
    {
      // A null other sorts before every vector.
      if (other == null) return 1;

      if (x == other.x)
      {
        if (y == other.y) return z.CompareTo(other.z);
        return y.CompareTo(other.y);
      }
      return x.CompareTo(other.x);
    }
    #endregion

    #region other

    /// <summary>
    /// Crossing with Z gives zero for a vector along Z, so such vectors are crossed with X instead.
    /// A zero vector yields a zero vector. The result is not unitized; for example (1,0,0) gives
    /// (0,-1,0).
    /// </summary>
    public Vec3 CreatePerpendicular()
    {
      if (this.LengthSquared() < m_unit_tolerance)
        return new Vec3(0, 0, 0);
      else if (Math.Abs(x) < m_unit_tolerance && Math.Abs(y) < m_unit_tolerance)
        return CrossProduct(this, Vec3.Unit_X);
      else
        return CrossProduct(this, Vec3.Unit_Z);
    }

    public bool PerpendicularTo(Vec3 v)
    {
      return this.PerpendicularTo(v, m_angle_tolerance);
    }
    public bool PerpendicularTo(Vec3 v, double angle_tol)
    {
      double length = Length() * v.Length();
      // If either vector has zero length the product is zero, so a zero vector is never
      // perpendicular to anything.
      if (length <= 0.0)
        return false;
      else
        return Math.Abs(((x * v.x) + (y * v.y) + (z * v.z)) / length) <= Math.Sin(angle_tol);
    }

    public Parallax ParallelTo(Vec3 v)
    {
      return ParallelTo(v, m_angle_tolerance);
    }

    public Parallax ParallelTo(Vec3 v, double angle_tol)
    {
      Parallax rc = Parallax.Divergent;
      double length = Length() * v.Length();
      // A zero-length vector is neither parallel nor antiparallel, so it reports Divergent.
      if (length <= 0.0)
        return rc;
      double cosine = ((x * v.x) + (y * v.y) + (z * v.z)) / length;
      // With the default tolerance this is about 0.9999985. Cosines at or above it count as
      // parallel, and cosines at or below its negative count as antiparallel.
      double test = Math.Cos(angle_tol);
      if (cosine >= test)
        rc = Parallax.Parallel;
      else if (cosine <= -test)
        rc = Parallax.AntiParallel;
      return rc;
    }

    public void Unitize()
    {
      double length = this.Length();
      // A near-zero vector becomes (1,0,0) instead of being divided by a tiny length, so it still
      // ends with length 1.
      if (length < m_unit_tolerance)
      {
        x = 1.0;
        y = 0.0;
        z = 0.0;
        return;
      }

      double inv_length = 1.0 / length;
      x *= inv_length;
      y *= inv_length;
      z *= inv_length;
    }
    #endregion
  }
}
