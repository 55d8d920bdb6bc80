/*
 * Represents one straight piece of an offset outline between two Node objects, tagged with a
 * validity state. Shatter splits a piece at given line parameters into sub-edges whose interior
 * ends become crossing nodes. DistanceTo measures how close the piece comes to a polyline, so a
 * chain can judge whether it crowds the base shape.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using Rhino;
using Rhino.Geometry.Intersect;

namespace CurveComponents.Offset
{
  public class Edge
  {
    public Edge(Node node0, Node node1, EdgeValidity validity)
    {
      Node0 = node0;
      Node1 = node1;
      Validity = validity;
    }

    public Node Node0 { get; set; }
    public Node Node1 { get; set; }

    public EdgeValidity Validity { get; set; }

    public bool IsValid { get { return Validity == EdgeValidity.Valid; } }

    public Line Line
    {
      get { return new Line(Node0.Point, Node1.Point); }
    }

    /// <summary>
    /// Returns a list holding only this edge when parameters is null or no value lies in [0,1]
    /// apart from the ends. Example: {0.5, 0.25, 1.5} drops 1.5 and becomes {0, 0.25, 0.5, 1},
    /// giving three edges. The nodes at 0.25 and 0.5 get NodeType.Cross, while the outer ends keep
    /// the original node types.
    /// </summary>
    public List<Edge> Shatter(IEnumerable<double> parameters)
    {
      var ret = new List<Edge>();
      ret.Add(this);

      if (parameters == null)
        return ret;

      var ts = new List<double>(parameters);
      for (int i = ts.Count - 1; i >= 0; i--)
      {
        if (ts[i] < 0.0 || ts[i] > 1.0)
          ts.RemoveAt(i);
      }
      if (ts.Count == 0)
        return ret;

      ts.Add(0.0);
      ts.Add(1.0);
      ts.Sort();

      for (int i = ts.Count - 1; i > 0; i--)
      {
        // Sorting first puts equal parameters next to each other, so this pass leaves strictly
        // increasing values; only exactly equal values are merged.
        if (ts[i] == ts[i - 1])
          ts.RemoveAt(i);
      }

      if (ts.Count <= 2)
        return ret;

      ret.Clear();

      Line line = Line;

      for (int i = 0; i < ts.Count - 1; i++)
      {
        double t0 = ts[i];
        double t1 = ts[i + 1];

        var p0 = line.PointAt(t0);
        var p1 = line.PointAt(t1);

        if (p0 == p1)
          continue;

        var nodeType0 = Node0.Type;
        var nodeType1 = Node1.Type;

        if (t0 != 0.0 && t0 != 1.0)
          nodeType0 = NodeType.Cross;

        if (t1 != 0.0 && t1 != 1.0)
          nodeType1 = NodeType.Cross;

        var node0 = new Node(p0, nodeType0);
        var node1 = new Node(p1, nodeType1);

        // Each piece reuses the previous piece's end node as its start, so neighbouring pieces
        // share one Node instance.
        if (i > 0)
          node0 = ret[i - 1].Node1;

        ret.Add(new Edge(node0, node1, Validity));
      }

      return ret;
    }

    public double DistanceTo(Polyline polyline)
    {
      Line line = this.Line;
      double d = double.MaxValue;
      // Stops at the first segment that touches this edge, since no smaller distance is possible.
      foreach (var el in polyline.GetSegments())
      {
        var td = Distance(line, el);
        if (td <= 0.0)
          return 0.0;
        d = Math.Min(d, td);
      }
      return d;
    }

    private double Distance(Line A, Line B)
    {
      // Collinear overlapping case or intersection
      double a, b;
      // A positive tolerance with finite lines reports a hit only where the segments meet; parallel
      // segments are not reported and are measured by the point-to-segment checks below.
      if (Intersection.LineLine(A, B, out a, out b, RhinoMath.ZeroTolerance, true))
      {
        if (a >= 0.0 && a <= 1.0 && b >= 0.0 && b <= 1.0)
          return 0.0;
      }

      // Collinear disjoint case
      double d = double.MaxValue;
      // For segments that do not cross in a plane, the closest pair of points always includes an
      // endpoint of one segment, so these four clamped point-to-segment distances give the segment
      // distance.
      d = Math.Min(d, A.DistanceTo(B.From, true));
      d = Math.Min(d, A.DistanceTo(B.To, true));
      d = Math.Min(d, B.DistanceTo(A.From, true));
      d = Math.Min(d, B.DistanceTo(A.To, true));
      return d;
    }
  }
}
