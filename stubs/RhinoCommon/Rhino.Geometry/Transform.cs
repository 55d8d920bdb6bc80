// Plain stand-in of the host's API type Rhino.Geometry.Transform (4x4 matrix acting on homogeneous points), written from the callers.
using System;
using System.Globalization;

namespace Rhino.Geometry;

/// <summary>Whether a transform keeps shapes similar, and whether it keeps or flips orientation.</summary>
public enum TransformSimilarityType
{
  OrientationReversing = -1,
  NotSimilarity = 0,
  OrientationPreserving = 1
}

[Serializable]
public struct Transform : IEquatable<Transform>
{
  internal double m_00, m_01, m_02, m_03;
  internal double m_10, m_11, m_12, m_13;
  internal double m_20, m_21, m_22, m_23;
  internal double m_30, m_31, m_32, m_33;

  /// <summary>A transform with the value on the diagonal and zero elsewhere.</summary>
  private Transform(double diagonalValue)
  {
    this = default(Transform);
    m_00 = m_11 = m_22 = m_33 = diagonalValue;
  }

  public static Transform Identity => new Transform(1.0);

  public static Transform Unset
  {
    get
    {
      var rc = new Transform();
      for (int r = 0; r < 4; r++)
        for (int c = 0; c < 4; c++)
          rc[r, c] = RhinoMath.UnsetValue;
      return rc;
    }
  }

  public double M00 { get => m_00; set => m_00 = value; }
  public double M01 { get => m_01; set => m_01 = value; }
  public double M02 { get => m_02; set => m_02 = value; }
  public double M03 { get => m_03; set => m_03 = value; }
  public double M10 { get => m_10; set => m_10 = value; }
  public double M11 { get => m_11; set => m_11 = value; }
  public double M12 { get => m_12; set => m_12 = value; }
  public double M13 { get => m_13; set => m_13 = value; }
  public double M20 { get => m_20; set => m_20 = value; }
  public double M21 { get => m_21; set => m_21 = value; }
  public double M22 { get => m_22; set => m_22 = value; }
  public double M23 { get => m_23; set => m_23 = value; }
  public double M30 { get => m_30; set => m_30 = value; }
  public double M31 { get => m_31; set => m_31 = value; }
  public double M32 { get => m_32; set => m_32 = value; }
  public double M33 { get => m_33; set => m_33 = value; }

  public double this[int row, int column]
  {
    get
    {
      // Only the flat index row*4+column is checked, so (0, 5) reads M11 in this stub; RhinoCommon
      // throws for any row or column outside 0 to 3.
      switch (row * 4 + column)
      {
        case 0: return m_00; case 1: return m_01; case 2: return m_02; case 3: return m_03;
        case 4: return m_10; case 5: return m_11; case 6: return m_12; case 7: return m_13;
        case 8: return m_20; case 9: return m_21; case 10: return m_22; case 11: return m_23;
        case 12: return m_30; case 13: return m_31; case 14: return m_32; case 15: return m_33;
      }
      throw new IndexOutOfRangeException();
    }
    set
    {
      if (row < 0 || row > 3 || column < 0 || column > 3) throw new IndexOutOfRangeException();
      switch (row * 4 + column)
      {
        case 0: m_00 = value; break; case 1: m_01 = value; break; case 2: m_02 = value; break; case 3: m_03 = value; break;
        case 4: m_10 = value; break; case 5: m_11 = value; break; case 6: m_12 = value; break; case 7: m_13 = value; break;
        case 8: m_20 = value; break; case 9: m_21 = value; break; case 10: m_22 = value; break; case 11: m_23 = value; break;
        case 12: m_30 = value; break; case 13: m_31 = value; break; case 14: m_32 = value; break; case 15: m_33 = value; break;
      }
    }
  }

  public bool IsValid
  {
    get
    {
      for (int r = 0; r < 4; r++)
        for (int c = 0; c < 4; c++)
          if (!RhinoMath.IsValidDouble(this[r, c])) return false;
      return true;
    }
  }

  public bool IsIdentity => this == Identity;

  /// <summary>Determinant of the upper 3x3 (linear) part.</summary>
  private double Det3 =>
    m_00 * (m_11 * m_22 - m_12 * m_21) - m_01 * (m_10 * m_22 - m_12 * m_20) + m_02 * (m_10 * m_21 - m_11 * m_20);

  public TransformSimilarityType SimilarityType
  {
    get
    {
      if (!IsValid || m_30 != 0.0 || m_31 != 0.0 || m_32 != 0.0 || m_33 == 0.0) return TransformSimilarityType.NotSimilarity;
      var c0 = new Vector3d(m_00, m_10, m_20);
      var c1 = new Vector3d(m_01, m_11, m_21);
      var c2 = new Vector3d(m_02, m_12, m_22);
      double l0 = c0.Length, l1 = c1.Length, l2 = c2.Length;
      if (l0 <= 0.0) return TransformSimilarityType.NotSimilarity;
      const double tol = 1e-8;
      if (Math.Abs(l0 - l1) > tol * l0 || Math.Abs(l0 - l2) > tol * l0) return TransformSimilarityType.NotSimilarity;
      double ll = l0 * l0;
      if (Math.Abs(c0 * c1) > tol * ll || Math.Abs(c1 * c2) > tol * ll || Math.Abs(c0 * c2) > tol * ll) return TransformSimilarityType.NotSimilarity;
      return Det3 * m_33 > 0.0 ? TransformSimilarityType.OrientationPreserving : TransformSimilarityType.OrientationReversing;
    }
  }

  public static Transform Translation(Vector3d motion) { return Translation(motion.X, motion.Y, motion.Z); }

  public static Transform Translation(double dx, double dy, double dz)
  {
    var rc = Identity;
    rc.m_03 = dx; rc.m_13 = dy; rc.m_23 = dz;
    return rc;
  }

  /// <summary>Uniform scale about the anchor point.</summary>
  public static Transform Scale(Point3d anchor, double scaleFactor)
  {
    var rc = Identity;
    rc.m_00 = rc.m_11 = rc.m_22 = scaleFactor;
    rc.m_03 = anchor.X * (1.0 - scaleFactor);
    rc.m_13 = anchor.Y * (1.0 - scaleFactor);
    rc.m_23 = anchor.Z * (1.0 - scaleFactor);
    return rc;
  }

  /// <summary>Scale along the axes of the plane, about its origin.</summary>
  public static Transform Scale(Plane plane, double xScaleFactor, double yScaleFactor, double zScaleFactor)
  {
    var s = Identity;
    s.m_00 = xScaleFactor; s.m_11 = yScaleFactor; s.m_22 = zScaleFactor;
    return FromPlane(plane) * s * ToPlaneSpace(plane);
  }

  /// <summary>Rotation around the Z axis through the center.</summary>
  public static Transform Rotation(double angleRadians, Point3d rotationCenter)
  {
    return Rotation(angleRadians, Vector3d.ZAxis, rotationCenter);
  }

  public static Transform Rotation(double angleRadians, Vector3d rotationAxis, Point3d rotationCenter)
  {
    return Rotation(Math.Sin(angleRadians), Math.Cos(angleRadians), rotationAxis, rotationCenter);
  }

  private static Transform Rotation(double sinAngle, double cosAngle, Vector3d rotationAxis, Point3d rotationCenter)
  {
    var rc = Identity;
    var a = rotationAxis;
    if (!a.Unitize()) return rc;
    double s = sinAngle, c = cosAngle, t = 1.0 - c;
    double x = a.X, y = a.Y, z = a.Z;
    rc.m_00 = t * x * x + c; rc.m_01 = t * x * y - s * z; rc.m_02 = t * x * z + s * y;
    rc.m_10 = t * x * y + s * z; rc.m_11 = t * y * y + c; rc.m_12 = t * y * z - s * x;
    rc.m_20 = t * x * z - s * y; rc.m_21 = t * y * z + s * x; rc.m_22 = t * z * z + c;
    double px = rotationCenter.X, py = rotationCenter.Y, pz = rotationCenter.Z;
    rc.m_03 = px - (rc.m_00 * px + rc.m_01 * py + rc.m_02 * pz);
    rc.m_13 = py - (rc.m_10 * px + rc.m_11 * py + rc.m_12 * pz);
    rc.m_23 = pz - (rc.m_20 * px + rc.m_21 * py + rc.m_22 * pz);
    return rc;
  }

  /// <summary>Rotation that turns the start direction into the end direction, about the center.</summary>
  public static Transform Rotation(Vector3d startDirection, Vector3d endDirection, Point3d rotationCenter)
  {
    var a = startDirection; var b = endDirection;
    if (!a.Unitize() || !b.Unitize()) return Identity;
    var axis = Vector3d.CrossProduct(a, b);
    double s = axis.Length;
    double c = a * b;
    if (s < 1e-12)
    {
      if (c > 0.0) return Identity;
      axis = new Vector3d();
      axis.PerpendicularTo(a);
      return Rotation(0.0, -1.0, axis, rotationCenter);
    }
    return Rotation(s, c, axis, rotationCenter);
  }

  /// <summary>Takes coordinates measured in plane0 to coordinates measured in plane1
  /// (ChangeBasis(WorldXY, plane) gives a world point's coordinates in the plane).</summary>
  public static Transform ChangeBasis(Plane plane0, Plane plane1)
  {
    return ToPlaneSpace(plane1) * FromPlane(plane0);
  }

  /// <summary>Moves the plane0 frame onto plane1.</summary>
  public static Transform PlaneToPlane(Plane plane0, Plane plane1)
  {
    return FromPlane(plane1) * ToPlaneSpace(plane0);
  }

  /// <summary>Maps a world point to its coordinates (along X, Y, Z) in the plane.</summary>
  private static Transform ToPlaneSpace(Plane plane)
  {
    var rc = new Transform(1.0);
    rc.m_00 = plane.XAxis.X; rc.m_01 = plane.XAxis.Y; rc.m_02 = plane.XAxis.Z;
    rc.m_10 = plane.YAxis.X; rc.m_11 = plane.YAxis.Y; rc.m_12 = plane.YAxis.Z;
    rc.m_20 = plane.ZAxis.X; rc.m_21 = plane.ZAxis.Y; rc.m_22 = plane.ZAxis.Z;
    var o = plane.Origin;
    rc.m_03 = -(rc.m_00 * o.X + rc.m_01 * o.Y + rc.m_02 * o.Z);
    rc.m_13 = -(rc.m_10 * o.X + rc.m_11 * o.Y + rc.m_12 * o.Z);
    rc.m_23 = -(rc.m_20 * o.X + rc.m_21 * o.Y + rc.m_22 * o.Z);
    return rc;
  }

  /// <summary>Maps world coordinates (x,y,z) to plane.Origin + x*X + y*Y + z*Z.</summary>
  private static Transform FromPlane(Plane plane)
  {
    var rc = new Transform(1.0);
    rc.m_00 = plane.XAxis.X; rc.m_01 = plane.YAxis.X; rc.m_02 = plane.ZAxis.X; rc.m_03 = plane.Origin.X;
    rc.m_10 = plane.XAxis.Y; rc.m_11 = plane.YAxis.Y; rc.m_12 = plane.ZAxis.Y; rc.m_13 = plane.Origin.Y;
    rc.m_20 = plane.XAxis.Z; rc.m_21 = plane.YAxis.Z; rc.m_22 = plane.ZAxis.Z; rc.m_23 = plane.Origin.Z;
    return rc;
  }

  /// <summary>Projects points onto the plane along its normal.</summary>
  public static Transform PlanarProjection(Plane plane)
  {
    var x = plane.XAxis; var y = plane.YAxis; var o = plane.Origin;
    var rc = new Transform(1.0);
    for (int i = 0; i < 3; i++)
      for (int j = 0; j < 3; j++)
        rc[i, j] = x[i] * x[j] + y[i] * y[j];
    var q = new Vector3d(o);
    for (int i = 0; i < 3; i++)
      rc[i, 3] = o[i] - (q * x) * x[i] - (q * y) * y[i];
    return rc;
  }

  /// <summary>Reflection in the plane through the point with the normal.</summary>
  public static Transform Mirror(Point3d pointOnMirrorPlane, Vector3d normalToMirrorPlane)
  {
    var n = normalToMirrorPlane;
    if (!n.Unitize()) return Identity;
    var rc = Identity;
    var p = new Vector3d(pointOnMirrorPlane);
    double d = 2.0 * (p * n);
    for (int i = 0; i < 3; i++)
    {
      for (int j = 0; j < 3; j++)
        rc[i, j] -= 2.0 * n[i] * n[j];
      rc[i, 3] = d * n[i];
    }
    return rc;
  }

  public static Transform Mirror(Plane mirrorPlane)
  {
    return Mirror(mirrorPlane.Origin, mirrorPlane.ZAxis);
  }

  /// <summary>Maps the plane's X, Y and Z axes to the given vectors, keeping the plane origin in place.</summary>
  public static Transform Shear(Plane plane, Vector3d x, Vector3d y, Vector3d z)
  {
    var to = new Transform(1.0);
    to.m_00 = x.X; to.m_01 = y.X; to.m_02 = z.X;
    to.m_10 = x.Y; to.m_11 = y.Y; to.m_12 = z.Y;
    to.m_20 = x.Z; to.m_21 = y.Z; to.m_22 = z.Z;
    // plane coordinates of the point, then origin + x*cx + y*cy + z*cz
    return Translation(new Vector3d(plane.Origin)) * to * ToPlaneSpace(plane);
  }

  public static Transform Multiply(Transform a, Transform b) { return a * b; }

  public static Transform operator *(Transform a, Transform b)
  {
    var rc = new Transform();
    for (int r = 0; r < 4; r++)
      for (int c = 0; c < 4; c++)
        rc[r, c] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c] + a[r, 3] * b[3, c];
    return rc;
  }

  public static Point3d operator *(Transform m, Point3d p)
  {
    p.Transform(m);
    return p;
  }

  public static bool operator ==(Transform a, Transform b)
  {
    for (int r = 0; r < 4; r++)
      for (int c = 0; c < 4; c++)
        if (a[r, c] != b[r, c]) return false;
    return true;
  }

  public static bool operator !=(Transform a, Transform b) { return !(a == b); }

  /// <summary>Gauss-Jordan inverse with partial pivoting.</summary>
  public bool TryGetInverse(out Transform inverseTransform)
  {
    var a = new double[4, 8];
    for (int r = 0; r < 4; r++)
    {
      for (int c = 0; c < 4; c++) a[r, c] = this[r, c];
      a[r, 4 + r] = 1.0;
    }
    inverseTransform = new Transform();
    for (int col = 0; col < 4; col++)
    {
      int piv = col;
      for (int r = col + 1; r < 4; r++)
        if (Math.Abs(a[r, col]) > Math.Abs(a[piv, col])) piv = r;
      if (Math.Abs(a[piv, col]) < 1e-300) return false;
      if (piv != col)
        for (int c = 0; c < 8; c++) { double t = a[col, c]; a[col, c] = a[piv, c]; a[piv, c] = t; }
      double d = a[col, col];
      for (int c = 0; c < 8; c++) a[col, c] /= d;
      for (int r = 0; r < 4; r++)
      {
        if (r == col) continue;
        double f = a[r, col];
        if (f == 0.0) continue;
        for (int c = 0; c < 8; c++) a[r, c] -= f * a[col, c];
      }
    }
    for (int r = 0; r < 4; r++)
      for (int c = 0; c < 4; c++)
        inverseTransform[r, c] = a[r, 4 + c];
    return true;
  }

  public bool Equals(Transform other) { return this == other; }
  public override bool Equals(object obj) { return obj is Transform t && this == t; }

  public override int GetHashCode()
  {
    int h = 0;
    for (int r = 0; r < 4; r++)
      for (int c = 0; c < 4; c++)
        h = h * 31 + this[r, c].GetHashCode();
    return h;
  }

  public override string ToString()
  {
    var c = CultureInfo.InvariantCulture;
    return string.Format(c, "R0=({0},{1},{2},{3}), R1=({4},{5},{6},{7}), R2=({8},{9},{10},{11}), R3=({12},{13},{14},{15})",
      m_00, m_01, m_02, m_03, m_10, m_11, m_12, m_13, m_20, m_21, m_22, m_23, m_30, m_31, m_32, m_33);
  }
}
