/*
 * Chains dimensions from a base point. Every point is projected onto the line. The first point
 * becomes the zero reference with a tick, a label and a dot, and each other point gets a tick, a
 * label and an arrow. One dimension line covers the span of all projections. The remaining points
 * are labelled in order of distance from the base.
 */
using System.Collections.Generic;

namespace DimensionComponents
{
  using System;
  using Grasshopper.Kernel;
  using Rhino;
  using Rhino.DocObjects;
  using Rhino.Geometry;

  public class SerialDimension : AbstractDimension
  {
    public SerialDimension(Line line, IEnumerable<Point3d> points, string text, double size)
    {
      Format = text;

      double lineLength = line.Length;
      if (lineLength < 1e-12)
        return;

      var ptList = new List<Point3d>(points);
      var snapList = new List<Point3d>(ptList.Count);
      // An empty point list returns with only the format stored.
      if (ptList.Count == 0)
        return;

      // Snap points to the dimension line. Record where the points hit the base line.
      double t0 = line.ClosestParameter(ptList[0]);
      // The interval starts with zero width at the first point's parameter and grows to cover
      // every projection; parameters 0.2, 0.8 and 0.5 give [0.2, 0.8].
      var snapDomain = new Interval(t0, t0);
      foreach (Point3d point in ptList)
      {
        double t = line.ClosestParameter(point);
        snapDomain.Grow(t);
        snapList.Add(line.PointAt(t));
      }
      // Note that all subsequent breaks in the base line must happen in the domain.

      Point3d pt0 = ptList[0];
      Point3d p0 = snapList[0];

      // The base point is removed so the loop handles only the others.
      ptList.RemoveAt(0);
      snapList.RemoveAt(0);

      Line baseTick = new Line(pt0, p0);
      AddLine(baseTick, 0, 0.5*size);
      // The label axis starts size beyond the tick's end and runs 10 units further along it.
      baseTick = OffsetLine(baseTick, size, 10);
      AddText(new RotatingText3D(baseTick, string.Format(text, 0.0, 0.0), size));
      AddPart(new RotatingDot(p0, 0.15*size));

      // If every point projects to the same parameter there is no span to draw.
      if (snapDomain.IsSingleton)
        return;

      Line dimensionLine = new Line(line.PointAt(snapDomain.T0), line.PointAt(snapDomain.T1));
      AddLine(dimensionLine);

      while (true)
      {
        int ix = 0;
        if (ptList.Count == 0)
          break;

        // p0 never changes, so points are taken in order of distance from the base projection, not
        // from the previous point.
        if (ptList.Count > 1)
          ix = NearestPoint(p0, snapList);

        Point3d pt = ptList[ix], p = snapList[ix];

        ptList.RemoveAt(ix);
        snapList.RemoveAt(ix);

        double t = line.ClosestParameter(p);

        // {0} is the distance along the line between the projections, and {1} is the direct
        // distance between the original points.
        string dimtxt = string.Format(text, p0.DistanceTo(p), pt0.DistanceTo(pt));

        Line l = new Line(pt, p);
        AddLine(l, 0, 0.5*size);
        l = OffsetLine(l, size, 10);
        AddText(new RotatingText3D(l, dimtxt, size));

        // In both branches the vector passed points from p back toward the base's parameter.
        if (t0 < t)
          AddArrow(p, -dimensionLine.Direction, size, false);
        else
          AddArrow(p, dimensionLine.Direction, size, false);
      }
    }

    /// <summary>
    /// Returns a segment of the given length that starts offset past line.To and continues the
    /// line's direction. For example, (0,0,0)–(0,5,0) with offset 2 and length 10 gives
    /// (0,7,0)–(0,17,0). A zero-length line is returned unchanged.
    /// </summary>
    private Line OffsetLine(Line line, double offset, double length)
    {
      Vector3d d = line.Direction;
      if (d.IsZero)
        return line;
      d.Unitize();
      return new Line(line.To + d*offset, line.To + d*(offset + length));
    }

    /// <summary>
    /// A linear scan for the smallest distance; ties keep the earlier index. An empty list yields
    /// −1, which the constructor avoids by calling this only with two or more points.
    /// </summary>
    private int NearestPoint(Point3d basePoint, List<Point3d> points)
    {
      double min_dist = double.MaxValue;
      int ix = -1;

      for (int i = 0; i < points.Count; i++)
      {
        double dist = points[i].DistanceTo(basePoint);
        if (dist < min_dist)
        {
          min_dist = dist;
          ix = i;
        }
      }

      return ix;
    }
  }
}
