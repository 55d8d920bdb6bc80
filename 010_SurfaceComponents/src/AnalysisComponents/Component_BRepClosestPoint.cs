/*
 * Finds the point on a Brep nearest to a sample point and reports that point, the surface normal
 * there and the distance to it. The constructor and the two Register methods fix the order of
 * inputs and outputs. SolveInstance reads inputs by index 0 and 1 and writes outputs 0 to 2 in
 * that same order, so reordering a registration means changing the matching index.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Grasshopper;
using Grasshopper.Kernel;

using Rhino;
using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
  public class Component_BRepClosestPoint : GH_Component
  {
    public Component_BRepClosestPoint()
      : base("Brep Closest Point", "Brep CP", "Find the closest point on a brep", "Surface", "Analysis") { }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "P", "Sample point", GH_ParamAccess.item);
      pManager.AddBrepParameter("Brep", "B", "Base Brep", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "P", "Closest point", GH_ParamAccess.item);
      pManager.AddVectorParameter("Normal", "N", "Normal direction at closest point", GH_ParamAccess.item);
      pManager.AddNumberParameter("Distance", "D", "Distance between sample point and Brep", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess iData)
    {
      Point3d P = Point3d.Unset;
      Brep B = null;

      // If either input is missing, the solve ends here and every output is left empty.
      if (!iData.GetData(0, ref P)) return;
      if (!iData.GetData(1, ref B)) return;

      Point3d pt = new Point3d();
      ComponentIndex cindex = new ComponentIndex();
      double u = 0;
      double v = 0;
      Vector3d normal = new Vector3d();

      // A maximum distance of 0.0 puts no limit on the search. The component index, u and v are
      // received but not sent to any output.
      if (!B.ClosestPoint(P, out pt, out cindex, out u, out v, 0.0, out normal))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not find the closest point");
        return;
      }

      iData.SetData(0, pt);
      iData.SetData(1, normal);
      // The distance is measured from the sample point, so a sample lying on the Brep gives 0.
      iData.SetData(2, P.DistanceTo(pt));
    }

    public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }

    public override Guid ComponentGuid
    {
      // Saved definitions use this fixed identifier to find the component, so changing it breaks
      // files that already contain it.
      get { return new Guid("{4BEEAD95-8AA2-4613-8BB9-24758A0F5C4C}"); }
    }

    protected override System.Drawing.Bitmap Icon { get { return global::SurfaceComponents.Resources.BRepClosestPoint_24x24; } }
    public override IEnumerable<string> Keywords { get { return new string[] { "CP", "Nearest" }; } }
  }
}
