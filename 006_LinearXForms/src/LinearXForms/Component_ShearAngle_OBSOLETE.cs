/*
 * Shears geometry by tilting the base plane's Z axis through an X angle and then a Y angle. The
 * shear sends Z to that tilted vector while keeping X and Y. Every input must be present, and only
 * the sheared geometry is output, with no transform.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;

namespace LinearXForms
{
  public class Component_ShearAngle_OBSOLETE : GH_Component
  {
    public Component_ShearAngle_OBSOLETE()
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
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Sheared geometry", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_GeometricGoo geo = null;
      var bpln = Plane.Unset;
      var angx = double.NaN;
      var angy = double.NaN;

      // Geometry is not optional here, so without it the solve ends and nothing is output.
      if (!DA.GetData(0, ref geo)) return;
      if (!DA.GetData(1, ref bpln)) return;
      if (!DA.GetData(2, ref angx)) return;
      if (!DA.GetData(3, ref angy)) return;

      if (!bpln.IsValid) return;
      if (!RhinoMath.IsValidDouble(angx)) return;
      if (!RhinoMath.IsValidDouble(angy)) return;

      var vec = bpln.ZAxis;
      // Rotations are in radians and each uses the base plane's own axes; angles of zero leave vec
      // equal to ZAxis.
      vec.Rotate(angx, bpln.XAxis);
      vec.Rotate(angy, bpln.YAxis);

      // The duplicate is transformed so upstream geometry is left as it was.
      var rc = geo.DuplicateGeometry();
      var xform = Transform.Shear(bpln, bpln.XAxis, bpln.YAxis, vec);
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
      get { return new Guid("{77BFB6A1-0305-4645-B309-CD6DBF1205D7}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get { return XformComponents.Properties.Resources.ShearAngle_24x24; }
    }
  }
}
