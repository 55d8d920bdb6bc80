using System;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Geometry.Voronoi
{
  /// <summary>
  /// Planar convex cell around a site M, the twin of Cell3: it starts as a boundary polygon C and
  /// is cut by lines, keeping the side that holds M. C lists the corners once (not closed).
  /// </summary>
  public class Cell2
  {
    /// <summary>
    /// The site of the cell.
    /// </summary>
    public Node2 M;
    /// <summary>
    /// The corners of the cell polygon, in order.
    /// </summary>
    public List<Node2> C;

    /// <summary>
    /// Initializes a cell around a site, bounded by a copy of the given polygon.
    /// </summary>
    public Cell2(Node2 site, IEnumerable<Node2> boundary)
    {
      M = site;
      C = new List<Node2>();
      if (boundary != null)
        foreach (Node2 node in boundary)
          if (node != null) C.Add(new Node2(node));
    }
    /// <summary>
    /// Initializes a cell around a site, bounded by a square that holds the circle of the given
    /// radius around the site.
    /// </summary>
    public Cell2(Node2 site, double radius)
    {
      M = site;
      C = new List<Node2>
      {
        new Node2(site.x - radius, site.y - radius),
        new Node2(site.x + radius, site.y - radius),
        new Node2(site.x + radius, site.y + radius),
        new Node2(site.x - radius, site.y + radius)
      };
    }

    /// <summary>
    /// The distance from the site to the farthest corner (0 for an empty cell).
    /// </summary>
    public double Radius()
    {
      double r2 = 0.0;
      foreach (Node2 node in C)
        r2 = Math.Max(r2, node.DistanceSquared(M));
      return Math.Sqrt(r2);
    }

    #region slicing
    /// <summary>
    /// Cuts the cell with the bisector between the site and another node, keeping the half that
    /// is nearer to the site. Returns true if the cell changed.
    /// </summary>
    public bool Slice(Node2 other)
    {
      if (other == null) return false;
      double nx = other.x - M.x, ny = other.y - M.y;
      if (nx == 0.0 && ny == 0.0) return false;
      double mx = 0.5 * (other.x + M.x), my = 0.5 * (other.y + M.y);
      // A point p is kept when (p - mid)·n <= 0.
      return Clip((x, y) => -((x - mx) * nx + (y - my) * ny));
    }
    /// <summary>
    /// Cuts the cell with a line, keeping the side that holds the site. A line through the site
    /// does not cut. Returns true if the cell changed.
    /// </summary>
    public bool Slice(Line2 line)
    {
      if (line == null) return false;
      double sm = line.Side(M.x, M.y);
      if (sm == 0.0) return false;
      double sign = Math.Sign(sm);
      return Clip((x, y) => sign * line.Side(x, y));
    }

    /// <summary>
    /// Keeps the part of the polygon where the function is zero or positive.
    /// </summary>
    private bool Clip(Func<double, double, double> keep)
    {
      if (C.Count == 0) return false;

      bool changed = false;
      List<Node2> result = new List<Node2>(C.Count + 1);
      for (int i = 0; i < C.Count; i++)
      {
        Node2 a = C[i];
        Node2 b = C[(i + 1) % C.Count];
        double fa = keep(a.x, a.y);
        double fb = keep(b.x, b.y);

        if (fa >= 0.0) result.Add(a);
        else changed = true;

        if ((fa >= 0.0) != (fb >= 0.0) && fa != fb)
        {
          double t = fa / (fa - fb);
          Node2 cross = new Node2(a.x + t * (b.x - a.x), a.y + t * (b.y - a.y));
          if (!cross.Coincident(a) && !cross.Coincident(b)) result.Add(cross);
          changed = true;
        }
      }
      C = result;
      return changed;
    }
    #endregion

    #region conversion
    /// <summary>
    /// The edges of the cell, from each corner to the next.
    /// </summary>
    public List<Line2> Edges()
    {
      List<Line2> edges = new List<Line2>(C.Count);
      for (int i = 0; i < C.Count; i++)
        edges.Add(new Line2(C[i], C[(i + 1) % C.Count]));
      return edges;
    }

    /// <summary>
    /// The cell outline as a closed polyline at z = 0, or null when the cell has fewer than two
    /// corners.
    /// </summary>
    public Polyline ToPolyline()
    {
      if (C.Count < 2) return null;
      Polyline poly = new Polyline(C.Count + 1);
      foreach (Node2 node in C)
        poly.Add(node.x, node.y, 0.0);
      poly.Add(C[0].x, C[0].y, 0.0);
      return poly;
    }

    /// <summary>
    /// The cell outline limited to the circle of the given radius around the site, as lines along
    /// the cell edges and arcs along the circle. Null when nothing of the cell lies in the circle.
    /// </summary>
    public PolyCurve ToPolyCurve(double radius)
    {
      if (C.Count < 3 || radius <= 0.0) return null;

      // Orient counter-clockwise so arcs can run counter-clockwise from an exit to the next entry.
      List<Node2> poly = new List<Node2>(C);
      double area = 0.0;
      for (int i = 0; i < poly.Count; i++)
      {
        Node2 a = poly[i], b = poly[(i + 1) % poly.Count];
        area += a.x * b.y - b.x * a.y;
      }
      if (area < 0.0) poly.Reverse();

      // The part of each edge inside the circle, as parameters on the edge.
      List<Node2[]> pieces = new List<Node2[]>();
      double r2 = radius * radius;
      for (int i = 0; i < poly.Count; i++)
      {
        Node2 a = poly[i], b = poly[(i + 1) % poly.Count];
        double dx = b.x - a.x, dy = b.y - a.y;
        double fx = a.x - M.x, fy = a.y - M.y;
        double qa = dx * dx + dy * dy;
        double qb = 2.0 * (fx * dx + fy * dy);
        double qc = fx * fx + fy * fy - r2;
        double disc = qb * qb - 4.0 * qa * qc;
        if (qa == 0.0 || disc <= 0.0) continue;
        double sq = Math.Sqrt(disc);
        double t0 = Math.Max(0.0, (-qb - sq) / (2.0 * qa));
        double t1 = Math.Min(1.0, (-qb + sq) / (2.0 * qa));
        if (t1 <= t0) continue;
        pieces.Add(new Node2[] { new Node2(a.x + t0 * dx, a.y + t0 * dy), new Node2(a.x + t1 * dx, a.y + t1 * dy) });
      }

      PolyCurve curve = new PolyCurve();
      Point3d centre = new Point3d(M.x, M.y, 0.0);
      if (pieces.Count == 0)
      {
        // No edge reaches into the circle: either the circle lies wholly inside the cell, or the
        // cell lies outside the circle.
        if (!new Region2(poly).Contains(M)) return null;
        curve.Append(new Arc(new Circle(centre, radius), new Interval(0.0, Math.PI)));
        curve.Append(new Arc(new Circle(centre, radius), new Interval(Math.PI, 2.0 * Math.PI)));
        return curve;
      }

      for (int i = 0; i < pieces.Count; i++)
      {
        Node2[] piece = pieces[i];
        Node2[] next = pieces[(i + 1) % pieces.Count];
        curve.Append(new Line(piece[0].x, piece[0].y, 0.0, piece[1].x, piece[1].y, 0.0));
        if (piece[1].DistanceSquared(next[0]) > 1e-20)
        {
          // Leave the cell edge and follow the circle counter-clockwise to the next entry.
          double a0 = Math.Atan2(piece[1].y - M.y, piece[1].x - M.x);
          double a1 = Math.Atan2(next[0].y - M.y, next[0].x - M.x);
          while (a1 <= a0) a1 += 2.0 * Math.PI;
          double am = 0.5 * (a0 + a1);
          Point3d mid = new Point3d(M.x + radius * Math.Cos(am), M.y + radius * Math.Sin(am), 0.0);
          curve.Append(new Arc(new Point3d(piece[1].x, piece[1].y, 0.0), mid, new Point3d(next[0].x, next[0].y, 0.0)));
        }
      }
      return curve;
    }
    #endregion

  }
}
