/*
 * Maps branch angles and normalised radii to canvas points around a centre, and answers viewport
 * visibility tests for GH_GraphicBranch drawing. It holds the shared radius, origin, viewport and
 * running maximum path length. SetupViewport must run before any Visible call, since every one of
 * them reads vp.
 */
using System;
using System.Drawing;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.Kernel.Data
{
  /// <summary>
  /// Collection type for data required to display Grasshopper trees.
  /// </summary>
  public class GH_GraphicTreeDisplayArgs
  {
    //Dependent members
    public GH_GraphicTreeDisplayArgs()
    {

    }
    /// <summary>
    /// Scales normalised offsets: an offset of 1 lands radius units from origin.
    /// </summary>
    public float radius = 100f;
    public PointF origin = PointF.Empty;
    /// <summary>
    /// Raised only by AdjustMaxPathLength and reset to 0 by GH_GraphicBranch.SolveLeafAngles.
    /// </summary>
    public int maxPathLength = 0;

    public Grasshopper.GUI.Canvas.GH_Viewport vp = null;

    #region structuring
    public void SetupViewport(GH_Viewport vport)
    {
      vp = vport;
    }

    public void AdjustMaxPathLength(int potential_new_length)
    {
      this.maxPathLength = Math.Max(maxPathLength, potential_new_length);
    }
    #endregion

    #region projection functions
    /// <summary>
    /// Both coordinates negate the trigonometric term, so angle 0 points left of origin and
    /// positive angles turn toward smaller y. Example: radius 100, origin (0,0), angle 0 and offset
    /// 0.5 give (-50, 0).
    /// </summary>
    public float RadialX(float angle, float offset)
    {
      return this.origin.X + Convert.ToSingle(this.radius * offset * (-Math.Cos(angle)));
    }
    public float RadialY(float angle, float offset)
    {
      return this.origin.Y + Convert.ToSingle(this.radius * offset * (-Math.Sin(angle)));
    }
    public PointF RadialCrd(float angle, float offset)
    {
      return new PointF(RadialX(angle, offset), RadialY(angle, offset));
    }

    /// <summary>
    /// Square around origin bounding a circle of radius box_edge * radius, as DrawArc expects.
    /// </summary>
    public RectangleF RadialBox(float box_edge)
    {
      float s = box_edge * this.radius;
      return new RectangleF(this.origin.X - s, this.origin.Y - s, 2.0f * s, 2.0f * s);
    }


    #endregion

    #region visibility & intersection test functions
    public bool Visible(PointF pt)
    {
      return this.vp.IsVisible(ref pt, 0f);
    }
    public bool Visible(PointF pt, float radius)
    {
      return this.vp.IsVisible(ref pt, radius);
    }
    public bool Visible(RectangleF rec)
    {
      return this.vp.IsVisible(ref rec, 0f);
    }
    public bool Visible(RectangleF rec, float margin)
    {
      return this.vp.IsVisible(ref rec, margin);
    }

    /// <summary>
    /// Tests the axis-aligned box of the two points against the visible region widened by fuzz. It
    /// can return true for a segment whose box overlaps the view while the segment itself does not.
    /// </summary>
    public bool Visible(PointF ptA, PointF ptB, float fuzz = 0f)
    {
      float xmin = 0f, xmax = 0f, ymin = 0f, ymax = 0f;
      if (ptA.X < ptB.X) { xmin = ptA.X; xmax = ptB.X; }
      else { xmin = ptB.X; xmax = ptA.X; }
      if (ptA.Y < ptB.Y) { ymin = ptA.Y; ymax = ptB.Y; }
      else { ymin = ptB.Y; ymax = ptA.Y; }
      RectangleF frustum = this.vp.VisibleRegion;

      if (xmax < frustum.Left - fuzz) return false;
      if (xmin > frustum.Right + fuzz) return false;
      if (ymax < frustum.Top - fuzz) return false;
      if (ymin > frustum.Bottom + fuzz) return false;

      return true;
    }
    /// <summary>
    /// A Bezier lies inside the hull of its control points, so their box bounds the whole curve and
    /// false means the curve is surely off view.
    /// </summary>
    public bool Visible(PointF P0, PointF P1, PointF P2, PointF P3, float fuzz = 0f)
    {
      float xmin = 0f, xmax = 0f, ymin = 0f, ymax = 0f;

      xmin = Math.Min(Math.Min(P0.X, P1.X), Math.Min(P2.X, P3.X));
      xmax = Math.Max(Math.Max(P0.X, P1.X), Math.Max(P2.X, P3.X));
      ymin = Math.Min(Math.Min(P0.Y, P1.Y), Math.Min(P2.Y, P3.Y));
      ymax = Math.Max(Math.Max(P0.Y, P1.Y), Math.Max(P2.Y, P3.Y));
      RectangleF frustum = this.vp.VisibleRegion;

      if (xmax < frustum.Left - fuzz) return false;
      if (xmin > frustum.Right + fuzz) return false;
      if (ymax < frustum.Top - fuzz) return false;
      if (ymin > frustum.Bottom + fuzz) return false;

      return true;
    }


    #endregion

    #region Utility functions
    static float m_rad2deg_factor = Convert.ToSingle(180.0 / Math.PI);

    public static float RemapDegrees(float a)
    {
      return 180.0f + a;
    }
    public static float RadToDeg(float a)
    {
      return a * m_rad2deg_factor;
    }

    public static float DistanceSquared(PointF A, PointF B)
    {
      return (((A.X - B.X) * (A.X - B.X)) + ((A.Y - B.Y) * (A.Y - B.Y)));
    }
    public static float Distance(PointF A, PointF B)
    {
      return Convert.ToSingle(Math.Sqrt(DistanceSquared(A, B)));
    }
    /// <summary>
    /// Clamps the projection parameter to 0..1 to measure the distance to the segment. Example:
    /// A(0,0), B(10,0), P(-4,3) gives t = -0.4, which is clamped to 0, for a distance of 5.
    /// </summary>
    public static float Distance(PointF A, PointF B, PointF P)
    {
      float t = ClosestPoint(A, B, P);
      if (t < 0f) t = 0f;
      if (t > 1f) t = 1f;
      PointF Q = new PointF(A.X + (t * (B.X - A.X)), A.Y + (t * (B.Y - A.Y)));
      return Distance(P, Q);

    }
    private static float ClosestPoint(PointF A, PointF B, PointF P)
    {
      float dis2 = DistanceSquared(A, B);
      // The numerator equals the dot product of P - A and B - A. Segments shorter than 1e-6 return
      // the midpoint parameter.
      if (dis2 < 1e-12) return 0.5f; else return (((A.Y - P.Y) * (A.Y - B.Y)) - ((A.X - P.X) * (B.X - A.X))) / dis2;
    }

    #endregion
  }
}
