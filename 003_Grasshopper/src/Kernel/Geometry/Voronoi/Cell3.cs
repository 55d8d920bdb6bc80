using System;
using Rhino;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace Grasshopper.Kernel.Geometry.Voronoi
{
  /// <summary>
  /// Convex cell around a site, built from a box and cut by planes; facets are closed polylines, so
  /// the last vertex repeats the first.
  /// </summary>
  public class Cell3  //3d convex cell, usually in the form of a cube or octahedron at the start, inside a voronoi container
  {
    Point3d m_center;
    double m_tolerance;
    List<Cell3Facet> m_facets = new List<Cell3Facet>();

    /// <summary>
    /// Initializes a new convex cell, using a Box as reference.
    /// </summary>
    /// <param name="center"></param>
    /// <param name="box"></param>
    public Cell3(Point3d center, Box box)
    {
      // A zero-volume box has no interior to clip, so it is rejected up front.
      if (box.Volume == 0.0) { throw new InvalidOperationException("Cell box must have a positive volume"); }
      m_center = center;
      Point3d[] corners = box.GetCorners();

      //facets oriented outwards. We can use it later
      m_facets.Add(new Cell3Facet(new Point3d[] { corners[3], corners[2], corners[1], corners[0], corners[3] }));
      // Each facet lists four box corners and repeats the first, so every facet starts out as a
      // closed five-point polyline.
      m_facets.Add(new Cell3Facet(new Point3d[] { corners[0], corners[1], corners[5], corners[4], corners[0] }));
      m_facets.Add(new Cell3Facet(new Point3d[] { corners[1], corners[2], corners[6], corners[5], corners[1] }));
      m_facets.Add(new Cell3Facet(new Point3d[] { corners[2], corners[3], corners[7], corners[6], corners[2] }));
      m_facets.Add(new Cell3Facet(new Point3d[] { corners[3], corners[0], corners[4], corners[7], corners[3] }));
      m_facets.Add(new Cell3Facet(new Point3d[] { corners[4], corners[5], corners[6], corners[7], corners[4] }));

      foreach (var f in m_facets)
      {
        // Original marks facets taken from the box; BoundaryCount counts these, and facets made by
        // slicing are flagged false.
        f.Original = true;
      }

      // Tolerance scales with the box diagonal from corner 0 to 6, so a 10-unit diagonal gives
      // 1e-6.
      Tolerance = 0.0000001 * corners[0].DistanceTo(corners[6]);
    }


    /// <summary>
    /// Deep copy: each facet is copied through the Cell3Facet constructor, so slicing the copy
    /// leaves the source cell untouched.
    /// </summary>
    public Cell3(Cell3 other)
    {
      m_center = other.m_center;
      m_tolerance = other.m_tolerance;

      foreach (var f in other.m_facets)
      {
        m_facets.Add(new Cell3Facet(f));
      }
    }


    /// <summary>
    /// Gets a list of facets
    /// </summary>
    public List<Cell3Facet> Facets
    {
      // The live list is returned, so changes made by the caller change the cell itself.
      get { return m_facets; }
    }


    /// <summary>
    /// Gets the number of boundary facets
    /// </summary>
    public int BoundaryCount
    {
      get
      {
        int count = 0;
        for (int i = 0; i < m_facets.Count; i += 1)
        {
          if (m_facets[i].Original) { count += 1; }
        }
        return count;
      }
    }


    /// <summary>
    /// Gets a point at the center of the cell. Cell midpoints are also the sites where the cell was generated. 
    /// </summary>
    public Point3d Center
    {
      get { return m_center; }
    }


    /// <summary>
    /// Gets or sets a tolerance value. The absolute value is used. 
    /// </summary>
    public double Tolerance
    {
      get { return m_tolerance; }
      set { m_tolerance = Math.Abs(value); }
    }


    /// <summary>
    /// Gets an angle tolerance value in radians. This value is always positive. Default is 0.01 degrees. 
    /// </summary>
    public double AngleTolerance
    {
      get { return RhinoMath.ToRadians(0.01); }
    }


    /// <summary>
    /// Constructs a mid plane between 2 points (perpendicular to vector A->B, containing point (0.5(A+B))) 
    /// </summary>
    public static Rhino.Geometry.Plane MidPlane(Point3d A, Point3d B)
    {
      // Coincident points give no normal direction, so the result is Plane.Unset.
      if (A == B) { return Rhino.Geometry.Plane.Unset; }
      Point3d C = 0.5 * (A + B);
      Vector3d v = B - A;
      // The normal points from A toward B, so with B as the cell center, the center lies on the
      // positive side.
      return new Rhino.Geometry.Plane(C, v);
    }


    /// <summary>
    /// Slices the cell at the specified point. This method has the same effect as 
    /// multiple calls to Slice(Plane) using the midplanes between the point 
    /// and the center of the cell. 
    /// </summary>
    /// <param name="pt"></param>
    public void Slice(Point3d pt)
    {
      // A point equal to the site would give an unset mid-plane, so it is skipped.
      if (pt == m_center) { return; }
      Slice(MidPlane(pt, m_center));
    }


    public void Slice(IEnumerable<Point3d> pt)
    {
      Slice(pt.ToArray());
    }


    /// <summary>
    /// Slices the cell along the locus of midpoints of the cell's site and the 
    /// specified points. This method sorts the points and slices along the midplanes 
    /// in order of the closest points. 
    /// </summary>
    /// <param name="pt"></param>
    public void Slice(Point3d[] pt)
    {
      double[] d = new double[pt.Length];
      Rhino.Geometry.Plane[] p = new Rhino.Geometry.Plane[pt.Length];

      int index = -1;
      for (int i = 0; i < pt.Length; i++)
      {
        double dist = m_center.DistanceTo(pt[i]);
        // Points that coincide with the site are skipped because their mid-plane would be
        // undefined.
        if (dist < 1e-32) { continue; }

        // index counts only kept points, so d and p are trimmed to index + 1 entries below.
        index += 1;
        d[index] = dist;
        p[index] = MidPlane(pt[i], m_center);
      }

      if (index < pt.Length - 1)
      {
        Array.Resize(ref d, index + 1);
        Array.Resize(ref p, index + 1);
      }

      // The planes are sorted by the distance of their points, so nearer points cut first and
      // shrink the cell before the farther cuts.
      Array.Sort(d, p); //sorts the planes from the closer to the farther distances, in this way preventing undesired degenerate results
      for (int i = 0; i < p.Length; i++) { Slice(p[i]); }
    }


    /// <summary>
    /// Slices the cell with the specified plane, keeping points that are behind the plane. 
    /// </summary>
    /// <param name="section"></param>
    public void Slice(Rhino.Geometry.Plane section)
    {
      // Quick test using each facet's midpoint and radius: if no facet can reach the plane, the
      // cell is left alone or emptied without cutting.
      bool allPositive = true;
      bool allNegative = true;
      foreach (Cell3Facet f in m_facets)
      {
        double dist = section.DistanceTo(f.MidPoint);

        // The plane passes within this facet's radius, so it may cross the facet and a full cut is
        // needed.
        if (Math.Abs(dist) <= f.Radius)
        {
          allNegative = false;
          allPositive = false;
          break;
        }

        if (dist < 0.0)
        {
          allNegative = false;
          if (!allPositive) break;
        }
        else if (dist > 0.0)
        {
          allPositive = false;
          if (!allNegative) break;
        }
      }

      if (allNegative) { return; } // No facets cross or fall on this plane
      // Every facet lies on the positive side of the plane, so the cell is emptied.
      if (allPositive) { m_facets.Clear(); return; } // Everything has been cut..
      List<Line> sectionLines = new List<Line>();


      // Slice each facet in temporary list
      for (int i = m_facets.Count - 1; i >= 0; i--)
      {
        Cell3Facet newFacet = SliceFacet(m_facets[i], section, sectionLines);
        // With fewer than 4 points, including the closing repeat, the polygon has at most two
        // distinct corners and is dropped.
        if (newFacet == null || newFacet.Count() < 4)
        {
          m_facets.RemoveAt(i);
        }
        else
        {
          m_facets[i] = newFacet;
        }
      }

      // Join section lines into a polyline's vertices
      if (sectionLines.Count > 2)
      {
        Cell3Facet newfacet = new Cell3Facet();
        newfacet.Original = false;
        newfacet.Add(sectionLines[0].From);
        newfacet.Add(sectionLines[0].To);
        sectionLines.RemoveAt(0);

        while (true)
        {
          // Stops when no remaining line touches either end of the chain, so any unmatched lines
          // are dropped.
          if (!GrowPolyline(newfacet, sectionLines))
            break;

          if (sectionLines.Count == 0)
            break;
        }         

        if (!newfacet.IsClosed) 
        { 
          newfacet.Add(newfacet[0]); 
        }

        m_facets.Add(newfacet);
      }
    }


    private Cell3Facet SliceFacet(Cell3Facet facet, Rhino.Geometry.Plane section, List<Line> lines)
    {
      double d = section.DistanceTo(facet.MidPoint);
      // A facet wholly on the negative side, with margin, is discarded; one wholly on the positive
      // side is kept as it is.
      if (d < 0) { if (-d > facet.Radius + 2 * Tolerance) { return null; } }
      else if (d > 0) { if (d > facet.Radius + 2 * Tolerance) { return facet; } }

      double[] distances = new double[facet.Count()];
      bool allNegative = true;
      bool allPositive = true;

      for (int i = 0; i <= facet.Count() - 2; i++)
      {
        double dist = section.DistanceTo(facet[i]);
        // Vertices within Tolerance of the plane snap to zero, so they count as lying on the cut.
        if (Math.Abs(dist) <= Tolerance) { dist = 0; }
        distances[i] = dist;
        if (dist > 0) { allNegative = false; }
        else if (dist < 0) { allPositive = false; }
      }
      // The closing vertex copies the first distance, so the i + 1 lookups below stay in range.
      distances[facet.Count() - 1] = distances[0];

      if (allNegative) { return null; }
      if (allPositive) { return facet; }

      var insertions = new List<Point3d>(2);
      var result = new Cell3Facet();
      result.Original = facet.Original;
      for (int i = 0; i <= facet.Count() - 2; i++)
      {
        if (distances[i] == 0)
        {
          insertions.Add(facet[i]);
          result.Add(facet[i]);
        }
        else if (distances[i] > 0)
        {
          result.Add(facet[i]);
          if (distances[i + 1] < 0)
          {
            // Linear interpolation by distance ratio: distances 2 and -3 give k = 0.4 along the
            // edge.
            double k = distances[i] / (distances[i] + Math.Abs(distances[i + 1]));
            Point3d pt = facet[i] + k * (facet[i + 1] - facet[i]);
            // The point is projected onto the plane to remove drift before it is shared with the
            // cap facet.
            pt = section.ClosestPoint(pt);
            result.Add(pt);
            insertions.Add(pt);
          }
        }
        else if (distances[i + 1] > 0)
        {
          double k = Math.Abs(distances[i]) / (Math.Abs(distances[i]) + distances[i + 1]);
          Point3d pt = facet[i] + k * (facet[i + 1] - facet[i]);
          pt = section.ClosestPoint(pt);
          result.Add(pt);
          insertions.Add(pt);
        }
      }

      // Successive crossing points form the facet's cut edges, which are later joined into the cap
      // facet.
      if (insertions.Count >= 2)
      {
        for (int i = 0; i <= insertions.Count - 2; i++)
        {
          lines.Add(new Line(insertions[i], insertions[i + 1]));
        }
      }
      if (result.Count() <= 2) { return null; }
      if (!result.IsClosed) { result.Add(result[0]); }
      return result;
    }


    private bool GrowPolyline(Polyline polyline, List<Line> segments)
    {
      // Needs at least two points, because the end directions read polyline[1] and polyline[last -
      // 1].
      int last = polyline.Count() - 1;
      Point3d first = polyline[0];
      Point3d end = polyline[last];

      Vector3d startDir = polyline[0] - polyline[1];
      Vector3d endDir = polyline[last] - polyline[last - 1];

      for (int i = 0; i <= segments.Count - 1; i++)
      {
        Line t = segments[i];
        // A segment attaches at an end only when it points the same way as the chain end, which
        // keeps the cap facet oriented one way.
        if (t.From.DistanceTo(first) < this.Tolerance && startDir.IsParallelTo(t.Direction, this.AngleTolerance) >= 0)
        {
          segments.RemoveAt(i);
          polyline.Insert(0, t.To); return true;
        }
        if (t.From.DistanceTo(end) < this.Tolerance && endDir.IsParallelTo(t.Direction, this.AngleTolerance) >= 0)
        {
          segments.RemoveAt(i);
          polyline.Add(t.To); return true;
        }
        if (t.To.DistanceTo(first) < this.Tolerance && startDir.IsParallelTo(t.Direction, this.AngleTolerance) <= 0)
        {
          segments.RemoveAt(i);
          polyline.Insert(0, t.From); return true;
        }
        if (t.To.DistanceTo(end) < this.Tolerance && endDir.IsParallelTo(t.Direction, this.AngleTolerance) <= 0)
        {
          segments.RemoveAt(i);
          polyline.Add(t.From); return true;
        }
      }
      return false;
    }


    /// <summary>
    /// Converts the cell into a Brep. If unsuccessful, this method returns null. 
    /// </summary>
    /// <returns></returns>
    public Brep ToBrep()
    {
      if (m_facets.Count == 0) { return null; }
      //configure Rhino settings so as to run Plane Surface operations (Angle Tolerance, doc tolerances, etc.)
      RhinoDoc doc = Instances.ActiveRhinoDoc;
      // The document tolerance is used by CreatePlanarBreps; it is lowered for each facet and then
      // restored.
      double tol = doc.ModelAbsoluteTolerance;


      var breps = new List<Brep>();
      foreach (Cell3Facet f in m_facets)
      {
        double min = 0;
        f.CleanUp(Math.Max(this.Tolerance * 0.1, 1e-10), ref min); //tolerance treshold for deleting duplicated points

        bool changed_tol = false;
        // The tolerance is kept below half of the value that CleanUp writes to min.
        if (tol > 0.5 * min)
        {
          changed_tol = true;
          doc.ModelAbsoluteTolerance = 0.5 * min;
        }
        //turn facets into planar breps
        PolylineCurve pc = new PolylineCurve(f);
        var s = Brep.CreatePlanarBreps(pc);
        pc.Dispose(); pc = null;

        if (changed_tol) { doc.ModelAbsoluteTolerance = tol; }
        if (s == null) { continue; }
        // A facet that yields no planar Brep, or more than one, is skipped.
        if (s.Length != 1) { continue; }
        breps.Add(s[0]);
      }

      // Only the first joined piece is returned; any other pieces are dropped.
      var sol = Brep.JoinBreps(breps, 5 * m_tolerance); //join facets to form the closed and coherent representation of the original faceted voronoi cell          
      foreach (var f in breps) { f.Dispose(); }
      breps.Clear();

      if (sol == null) { return null; }
      if (sol.Length == 0) { return null; }
      return sol[0];
    }
  }
}
