/*
 * A Grasshopper component that interpolates an open curve through points with fixed start and end
 * tangents, and outputs the curve, its length and its domain. The file also holds an upgrader that
 * replaces Component_InterpCurveWithTangents_OBSOLETE, whose ComponentGuid is this upgrader's
 * UpgradeFrom. SolveInstance reads and clamps the degree and knot spacing, then maps spacing to a
 * non-periodic CurveKnotStyle. It then reads both tangents, filters the points and calls the
 * tangent overload of Curve.CreateInterpolatedCurve. Input indices follow registration order:
 * points 0, degree 1, start tangent 2, end tangent 3, knot style 4.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace CurveComponents
{
  public class Component_InterpCurveWithTangents : GH_Component, IGH_InitCodeAware
  {
    public Component_InterpCurveWithTangents()
      : base("Interpolate (t)", "IntCrv(t)", "Create an interpolated curve through a set of points with tangents.",
        "Curve", "Spline")
    { }

    void IGH_InitCodeAware.SetInitCode(string code)
    {
      // Init code is routed to input 1, Degree.
      AssignInitCodeToInputParameter(1, code);
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Vertices", "V", "Interpolation points", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Degree", "D", "Curve degree", GH_ParamAccess.item, 3);
      // Both tangents default to the zero vector, and that value is passed to the interpolation
      // unchanged when the inputs are left unset.
      pManager.AddVectorParameter("Tangent Start", "Ts", "Tangent at start of curve", GH_ParamAccess.item, Vector3d.Zero);
      pManager.AddVectorParameter("Tangent End", "Te", "Tangent at end of curve", GH_ParamAccess.item, Vector3d.Zero);
      pManager.AddIntegerParameter("KnotStyle", "K", "Knot spacing (0=uniform, 1=chord, 2=sqrtchord)", GH_ParamAccess.item, 1);

      // Index 4 is KnotStyle, and the named values expose its three valid choices.
      Param_Integer p = pManager[4] as Param_Integer;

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

      if (!DA.GetData(1, ref degree)) return;
      if (!DA.GetData(4, ref spacing)) return;

      // Uses the same clamping as Component_InterpCurve: first 1..11, then even degrees are raised
      // by one, so 8 becomes 9 and 12 becomes 11.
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

      // Out-of-range spacing is pulled to the nearest valid value, so -3 becomes 0 and 7 becomes
      // 2.
      if (spacing > 2)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Valid knot spacing values are 0, 1 and 2");
        spacing = 2;
      }

      var s = CurveKnotStyle.Uniform;

      // Only non-periodic knot styles are chosen, because this component has no periodic input.
      switch (spacing)
      {
        case 1:
          s = CurveKnotStyle.Chord;
          break;
        case 2:
          s = CurveKnotStyle.SqrtChord;
          break;
        default:
          s = CurveKnotStyle.Uniform;
          break;
      }

      Vector3d tStart = Vector3d.Zero;
      Vector3d tEnd = Vector3d.Zero;

      // The tangent vectors are passed to the interpolation as read, without scaling or unitizing.
      if (!DA.GetData(2, ref tStart)) return;
      if (!DA.GetData(3, ref tEnd)) return;

      List<GH_Point> vertices = new List<GH_Point>();

      if (!DA.GetDataList(0, vertices)) return;

      List<Point3d> pts = new List<Point3d>();

      foreach (var vertex in vertices)
      {
        if (vertex == null) continue;
        if (!vertex.IsValid) continue;
        pts.Add(vertex.Value);
      }

      // Fewer than two usable points (after nulls and invalid points are skipped) is an error and
      // produces no output.
      if (pts.Count < 2)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient vertices for a curve");
        return;
      }

      var C = Curve.CreateInterpolatedCurve(pts, degree, s, tStart, tEnd);

      if (C != null)
      {
        DA.SetData(0, C);

        double L = C.GetLength();

        // A non-finite length becomes 0.0.
        if (RhinoMath.IsValidDouble(L)) DA.SetData(1, L);
        else DA.SetData(1, 0.0);

        DA.SetData(2, C.Domain);
      }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{50870118-BE51-4872-AB3C-410D79F2356E}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.InterpCrvWithTangents_24x24; }
    }
  }

  public class Component_InterpCurveWithTangentsUpgrader : IGH_UpgradeObject
  {
    public Component_InterpCurveWithTangentsUpgrader()
    { }

    public DateTime Version
    {
      get { return new DateTime(2012, 4, 2, 16, 20, 0); }
    }

    public Guid UpgradeFrom
    {
      get { return new Guid("{E8E00FBB-9710-4cfa-A60F-2AAE50B79D06}"); }
    }

    public Guid UpgradeTo
    {
      get { return new Guid("{50870118-BE51-4872-AB3C-410D79F2356E}"); }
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
      // Persistent value 0 selects uniform spacing, which is the CurveKnotStyle.Uniform that the
      // obsolete component always used. Upgraded documents therefore keep that spacing.
      p.SetPersistentData(0);
      c.Params.RegisterInputParam(p);
      return c;
    }
  }
}
