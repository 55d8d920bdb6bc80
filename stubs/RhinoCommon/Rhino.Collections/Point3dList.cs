// Plain stand-in of the host's API type Rhino.Collections.Point3dList, written from the callers.
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.Collections;

public class Point3dList : RhinoList<Point3d>
{
  public Point3dList() { }
  public Point3dList(int initialCapacity) : base(initialCapacity) { }
  public Point3dList(IEnumerable<Point3d> collection) : base(collection) { }

  public CoordinateAccess Z => new CoordinateAccess(this, 2);

  /// <summary>One coordinate of every point of the list.</summary>
  public sealed class CoordinateAccess
  {
    private readonly Point3dList m_list;
    private readonly int m_axis;

    internal CoordinateAccess(Point3dList list, int axis)
    {
      m_list = list;
      m_axis = axis;
    }

    public double this[int index]
    {
      get => m_list[index][m_axis];
      set
      {
        var p = m_list[index];
        p[m_axis] = value;
        m_list[index] = p;
      }
    }
  }

  public void Add(double x, double y, double z)
  {
    Add(new Point3d(x, y, z));
  }

  public BoundingBox BoundingBox => new BoundingBox(this);

  /// <summary>Index of the point nearest the test point, or -1 when the list is empty.</summary>
  public int ClosestIndex(Point3d testPoint)
  {
    int rc = -1;
    double best = double.MaxValue;
    for (int i = 0; i < Count; i++)
    {
      double d = this[i].DistanceTo(testPoint);
      if (d < best) { best = d; rc = i; }
    }
    return rc;
  }

  public void Transform(Transform xform)
  {
    for (int i = 0; i < Count; i++)
    {
      var p = this[i];
      p.Transform(xform);
      this[i] = p;
    }
  }
}
