/*
 * Provides surface and curve-domain spline components: a curve interpolated through {uv} points on
 * a surface, trim-aware isocurves plus a hidden isocurve variant, a geodesic between two projected
 * points, a sub-curve over a clamped interval, and a NURBS knot vector generator. Each class is a
 * separate Grasshopper component whose SolveInstance reads inputs by registration index, validates
 * them, calls one RhinoCommon geometry routine and writes its outputs. The classes share no state.
 * The surface solvers receive the document tolerance, and failures show up as runtime messages or
 * as empty outputs.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Geometry;
using Rhino.Collections;

namespace CurveComponents
{
  /// <summary>
  /// Represents an interpolated curve on surface grasshopper component.
  /// </summary>
  public class Component_InterpCurveOnSurface : GH_Component
  {
    public Component_InterpCurveOnSurface()
      : base("Curve On Surface", "CrvSrf", "Create an interpolated curve through a set of points on a surface.", "Curve", "Spline")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surface", "S", "Base surface", GH_ParamAccess.item);
      pManager.AddPointParameter("UV coordinates", "uv", "{v} coordinates of interpolation points", GH_ParamAccess.list);
      pManager.AddBooleanParameter("Closed", "C", "Closed curve", GH_ParamAccess.item, false);
      // Hides the surface input's viewport preview so only the resulting curve is drawn.
      pManager.HideParameter(0);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Resulting nurbs curve", GH_ParamAccess.item);
      pManager.AddNumberParameter("Length", "L", "Curve length", GH_ParamAccess.item);
      pManager.AddIntervalParameter("Domain", "D", "Curve domain", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Surface srf = null;
      bool bClosed = false;
      if (!DA.GetData<Surface>(0, ref srf)) return;
      if (!DA.GetData<bool>(2, ref bClosed)) return;

      List<GH_Point> mPoints = new List<GH_Point>();
      if (!DA.GetDataList<GH_Point>(1, mPoints)) return;
      RhinoList<Point2d> mPointList = new RhinoList<Point2d>();
      // Only X and Y of each point are used, as the u and v parameters; Z is ignored.
      foreach (GH_Point m in mPoints)
      {
        if (m == null) continue;
        if (!m.IsValid) continue;
        Point3d pt = m.Value;
        mPointList.Add(new Point2d(pt.X, pt.Y));
      }
      if (mPointList.Count < 2)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient points for a curve");
        return;
      }

      // Closing makes the last parameter equal the first. A distinct last point gets the first
      // appended, so (0,0),(1,0),(1,1) becomes four points ending at (0,0). A last point within
      // 1e-12 of the first is snapped onto it, so no near-duplicate is added.
      if (bClosed)
      {
        Point2d start = mPointList.First;
        if (start.DistanceTo(mPointList.Last) > 1e-12)
          mPointList.Add(mPointList.First);
        else
          mPointList.Last = mPointList.First;
      }

      // Interpolation runs in the surface's parameter space, with the document tolerance governing
      // the fit.
      Curve crv = srf.InterpolatedCurveOnSurfaceUV(mPointList, GH_Component.DocumentTolerance());
      if (crv != null)
      {
        DA.SetData(0, crv);
        
        // An invalid length becomes 0.0, so Length always has a value whenever a curve is output.
        double dblLength = crv.GetLength();
        if (RhinoMath.IsValidDouble(dblLength))
          DA.SetData(1, dblLength);
        else
          DA.SetData(1, 0.0);
        DA.SetData(2, crv.Domain);
      }
      else
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve on surface interpolation failed");
        return;
      }
    }
    public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.obscure; } }
    /// <summary>
    /// Grasshopper uses this GUID to match saved definitions to the component, so it must stay
    /// fixed.
    /// </summary>
    public override Guid ComponentGuid { get { return new Guid("{FFE2DBED-9B5D-4f91-8FE3-10C8961AC2F8}"); } }
    protected override Bitmap Icon { get { return Properties.Resources.CrvOnSrf_24x24; } }
  }

  /// <summary>
  /// Isocurve component with single-curve outputs; its hidden exposure keeps it off the toolbar.
  /// </summary>
  public class Component_IsoCurve_OBSOLETE : GH_Component
  {
    public Component_IsoCurve_OBSOLETE()
      : base("Iso Curve", "Iso", "Create {uv} isocurves on a surface.", "Curve", "Spline")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surface", "S", "Base surface", GH_ParamAccess.item);
      pManager.AddPointParameter("UV point", "uv", "{uv} coordinate on surface for isocurve extraction.", GH_ParamAccess.item);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("U Isocurve", "U", "Isocurves in {u} direction", GH_ParamAccess.item);
      pManager.AddCurveParameter("V Isocurve", "V", "Isocurves in {v} direction", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_Surface srf = null;
      Point3d uv = Point3d.Unset;

      if (!DA.GetData<GH_Surface>(0, ref srf)) return;
      if (!DA.GetData<Point3d>(1, ref uv)) return;
      // An invalid {uv} point ends the solution silently, with no outputs.
      if (!uv.IsValid) return;

#pragma warning disable 00618
      // Direction 0 gives the curve running in u at constant v, so the U output uses uv.Y and the
      // V output uses uv.X. These isocurves run over the untrimmed surface.
      Curve crvU = srf.Face.IsoCurve(0, uv.Y);
      Curve crvV = srf.Face.IsoCurve(1, uv.X);

      if (crvU != null)
        DA.SetData(0, crvU);

      if (crvV != null)
        DA.SetData(1, crvV);
#pragma warning restore
    }
    public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
    public override Guid ComponentGuid { get { return new Guid("{21CA41EE-BC18-4ac8-BA20-713E7EDF541E}"); } }
    protected override Bitmap Icon { get { return Properties.Resources.IsoCurves_24x24; } }
  }

  /// <summary>
  /// Isocurve component that respects face trims. Each direction can yield several pieces, so both
  /// outputs are lists.
  /// </summary>
  public class Component_IsoCurve : GH_Component
  {
    public Component_IsoCurve()
      : base("Iso Curve", "Iso", "Construct {uv} isocurves on a surface.", "Curve", "Spline")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surface", "S", "Base surface", GH_ParamAccess.item);
      pManager.AddPointParameter("UV point", "uv", "{uv} coordinate on surface for isocurve extraction.", GH_ParamAccess.item);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("U Isocurve", "U", "Isocurves in {u} direction", GH_ParamAccess.list);
      pManager.AddCurveParameter("V Isocurve", "V", "Isocurves in {v} direction", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_Surface srf = null;
      Point3d uv = Point3d.Unset;

      if (!DA.GetData<GH_Surface>(0, ref srf)) return;
      if (!DA.GetData<Point3d>(1, ref uv)) return;

      Curve[] crvU = null;
      Curve[] crvV = null;
      // With an invalid {uv} point an error is added, and both arrays stay null when written to
      // the outputs.
      if (!uv.IsValid)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "UV coordinate is not valid");
      }
      else
      {
        // TrimAwareIsoCurve returns one curve for each portion of the isocurve inside the trimmed
        // face. uv.Y fixes v for the U direction, and uv.X fixes u for the V direction.
        crvU = srf.Face.TrimAwareIsoCurve(0, uv.Y);
        crvV = srf.Face.TrimAwareIsoCurve(1, uv.X);
      }

      DA.SetDataList(0, crvU);
      DA.SetDataList(1, crvV);
    }
    public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.obscure; } }
    public override Guid ComponentGuid { get { return new Guid("{D1D57181-D594-41e8-8EFB-041E29F8A5CA}"); } }
    protected override Bitmap Icon { get { return Properties.Resources.IsoCurves_24x24; } }
  }

  /// <summary>
  /// Geodesic component: projects both points onto the surface and asks for the shortest path
  /// between their parameters.
  /// </summary>
  public class Component_ShortPath : GH_Component
  {
    public Component_ShortPath()
      : base("Geodesic", "Geodesic", "Construct a surface geodesic between two points.", "Curve", "Spline")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surface", "S", "Base surface for geodesic", GH_ParamAccess.item);
      pManager.AddPointParameter("Start", "S", "Start point of geodesic", GH_ParamAccess.item);
      pManager.AddPointParameter("End", "E", "End point of geodesic", GH_ParamAccess.item);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Geodesic", "G", "Surface geodesic", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Surface srf = null;
      if (!DA.GetData<Surface>(0, ref srf)) return;
      Point3d start = Point3d.Unset, end = Point3d.Unset;
      if (!DA.GetData<Point3d>(1, ref start)) return;
      if (!DA.GetData<Point3d>(2, ref end)) return;

      if (!start.IsValid) return;
      if (!end.IsValid) return;

      Point2d uvA, uvB;
      double U = 0.0, V = 0.0;
      // ClosestPoint converts each 3D point into surface parameters, so a point off the surface is
      // replaced by its nearest surface location.
      srf.ClosestPoint(start, out U, out V);
      uvA = new Point2d(U, V);
      srf.ClosestPoint(end, out U, out V);
      uvB = new Point2d(U, V);

      // ShortPath works between the two {uv} locations using the document tolerance. A null result
      // means no geodesic was found.
      Curve crv = srf.ShortPath(uvA, uvB, GH_Component.DocumentTolerance());
      if (crv == null)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Geodesic solution failed");
        return;
      }
      DA.SetData(0, crv);
    }
    public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.obscure; } }
    public override Guid ComponentGuid { get { return new Guid("{CE5963B4-1CEA-4f71-ACD2-A3C28AB85662}"); } }
    protected override Bitmap Icon { get { return Properties.Resources.ShortPath_24x24; } }
  }

  /// <summary>
  /// Sub-curve component: trims the base curve to an interval that is first ordered and then
  /// clamped to the curve's own domain.
  /// </summary>
  public class Component_SubCurve : GH_Component
  {
    public Component_SubCurve()
      : base("Sub Curve", "SubCrv", "Construct a curve from the sub-domain of a base curve.", "Curve", "Spline")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Base curve", "C", "Base curve", GH_ParamAccess.item);
      pManager.AddIntervalParameter("Domain", "D", "Sub-domain to extract", GH_ParamAccess.item);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Resulting sub curve", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve crv = null;
      Interval domain = Interval.Unset;
      if (!DA.GetData<Curve>(0, ref crv)) return;
      if (!DA.GetData<Interval>(1, ref domain)) return;
      if (!domain.IsValid) return;

      // Ordering comes before clamping. For a curve with domain [0,10], input [12,4] becomes
      // [4,12] and then [4,10]. An interval wholly outside the domain, such as [12,15], ends as
      // [12,10], a decreasing interval that is then passed to Trim.
      domain.MakeIncreasing();
      if (domain.T0 < crv.Domain.Min) domain.T0 = crv.Domain.Min;
      if (domain.T1 > crv.Domain.Max) domain.T1 = crv.Domain.Max;

      Curve crvDomain = crv.Trim(domain);
      if (crvDomain == null || !crvDomain.IsValid) AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to extract subcurve.");
      else DA.SetData(0, crvDomain);
    }
    public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.obscure; } }
    public override Guid ComponentGuid { get { return new Guid("{429CBBA9-55EE-4e84-98EA-876C44DB879A}"); } }
    protected override Bitmap Icon { get { return Properties.Resources.SubCurve_24x24; } }
  }

  /// <summary>
  /// Knot vector component: computes the knot values a NURBS curve with the given control point
  /// count, degree and periodicity would use, without building a curve.
  /// </summary>
  public class Component_NurbsKnotVector : GH_Component
  {
    public Component_NurbsKnotVector()
      : base("Knot Vector", "Knots", "Construct a nurbs curve knot vector.", "Curve", "Spline")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddIntegerParameter("Count", "N", "Control point count.", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Degree", "D", "Curve Degree.", GH_ParamAccess.item, 3);
      pManager.AddBooleanParameter("Periodic", "P", "Curve periodicity", GH_ParamAccess.item, false);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter("Knots", "K", "Nurbs Knot Vector.", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      int point_count = 0, degree = 0;
      bool b_periodic = false;
      if (!DA.GetData<int>(0, ref point_count)) return;
      if (!DA.GetData<int>(1, ref degree)) return;
      if (!DA.GetData<bool>(2, ref b_periodic)) return;

      if (point_count < 2)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Cannot compute knot vector for less than 2 points.");
        return;
      }

      // The degree is clamped to 1..11 and then to point_count - 1, each with a warning, so at
      // least one span remains. For example, 3 points with degree 5 end at degree 2.
      if (degree <= 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Degrees cannot be lower than 1.");
        degree = 1;
      }
      if (degree > 11)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Degrees cannot be higher than 11.");
        degree = 11;
      }
      if (degree > (point_count - 1))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Degrees cannot be higher than [PointCount - 1].");
        degree = point_count - 1;
      }

      // The knot count is degree + point_count - 1, which leaves out the extra end knots. For
      // example, 5 points at degree 3 give 7 knots.
      double[] knots = new double[degree + point_count - 1];

      if (b_periodic)
      {
        // Periodic knots are the evenly spaced integers 0,1,2,... with no repeated values.
        for (int i = 0; i < knots.Length; i++) knots[i] = i;
      }
      else
      {
        double k = 0;
        for (int i = 0; i < knots.Length; i++)
        {
          knots[i] = k;
          // k advances only between the first degree knots and the last degree knots, so each end
          // value repeats degree times. With 5 points at degree 3 the loop yields 0,0,0,1,2,2,2, a
          // domain of [0,2] with two spans.
          if (i > (degree - 2) && i < (knots.Length - degree))
            k++;
        }
      }
      DA.SetDataList(0, knots);
    }
    public override GH_Exposure Exposure { get { return GH_Exposure.tertiary | GH_Exposure.obscure; } }
    public override Guid ComponentGuid { get { return new Guid("{846470BD-4918-4d00-9388-7E022B2CBA73}"); } }
    protected override Bitmap Icon { get { return Properties.Resources.KnotVector_24x24; } }
  }
}
