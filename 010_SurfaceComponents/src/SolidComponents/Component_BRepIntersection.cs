using System;
using System.Linq;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Rhino.Geometry.Intersect;

namespace SurfaceComponents.SolidComponents
{
  /// <summary>
  /// Intersects two Breps and outputs the joined intersection curves and the isolated intersection
  /// points.
  /// </summary>
  public class Component_BRepIntersection : GH_Component
  {
    public Component_BRepIntersection()
      : base("Brep | Brep", "BBX", "Solve intersection events for two Breps.", "Intersect", "Physical")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddBrepParameter("Brep A", "A", "First Brep", GH_ParamAccess.item);
      pManager.AddBrepParameter("Brep B", "B", "Second Brep", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curves", "C", "Intersection curves", GH_ParamAccess.list);
      pManager.AddPointParameter("Points", "P", "Intersection points", GH_ParamAccess.list);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      //1. Declare placeholder variables and assign initial invalid data.
      //   This way, if the input parameters fail to supply valid data, we know when to abort.
      Brep A = null;
      Brep B = null;

      //2. Retrieve input data.
      if (!DA.GetData(0, ref A)) { return; }
      if (!DA.GetData(1, ref B)) { return; }

      //3. Actual work here.
      Curve[] intCurves;
      Point3d[] intPoints;
      // On failure an error is raised and both outputs are left unset.
      if (!Intersection.BrepBrep(A, B, GH_Component.DocumentTolerance(), out intCurves, out intPoints))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Intersection failed");
        return;
      }

      if (intCurves != null && intCurves.Length > 0)
      {
        // Joining uses half the intersection tolerance, for example 0.001 gives 0.0005. Segments
        // are joined only where their ends lie that close.
        var joined = Curve.JoinCurves(intCurves, 0.5 * GH_Component.DocumentTolerance());
        if (joined != null && joined.Length > 0)
        {
          DA.SetDataList(0, joined);
        }
        else
        {
          // If joining returns nothing, the unjoined segments are output instead.
          DA.SetDataList(0, intCurves);
        }
      }
      else
      {
        // With no curves the curve output is set to nothing. The points are still written below.
        DA.SetDataList(0, null);
      }
      DA.SetDataList(1, intPoints);
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{904E4B56-484A-4814-B35F-AA4BAF362117}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.BRepBrepIntersection_24x24; }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary; }
    }
  }
}
