/*
 * Interactive point getter for one corner of an eight-corner twisted box. Each instance is built
 * from the corners picked so far. It uses that count to choose a prompt, a base point and a set of
 * guide segments, which it offers as snap points. While the cursor moves, it rebuilds the full
 * point list and draws guides, picked corners and the box edges that already have both ends. The
 * caller creates a new getter for every corner and reads Points after each successful pick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Input.Custom;
using Rhino.Geometry;
using Rhino.Collections;
using Grasshopper;
using Grasshopper.Kernel.Types;

namespace SquishyXMorphs
{
  public class GH_TwistedBoxGetter : GetPoint
  {
    /// <summary>
    /// Corners already picked, in prompt order. Corners 0–3 form the −z ring and 4–7 the +z ring.
    /// </summary>
    protected Point3dList m_original_pts;
    /// <summary>
    /// The picked corners plus the current cursor point. It stays null until the first mouse move.
    /// </summary>
    protected Point3dList m_pts;
    protected List<GH_TwistedBoxGetterGuide> m_guides = new List<GH_TwistedBoxGetterGuide>();
    
    public GH_TwistedBoxGetter(Point3dList corners)
    {
      m_original_pts = corners;

      Plane pl = Plane.WorldXY;
      // Guide directions come from the active construction plane. If anything in that chain of
      // calls throws, world XY is used instead.
      try { pl = Instances.ActiveRhinoDoc.Views.ActiveView.ActiveViewport.ConstructionPlane(); }
      catch { }

      switch (m_original_pts.Count)
      {
        case 0:
          SetCommandPrompt("First corner of twisted box (-x, -y, -z)");
          break;
        case 1:
          SetCommandPrompt("Second corner of twisted box (+x, -y, -z)");
          SetBasePoint(m_original_pts[0], true);
          // For the second corner, three axis guides of length 20 are centred on the first corner,
          // running from −10 to +10 along each plane axis.
          m_guides.Add(GH_TwistedBoxGetterGuide.TangentGuide(corners[0] - pl.XAxis * 10, pl.XAxis * 20));
          m_guides.Add(GH_TwistedBoxGetterGuide.TangentGuide(corners[0] - pl.YAxis * 10, pl.YAxis * 20));
          m_guides.Add(GH_TwistedBoxGetterGuide.TangentGuide(corners[0] - pl.ZAxis * 10, pl.ZAxis * 20));
          break;
        case 2:
          SetCommandPrompt("Third corner of twisted box (+x, +y, -z)");
          SetBasePoint(m_original_pts[1], true);
          // Suggests a third corner perpendicular to the 0→1 edge, starting at corner 1.
          m_guides.Add(GH_TwistedBoxGetterGuide.OrthoGuide(corners[0], corners[1], pl));
          break;
        case 3:
          SetCommandPrompt("Fourth corner of twisted box (-x, +y, -z)");
          SetBasePoint(m_original_pts[2], true);
          m_guides.Add(GH_TwistedBoxGetterGuide.OrthoGuide(corners[1], corners[2], pl));
          // Runs from corner 0 parallel to the 1→2 edge, so the fourth corner can close a
          // parallelogram.
          m_guides.Add(GH_TwistedBoxGetterGuide.TangentGuide(corners[0], corners[2] - corners[1]));
          break;
        case 4:
          SetCommandPrompt("Fifth corner of twisted box (-x, -y, +z)");
          SetBasePoint(m_original_pts[0], true);
          // Uses the mean length of the two bottom edges from corner 0. For example, lengths 4 and
          // 6 give l = 5, so the Z guide spans 10 units centred on corner 0.
          double l = 0.5 * (corners[0].DistanceTo(corners[1]) + corners[0].DistanceTo(corners[3]));
          // Normal to the plane fitted through the four bottom corners. It may be null if fitting
          // fails, which the loops below skip.
          m_guides.Add(GH_TwistedBoxGetterGuide.PerpGuide(corners[0], corners[0], corners[1], corners[2], corners[3]));
          m_guides.Add(GH_TwistedBoxGetterGuide.TangentGuide(corners[0] - pl.ZAxis * l, pl.ZAxis * (2 * l)));
          break;
        case 5:
          SetCommandPrompt("Sixth corner of twisted box (+x, -y, +z)");
          SetBasePoint(m_original_pts[4], true);
          m_guides.Add(GH_TwistedBoxGetterGuide.TangentGuide(corners[4], corners[1] - corners[0]));
          m_guides.Add(GH_TwistedBoxGetterGuide.TangentGuide(corners[1], corners[4] - corners[0]));
          break;
        case 6:
          SetCommandPrompt("Seventh corner of twisted box (+x, +y, +z)");
          SetBasePoint(m_original_pts[5], true);
          m_guides.Add(GH_TwistedBoxGetterGuide.OrthoGuide(corners[4], corners[5], pl));
          m_guides.Add(GH_TwistedBoxGetterGuide.TangentGuide(corners[2], corners[5] - corners[1]));
          break;
        case 7:
          SetCommandPrompt("Last corner of twisted box (-x, +y, +z)");
          SetBasePoint(m_original_pts[6], true);
          m_guides.Add(GH_TwistedBoxGetterGuide.OrthoGuide(corners[5], corners[6], pl));
          m_guides.Add(GH_TwistedBoxGetterGuide.TangentGuide(corners[3], corners[6] - corners[2]));
          m_guides.Add(GH_TwistedBoxGetterGuide.TangentGuide(corners[4], corners[3] - corners[0]));
          break;
        default:
          SetCommandPrompt("Invalid getter operation...");
          break;
      }
      // Lets the user press Enter with no point. The parameter treats the resulting Nothing as a
      // request to finish.
      AcceptNothing(true);

      if (m_original_pts.Count > 0)
      {
        foreach (Point3d corner in m_original_pts)
          AddSnapPoint(corner);
      }
      foreach (GH_TwistedBoxGetterGuide guide in m_guides)
      {
        if (guide == null) continue;
        // Guide endpoints become snap targets so the cursor can lock onto the suggested positions.
        AddSnapPoint(guide.A);
        AddSnapPoint(guide.B);
      }
      MouseMove += OnMouseMove;
      DynamicDraw += OnDynamicDraw;
    }

    public Point3dList Points { get { return m_pts; } }

    void OnMouseMove(object sender, GetPointMouseEventArgs e)
    {
      // A new list is built each time, so the caller's corner list is never appended to.
      m_pts = new Point3dList();
      m_pts.AddRange(m_original_pts);
      m_pts.Add(e.Point);
    }

    void OnDynamicDraw(object sender, GetPointDrawEventArgs e)
    {
      foreach (GH_TwistedBoxGetterGuide guide in m_guides)
      {
        if (guide == null) continue;
        // Each guide is drawn as solid extensions beyond both ends plus a dotted span between A
        // and B.
        e.Display.DrawLine(guide.L0, guide.A, System.Drawing.Color.DarkBlue, 1);
        e.Display.DrawLine(guide.L1, guide.B, System.Drawing.Color.DarkBlue, 1);
        e.Display.DrawDottedLine(guide.A, guide.B, System.Drawing.Color.DarkBlue);
        e.Display.DrawPoint(guide.A, System.Drawing.Color.DarkBlue);
        e.Display.DrawPoint(guide.B, System.Drawing.Color.DarkBlue);
      }
      foreach (Point3d pt in m_original_pts)
        e.Display.DrawPoint(pt, System.Drawing.Color.DarkBlue);
      // m_pts stays null until the first mouse move, so no edges are drawn before then.
      if (m_pts == null) return;
      // Edges appear as soon as both of their corners exist, and the newest corner follows the
      // cursor. The order is bottom ring 0‑1‑2‑3, then verticals 0‑4, 1‑5, 2‑6, 3‑7, then top ring
      // 4‑5‑6‑7.
      if (m_pts.Count >= 2) e.Display.DrawLine(m_pts[0], m_pts[1], System.Drawing.Color.DarkBlue);
      if (m_pts.Count >= 3) e.Display.DrawLine(m_pts[1], m_pts[2], System.Drawing.Color.DarkBlue);
      if (m_pts.Count >= 4) e.Display.DrawLine(m_pts[2], m_pts[3], System.Drawing.Color.DarkBlue);

      if (m_pts.Count >= 4) e.Display.DrawLine(m_pts[0], m_pts[3], System.Drawing.Color.DarkBlue);
      if (m_pts.Count >= 5) e.Display.DrawLine(m_pts[0], m_pts[4], System.Drawing.Color.DarkBlue);
      if (m_pts.Count >= 6) e.Display.DrawLine(m_pts[4], m_pts[5], System.Drawing.Color.DarkBlue);
      if (m_pts.Count >= 6) e.Display.DrawLine(m_pts[1], m_pts[5], System.Drawing.Color.DarkBlue);
      if (m_pts.Count >= 7) e.Display.DrawLine(m_pts[5], m_pts[6], System.Drawing.Color.DarkBlue);
      if (m_pts.Count >= 7) e.Display.DrawLine(m_pts[2], m_pts[6], System.Drawing.Color.DarkBlue);
      if (m_pts.Count >= 8) e.Display.DrawLine(m_pts[6], m_pts[7], System.Drawing.Color.DarkBlue);
      if (m_pts.Count >= 8) e.Display.DrawLine(m_pts[3], m_pts[7], System.Drawing.Color.DarkBlue);
      if (m_pts.Count >= 8) e.Display.DrawLine(m_pts[4], m_pts[7], System.Drawing.Color.DarkBlue);
    }

    /// <summary>
    /// Suggested segment from A to B. L0 and L1 are the ends of the same segment scaled by 2 about
    /// its midpoint.
    /// </summary>
    protected class GH_TwistedBoxGetterGuide
    {
      public Point3d A, B;
      public Point3d L0, L1;
      public GH_TwistedBoxGetterGuide(Point3d pt_A, Point3d pt_B)
      {
        Line l = new Line(pt_A, pt_B);
        A = pt_A;
        B = pt_B;
        // With A=(0,0,0) and B=(2,0,0), the midpoint is (1,0,0), so L0=(−1,0,0) and L1=(3,0,0).
        Transform s = Transform.Scale(l.PointAt(0.5), 2.0);
        l.Transform(s);
        L0 = l.From;
        L1 = l.To;
      }
      /// <summary>
      /// Segment through the anchor along the fitted plane's normal. Its half-length is the largest
      /// bounding-box extent of the points; for extents (4,2,0) it runs from anchor−4n to
      /// anchor+4n. Returns null when no plane fits.
      /// </summary>
      public static GH_TwistedBoxGetterGuide PerpGuide(Point3d anchor, params Point3d[] points)
      {
        Point3dList pts = new Point3dList(points);
        Plane pl;
        if (Plane.FitPlaneToPoints(pts, out pl) == PlaneFitResult.Failure)
          return null;
        BoundingBox bb = pts.BoundingBox;
        Vector3d vec = bb.Max - bb.Min;
        return new GH_TwistedBoxGetterGuide(
          anchor - pl.ZAxis * vec.MaximumCoordinate,
          anchor + pl.ZAxis * vec.MaximumCoordinate);
      }
      /// <summary>
      /// Perpendicular to the segment and to the plane normal, starting at seg1 and as long as the
      /// segment. It falls back to the plane X axis when the segment is parallel to the normal,
      /// because the cross product would otherwise vanish. With seg0=(0,0,0), seg1=(5,0,0) and
      /// world XY, the guide runs from (5,0,0) to (5,5,0).
      /// </summary>
      public static GH_TwistedBoxGetterGuide OrthoGuide(Point3d seg0, Point3d seg1, Plane plane)
      {
        if (!plane.IsValid)
          plane = Plane.WorldXY;
        Vector3d vec0 = seg0 - seg1;
        Vector3d vec1 = plane.ZAxis;
        if (vec0.IsParallelTo(vec1, 0.0001) != 0)
          vec1 = plane.XAxis;
        Vector3d vec2 = Vector3d.CrossProduct(vec0, vec1);
        vec2.Unitize();
        vec2 *= vec0.Length;
        return new GH_TwistedBoxGetterGuide(seg1, seg1 + vec2);
      }
      public static GH_TwistedBoxGetterGuide TangentGuide(Point3d anchor, Vector3d tangent)
      {
        return new GH_TwistedBoxGetterGuide(anchor, anchor + tangent);
      }
    }
  }
}
