/*
 * Builds a surface by revolving a profile curve around an axis while a rail curve steers the
 * sweep, and outputs it as a Brep. All four inputs must be supplied, and the curves and the axis
 * must be valid. Otherwise, or when NurbsSurface.CreateRailRevolvedSurface returns null, the solve
 * ends silently with no output and no message. The result is converted to a Brep and split at
 * kinks before output.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.SurfaceComponents
{
  public class Component_RevRailSurface : GH_Component
  {
    public Component_RevRailSurface()
      : base("Rail Revolution", "RailRev",
        "Create a surface of revolution using a sweep rail.",
        "Surface", "Freeform")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "P", "Profile curve", GH_ParamAccess.item);
      pManager.AddCurveParameter("Rail", "R", "Rail curve", GH_ParamAccess.item);
      pManager.AddLineParameter("Axis", "A", "Revolution axis", GH_ParamAccess.item);
      // The flag is passed straight to CreateRailRevolvedSurface; its default of false lets the
      // input stay unconnected.
      pManager.AddBooleanParameter("Scale", "S", "Scale height of profile curve", GH_ParamAccess.item, false);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddBrepParameter("Surface", "S", "Brep representing the Rail-Revolve result.", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Get the profile and rail curves
      Curve curve = null;
      Curve rail = null;
      Line axis = Line.Unset;
      bool scale = false;

      if (!DA.GetData(0, ref curve))
        return;
      if (!DA.GetData(1, ref rail))
        return;
      if (!DA.GetData(2, ref axis))
        return;
      if (!DA.GetData(3, ref scale))
        return;

      if (!curve.IsValid)
        return;
      if (!rail.IsValid)
        return;
      if (!axis.IsValid)
        return;

      NurbsSurface ns = NurbsSurface.CreateRailRevolvedSurface(curve, rail, axis, scale);
      if (ns == null)
        return;

      Brep brep = ns.ToBrep();
      // SplitKinkyFaces splits any face that has a kink into separate smooth faces, so a profile
      // with sharp corners gives one face per smooth span.
      brep.Faces.SplitKinkyFaces();
      DA.SetData(0, brep);
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return global::SurfaceComponents.Resources.RailRevolve_24x24; }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.senary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{D8D68C35-F869-486d-ADF3-69EE3CC2D501}"); }
    }
  }
}
