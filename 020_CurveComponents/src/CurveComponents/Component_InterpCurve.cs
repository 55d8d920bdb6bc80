/*
 * A Grasshopper component that interpolates a NURBS curve through a list of points and outputs the
 * curve, its length and its domain. The file also holds an upgrader that swaps an older component
 * for this one. SolveInstance first reads the degree, periodic flag and knot spacing. It pulls
 * each one into a usable range with a warning, maps spacing and periodicity to a CurveKnotStyle,
 * filters the points and passes them to Curve.CreateInterpolatedCurve. The upgrader swaps in this
 * class's GUID and appends a KnotStyle input with its own persistent value.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using GH_IO.Serialization;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace CurveComponents
{
  public class Component_InterpCurve : GH_Component, IGH_InitCodeAware
  {
    public Component_InterpCurve()
      : base("Interpolate", "IntCrv", "Create an interpolated curve through a set of points.",
        "Curve", "Spline")
    { }

    /// <summary>
    /// Init code typed when the component is placed is routed to input index 1, the Degree
    /// parameter.
    /// </summary>
    void IGH_InitCodeAware.SetInitCode(string code)
    {
      AssignInitCodeToInputParameter(1, code);
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Vertices", "V", "Interpolation points", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Degree", "D", "Curve degree", GH_ParamAccess.item, 3);
      pManager.AddBooleanParameter("Periodic", "P", "Periodic curve", GH_ParamAccess.item, false);
      pManager.AddIntegerParameter("KnotStyle", "K", "Knot spacing (0=uniform, 1=chord, 2=sqrtchord)", GH_ParamAccess.item, 1);

      // Index 3 is the KnotStyle input registered just above. Its named values let users pick
      // spacing by name and match the 0–2 range that SolveInstance clamps to.
      Param_Integer p = pManager[3] as Param_Integer;

      if (p != null)
      {
        p.AddNamedValue("Uniform Spacing", 0);
        p.AddNamedValue("Chord Spacing", 1);
        p.AddNamedValue("Sqrt(Chord) Spacing", 2);
      }
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Resulting nurbs curve", GH_ParamAccess.item);
      pManager.AddNumberParameter("Length", "L", "Curve length", GH_ParamAccess.item);
      pManager.AddIntervalParameter("Domain", "D", "Curve domain", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      int degree = 0;
      int spacing = 0;
      bool periodic = false;

      // A missing scalar input ends the solve before any points are read, and no outputs are set.
      if (!DA.GetData(1, ref degree)) return;
      if (!DA.GetData(2, ref periodic)) return;
      if (!DA.GetData(3, ref spacing)) return;

      // Degree is forced into 1..11 and then made odd. For example, 0 becomes 1, 14 becomes 11 and
      // 4 becomes 5. Because 11 is odd, the increment below never leaves the range.
      if (degree < 1)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Curve degree must be higher than zero");
        degree = 1;
      }

      if (degree > 11)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Curve degree must be less than twelve");
        degree = 11;
      }

      switch (degree)
      {
        case 2:
        case 4:
        case 6:
        case 8:
        case 10:
          AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Interpolation does not allow even degrees");
          degree++;
          break;
      }

      if (spacing < 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Valid knot spacing values are 0, 1 and 2");
        spacing = 0;
      }

      if (spacing > 2)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Valid knot spacing values are 0, 1 and 2");
        spacing = 2;
      }

      var s = CurveKnotStyle.Uniform;

      // Spacing values 0, 1 and 2 select uniform, chord and square-root-chord knots, and the
      // periodic flag picks the periodic variant. For example, spacing 1 with periodic true gives
      // ChordPeriodic.
      switch (spacing)
      {
        case 1:
          s = (periodic) ? CurveKnotStyle.ChordPeriodic : CurveKnotStyle.Chord;
          break;
        case 2:
          s = (periodic) ? CurveKnotStyle.SqrtChordPeriodic : CurveKnotStyle.SqrtChord;
          break;
        default:
          s = (periodic) ? CurveKnotStyle.UniformPeriodic : CurveKnotStyle.Uniform;
          break;
      }

      List<GH_Point> vertices = new List<GH_Point>();

      if (!DA.GetDataList(0, vertices)) return;

      List<Point3d> pts = new List<Point3d>();

      // Null and invalid points are dropped, so the two-point check below counts usable points
      // only.
      foreach (var vertex in vertices)
      {
        if (vertex == null) continue;
        if (!vertex.IsValid) continue;
        pts.Add(vertex.Value);
      }

      if (pts.Count < 2)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient interpolation points for a curve");
        return;
      }

      // To close the loop on a periodic curve, the first point is appended unless the last point
      // already lies within 1e-12 of it.
      if (periodic)
      {
        Point3d A = pts[0];
        if (A.DistanceTo(pts[pts.Count - 1]) > 1e-12) pts.Add(pts[0]);
      }

      var C = Curve.CreateInterpolatedCurve(pts, degree, s);

      // If interpolation returns null, nothing is assigned and all three outputs stay empty.
      if (C != null)
      {
        DA.SetData(0, C);

        double L = C.GetLength();

        // A non-finite length is reported as 0.0 instead of being passed downstream.
        if (RhinoMath.IsValidDouble(L)) DA.SetData(1, L);
        else DA.SetData(1, 0.0);

        DA.SetData(2, C.Domain);
      }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{2B2A4145-3DFF-41d4-A8DE-1EA9D29EEF33}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.InterpCrv_24x24; }
    }
  }

  /// <summary>
  /// Tells Grasshopper to replace instances of the component with GUID UpgradeFrom by
  /// Component_InterpCurve, whose ComponentGuid equals UpgradeTo.
  /// </summary>
  public class Component_InterpCurveUpgrader : IGH_UpgradeObject
  { 
    public Component_InterpCurveUpgrader()
    { }

    public DateTime Version
    {
      get { return new DateTime(2012, 4, 2, 16, 0, 0); }
    }

    public Guid UpgradeFrom
    {
      get { return new Guid("{F5EA9D41-F062-487e-8DBF-7666CA53FBCD}"); }
    }

    public Guid UpgradeTo
    {
      get { return new Guid("{2B2A4145-3DFF-41d4-A8DE-1EA9D29EEF33}"); }
    }

    public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
    {
      var c = GH_UpgradeUtil.SwapComponents(target as IGH_Component, UpgradeTo);
      if (c == null) return null;
      var p = new Param_Integer
      {
        NickName = "K",
        Name = "KnotStyle",
        Description = "Knot spacing (0=uniform, 1=chord, 2=sqrtchord)"
      };
      // The added KnotStyle input gets persistent value 0 (uniform spacing), not the default 1
      // that a freshly placed component gets.
      p.SetPersistentData(0);
      c.Params.RegisterInputParam(p);
      return c;
    }
  }
}
