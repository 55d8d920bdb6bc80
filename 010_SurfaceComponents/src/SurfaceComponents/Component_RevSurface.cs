/*
 * Revolves a profile curve around an axis line through an angle interval in radians and outputs
 * the surface as a Brep. The interval's T0 and T1 become the start and end angles: the default of
 * 0 to 2π gives a full revolution, and [0, π] a half one. An invalid axis or interval, or a null
 * RevSurface, ends the solve with no output and no message.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.SurfaceComponents
{
  public class Component_RevSurface : GH_Component
  {
    public Component_RevSurface()
      : base("Revolution", "RevSrf",
        "Create a surface of revolution.",
        "Surface", "Freeform")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "P", "Profile curve", GH_ParamAccess.item);
      pManager.AddLineParameter("Axis", "A", "Revolution axis", GH_ParamAccess.item);
      pManager.AddIntervalParameter("Domain", "D", "Angle domain (in radians)", GH_ParamAccess.item, new Interval(0, 2 * Math.PI));
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddBrepParameter("Surface", "S", "Brep representing the revolution result.", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve crv = null;
      Line axis = Line.Unset;
      Interval domain = Interval.Unset;

      if (!DA.GetData<Curve>(0, ref crv))
        return;
      if (!DA.GetData(1, ref axis))
        return;
      if (!DA.GetData(2, ref domain))
        return;

      if (!axis.IsValid)
        return;
      if (!domain.IsValid)
        return;

      RevSurface revsrf = RevSurface.Create(crv, axis, domain.T0, domain.T1);
      if (revsrf == null)
        return;

      // ToBrep wraps the revolution as a one-face Brep, which SplitKinkyFaces then splits wherever
      // the profile has a kink.
      Brep brep = revsrf.ToBrep();
      brep.Faces.SplitKinkyFaces();
      DA.SetData(0, brep);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.senary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{CDEE962F-4202-456b-A1B4-F3ED9AA0DC29}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return global::SurfaceComponents.Resources.Revolve_24x24; }
    }
  }
}
