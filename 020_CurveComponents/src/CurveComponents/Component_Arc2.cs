/*
 * Returns a copy of an incoming arc with its radius, its angle domain or both replaced. Both
 * replacement inputs are optional and are read without checking whether the read succeeded. Each
 * one applies only when it still differs from its starting sentinel (NaN or Interval.Unset).
 * Suspect values add a warning but are still applied.
 */
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace CurveComponents
{
  public class Component_Arc2 : GH_Component, IGH_InitCodeAware
  {
    public Component_Arc2()
      : base("Modified Arc", "ModArc", "Create an arc based on another arc.", "Curve", "Primitive")
    {
    }

    public void SetInitCode(String code)
      => AssignInitCodeToInputParameter(1, code);

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddArcParameter("Arc", "A", "Base arc", GH_ParamAccess.item);
      pManager.AddNumberParameter("Radius", "R", "Optional new radius", GH_ParamAccess.item);
      pManager.AddIntervalParameter("Angle", "A", "Optional new angle domain", GH_ParamAccess.item);
      // Radius and Angle may stay unconnected, and then the base arc passes through with those
      // properties unchanged.
      pManager[1].Optional = true;
      pManager[2].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddArcParameter("Arc", "A", "Modified arc", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Arc arc = Arc.Unset;
      double radius = double.NaN;
      Interval interval = Interval.Unset;

      if (!DA.GetData(0, ref arc)) { return; }
      // The return values are ignored, and the sentinels set above show whether a value actually
      // arrived.
      DA.GetData(1, ref radius);
      DA.GetData(2, ref interval);

      if (Rhino.RhinoMath.IsValidDouble(radius))
      {
        // A radius of zero or less raises a warning, but it is still assigned to the arc.
        if (radius <= 0.0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Arc radius should be bigger than zero"); }
        arc.Radius = radius;
      }

      if (interval.IsValid)
      {
        // A zero-length domain such as (1, 1) warns but is still assigned.
        if (interval.IsSingleton) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Arc angle domain should not be singular"); }
        arc.AngleDomain = interval;
      }

      DA.SetData(0, arc);
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.tertiary | GH_Exposure.obscure;
      }
    }

    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{9D8DEC9C-3FD1-481c-9C3D-75EA5E15EB1A}");
      }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.AdjustArc_24x24;
      }
    }

    public override void DrawViewportWires(IGH_PreviewArgs args)
    {
      base.DrawViewportWires(args);
    }
  }
}
