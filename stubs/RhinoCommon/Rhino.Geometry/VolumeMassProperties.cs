// Plain stand-in of the host's API type Rhino.Geometry.VolumeMassProperties, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>
/// Volume, centroid and second moments of closed meshes (tetrahedra on the faces).
/// Surfaces and Breps need the host's kernel: Compute returns null.
/// </summary>
public class VolumeMassProperties : IDisposable
{
  readonly MassMoments m_m;

  VolumeMassProperties(MassMoments m)
  {
    m_m = m;
  }

  public double Volume { get { return Math.Abs(m_m.M0); } }
  public Point3d Centroid { get { return m_m.Centroid; } }
  public Vector3d CentroidCoordinatesSecondMoments { get { return Abs(m_m.CentroidSecondMoments); } }
  public Vector3d CentroidCoordinatesSecondMomentsError { get { return new Vector3d(0, 0, 0); } }
  public Vector3d CentroidCoordinatesMomentsOfInertia { get { return Abs(m_m.CentroidMomentsOfInertia); } }
  public Vector3d CentroidCoordinatesMomentsOfInertiaError { get { return new Vector3d(0, 0, 0); } }

  public Vector3d CentroidCoordinatesRadiiOfGyration
  {
    get
    {
      Vector3d i = CentroidCoordinatesMomentsOfInertia;
      double v = Volume;
      return v == 0.0 ? new Vector3d(0, 0, 0) : new Vector3d(Math.Sqrt(i.X / v), Math.Sqrt(i.Y / v), Math.Sqrt(i.Z / v));
    }
  }

  static Vector3d Abs(Vector3d v) { return new Vector3d(Math.Abs(v.X), Math.Abs(v.Y), Math.Abs(v.Z)); }

  public void Dispose() { }

  public static VolumeMassProperties Compute(Mesh mesh)
  {
    if (mesh == null || !mesh.IsClosed) return null;
    MassMoments m = new MassMoments();
    Point3d o = new Point3d(0, 0, 0);
    foreach (MeshFace f in mesh.Faces)
    {
      AddTet(m, o, mesh.V(f.A), mesh.V(f.B), mesh.V(f.C));
      if (f.IsQuad) AddTet(m, o, mesh.V(f.A), mesh.V(f.C), mesh.V(f.D));
    }
    if (m.M0 < 0)
    {
      m.M0 = -m.M0; m.X = -m.X; m.Y = -m.Y; m.Z = -m.Z; m.XX = -m.XX; m.YY = -m.YY; m.ZZ = -m.ZZ;
    }
    return new VolumeMassProperties(m);
  }

  static void AddTet(MassMoments m, Point3d o, Point3d a, Point3d b, Point3d c)
  {
    double v = GeoMath.Dot(new Vector3d(a.X, a.Y, a.Z), GeoMath.Cross(new Vector3d(b.X, b.Y, b.Z), new Vector3d(c.X, c.Y, c.Z))) / 6.0;
    m.AddSimplex(v, o, a, b, c);
  }

  // Volumes of freeform solids need the host's kernel.
  public static VolumeMassProperties Compute(Brep brep) { return null; }
}
