/*
 * Holds an ordered list of offset edges and carries it through the offset pipeline. Edges are
 * appended in polyline order, ShatterSegments splits them where they cross each other,
 * ComputeValidity tags each piece against the base polyline, and FindLoops walks the pieces into
 * separate sub-chains that ToPolyline turns into output. The order of _edges matters throughout,
 * because start and end points, closure and loop walking all read neighbouring indices. AddToRhino
 * bakes a labelled view of the edges for inspection.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using Grasshopper.Kernel.Geometry;
using Rhino;
using Rhino.DocObjects;
using Rhino.Display;
using Grasshopper;

namespace CurveComponents.Offset
{
  public class EdgeChain
  {
    readonly List<Edge> _edges = new List<Edge>();
    public EdgeChain()
    {
    }
    public int Count { get { return _edges.Count; } }

    /// <summary>
    /// The start, end and type properties read the first and last edges, so they need a non-empty
    /// chain.
    /// </summary>
    public Point3d PointAtStart { get { return _edges[0].Node0.Point; } }

    public Point3d PointAtEnd { get { return _edges[Count - 1].Node1.Point; } }

    public NodeType TypeAtStart { get { return _edges[0].Node0.Type; } }

    public NodeType TypeAtEnd { get { return _edges[Count - 1].Node1.Type; } }

    public bool IsClosed
    {
      get
      {
        if (Count < 2)
          return false;
        // Closure compares positions, not node identity, within Node.CoincidenceTolerance.
        return PointAtStart.DistanceTo(PointAtEnd) < Node.CoincidenceTolerance;
      }
    }

    public bool ContainsInvalidEdges
    {
      get
      {
        foreach (var edge in _edges)
        {
          if (edge.Validity != EdgeValidity.Valid)
            return true;
        }
        return false;
      }
    }

    public void AddEdge(Edge segment)
    {
      _edges.Add(segment);
    }

    public void ShatterSegments()
    {
      if (_edges.Count < 2)
        return;

      var intersections = new List<List<double>>();
      for (int i = 0; i < _edges.Count; i++)
        intersections.Add(new List<double>());

      // Every pair of edges is tested once. Requiring both parameters strictly inside (0,1)
      // ignores the shared endpoints of consecutive edges and records only real crossings. Each
      // parameter goes to its own edge's list.
      for (int il = 0; il < _edges.Count - 1; il++)
      {
        var line0 = _edges[il].Line;

        for (int ik = il + 1; ik < _edges.Count; ik++)
        {
          var line1 = _edges[ik].Line;

          double a, b;
          if (Rhino.Geometry.Intersect.Intersection.LineLine(line0, line1, out a, out b, 0.0, true))
          {
            if (a > 0.0 && a < 1.0 && b > 0.0 && b < 1.0)
            {
              intersections[il].Add(a);
              intersections[ik].Add(b);
            }
          }
        }
      }
      var shatteredEdges = new List<Edge>();

      // Pieces are appended in the original edge order, so the chain stays ordered along the
      // outline.
      for (int i = 0; i < _edges.Count; i++)
        shatteredEdges.AddRange(_edges[i].Shatter(intersections[i]));

      _edges.Clear();
      _edges.AddRange(shatteredEdges);
    }

    public void ComputeValidity(Polyline baseShape, double offsetDistance)
    {
      // Compute validity
      for (int i = 0; i < _edges.Count; i++)
      {
        var edge = _edges[i];
        // Edges that already have a state, such as the AntiParallel ones set in
        // OffsetShape.CreateOffsetChain, keep it.
        if (edge.Validity != EdgeValidity.Unset)
          continue;

        var validity = EdgeValidity.Valid;

        var distance = edge.DistanceTo(baseShape);
        // Example with offsetDistance 1.0: a piece 0.4 from the base shape is TooClose, and one
        // within 1e-8 is Intersecting. A piece at 0.9999995 counts as Valid because the threshold
        // is 1.0 minus ZeroLengthTolerance, which is 0.999999.
        if (distance < Node.CoincidenceTolerance)
          validity = EdgeValidity.Intersecting;
        else if (distance < offsetDistance - Node.ZeroLengthTolerance)
          validity = EdgeValidity.TooClose;

        _edges[i].Validity = validity;
      }
    }

    public void RemoveInvalidEdges()
    {
    }

    /// <summary>
    /// Marks the edge at index and the run of neighbours around it up to the nearest crossing node
    /// in each direction, treating the list as a closed loop. It then removes all marked edges,
    /// working from the back so the remaining indices stay valid.
    /// </summary>
    private void RemoveEdge(int index)
    {
      var remove = new List<bool>();
      foreach (var edge in _edges)
        remove.Add(false);

      remove[index] = true;

      // Walk in the negative index direction
      int i0 = index;
      while (true)
      {
        // The walk stops before stepping past an edge whose start is a crossing. It also stops on
        // reaching an edge that is already marked, which ends the loop when the chain has no
        // crossing at all.
        if (_edges[i0].Node0.Type == NodeType.Cross)
          break;

        i0--;
        if (i0 < 0)
          i0 = _edges.Count - 1;

        if (remove[i0])
          break;
        remove[i0] = true;
      }

      // Walk in the positive index direction
      int i1 = index;
      while (true)
      {
        if (_edges[i1].Node1.Type == NodeType.Cross)
          break;

        i1++;
        if (i1 >= _edges.Count)
          i1 = 0;

        if (remove[i1])
          break;
        remove[i1] = true;
      }
      for (int i = _edges.Count - 1; i >= 0; i--)
      {
        if (remove[i])
          _edges.RemoveAt(i);
      }
    }

    public void AddToRhino()
    {
      var doc = Instances.ActiveRhinoDoc;

      // i starts at -1 and is incremented first, so inside the loop it equals the current edge's
      // index shown in the dot.
      int i = -1;
      foreach (var edge in _edges)
      {
        i++;

        var line = edge.Line;

        // Display a dot at the mid point of each edge with its index number

        AddDot(doc, i.ToString(), line.PointAt(0.5), System.Drawing.Color.White);

        // Display edge validity

        if (edge.IsValid)
        {
          AddLine(doc, line, System.Drawing.Color.SeaGreen);
        }
        else
        {
          AddLine(doc, line, System.Drawing.Color.Crimson);
          // Invalid edges also get a dot naming their EdgeValidity value, placed off-centre so it
          // does not cover the index dot.
          AddDot(doc, edge.Validity.ToString(), line.PointAt(0.35), System.Drawing.Color.DarkRed);
        }

        // Display node type
        if (edge.Node0.Type == NodeType.Cross)
        {
          // Only each edge's start node is marked: x for a crossing, v for an original offset
          // vertex.
          AddDot(doc, "x", line.PointAt(0.0), System.Drawing.Color.Indigo);
        }
        else
        {
          AddDot(doc, "v", line.PointAt(0.0), System.Drawing.Color.MediumOrchid);
        }
      }
    }

    private void AddLine(RhinoDoc doc, Line line, System.Drawing.Color color)
    {
      var att = doc.CreateDefaultAttributes();
      att.ColorSource = ObjectColorSource.ColorFromObject;
      att.ObjectColor = color;
      doc.Objects.AddLine(line, att);
      att.Dispose();
    }

    private void AddDot(RhinoDoc doc, string text, Point3d point, System.Drawing.Color color)
    {
      var att = doc.CreateDefaultAttributes();
      att.ColorSource = ObjectColorSource.ColorFromObject;
      att.ObjectColor = color;
      var dot = new TextDot(text, point);
      doc.Objects.AddTextDot(dot, att);
      dot.Dispose();
      att.Dispose();
    }

    public Polyline ToPolyline()
    {
      var pl = new Polyline();
      // Needs at least one edge. Consecutive edges are expected to share end and start points, so
      // only the first start point plus every end point is added.
      pl.Add(_edges[0].Node0.Point);
      foreach (var edge in _edges)
      {
        pl.Add(edge.Node1.Point);
      }
      return pl;
    }

    public List<EdgeChain> FindLoops()
    {
      var output = new List<EdgeChain>();

      // map[i] holds the index of the output chain that claimed edge i, or -1 while the edge is
      // unclaimed; sum counts claimed edges.
      var map = new List<int>(this.Count);
      for (int i = 0; i < Count; i++)
        map.Add(-1);

      int sum = 0;
      while (sum != Count)
      {
        bool found = false;
        // Each unclaimed edge starts a new chain, which follows FindNextEdge until the chain
        // closes or no continuation is found. A single pass therefore claims every edge, and the
        // outer loop then ends.
        for (int i = 0; i < Count; i++)
        {
          if (map[i] != -1)
            continue;

          found = true;

          int n = output.Count;
          var chain = new EdgeChain();
          output.Add(chain);

          int j = i;
          while (true)
          {
            chain.AddEdge(_edges[j]);
            map[j] = n;
            sum++;

            if (chain.IsClosed)
              break;

            j = FindNextEdge(j, map);
            if (j < 0)
              break;
          }
        }
        if (!found)
          break;
      }

      return output;
    }

    private int FindNextEdge(int index, List<int> map)
    {
      var edge = _edges[index];

      int start = index;
      // An end at an offset vertex continues to the next edge in cyclic order, but only if that
      // edge is unclaimed.
      if (edge.Node1.Type == NodeType.Offset)
      {
        start += 1;
        if (start >= Count)
          start = 0;
        if (map[start] != -1)
          return -1;
        RhinoApp.WriteLine("Connect edge {0} to {1}.", index, start);
        return start;
      }
      else if (edge.Node1.Type == NodeType.Cross)
      {
        // At a crossing the search starts two places ahead and skips index+1, because after
        // shattering that piece continues the same original edge through the crossing. Skipping it
        // makes the walk turn onto the other branch. The first unclaimed edge that starts at a
        // crossing node within tolerance of this end is taken, wrapping around until the search
        // comes back to index.
        for (int i = start + 2; i < int.MaxValue; i++)
        {
          while (i >= Count)
            i -= Count;

          if (i == index)
            break;

          if (map[i] != -1)
            continue;

          if (_edges[i].Node0.Type != NodeType.Cross)
            continue;

          var dist = edge.Node1.Point.DistanceTo(_edges[i].Node0.Point);
          if (dist > Node.CoincidenceTolerance)
            continue;

          RhinoApp.WriteLine("Connect edge {0} to {1}.", index, i);
          return i;
        }
      }
      return -1;
    }

    /// <summary>
    /// Alternative loop split that walks the edges once, in order, with a stack of open chains.
    /// Each edge joins the chain on top of the stack. A chain whose ends meet within 1e-12 moves to
    /// the output, and a chain ending at a crossing pushes a fresh chain. Chains still open at the
    /// end are appended to the output as well.
    /// </summary>
    public List<EdgeChain> FindLoops2()
    {
      var output = new List<EdgeChain>();

      var stack = new Stack<EdgeChain>();

      for (int i = 0; i < _edges.Count; i++)
      {
        if (stack.Count == 0)
          stack.Push(new EdgeChain());

        var edge = _edges[i];

        var chain = stack.Peek();
        chain.AddEdge(edge);

        var p0 = chain.PointAtStart;
        var p1 = chain.PointAtEnd;

        if (p0.DistanceTo(p1) < 1.0e-12)
        {
          output.Add(chain);
          stack.Pop();
        }
        else if (chain.TypeAtEnd == NodeType.Cross)
        {
          stack.Push(new EdgeChain());
          continue;
        }
      }

      output.AddRange(stack);

      return output;
    }
  }
}
