/*
 * Evaluates a graph shaped by a single grip in the unit square. The shape is a rational quadratic
 * curve from (0,0) to (1,1), with its weighted middle control point at (0,1). FitConic turns the
 * grip position into that weight, and the curve is cached until UpdateEquation moves the grip and
 * discards it. ValueAt and IsValid treat a grip on the diagonal, or close to the square's edges,
 * as special cases.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper;
using GH_IO.Serialization;
using Rhino.Geometry;
using Rhino.Display;
using System.Runtime.InteropServices;

namespace Grasshopper.Kernel.Graphs
{
  public class GH_ConicGraph : GH_AbstractGraph
  {
    #region fields
    double Cx = 0.5;
    double Cy = 0.5;
    NurbsCurve m_crv;
    #endregion
    #region constructor
    public GH_ConicGraph() : base("Conic", "Conic curve evaluator") { }
    protected override GH_AbstractGraph CreateDerivedDuplicate()
    {
      return new GH_ConicGraph() { Cx = Cx, Cy = Cy };
    }
    protected override void CreateGrips()
    {
      ClearGrips();
      base.AddGrip(new GH_GraphGrip(Cx, Cy));
    }
    #endregion

    #region helpers
    /// <summary>
    /// Disposes the cached curve so that the next call to Curve builds it again from the current
    /// grip.
    /// </summary>
    protected void DestroyCurve()
    {
      if (m_crv != null)
      {
        m_crv.Dispose();
        m_crv = null;
      }
    }
    /// <summary>
    /// Builds the curve lazily, on first use after creation or after DestroyCurve.
    /// </summary>
    protected NurbsCurve Curve()
    {
      if (m_crv == null)
        m_crv = FitConic(new Rhino.Geometry.Point3d(Cx, Cy, 0));

      return m_crv;
    }

    protected NurbsCurve FitConic(Point3d S)
    {
      NurbsCurve C = null;

      //Tangent constraints
      double xs = S.X;
      double ys = S.Y;

      // Leaving C null here makes the code below return the straight diagonal line.
      if (xs == ys)
      {
        //Single point of inflection, no w necessary, will be a line anyway.
      }
      else
      {
        // Maps the grip to (1-x, 1-y) so that the solve below always has xs < ys. The mirror at
        // the end undoes this on the result.
        if (xs > ys)
        {
          //Flip about the x = y axis.
          xs = 1.0 - xs;
          ys = 1.0 - ys;
        }

        //Easier conditions.
        if (xs <= 0.0 || xs >= 1.0 || ys <= 0.0 || ys >= 1.0)
        {
          C = MakeConic(1e6);
        }
        else
        {
          //Convert to Ax^2 + 2bxy + cy^2 + 2dx + 2ey + f = 0;
          double a = 1.0 - ys;
          double b = ys - xs;
          double d = xs;
          double f1 = 2.0 * d / b;
          double c = a - d;

          //Now using the quadratic formula x = [- b +- sqrt(b*b - a*c)] / (2 * a)
          //to find the x values for where the curve intersects y = 1.0.
          double xa = (-d - Math.Sqrt(a * d));
          double xb = (-d + Math.Sqrt(a * d));

          double f2 = 2.0 * d / b;

          if (c == 0.0)
          {
            //Parabola.
            double w = b / (2.0 * d);
            C = MakeConic(w);
          }
          else
          {
            //Intersect at y = 1.0

            //Compute w values.
            double wa = f1 * (c / xa) - f2;
            double wb = f1 * (c / xb) - f2;

            // Worked example for grip (0.7, 0.2), flipped to (0.3, 0.8): a=0.2, b=0.5, d=0.3,
            // c=-0.1, f1=f2=1.2. That gives xa≈-0.545 and xb≈-0.055, so wa≈-0.98 and wb≈0.98. wa
            // is negative, so the weight is 1/wb≈1.02.
            if (wa >= 0.0)
              C = MakeConic(1.0 / wa);
            else if (wb >= 0.0)
              C = MakeConic(1.0 / wb);
            else
            {
              //Hyperbola. No solution.
            }
          }
        }
      }

      // Fallback for the diagonal case and for the case where no weight was found: the line from
      // (0,0) to (1,1).
      if (C == null)
      {
        LineCurve L = new LineCurve(new Point3d(0.0, 0.0, 0.0), new Point3d(1.0, 1.0, 0.0));
        return L.ToNurbsCurve();
      }

      // Reflects across the x = y line for grips that were flipped above.
      if (S.X > S.Y)
      {
        Transform M = Transform.Mirror(new Point3d(0.0, 0.0, 0.0), new Vector3d(-1.0, 1.0, 0.0));
        C.Transform(M);
      }
      return C;
    }
    protected NurbsCurve MakeConic(double w)
    {
      // Builds a 3D rational curve of order 3 (degree 2) with three control points. The knots
      // 0,0,1,1 make a single span over [0,1]. A middle weight of 1 gives a parabola, below 1 an
      // ellipse arc and above 1 a hyperbola arc.
      NurbsCurve C = new NurbsCurve(3, true, 3, 3);
      {
        C.Points[0] = new ControlPoint(0.0, 0.0, 0.0);
        C.Points[1] = new ControlPoint(0.0, 1.0, 0.0, w);
        C.Points[2] = new ControlPoint(1.0, 1.0, 0.0);
        C.Knots[0] = 0.0;
        C.Knots[1] = 0.0;
        C.Knots[2] = 1.0;
        C.Knots[3] = 1.0;
      }

      return C;
    }
    #endregion
    #region overrides
    public override PointF[] GDI_GraphPath(RectangleF reg)
    {
      return GH_AbstractGraph.CurveToPointFArray(Curve(), reg);
    }
    public override double ValueAt(double t)
    {
      // Inputs outside [0,1] are clamped, so the result stays in [0,1].
      if (t <= 0.0) return 0.0;
      if (t >= 1.0) return 1.0;

      const double eps = 1e-6;
      if (Cx == Cy) return t;
      // A grip on the bottom or right edge makes the graph 0 over the open interval. One on the
      // left or top edge makes it 1. These are the same cases IsValid rejects.
      if (Cy < eps || Cx > 1.0 - eps) return 0.0;
      if (Cx < eps || Cy > 1.0 - eps) return 1.0;

      return IntersectionEvaluate(Curve(), t);
    }
    protected override void UpdateEquation()
    {
      DestroyCurve();

      // Takes the new grip position after the old curve is dropped; the curve is rebuilt from it
      // on the next evaluation.
      Cx = Grips[0].X;
      Cy = Grips[0].Y;
    }
    public override bool IsValid
    {
      get
      {
        if (Cx == Cy) return true;

        const double eps = 1e-6;
        if (Cy < eps || Cx > 1.0 - eps) return false;
        if (Cx < eps || Cy > 1.0 - eps) return false;

        return true;
      }
    }
    public override Guid GraphTypeID
    {
      get { return new Guid("{C6FB0727-30DA-47ff-AC6A-692624676835}"); }
    }
    public override Image Icon_16x16
    {
      get { return Grasshopper.Resources.Res_ContextMenu.Graph_Conic_16x16; }
    }
    #endregion
    #region serialization
    public override bool Write(GH_IWriter writer)
    {
      writer.SetDouble("Cx", Cx);
      writer.SetDouble("Cy", Cy);
      return true;
    }
    public override bool Read(GH_IReader reader)
    {
      // Rebuilds the grip from the stored Cx and Cy, so after loading the grip matches what Write
      // saved.
      ClearGrips();
      Cx = reader.GetDouble("Cx");
      Cy = reader.GetDouble("Cy");
      CreateGrips();
      return true;
    }
    #endregion
  }
}
