// Plain stand-in of the host's API type Rhino.Geometry.MeshPoint, written from the callers.
using System;

namespace Rhino.Geometry;

/// <summary>A point on a mesh: its face and the face's corner weights.</summary>
public class MeshPoint
{
  internal MeshPoint(Mesh mesh, int faceIndex, double[] t, Point3d point)
  {
    Mesh = mesh;
    FaceIndex = faceIndex;
    T = t;
    Point = point;
  }

  public Mesh Mesh { get; private set; }
  public int FaceIndex { get; private set; }
  public double[] T { get; private set; }
  public Point3d Point { get; private set; }
}
