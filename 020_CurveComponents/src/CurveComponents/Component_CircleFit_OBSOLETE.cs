/*
 * Reads two circles and a radius, rejects circles that are not coplanar, moves circle B onto A's
 * plane and hands both to SolveFilletCircles, writing its two circles out or its failure text as
 * an error. The static helpers work in a frame with A centred at the origin and B on the x axis.
 * SolveFilletCircle rejects concentric, nested or too-distant inputs, then uses CosineRule to
 * place the centre of a circle that touches both from outside.
 */
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using Rhino;
using Rhino.Geometry.Intersect;
using Grasshopper;

namespace CurveComponents
{
  public partial class Component_CircleFit_OBSOLETE : GH_Component
  {

    public Component_CircleFit_OBSOLETE()
      : base("Circle Fit [OBSOLETE]", "CFit",
          "Create tangent circles",
          "Curve", "Spline")
    { }

    #region Input and output

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCircleParameter("Circle A", "A", "First base circle", GH_ParamAccess.item);
      pManager.AddCircleParameter("Circle B", "B", "Second base circle", GH_ParamAccess.item);
      pManager.AddNumberParameter("Radius", "R", "Radius of tangent circles", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCircleParameter("Fit A", "A", "First tangent solution", GH_ParamAccess.item);
      pManager.AddCircleParameter("Fit B", "B", "Second tangent solution", GH_ParamAccess.item);
    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }
    #endregion

    #region Main calculation
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Circle cA = Circle.Unset;
      Circle cB = Circle.Unset;
      double radius = double.NaN;
      if (!DA.GetData(0, ref cA)) return;
      if (!DA.GetData(1, ref cB)) return;
      if (!DA.GetData(2, ref radius)) return;

      if (!cA.IsValid) return;
      if (!cB.IsValid) return;
      if (!RhinoMath.IsValidDouble(radius)) return;

      if (Math.Abs(cA.Plane.DistanceTo(cB.Center)) > 1e-6)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input circles must be co-planar");
        return;
      }

      // IsParallelTo returns 0 only for non-parallel axes, so opposite normals (-1) still pass.
      if (cA.Plane.ZAxis.IsParallelTo(cB.Plane.ZAxis) == 0)
      { 
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input circles must be co-planar");
        return;
      }

      //convert circles to cA plane coordinates
      Plane plane = cA.Plane;
      // B keeps its radius but takes A's plane, with its centre projected onto it, so both circles
      // share one frame.
      cB = new Circle(plane, cA.Plane.ClosestPoint(cB.Center), cB.Radius);

      Circle circle_a, circle_b;
      string failure;
      bool rc = SolveFilletCircles(cA, cB, radius, out circle_a, out circle_b, out failure);
      if (rc)
      {
        DA.SetData(0, circle_a);
        DA.SetData(1, circle_b);
      } else
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failure: " + failure);
      }

    }
    #endregion

    #region Helper functions
    /// <summary>
    /// Calculates the cosine of the angle opposite side c in a triangle 
    /// with sides a, b and c using the law of cosines.
    /// </summary>
    public static double CosineRule(double a, double b, double c)
    {
      // A zero side gives NaN instead of a division by zero. Example: a=3, b=4, c=5 gives
      // (9+16-25)/24 = 0, a right angle.
      double denominator = 2 * a * b;
      if (0 == denominator)
        return double.NaN;

      double numerator = (a * a + b * b) - (c * c);
      return numerator / denominator;
    }

    public static bool SolveFilletCircle(double Bx, double Ra, double Rb, double Rc,
                                         out double Cx, out double Cy, out string failure_reason)
    {
      Cx = 0;
      Cy = 0;
      failure_reason = null;
      if (Bx == 0)
      {
        failure_reason = "A and B are concentric.";
        return false;
      }
      // B lies inside A when its farthest reach Bx+Rb is within Ra.
      if (Bx + Rb <= Ra)
      {
        failure_reason = "Circle B is contained in circle A.";
        return false;
      }
      if (Bx - Rb <= -Ra)
      {
        failure_reason = "Circle A is contained in circle B.";
        return false;
      }
      // The gap Bx-(Ra+Rb) must be shorter than the fillet diameter; at equality the triangle is
      // flat.
      if (Bx - (Ra + Rb) >= 2 * Rc)
      {
        failure_reason = "Gap between A and B too large for fillet radius.";
        return false;
      }

      // The centre sits Ra+Rc from A and Rb+Rc from B, so theta is the triangle's angle at A.
      // Example: Ra=Rb=1, Bx=4, Rc=2 gives cos≈0.667 and C≈(2, 2.236), which is 3 from (4,0).
      double cosTheta = CosineRule(Ra + Rc,
                                   Bx,
                                   Rb + Rc);
      if (double.IsNaN(cosTheta))
      {
        failure_reason = "Invalid denominator in cosine rule.";
        return false;
      }

      // Acos returns theta in [0, π], so Cy is never negative: this is the solution on the +y
      // side.
      double theta = Math.Acos(cosTheta);
      Cx = (Ra + Rc) * Math.Cos(theta);
      Cy = (Ra + Rc) * Math.Sin(theta);
      return true;
    }
    #endregion
    public override Guid ComponentGuid
    {
      get { return new Guid("{0A80E903-E15B-4992-9675-19B2C488E853}"); }
    }
  }
}
