// Plain stand-in helper of the host's API, written from the callers: the sums of the mass
// property classes (mass, first moments, second moments along the axes).
using System;

namespace Rhino.Geometry;

internal class MassMoments
{
  public double M0;
  public double X, Y, Z;
  public double XX, YY, ZZ;

  /// <summary>Adds a simplex (triangle: 3 points, tetrahedron: 4) of signed measure m.</summary>
  public void AddSimplex(double m, params Point3d[] p)
  {
    double sx = 0, sy = 0, sz = 0, qx = 0, qy = 0, qz = 0;
    foreach (Point3d q in p)
    {
      sx += q.X; sy += q.Y; sz += q.Z;
      qx += q.X * q.X; qy += q.Y * q.Y; qz += q.Z * q.Z;
    }
    int n = p.Length;
    double k = n == 3 ? 12.0 : 20.0;
    M0 += m;
    X += m * sx / n; Y += m * sy / n; Z += m * sz / n;
    XX += m / k * (qx + sx * sx);
    YY += m / k * (qy + sy * sy);
    ZZ += m / k * (qz + sz * sz);
  }

  public Point3d Centroid
  {
    get { return M0 == 0.0 ? Point3d.Unset : new Point3d(X / M0, Y / M0, Z / M0); }
  }

  /// <summary>Second moments about the centroid's axes.</summary>
  public Vector3d CentroidSecondMoments
  {
    get
    {
      if (M0 == 0.0) return new Vector3d(0, 0, 0);
      Point3d c = Centroid;
      return new Vector3d(XX - M0 * c.X * c.X, YY - M0 * c.Y * c.Y, ZZ - M0 * c.Z * c.Z);
    }
  }

  public Vector3d CentroidMomentsOfInertia
  {
    get
    {
      Vector3d s = CentroidSecondMoments;
      return new Vector3d(s.Y + s.Z, s.X + s.Z, s.X + s.Y);
    }
  }
}
