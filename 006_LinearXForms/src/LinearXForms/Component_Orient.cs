/*
 * Reorients geometry from a source plane to a target plane with an Orientation transform. It
 * outputs that transform and a transformed duplicate of the optional geometry. Identical planes
 * short-circuit to the input geometry and an identity transform.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Types.Transforms;
using Rhino.Geometry;

namespace LinearXForms
{
  public class Component_Orient : GH_Component
  {
    public Component_Orient()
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
      pManager.AddPlaneParameter("Source", "A", "Initial plane", GH_ParamAccess.item, Plane.WorldXY);
      pManager.AddPlaneParameter("Target", "B", "Final plane", GH_ParamAccess.item, Plane.WorldXY);

      pManager[0].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Reoriented geometry", GH_ParamAccess.item);
      pManager.AddTransformParameter("Transform", "X", "Transformation data", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_GeometricGoo geo = null;
      // The return value is ignored because geometry is optional; with no input, geo stays null
      // and only the transform is produced.
      DA.GetData(0, ref geo);
      var source = Plane.Unset;
      var target = Plane.Unset;

      if (!DA.GetData(1, ref source)) return;
      if (!DA.GetData(2, ref target)) return;

      if (!source.IsValid) return;
      if (!target.IsValid) return;

      // Equality is exact, so planes that differ by any rounding amount take the full path; when
      // they are equal, geo is passed through as it is, even if null.
      if (source == target)
      {
        DA.SetData(0, geo);
        DA.SetData(1, Transform.Identity);
        return;
      }

      ITransform transform = new Orientation(source, target);
      DA.SetData(1, transform);

      if (geo == null) return;

      // Transforms a duplicate so the upstream geometry is not altered.
      var rc = geo.DuplicateGeometry();
      rc = rc.Transform(transform.ToMatrix());
      DA.SetData(0, rc);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }
    public override Guid ComponentGuid
    {
      // Grasshopper matches saved documents to this component by this id, so it must not change.
      get { return new Guid("{378D0690-9DA0-4dd1-AB16-1D15246E7C22}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get { return XformComponents.Properties.Resources.Orient_24x24; }
    }
  }
}
