/*
 * Creates one NURBS surface from a U and a V family of curves with
 * NurbsSurface.CreateNetworkSurface. It needs at least two curves in each direction. The single
 * continuity input is applied to the start and end of both directions, and the document's
 * tolerances control the fit.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.SurfaceComponents
{
  public class Component_NetworkSurface : GH_Component
  {
    public Component_NetworkSurface() : base("Network Surface", "NetSurf", "Create a surface from curve networks", "Surface", "Freeform") { }

    public override GH_Exposure Exposure {get {return GH_Exposure.secondary | GH_Exposure.obscure;}}
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Resources.NetworkSurface_24x24;
      }
    }

    public override Guid ComponentGuid => new Guid("{71506FA8-9BF0-432D-B897-B2E0C5AC316C}");

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curves U", "U", "Curves in U direction", GH_ParamAccess.list);
      pManager.AddCurveParameter("Curves V", "V", "Curves in V direction", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Continuity", "C", "Surface continuity (0=loose, 1=position, 2=tangency, 3=curvature)", GH_ParamAccess.item, 2);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surface", "S", "Network surface", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<Curve> curvesU = new List<Curve>();
      List<Curve> curvesV = new List<Curve>();
      int curveContinuity = 2;

      if (!DA.GetDataList(0, curvesU)) return;
      if (!DA.GetDataList(1, curvesV)) return;
      // Continuity defaults to 2, so this returns early only if the input holds no data.
      if (!DA.GetData(2, ref curveContinuity)) return;

      if (curvesU.Count < 2)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "At least two curves are needed in the U direction");
        return;
      }

      if (curvesV.Count < 2)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "At least two curves are needed in the V direction");
        return;
      }

      // Continuity outside 0..3 is clamped instead of aborting the solve: -1 becomes 0 and 5
      // becomes 3. An error is still shown, but a surface is built with the clamped value.
      if (curveContinuity < 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid continuity, must be larger than zero");
        curveContinuity = 0;
      }
      if (curveContinuity > 3)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid continuity, must be less than or equal to three");
        curveContinuity = 3;
      }

      var tolerance = DocumentTolerance();
      var angleTolerance = DocumentAngleTolerance();

      var rc = 0;
      // The document tolerance is passed as both the edge tolerance and the interior tolerance,
      // and the angle tolerance comes from the document too.
      var ns = NurbsSurface.CreateNetworkSurface(curvesU, curveContinuity, curveContinuity, curvesV, curveContinuity, curveContinuity, tolerance, tolerance, angleTolerance, out rc);

      DA.SetData(0, ns);
    }
  }
}
