using System;
using System.Linq;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Rhino.Geometry.Intersect;

namespace SurfaceComponents.SolidComponents
{
  /// <summary>
  /// Intersects a curve with a Brep and outputs the overlap segments and the intersection points.
  /// </summary>
  public class Component_BRepCurveIntersect : GH_Component
  {
    public Component_BRepCurveIntersect()
      : base("Brep | Curve", "BCX", "Solve intersection events for a Brep and a curve.", "Intersect", "Physical")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddBrepParameter("Brep", "B", "Base Brep", GH_ParamAccess.item);
      pManager.AddCurveParameter("Curve", "C", "Intersection curve", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curves", "C", "Intersection overlap curves", GH_ParamAccess.list);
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
      Brep brep = null;
      Curve crv = null;

      //2. Retrieve input data.
      if (!DA.GetData(0, ref brep)) { return; }
      if (!DA.GetData(1, ref crv)){ return; }

      //3. Actual work here.
      Curve[] overlap;
      Point3d[] intPoints;
      // A failed intersection is only a warning here and execution continues, so whatever the out
      // arrays hold is still written to both outputs.
      if (!Intersection.CurveBrep(crv, brep, GH_Component.DocumentTolerance(), out overlap, out intPoints))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Intersection failed");
      }
       // Overlap curves are output as returned, without joining.
       DA.SetDataList(0, overlap);
       DA.SetDataList(1, intPoints);
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{20EF81E8-DF15-4a0c-ACF1-993A7607CAFB}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.BRepCurveIntersection_24x24; }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary; }
    }
  }
}
