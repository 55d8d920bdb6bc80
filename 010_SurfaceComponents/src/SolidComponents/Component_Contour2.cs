/*
 * Cuts a Brep or mesh with planes parallel to a base plane, one tree branch per plane. The offsets
 * are either given directly or built up from a list of spacings. SolveInstance reads both optional
 * lists and warns when both are empty. Each plane is the base plane moved along its normal, and it
 * is cut by Component_Contour1's Contour. The result goes into its own branch under a
 * per-iteration base path. Every requested plane keeps its branch even when its section is empty.
 */
using System;
using System.Collections.Generic;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;

namespace SurfaceComponents.SolidComponents
{
  public class Component_Contour2 : GH_Component
  {
    public Component_Contour2() : base("Contour (ex)", "Contour", "Create a set of Brep or Mesh contours", "Intersect", "Mathematical") { }


    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.Contour2_24x24; }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{246CDA78-5E88-4087-BA09-AE082BBC4AF8}"); }
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Shape", "S", "Brep or Mesh to contour", GH_ParamAccess.item);
      pManager.AddPlaneParameter("Plane", "P", "Base plane for contours", GH_ParamAccess.item, Plane.WorldXY);
      pManager.AddNumberParameter("Offsets", "O", "Contour offsets from base plane (if omitted, you must specify distances instead)", GH_ParamAccess.list);
      pManager.AddNumberParameter("Distances", "D", "Distances between contours (if omitted, you must specify offset instead)", GH_ParamAccess.list);

      // Both lists are optional so either one can be left unconnected; the empty-both case is
      // caught in SolveInstance.
      pManager[2].Optional = true;
      pManager[3].Optional = true;
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Contours", "C", "Resulting contours (grouped by section)", GH_ParamAccess.tree);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_GeometricGoo geo = null;
      Plane plane = Plane.Unset;
      List<double> offsets = new List<double>();
      List<double> distances = new List<double>();

      if (!DA.GetData(0, ref geo)) return;
      if (!DA.GetData(1, ref plane)) return;
      DA.GetDataList(2, offsets);
      DA.GetDataList(3, distances);
      if (!plane.IsValid) return;

      // With neither list given there are no planes to cut, so only a warning is raised and no
      // tree is output.
      if (offsets.Count == 0 && distances.Count == 0)
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "You either have to specify Distances or Offsets");
        return;
      }

      GH_Structure<GH_Curve> tree_out = new GH_Structure<GH_Curve>();
      GH_Path path_out = DA.ParameterTargetPath(0);
      path_out = path_out.AppendElement(DA.Iteration);
      path_out = path_out.CullFirstElement();

      // Offsets take precedence: whenever any offsets are supplied, the distances list is ignored.
      if (offsets.Count > 0)
      {
        for (int i = 0; i <= offsets.Count - 1; i++)
        {
          Plane plane_cur = plane;
          // Copying the plane and moving only its origin keeps the base plane's axes. Each offset
          // is measured along the normal from the original origin.
          plane_cur.Origin = plane.Origin + offsets[i] * plane.Normal;

          List<GH_Curve> section = Component_Contour1.Contour(geo, plane_cur);
          if (section == null)
            section = new List<GH_Curve>();
          // Branch i matches offsets[i] even when the section is empty, so outputs stay aligned
          // with the input list.
          tree_out.AppendRange(section, path_out.AppendElement(i));
        }
      }
      else
      {
        // Distances add up, so the first section lies at distances[0] and not at the base plane.
        // For example, distances 1, 2, 3 give planes at offsets 1, 3 and 6.
        double offset = 0;
        for (int i = 0; i <= distances.Count - 1; i++)
        {
          offset += distances[i];
          Plane plane_cur = plane;
          plane_cur.Origin = plane.Origin + offset * plane.Normal;

          List<GH_Curve> section = Component_Contour1.Contour(geo, plane_cur);
          if (section == null)
            section = new List<GH_Curve>();
          tree_out.AppendRange(section, path_out.AppendElement(i));
        }
      }

      DA.SetDataTree(0, tree_out);
    }
  }
}
