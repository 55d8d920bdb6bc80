/*
 * Shears geometry by tilting a base plane's Z axis through two angles. The shear keeps the plane's
 * X and Y axes and sends Z to the tilted vector. The matrix is output wrapped as a generic
 * transform, and the optional geometry is transformed as a duplicate.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Types.Transforms;
using Rhino;
using Rhino.Geometry;

namespace LinearXForms
{
  public class Component_ShearAngle : GH_Component
  {
    public Component_ShearAngle()
      : base
      (
        // name, nickname, 
       "Shear Angle", "Shear",
       // description, category, subcategory.
       "Shear an object based on tilt angles.", "Transform", "Affine"
      )
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Base geometry", GH_ParamAccess.item);
      pManager.AddPlaneParameter("Base", "P", "Base plane", GH_ParamAccess.item, Plane.WorldXY);
      pManager.AddNumberParameter("Angle X", "Ax", "Rotation around {x} axis in radians", GH_ParamAccess.item, 0);
      pManager.AddNumberParameter("Angle Y", "Ay", "Rotation around {y} axis in radians", GH_ParamAccess.item, 0);

      pManager[0].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Sheared geometry", GH_ParamAccess.item);
      pManager.AddTransformParameter("Transform", "X", "Transformation data", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_GeometricGoo geo = null;
      // Geometry is optional, so a failed read leaves geo null and only the transform is output.
      DA.GetData(0, ref geo);
      var bpln = Plane.Unset;
      var angx = double.NaN;
      var angy = double.NaN;

      if (!DA.GetData(1, ref bpln)) return;
      if (!DA.GetData(2, ref angx)) return;
      if (!DA.GetData(3, ref angy)) return;

      if (!bpln.IsValid) return;
      // Rejects NaN or unset angle values, which would otherwise flow into the rotated vector.
      if (!RhinoMath.IsValidDouble(angx)) return;
      if (!RhinoMath.IsValidDouble(angy)) return;

      // Both rotations use the untouched base axes, so the Y tilt turns about bpln.YAxis and not a
      // rotated axis. With both angles zero, vec stays equal to ZAxis and the shear changes
      // nothing.
      var vec = bpln.ZAxis;
      vec.Rotate(angx, bpln.XAxis);
      vec.Rotate(angy, bpln.YAxis);

      var rc = Transform.Shear(bpln, bpln.XAxis, bpln.YAxis, vec);
      // Generic wraps the raw matrix so it can be output as transform data.
      ITransform xform = new Generic(rc);
      DA.SetData(1, xform);

      if (geo == null) return;

      var rh = geo.DuplicateGeometry();
      rh = rh.Transform(rc);
      DA.SetData(0, rh);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{F19EE36C-F21F-4e25-BE4C-4CA4B30EDA0D}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get { return XformComponents.Properties.Resources.ShearAngle_24x24; }
    }
  }
}
