using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Grasshopper.Kernel;
using GH_Util.MetaBall;

namespace Grasshopper.GUI
{
  /// <summary>
  /// <para>Provides useful utilty methods for working with GDI+</para>
  /// </summary>
  public sealed class GH_GDI_Util
  {
    private GH_GDI_Util()
    {

    }

    #region n-sided blobs

    /// <summary>
    /// Gives Points a total order so they can be used as SortedDictionary keys.
    /// </summary>
    private class PointComparer : IComparer<Point>
    {
      public PointComparer()
        : base()
      {

      }

      int IComparer<Point>.Compare(Point A, Point B)
      {
        //This comparer sorts by X values first and by Y values second.
        if (A.X < B.X) return -1;
        if (A.X > B.X) return 1;
        if (A.Y < B.Y) return -1;
        if (A.Y > B.Y) return 1;
        return 0;
      }
    }


    /// <summary>
    /// Creates a bounding envelope around a set of rectangles.
    /// </summary>
    /// <param name="boxes">Collection of boxes to process.</param>
    /// <param name="radius">Radius for filleting polygon corners.</param>
    /// <returns></returns>
    public static GraphicsPath FilletBoxOutline(IEnumerable<Rectangle> boxes, int radius)
    {
      if (boxes == null) throw new ArgumentNullException("boxes");

      // Null here means the boxes added up to no area at all.
      List<Point[]> Polylines = BoxUnion(boxes);
      if (Polylines == null) return null;

      GraphicsPath F = new GraphicsPath();
      foreach (Point[] boundary in Polylines)
      {
        GraphicsPath G = FilletPolyline(boundary, radius);
        if (G != null)
        {
          // Each outline is added as a separate figure; a null from FilletPolyline means a
          // degenerate outline, which is skipped.
          F.AddPath(G, true);
          G.Dispose();
        }
      }
      return F;
    }

    /// <summary>
    /// Performs a Boolean Union on an arbitrary number of rectangles.
    /// </summary>
    /// <param name="rectangles">Collection of rectangles to Union.</param>
    /// <returns>A list of path outlines, that describes the unions of the rectangles.</returns>
    public static List<Point[]> BoxUnion(IEnumerable<Rectangle> rectangles)
    {
      Rectangle[] Simple = SimplifyBoxes(rectangles);
      if (Simple == null) return null;

      List<Point[]> rc = new List<Point[]>();
      // Corner points already on some outline; a box whose bottom-left corner is here was already
      // traced as part of an earlier outline.
      SortedDictionary<Point, int> Used = new SortedDictionary<Point, int>(new PointComparer());

      for (int i = 0; i <= Simple.Length - 1; i++)
      {
        Rectangle src = Simple[i]; //Source box

        Point bl = new Point(src.X, src.Bottom); //Bottom-Left point
        if (Used.ContainsKey(bl)) continue; //Box already processed.

        List<Point> outline = new List<Point>();

        outline.Add(bl);
        // The walk starts at a bottom-left corner and moves up, tracing the boundary of the
        // touching boxes until it gets back to the first point.
        BoxUnion_MoveUp(bl, Simple, i, outline);

        for (int j = 0; j <= outline.Count - 1; j++) //Go over our newly created outline and mark all the points as used.
        {
          if (!Used.ContainsKey(outline[j])) Used.Add(outline[j], i);
        }

        //Sanitise outline by removing duplicate points and collinear points.
        for (int j = outline.Count - 2; j >= 1; j += -1)
        {
          if (outline[j].X == outline[j - 1].X && outline[j].X == outline[j + 1].X)
          {
            outline.RemoveAt(j);
            continue;
          }
          if (outline[j].Y == outline[j - 1].Y && outline[j].Y == outline[j + 1].Y)
          {
            outline.RemoveAt(j);
            continue;
          }
        }

        //Special case for lists that look like: P0, P1, ..., Pn-2, P0.
        //CloseFigure() on a set of points that look like this will cause it to be inaccurately filleted.
        if (outline.Count > 5)
        {
          Point A = outline[0];
          Point B = outline[1];
          Point C = outline[outline.Count - 2];

          bool FixCloseFigure_A = A.X == B.X && A.X == C.X;
          bool FixCloseFigure_B = A.Y == B.Y && A.Y == C.Y;

          if (FixCloseFigure_A || FixCloseFigure_B)
          {
            outline.RemoveAt(outline.Count - 1);
            outline[0] = outline[outline.Count - 1];
          }
        }

        rc.Add(outline.ToArray());
      }
      return rc;
    }

    private static bool BoxUnion_MoveUp(Point p0, Rectangle[] boxes, int box_idx, List<Point> outline)
    {
      Point br = new Point(boxes[box_idx].Left, boxes[box_idx].Top); //Top-Left point
      outline.Add(br);

      // Returning to the starting point closes the outline and ends the recursion.
      if (outline[0] == br) return true;

      for (int i = 0; i <= boxes.Length - 1; i++) //Go over all boxes except the ones deliberately skipped.
      {
        if (i == box_idx) continue; //Skip box!
        // Another box sitting on top of this corner: the outline either continues up its left edge
        // or turns left along its bottom.
        if (boxes[i].Bottom == br.Y)
        {
          if (boxes[i].Left == br.X)
          {
            return BoxUnion_MoveUp(br, boxes, i, outline);
          }
          if (boxes[i].Left < br.X && boxes[i].Right >= br.X)
          {
            return BoxUnion_MoveLeft(br, boxes, i, outline);
          }
        }
      }
      return BoxUnion_MoveRight(br, boxes, box_idx, outline);
    }
    private static bool BoxUnion_MoveRight(Point p0, Rectangle[] boxes, int box_idx, List<Point> outline)
    {
      Point br = new Point(boxes[box_idx].Right, boxes[box_idx].Top); //Top-Right point

      int mind = int.MaxValue;
      int mini = -1;

      for (int i = 0; i <= boxes.Length - 1; i++)
      {
        if (i == box_idx) continue; //Skip box!
        if (boxes[i].Bottom != br.Y) continue; //Not aligned.
        // Only boxes starting right of the current corner, and no farther than this box's right
        // edge, can interrupt the top edge; the nearest one is chosen.
        if (boxes[i].Left <= p0.X) continue; //Intersects with source box.
        if (boxes[i].Right <= p0.X) continue; //Intersects with source box.
        if (boxes[i].Left > br.X) continue;

        int d = boxes[i].Left - p0.X;
        if (d < mind)
        {
          //Find closest matching box.
          mind = d;
          mini = i;
        }
      }

      if (mini >= 0)
      {
        br = new Point(boxes[mini].Left, boxes[mini].Bottom);

        outline.Add(br);
        if (outline[0] == br) return true;
        return BoxUnion_MoveUp(br, boxes, mini, outline);
      }

      outline.Add(br);
      if (outline[0] == br) return true;
      return BoxUnion_MoveDown(br, boxes, box_idx, outline);
    }
    private static bool BoxUnion_MoveDown(Point p0, Rectangle[] boxes, int box_idx, List<Point> outline)
    {
      Point br = new Point(boxes[box_idx].Right, boxes[box_idx].Bottom); //Bottom-Right point
      outline.Add(br);
      if (outline[0] == br) return true;

      for (int i = 0; i <= boxes.Length - 1; i++) //Go over all boxes except the ones deliberately skipped.
      {
        if (i == box_idx) continue; //Skip box!
        // Another box hanging below this corner: the outline either continues down its right edge
        // or turns right along its top.
        if (boxes[i].Top == br.Y)
        {
          if (boxes[i].Right == br.X)
          {
            return BoxUnion_MoveDown(br, boxes, i, outline);
          }
          if (boxes[i].Left <= br.X && boxes[i].Right >= br.X)
          {
            return BoxUnion_MoveRight(br, boxes, i, outline);
          }
        }
      }
      return BoxUnion_MoveLeft(br, boxes, box_idx, outline);
    }
    private static bool BoxUnion_MoveLeft(Point p0, Rectangle[] boxes, int box_idx, List<Point> outline)
    {
      Point tl = new Point(boxes[box_idx].Left, boxes[box_idx].Bottom); //Bottom-Left point

      int mind = int.MaxValue;
      int mini = -1;

      for (int i = 0; i <= boxes.Length - 1; i++)
      {
        if (i == box_idx) continue; //Skip box!
        if (boxes[i].Top != tl.Y) continue; //Not aligned.
        if (boxes[i].Right > p0.X) continue; //Intersects with source box.
        if (boxes[i].Right < tl.X) continue;

        int d = p0.X - boxes[i].Right;
        if (d < mind)
        {
          //Find closest matching box.
          mind = d;
          mini = i;
        }
      }

      if (mini >= 0)
      {
        tl = new Point(boxes[mini].Right, boxes[mini].Top);

        outline.Add(tl);
        return BoxUnion_MoveDown(tl, boxes, mini, outline);
      }

      outline.Add(tl);
      if (outline[0] == tl) return true;
      return BoxUnion_MoveUp(tl, boxes, box_idx, outline);
    }

    /// <summary>
    /// Simplifies a collection of boxes into an orthogonal set of boxes where possible.
    /// Empty boxes are supported and removed from the set.
    /// </summary>
    /// <param name="boxes">List of rectangles to simplify.</param>
    /// <returns>Simplified rectangle set.</returns>
    public static Rectangle[] SimplifyBoxes(IEnumerable<Rectangle> boxes)
    {
      if (boxes == null) return null;

      // Merging everything into one GDI+ region removes overlaps; its scans break the area into
      // horizontal bands that don't overlap.
      Region R = new Region();
      R.MakeEmpty();

      foreach (Rectangle B in boxes)
      {
        // Normalising the corners accepts rectangles with negative width or height.
        int l = Math.Min(B.Left, B.Right);
        int t = Math.Min(B.Top, B.Bottom);
        int r = Math.Max(B.Left, B.Right);
        int b = Math.Max(B.Top, B.Bottom);

        if (l == r) continue; //Empty box - do not add.
        if (t == b) continue; //Empty box - do not add.

        R.Union(Rectangle.FromLTRB(l, t, r, b));
      }

      // An identity matrix keeps the scans in the original coordinates.
      RectangleF[] scans = R.GetRegionScans(new Matrix());
      R.Dispose();

      if (scans == null) return null;
      if (scans.Length == 0) return null;

      Rectangle[] Input = new Rectangle[scans.Length];
      for (int i = 0; i <= scans.Length - 1; i++) Input[i] = GH_Convert.ToRectangle(scans[i]);

      Rectangle[] Output = new Rectangle[Input.Length];
      bool[] used = new bool[Input.Length];

      int rc = -1;
      for (int i = 0; i <= Input.Length - 1; i++)
      {
        if (used[i]) continue;

        Rectangle bb = Input[i];

        // Stacks scans that share the same left and right edges and touch vertically into taller
        // boxes, which cuts down the number of corners the outline walk has to visit.
        for (int j = i + 1; j <= Input.Length - 1; j++)
        {
          if (used[j]) continue;
          if (Input[j].Left != bb.Left) continue;
          if (Input[j].Right != bb.Right) continue;

          if ((Input[j].Top == bb.Bottom) || (Input[j].Bottom == bb.Top))
          {
            bb = Rectangle.Union(bb, Input[j]);
            used[j] = true;
            continue;
          }
        }

        rc++;
        Output[rc] = bb;
      }

      if (rc < Output.Length - 1) Array.Resize(ref Output, rc + 1);
      return Output;
    }

    #endregion

    #region n-sided polygons

    /// <summary>
    /// <para>Represents a filleted polyline offset from a source set of points.</para>
    /// </summary>
    /// <param name="corners">Coordinates of the polygon points.</param>
    /// <param name="radius">Arc fillet radii for each corners of the polygon.</param>
    /// <returns>A <see cref="GraphicsPath"/> of lines and arcs. The <see cref="GraphicsPath"/> should be disposed when you're finished with it.</returns>
    public static GraphicsPath FilletPolyline(Point[] corners, int radius)
    {
      if (corners == null) throw new ArgumentNullException("corners");

      PointF[] fpoints = new PointF[corners.Length];
      for (int i = 0; i <= corners.Length - 1; i++) fpoints[i] = corners[i];
      return FilletPolyline(fpoints, radius);
    }

    /// <summary>
    /// <para>Represents a filleted polyline offset from a source set of points.</para>
    /// </summary>
    /// <param name="corners">Coordinates of the polygon points.</param>
    /// <param name="radius">Arc fillet radii for each corners of the polygon.</param>
    /// <returns>A <see cref="GraphicsPath"/> of lines and arcs. The <see cref="GraphicsPath"/> should be disposed when you're finished with it.</returns>
    public static GraphicsPath FilletPolyline(PointF[] corners, float radius)
    {
      if (corners == null) throw new ArgumentNullException("corners");

      // GetUpperBound returns the last index, so max < 1 means fewer than two points.
      int max = corners.GetUpperBound(0);
      if (max < 1) return null; //Not enough points to construct a polyline
      if (max == 1)
      {
        GraphicsPath buff = new GraphicsPath();
        buff.AddLine(corners[0], corners[1]);
        return buff;
      }

      // Repeating the first point at the end marks a closed polygon. The duplicate is dropped on a
      // copy, so the caller's array is left unchanged.
      bool closed = corners[0] == corners[max];
      if (closed)
      {
        PointF[] temp = (PointF[])corners.Clone();
        Array.Resize(ref temp, temp.Length - 1);
        corners = temp;
        max = corners.GetUpperBound(0);
      }

      GraphicsPath Geometry = new GraphicsPath();
      PointF LastPoint = corners[0];
      for (int i = 0; i <= max; i++)
      {
        int p = Utility.TernaryIf(i == 0, max, i - 1);
        int n = Utility.TernaryIf(i == max, 0, i + 1);

        if (!closed) //Special case for segment ends - no filleting on point 0 and point end.
        {
          if (i == 0)
          {
            LastPoint = corners[0];
            continue;
          }
          if (i == max)
          {
            Geometry.AddLine(LastPoint, corners[i]);
            continue;
          }
        }

        RectangleF Box = new RectangleF();
        float a = 0;
        float s = 0;

        // Corners that can't be filleted (parallel edges, short edges or a tiny radius) stay as
        // sharp corners.
        if (!Freeform_Fillet_Segment(corners[p], corners[i], corners[n], radius, ref Box, ref a, ref s))
        {
          Geometry.AddLine(LastPoint, corners[i]);
          LastPoint = corners[i];
          continue;
        }

        // On closed paths the first arc has no line going into it; CloseFigure joins the last
        // point back to it.
        if (i > 0) Geometry.AddLine(LastPoint, SegmentAnglePoint(Box, a));
        Geometry.AddArc(Box, a, s);
        LastPoint = SegmentAnglePoint(Box, a + s);
      }
      if (closed) Geometry.CloseFigure();
      return Geometry;
    }

    #endregion

    #region Basic GraphicsPaths

    ///<summary>
    /// <para>Represents a rounded rectangle.</para>
    ///</summary>
    ///<param name="box">Coordinates of rectangle.</param>
    ///<param name="radius">Fillet radius for corners.</param>
    public static GraphicsPath FilletRectangle(Rectangle box, int radius)
    {
      //Determine which fillet arc radii to use.
      int Radius_X = Math.Min(box.Width / 2, radius);
      int Radius_Y = Math.Min(box.Height / 2, radius);
      // This is a diameter, twice the radius, limited by the shorter side. Example: a 100×30 box
      // with radius 20 gives 30.
      int Radius = Math.Min(Radius_X, Radius_Y) * 2;

      GraphicsPath rc = new GraphicsPath();
      if (Radius <= 0) //Radius is too small! Backup and die!
      {
        rc.AddRectangle(box);
        return rc;
      }

      int mx = box.Left;
      int Mx = box.Right;
      int my = box.Top;
      int My = box.Bottom;
      int dx = box.Width;
      int dy = box.Height;

      // When the diameter equals a full side, the corners merge into semicircles, or into an
      // ellipse if both sides match.
      if (Radius == dx)
      {
        if (Radius == dy)
          rc.AddEllipse(box);
        else
        {
          rc.AddArc(mx, my, dx, dx, 180.0F, 180.0F);
          rc.AddArc(mx, My - dx, dx, dx, 0, 180.0F);
        }
      }
      else if (Radius == dy)
      {
        rc.AddArc(mx, my, dy, dy, 90.0F, 180.0F);
        rc.AddArc(Mx - dy, my, dy, dy, 270.0F, 180.0F);
      }
      else
      {
        rc.AddArc(mx, my, Radius, Radius, 180.0F, 90.0F);
        rc.AddArc(Mx - Radius, my, Radius, Radius, 270.0F, 90.0F);
        rc.AddArc(Mx - Radius, My - Radius, Radius, Radius, 0, 90.0F);
        rc.AddArc(mx, My - Radius, Radius, Radius, 90.0F, 90.0F);
      }

      rc.CloseFigure();
      return rc;
    }

    #endregion

    #region Freeform 2D geometry utility methods

    /// <summary>
    /// Constructs freeform blobs (polygons that outline a group of rectangles).
    /// </summary>
    /// <param name="content">Bounding boxes of content items.</param>
    /// <param name="padding">Padding in pixels to add to content.</param>
    /// <param name="accuracy">0.0 = coarse or 1.0 = fine. 0.3 or 0.4 is sufficient for graphical purposes.</param>
    /// <returns>A GraphicsPath object that is composed of several closed contours interpreted as paths.</returns>
    public static GraphicsPath Freeform_Blob(IEnumerable<RectangleF> content, int padding, double accuracy)
    {
      return Freeform_Blob(content, padding, accuracy, GH_Context.SineFallOffSolver, 0.5);
    }

    /// <summary>
    /// Constructs freeform blobs (polygons that outline a group of rectangles).
    /// </summary>
    /// <param name="content">Bounding boxes of content items.</param>
    /// <param name="padding">Padding in pixels to add to content.</param>
    /// <param name="accuracy">0.0 = coarse or 1.0 = fine. 0.3 or 0.4 is sufficient for graphical purposes.</param>
    /// <param name="solver">A custom field solver to use for blobbing.</param>
    /// <param name="section">The section of the blob contour to reconstruct, 0.5 represents the 'core' or 'heart' of the field.</param>
    /// <returns>A GraphicsPath object that is composed of several closed contours interpreted as paths.</returns>
    public static GraphicsPath Freeform_Blob(IEnumerable<RectangleF> content, int padding, double accuracy, GH_Context.FieldSolver solver, double section)
    {
      if (content == null) throw new ArgumentNullException("content");

      GH_Context Context = new GH_Context();
      Context.SolverDelegate = solver;

      foreach (RectangleF Box in content)
      {
        double cx = 0.5 * (Box.Left + Box.Right);
        double cy = 0.5 * (Box.Top + Box.Bottom);
        // The particle radius is the box diagonal plus the padding, so each field circle covers
        // its box.
        double rr = Math.Sqrt(Box.Width * Box.Width + Box.Height * Box.Height) + padding;
        Context.AddParticle(cx, cy, 1.0, rr);
      }

      if (Context.ParticleCount == 0) return null; //All particles were omitted.
      Context.Accuracy = accuracy;

      List<GH_IsoSurface> Surfaces = Context.SolveIsoSurfaces(section);
      if (Surfaces == null) return null;
      if (Surfaces.Count == 0) return null;

      GraphicsPath rc = new GraphicsPath();

      foreach (GH_IsoSurface Surface in Surfaces)
      {
        GraphicsPath G = new GraphicsPath();
        // Consecutive points are joined; CloseAllFigures then adds the segment from the last point
        // back to the first.
        for (int i = 0; i <= Surface.Count - 2; i++)
        {
          G.AddLine(
           new PointF(Convert.ToSingle(Surface[i].X), Convert.ToSingle(Surface[i].Y)),
           new PointF(Convert.ToSingle(Surface[i + 1].X), Convert.ToSingle(Surface[i + 1].Y)));
        }
        G.CloseAllFigures();
        // connect is false, so every iso-contour stays a separate closed figure.
        rc.AddPath(G, false);
      }


      return rc;
    }

    private static bool Freeform_Fillet_Segment(PointF S0, PointF S1, PointF S2, float radius, ref RectangleF arc_box, ref float arc_start, ref float arc_sweep)
    {
      Grasshopper.Kernel.Geometry.Node2 P0 = new Grasshopper.Kernel.Geometry.Node2(S0.X, S0.Y);
      Grasshopper.Kernel.Geometry.Node2 P1 = new Grasshopper.Kernel.Geometry.Node2(S1.X, S1.Y);
      Grasshopper.Kernel.Geometry.Node2 P2 = new Grasshopper.Kernel.Geometry.Node2(S2.X, S2.Y);

      Grasshopper.Kernel.Geometry.Vec2 V0 = P1 - P0;
      Grasshopper.Kernel.Geometry.Vec2 V2 = P2 - P1;

      // Collinear or nearly parallel edges would give an arc of endless radius, so no fillet is
      // made.
      if (V0.ParallelTo(V2, 0.05) != 0) return false; //Lines are parallel.

      double L0 = V0.Length();
      double L2 = V2.Length();

      if (L0 < 1.0) return false; //Lines are too small to be filleted.
      if (L2 < 1.0) return false; //Lines are too small to be filleted.

      // The fillet is capped at half the shorter edge, so arcs at neighbouring corners never
      // overlap along a shared edge.
      double R = 0.5 * Math.Min(L0, L2);
      R = Math.Min(R, radius);
      if (R < 0.5) return false; //Fillet too small to be drawn.

      V0.Unitize();
      V2.Unitize();

      V0 *= R;
      V2 *= R;

      // The arc's tangent points lie R back along the incoming edge and R forward along the
      // outgoing edge.
      P0 = P1 - V0;
      P2 = P1 + V2;

      return GH_GraphicsUtil.SolveArc(P0.x, P0.y, P2.x, P2.y, V0.x, V0.y, ref arc_box, ref arc_start, ref arc_sweep);
    }

    ///<summary>
    ///<para>Returns PointF(rx, ry) on the ellipse box that encloses PointF(cx, cy), when vertex_angle is the hinge angle.</para>
    ///</summary>
    ///<param name="rec">Ellipse bounding rectangle.</param>
    ///<param name="angle">Angle of attack.</param>
    private static PointF SegmentAnglePoint(RectangleF rec, float angle)
    {
      float dx = Convert.ToSingle(Math.Cos(Rhino.RhinoMath.ToRadians(angle)));
      float dy = Convert.ToSingle(Math.Sin(Rhino.RhinoMath.ToRadians(angle)));

      // Point at the given angle in degrees on the ellipse inscribed in rec, matching the angle
      // convention used by GraphicsPath.AddArc.
      dx = rec.X + 0.5F * rec.Width + 0.5F * (dx * rec.Width);
      dy = rec.Y + 0.5F * rec.Height + 0.5F * (dy * rec.Height);

      return new PointF(dx, dy);
    }

    #endregion
  }
}
