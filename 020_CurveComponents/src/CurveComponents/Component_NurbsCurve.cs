/*
 * Builds a NURBS curve from control points, optional weights and an explicit knot vector, then
 * outputs the curve with its length and domain. The degree is not an input but is derived from the
 * knot and point counts. RhinoCommon creates a curve of that degree, and the code overwrites its
 * control points and knots with the supplied values and checks validity before output.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;

namespace CurveComponents
{
  public class Component_NurbsCurve : GH_Component
  {
    public Component_NurbsCurve()
      : base("NurbsCurve", "NurbCrv", "Construct a nurbs curve from control points, weights and knots.", "Curve", "Spline") { }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Points", "P", "Curve control points", GH_ParamAccess.list);
      pManager.AddNumberParameter("Weights", "W", "Optional control point weights", GH_ParamAccess.list);
      pManager.AddNumberParameter("Knots", "K", "Nurbs knot vector", GH_ParamAccess.list);

      pManager[1].Optional = true;
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Resulting nurbs curve", GH_ParamAccess.item);
      pManager.AddNumberParameter("Length", "L", "Curve length", GH_ParamAccess.item);
      pManager.AddIntervalParameter("Domain", "D", "Curve domain", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<Point3d> points = new List<Point3d>();
      if (!DA.GetDataList(0, points))
        return;

      List<double> weights = new List<double>();
      // Weights are optional, so a failed read is ignored and an empty list gets unit weights
      // below.
      DA.GetDataList(1, weights);

      List<double> knots = new List<double>();
      if (!DA.GetDataList(2, knots))
        return;

      if (points.Count < 2)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient points for a nurbs curve");
        return;
      }

      if (weights.Count == 0)
      {
        for (int i = 0; i < points.Count; i++)
          weights.Add(1.0);
      }

      if (points.Count != weights.Count)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must supply equal numbers of weights and points");
        return;
      }

      // This follows the knot count rule of points + degree - 1, so 5 points with 7 knots give
      // degree 3; the result must lie between 1 and 11.
      int degree = knots.Count - points.Count + 1;
      if (degree <= 0 || degree > 11)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This curve does not have a valid degree");
        return;
      }

      // Creating the curve from the same points makes its control point count equal points.Count
      // and its knot count equal knots.Count, so the loops below stay within the input lists.
      NurbsCurve nurbsCrv = NurbsCurve.Create(false, degree, points);
      if (null == nurbsCrv)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Nurbs curve is not valid");
        return;
      }

      for (int i = 0; i < nurbsCrv.Points.Count; i++)
        nurbsCrv.Points[i] = new ControlPoint(points[i], weights[i]);

      for (int i = 0; i < nurbsCrv.Knots.Count; i++)
        nurbsCrv.Knots[i] = knots[i];

      // Validity is checked again after the supplied weights and knots replace the generated ones.
      if (!nurbsCrv.IsValid)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Nurbs curve is not valid");
        return;
      }

      DA.SetData(0, nurbsCrv);

      double length = nurbsCrv.GetLength();
      // A length that is not a valid number is reported as 0 instead of leaving the output empty.
      if (Rhino.RhinoMath.IsValidDouble(length))
        DA.SetData(1, length);
      else
        DA.SetData(1, 0.0);

      DA.SetData(2, nurbsCrv.Domain);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{1F8E1FF7-8278-4421-B39D-350E71D85D37}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.NurbsCurveEx_24x24; }
    }
  }
}
