/*
 * Shears geometry so that a grip point is carried onto a target point. The base plane's Z axis is
 * turned by the rotation that takes the grip's offset from the origin onto the target's offset. It
 * is then scaled by the ratio of their lengths and used as the image of Z, while X and Y stay
 * fixed. The matrix is output as transform data and applied to a duplicate of the optional
 * geometry.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Types.Transforms;
using Rhino.Geometry;

namespace LinearXForms
{
  public class Component_ShearVector : GH_Component
  {
    public Component_ShearVector()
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

      pManager[0].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Sheared geometry", GH_ParamAccess.item);
      pManager.AddTransformParameter("Transform", "X", "Transformatio data", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_GeometricGoo geo = null;
      DA.GetData(0, ref geo);
      var bpln = Plane.Unset;
      var pg = Point3d.Unset;
      var pt = Point3d.Unset;

      if (!DA.GetData(1, ref bpln)) return;
      if (!DA.GetData(2, ref pg)) return;
      if (!DA.GetData(3, ref pt)) return;

      if (!bpln.IsValid) return;
      if (!pg.IsValid) return;
      if (!pt.IsValid) return;

      // Equal points skip all work and output the input geometry with an identity transform, even
      // when the grip sits at the plane origin.
      if (pg == pt)
      {
        DA.SetData(0, geo);
        DA.SetData(1, Transform.Identity);
        return;
      }

      var vg = pg - bpln.Origin;
      var vt = pt - bpln.Origin;
      // A grip at the plane origin gives no direction to rotate from and would make the division
      // below use zero.
      if (vg.IsZero)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Shear vector is zero-length. Transform is infinite.");
        return;
      }

      var gL = vg.Length;
      var tL = vt.Length;
      // Worked case on world XY: grip (0,0,1) and target (1,0,1) give lengths 1 and about 1.414,
      // so sL is about 1.414. The Z axis then rotates to (1,0,1)/1.414, and scaling gives vshear =
      // (1,0,1), which moves the grip exactly onto the target.
      var sL = tL / gL;

      var xform_rot = Transform.Rotation(vg, vt, bpln.Origin);
      var vshear = bpln.ZAxis;
      vshear.Transform(xform_rot);
      vshear.Unitize();
      vshear *= sL;

      var xform_shear = Transform.Shear(bpln, bpln.XAxis, bpln.YAxis, vshear);
      ITransform xform = new Generic(xform_shear);
      DA.SetData(1, xform);

      if (geo == null) return;

      var rc = geo.DuplicateGeometry();
      rc = rc.Transform(xform_shear);
      DA.SetData(0, rc);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{5A27203A-E05F-4eea-B80F-A5F29A00FDF2}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get { return XformComponents.Properties.Resources.ShearVector_24x24; }
    }
  }
}
