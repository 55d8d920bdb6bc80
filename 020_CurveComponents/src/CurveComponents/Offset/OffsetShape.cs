/*
 * Prepares a closed planar polyline and computes, for each vertex, the direction and scale along
 * which it moves when offset. CreateOffsetChain then places each offset vertex and joins
 * consecutive ones into edges of a new EdgeChain. Edges that the offset turned around are flagged.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;

namespace CurveComponents.Offset
{
  public class OffsetShape
  {
    readonly List<OffsetVertex> _vertices = new List<OffsetVertex>();

    public OffsetShape(Polyline polyline, out List<string> messages)
    {
      FixPolyline(polyline, out messages);

      var n = polyline.Count - 1;
      for (int i = 0; i <= n; i++)
      {
        // polyline[n] repeats polyline[0], so the first vertex takes n-1 as its predecessor and
        // the last takes 1 as its successor. Both therefore get the same corner direction.
        var p0 = i == 0 ? polyline[n - 1] : polyline[i - 1];
        var p1 = polyline[i];
        var p2 = i == n ? polyline[1] : polyline[i + 1];
        var v0 = p1 - p0;
        v0.Unitize();
        var v1 = p2 - p1;
        v1.Unitize();
        var direction = v0 + v1;
        direction.Unitize();
        // The unit bisector of the two segment directions, rotated a quarter turn about Z, points
        // to the left of the direction of travel.
        direction.Rotate(Math.PI / 2.0, Vector3d.ZAxis);
        _vertices.Add(new OffsetVertex(p1, direction, v1));
      }
    }

    private static void FixPolyline(Polyline polyline, out List<string> messages)
    {
      if (polyline == null)
        throw new ArgumentNullException("polyline");

      if (polyline.Count < 3)
        throw new ArgumentException("Polyline has too few vertices");

      messages = new List<string>();

      // Flatten the polyline
      for (int i = 0; i < polyline.Count; i++)
        polyline.Z[i] = 0.0;

      // Remove all short segments
      for (int i = polyline.Count - 1; i > 0; i--)
      {
        // Walking from the end keeps each removal from shifting indices that are still to be
        // checked.
        var p0 = polyline[i];
        var p1 = polyline[i - 1];
        if (p0.DistanceTo(p1) < 1.0e-12)
        {
          polyline.RemoveAt(i);
          messages.Add("Short segment removed.");
        }
      }

      // Make sure the polyline is closed
      if (!polyline.IsClosed)
        polyline.Add(polyline[0]);

      // A closed triangle needs four points, the last one repeating the first.
      if (polyline.Count < 4)
        throw new ArgumentException("Polyline must be at least a triangle");
    }

    public EdgeChain CreateOffsetChain(double distance)
    {
      var chain = new EdgeChain();
      for (int i = 0; i < _vertices.Count - 1; i++)
      {
        OffsetVertex v0 = _vertices[i];
        OffsetVertex v1 = _vertices[i + 1];

        Point3d p0 = v0.Point + v0.Factor * distance * v0.Direction;
        Point3d p1 = v1.Point + v1.Factor * distance * v1.Direction;
        var n0 = new Node(p0, NodeType.Offset);
        var n1 = new Node(p1, NodeType.Offset);

        var d0 = v1.Point - v0.Point;
        var d1 = p1 - p0;
        // With a right angle as the tolerance, -1 means the offset edge points roughly opposite
        // its base edge.
        bool antiParallel = d0.IsParallelTo(d1, Math.PI / 2.0) == -1;

        var validity = EdgeValidity.Unset;

        if (antiParallel)
          validity = EdgeValidity.AntiParallel;

        chain.AddEdge(new Edge(n0, n1, validity));
      }
      return chain;
    }
  }
}
