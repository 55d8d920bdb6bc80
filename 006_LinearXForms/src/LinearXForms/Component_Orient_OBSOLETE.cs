/*
 * Reorients geometry from an initial plane to a final plane by composing two change-of-basis
 * matrices that pass through the world XY plane. All three inputs must be present, and only
 * geometry is output. With no geometry the solve stops without any output.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace LinearXForms
{
  public class Component_Orient_OBSOLETE : GH_Component
  {
    public Component_Orient_OBSOLETE()
      : base
      (
        // name, nickname, 
       "Orient", "Orient",
       // description, category, subcategory.
       "Orient an object. Orientation is sometimes called a 'ChangeBasis tranformation'. It allows for remapping of geometry from one axis-system to another.", "Transform", "Euclidean"
      )
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Base geometry", GH_ParamAccess.item);
      pManager.AddPlaneParameter("Initial", "A", "Reference plane", GH_ParamAccess.item, Plane.WorldXY);
      // The final plane has no default, so an unconnected input makes GetData fail and the solve
      // ends.
      pManager.AddPlaneParameter("Final", "B", "Target plane", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Reoriented geometry", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_GeometricGoo geo = null;
      var bpln = Plane.Unset;
      var tpln = Plane.Unset;

      if (!DA.GetData(0, ref geo)) return;
      if (!DA.GetData(1, ref bpln)) return;
      if (!DA.GetData(2, ref tpln)) return;

      if (!bpln.IsValid) return;
      if (!tpln.IsValid) return;

      // Exact equality passes the input through unchanged and skips both matrix builds.
      if (bpln == tpln)
      {
        DA.SetData(0, geo);
        return;
      }

      var xform_bp = Transform.ChangeBasis(Plane.WorldXY, bpln);
      var xform_fp = Transform.ChangeBasis(tpln, Plane.WorldXY);

      // RhinoCommon matrices act on column vectors, so xform_bp is applied first and xform_fp
      // second.
      var xform = xform_fp * xform_bp;

      var rc = geo.DuplicateGeometry();
      rc = rc.Transform(xform);
      DA.SetData(0, rc);
    }

    public override GH_Exposure Exposure
    {
      // Hidden exposure keeps this component out of the toolbar tabs.
      get { return GH_Exposure.hidden; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{A35811BC-1034-4491-ACB8-608A8CFA27B1}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get { return XformComponents.Properties.Resources.Orient_24x24; }
    }
  }
}
