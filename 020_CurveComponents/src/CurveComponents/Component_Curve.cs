/*
 * Builds a NURBS curve through control points with a chosen degree and periodicity, and reports
 * its length and domain. SolveInstance reads and clamps the degree, filters the vertex list,
 * lowers the degree to fit the point count, and then calls NurbsCurve.Create. SetInitCode lets
 * text entered when placing the component become the value of the Degree input.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;

namespace CurveComponents
{
  /// <summary>
  /// Represents a NURBS curve grasshopper component.
  /// </summary>
  public class Component_Curve : GH_Component, IGH_InitCodeAware
  {
    public Component_Curve()
      : base("Nurbs Curve", "Nurbs", "Construct a nurbs curve from control points.", "Curve", "Spline")
    { }

    #region IGH_InitCodeAware Members
    void IGH_InitCodeAware.SetInitCode(string code)
    {
      // Index 1 is the Degree input, which is registered second.
      this.AssignInitCodeToInputParameter(1, code);
    }
    #endregion

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Vertices", "V", "Curve control points", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Degree", "D", "Curve degree", GH_ParamAccess.item, 3);
      pManager.AddBooleanParameter("Periodic", "P", "Periodic curve", GH_ParamAccess.item, false);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Resulting nurbs curve", GH_ParamAccess.item);
      pManager.AddNumberParameter("Length", "L", "Curve length", GH_ParamAccess.item);
      pManager.AddIntervalParameter("Domain", "D", "Curve domain", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      int iDegree = 0;
      bool bPeriodic = false;

      if (!DA.GetData<int>(1, ref iDegree)) return;
      if (!DA.GetData<bool>(2, ref bPeriodic)) return;

      // An out-of-range degree raises an error message but is clamped to 1 or 11, and the solution
      // still continues.
      if (iDegree < 1)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Degree must be higher than or equal to 1.");
        iDegree = 1;
      }
      if (iDegree > 11)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Degree must be smaller than or equal to 11.");
        iDegree = 11;
      }

      List<GH_Point> mPoints = new List<GH_Point>();
      if (!DA.GetDataList<GH_Point>(0, mPoints)) return;
      List<Point3d> mPointList = new List<Point3d>();
      // Null and invalid points are dropped, so the count checks below see only usable vertices.
      foreach (GH_Point m in mPoints)
      {
        if (m == null) continue;
        if (!m.IsValid) continue;
        mPointList.Add(m.Value);
      }
      if (mPointList.Count < 2)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient vertices for a curve");
        return;
      }
      // The degree must be below the vertex count. For example, three vertices with degree 3 drop
      // to degree 2 with a warning.
      if (iDegree >= mPointList.Count)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The degree must be less than the number of control-points");
        iDegree = mPointList.Count - 1;
      }

      NurbsCurve crv = NurbsCurve.Create(bPeriodic, iDegree, mPointList);
      // When Create returns null, nothing is output and no message is added.
      if (crv != null)
      {
        DA.SetData(0, crv);

        double dblLength = crv.GetLength();
        if (RhinoMath.IsValidDouble(dblLength))
          DA.SetData(1, dblLength);
        else
          DA.SetData(1, 0.0);
        DA.SetData(2, crv.Domain);
      }
    }
    public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
    public override Guid ComponentGuid { get { return new Guid("{DDE71AEF-D6ED-40a6-AF98-6B0673983C82}"); } }
    protected override Bitmap Icon { get { return Properties.Resources.NurbsCurve_24x24; } }
  }
}
