/*
 * Builds arcs of a given radius between two coplanar circles. SolveInstance reads circles A and B
 * and the radius, checks coplanarity, re-creates B on A's plane and calls SolveFilletArcs, sending
 * its two arcs to the outputs or its failure text to an error. SolveFilletArc does the planar
 * geometry with A's centre at the origin and B's at (Bx, 0), and finds via CosineRule a centre
 * lying Ra+Rc from A and Rb+Rc from B.
 */
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using Rhino;
using Rhino.Geometry.Intersect;
using Grasshopper;

using CurveComponents.Properties;

namespace CurveComponents
{
  public partial class Component_TangentArcs : GH_Component
  {
    public Component_TangentArcs()
      : base("Tangent Arcs", "TArc",
          "Create tangent arcs between circles",
          "Curve", "Primitive")
    {
    }

    #region Input and output

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCircleParameter("Circle A", "A", "First base circle", GH_ParamAccess.item);
      pManager.AddCircleParameter("Circle B", "B", "Second base circle", GH_ParamAccess.item);
      pManager.AddNumberParameter("Radius", "R", "Radius of tangent arcs", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddArcParameter("Arc A", "A", "First tangent arc solution", GH_ParamAccess.item);
      pManager.AddArcParameter("Arc B", "B", "Second tangent arc solution", GH_ParamAccess.item);
    }
    #endregion

    #region Main calculation
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Circle cA = Circle.Unset;
      Circle cB = Circle.Unset;
      double radius = 0.0;
      if (!DA.GetData(0, ref cA)) return;
      if (!DA.GetData(1, ref cB)) return;
      if (!DA.GetData(2, ref radius)) return;

      if (!cA.IsValid) return;
      if (!cB.IsValid) return;
      if (!RhinoMath.IsValidDouble(radius)) return;

      // B's centre must be within 1e-6 of A's plane; together with the normal check below, this is
      // what coplanar means here.
      if (Math.Abs(cA.Plane.DistanceTo(cB.Center)) > 1e-6)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input circles must be co-planar");
        return;
      }

      // A result of -1 (opposite normals) is accepted; only 0, not parallel, fails.
      if (cA.Plane.ZAxis.IsParallelTo(cB.Plane.ZAxis) == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input circles must be co-planar");
        return;
      }

      //convert circles to cA plane coordinates
      Plane plane = cA.Plane;
      // Projecting B's centre removes any off-plane offset up to the 1e-6 tolerance and gives B
      // the same axes as A.
      cB = new Circle(plane, cA.Plane.ClosestPoint(cB.Center), cB.Radius);

      Arc arc_a, arc_b;
      string failure;
      if (SolveFilletArcs(cA, cB, radius, out arc_a, out arc_b, out failure))
      {
        DA.SetData(0, arc_a);
        DA.SetData(1, arc_b);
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
      // Returns NaN when a or b is zero, which SolveFilletArc turns into a failure.
      double denominator = 2 * a * b;
      if (0 == denominator)
        return double.NaN;

      double numerator = (a * a + b * b) - (c * c);
      return numerator / denominator;
    }

    public static bool SolveFilletArc(double Bx, double Ra, double Rb, double Rc,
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
      if (Bx + Rb <= Ra)
      {
        failure_reason = "Circle B is contained in Circle A.";
        return false;
      }
      // A is inside B when B's near side at Bx-Rb lies at or beyond A's far side at -Ra.
      if (Bx - Rb <= -Ra)
      {
        failure_reason = "Circle A is contained in Circle B.";
        return false;
      }
      // Example: Ra=Rb=1, Rc=2 rejects Bx≥6, since the two sides Ra+Rc and Rb+Rc, 3 each, can then
      // only meet in a straight line.
      if (Bx - (Ra + Rb) >= 2 * Rc)
      {
        failure_reason = "Gap between A and B too large for fillet radius.";
        return false;
      }

      // Triangle of A's centre, B's centre and the fillet centre, with sides Ra+Rc, Bx and Rb+Rc;
      // theta is its angle at A.
      double cosTheta = CosineRule(Ra + Rc,
                                   Bx,
                                   Rb + Rc);
      if (double.IsNaN(cosTheta))
      {
        failure_reason = "Invalid denominator in cosine rule.";
        return false;
      }

      // With theta in [0, π] from Acos, Cy ≥ 0, so the centre found is the one on the +y side of
      // the AB axis.
      double theta = Math.Acos(cosTheta);
      Cx = (Ra + Rc) * Math.Cos(theta);
      Cy = (Ra + Rc) * Math.Sin(theta);
      return true;
    }
    #endregion
    public override GH_Exposure Exposure
    {
      // obscure shows the component only in the Primitive panel's dropdown, in the tertiary group.
      get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
    }


    /// <summary>
    /// Provides an Icon for the component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Resources.CircleTT_24x24;
      }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{F1C0783B-60E9-42a7-8081-925BC755494C}"); }
    }
  }
}
