/*
 * An older closest-point component that returns only the nearest point on a Brep and its distance,
 * with no normal. Hidden exposure keeps it off the toolbar, while its own Guid still lets existing
 * files that contain it load and solve.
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
  public class Component_BRepClosestPoint_Obsolete : GH_Component
  {
    public Component_BRepClosestPoint_Obsolete()
      : base("Brep Closest Point", "Brep CP", "Find the closest point on a brep", "Surface", "Analysis") { }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "P", "Sample point", GH_ParamAccess.item);
      pManager.AddBrepParameter("Brep", "B", "Base Brep", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "P", "Closest point", GH_ParamAccess.item);
      pManager.AddNumberParameter("Distance", "D", "Distance between sample point and Brep", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess iData)
    {
      Point3d P = Point3d.Unset;
      Brep B = null;

      if (!iData.GetData(0, ref P)) return;
      if (!iData.GetData(1, ref B)) return;

      // This single-argument overload reports failure through an invalid point rather than a
      // return flag, which is why IsValid is checked next.
      Point3d pt = B.ClosestPoint(P);
      if (!pt.IsValid)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Brep.GetClosestPoint failed");
        return;
      }

      iData.SetData(0, pt);
      // Example: a sample at (0,0,5) above a flat face in z = 0 that spans the origin gives the
      // closest point (0,0,0) and a distance of 5.
      iData.SetData(1, P.DistanceTo(pt));
    }

    public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

    public override Guid ComponentGuid
    {
      get { return new Guid("{CDD5D441-3BAD-4f19-A370-6CF180B6F0FA}"); }
    }

    protected override System.Drawing.Bitmap Icon { get { return global::SurfaceComponents.Resources.BRepClosestPoint_24x24; } }
    public override IEnumerable<string> Keywords { get { return new string[] { "CP", "Nearest" }; } }
  }
}
