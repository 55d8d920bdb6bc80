using System;
using System.Linq;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Rhino.Geometry.Intersect;

namespace SurfaceComponents.SolidComponents
{
  /// <summary>
  /// Sections a Brep with a plane and outputs the joined section curves and the isolated section
  /// points.
  /// </summary>
  public class Component_BRepSection : GH_Component
  {
    public Component_BRepSection()
      : base("Brep | Plane", "Sec", "Solve intersection events for a Brep and a plane (otherwise known as section).", "Intersect", "Mathematical")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddBrepParameter("Brep", "B", "Base Brep", GH_ParamAccess.item);
      pManager.AddPlaneParameter("Plane", "P", "Section plane", GH_ParamAccess.item, Plane.WorldXY);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curves", "C", "Section curves", GH_ParamAccess.list);
      pManager.AddPointParameter("Points", "P", "Section points", GH_ParamAccess.list);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      //1. Declare placeholder variables and assign initial invalid data.
      //   This way, if the input parameters fail to supply valid data, we know when to abort.
      Brep brep = null;
      // Plane.Unset is not valid, so the IsValid check below catches a plane that was never filled
      // in.
      var plane = Plane.Unset;

      //2. Retrieve input data.
      if (!DA.GetData(0, ref brep)) { return; }
      if (!DA.GetData(1, ref plane)) { return; }

      //3. Abort on invalid inputs.
      if (!plane.IsValid) { return; }

      //4. Actual work here.
      Curve[] intersectCurves;
      Point3d[] intersectPoints;
      // On failure an error is raised and both outputs are left unset.
      if (!Intersection.BrepPlane(brep, plane, GH_Component.DocumentTolerance(), out intersectCurves, out intersectPoints))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Intersection failed");
        return;
      }

      if (intersectCurves != null && intersectCurves.Length > 0)
      {
        // Joining uses half the intersection tolerance, for example 0.01 gives 0.005. Segments are
        // joined only where their ends lie that close.
        var joined = Curve.JoinCurves(intersectCurves, 0.5 * GH_Component.DocumentTolerance());
        if (joined != null && joined.Length > 0)
        {
          DA.SetDataList(0, joined);
        }
        else
        {
          // If joining returns nothing, the unjoined segments are output instead.
          DA.SetDataList(0, intersectCurves);
        }
      }
      else
      {
        // With no curves the curve output is set to nothing. The points are still written below.
        DA.SetDataList(0, null);
      }
      DA.SetDataList(1, intersectPoints);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{4FE828E8-FA95-4cc5-9A8C-C33856ECC783}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.Section_24x24; }
    }
  }
}
