/*
 * Shears geometry so a grip point moves onto a target point. It turns the base plane's Z axis with
 * the rotation from the grip's offset to the target's offset, scales it by their length ratio, and
 * shears Z onto it with X and Y fixed. All inputs must be present, and only geometry is output.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace LinearXForms
{
  public class Component_ShearVector_OBSOLETE : GH_Component
  {
    public Component_ShearVector_OBSOLETE()
      : base
      (
        // name, nickname, 
       "Shear", "Shear",
       // description, category, subcategory.
       "Shear an object based on a shearing vector.", "Transform", "Affine"
      )
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Base geometry", GH_ParamAccess.item);
      pManager.AddPlaneParameter("Base", "P", "Base plane", GH_ParamAccess.item, Plane.WorldXY);
      pManager.AddPointParameter("Grip", "G", "Reference point", GH_ParamAccess.item, new Point3d(0, 0, 1));
      pManager.AddPointParameter("Target", "T", "Target point", GH_ParamAccess.item, new Point3d(0, 0, 1));
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Sheared geometry", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_GeometricGoo geo = null;
      var bpln = Plane.Unset;
      var pg = Point3d.Unset;
      var pt = Point3d.Unset;

      // Without geometry the solve ends at once, so no output appears.
      if (!DA.GetData(0, ref geo)) return;
      if (!DA.GetData(1, ref bpln)) return;
      if (!DA.GetData(2, ref pg)) return;
      if (!DA.GetData(3, ref pt)) return;

      if (!bpln.IsValid) return;
      if (!pg.IsValid) return;
      if (!pt.IsValid) return;

      // Exact equality returns the geometry untouched before the zero-offset check is reached.
      if (pg == pt)
      {
        DA.SetData(0, geo);
        return;
      }

      var vg = pg - bpln.Origin;
      var vt = pt - bpln.Origin;
      if (vg.IsZero)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Shear vector is zero-length. Transform is infinite.");
        return;
      }

      var gL = vg.Length;
      var tL = vt.Length;
      // With the grip 2 units from the origin and the target 3 units away, sL is 1.5. The rotated
      // Z axis is then unitized and lengthened to 1.5.
      var sL = tL / gL;

      var xform_rot = Transform.Rotation(vg, vt, bpln.Origin);
      var vshear = bpln.ZAxis;
      vshear.Transform(xform_rot);
      vshear.Unitize();
      vshear *= sL;

      var xform_shear = Transform.Shear(bpln, bpln.XAxis, bpln.YAxis, vshear);

      var rc = geo.DuplicateGeometry();
      rc = rc.Transform(xform_shear);
      DA.SetData(0, rc);
    }

    public override GH_Exposure Exposure
    {
      // Hidden exposure keeps this component out of the toolbar tabs.
      get { return GH_Exposure.hidden; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{3AE3A462-38FB-4d49-9F86-7558DFED7C3E}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get { return XformComponents.Properties.Resources.ShearVector_24x24; }
    }
  }
}
