/*
 * Merges adjacent co-planar faces of a single Brep within the document tolerance and reports the
 * face count before and after the merge. The difference between the two counts shows how many
 * faces were absorbed.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.SurfaceComponents
{
  public class Component_MergeCoPlanarFaces : GH_Component
  {
    public Component_MergeCoPlanarFaces()
      : base("Merge Faces", "FMerge",
        "Merge all adjacent co-planar faces in a brep",
        "Surface", "Util")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddBrepParameter("Brep", "B", "Brep to simplify", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddBrepParameter("Breps", "B", "Simplified Brep", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Before", "N0", "Number of faces before simplification", GH_ParamAccess.item);
      pManager.AddIntegerParameter("After", "N1", "Number of faces after simplification", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Brep brep = null;
      if (!DA.GetData(0, ref brep))
        return;

      if (brep == null)
        return;

      // The count is taken before the call because MergeCoplanarFaces changes the Brep it is
      // called on.
      int num_orig = brep.Faces.Count;
      brep.MergeCoplanarFaces(DocumentTolerance());
      // Example: a Brep of 7 faces in which two adjacent faces lie in one plane gives Before 7 and
      // After 6.
      int num_last = brep.Faces.Count;

      // If nothing merges, Before and After are equal and the Brep goes out with its faces
      // unchanged.
      DA.SetData(0, brep);
      DA.SetData(1, num_orig);
      DA.SetData(2, num_last);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{D6B43673-55DD-4e2f-95C4-6C69A14513A6}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return global::SurfaceComponents.Resources.MergeCoplanarFaces_24x24; }
    }
  }
}
