/*
 * Maps geometry from a source box into a target box with a compound transform: a non-uniform scale
 * about the source center along the source axes, then an orientation from the source frame onto
 * the target frame. Both frames are first moved to their box centers. The transform is output even
 * when no geometry is given.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Types.Transforms;
using Rhino.Geometry;

namespace LinearXForms
{
  public class Component_BoxMapping : GH_Component
  {
    public Component_BoxMapping()
      : base
      (
        // name, nickname, 
       "Box Mapping", "BoxMap",
       // description, category, subcategory.
       "Transform geometry from one box into another.", "Transform", "Affine"
      )
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Base geometry", GH_ParamAccess.item);
      pManager.AddBoxParameter("Source", "S", "Box to map from", GH_ParamAccess.item);
      pManager.AddBoxParameter("Target", "T", "Box to map into", GH_ParamAccess.item);

      // Geometry is optional, so the component can emit only the transform; a failed read leaves
      // geo null.
      pManager[0].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Mapped geometry", GH_ParamAccess.item);
      pManager.AddTransformParameter("Transform", "X", "Transformation data", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_GeometricGoo geo = null;
      if (!DA.GetData(0, ref geo))
        geo = null;

      Box source = Box.Unset;
      Box target = Box.Unset;

      if (!DA.GetData(1, ref source)) return;
      if (!DA.GetData(2, ref target)) return;

      if (!source.IsValid) return;
      if (!target.IsValid) return;

      // Each scale factor divides by a source dimension, and any zero dimension makes the volume
      // zero, so this guard blocks division by zero; a flat target box is allowed and just gives a
      // zero factor.
      if (source.Volume == 0.0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Source box cannot be degenerate");
        return;
      }

      var pln_source = source.Plane;
      var pln_target = target.Plane;

      // Centering both frames makes the scale pivot on the source center and puts that center onto
      // the target center.
      pln_source.Origin = source.Center;
      pln_target.Origin = target.Center;

      // For a 2 x 4 x 1 source and a 6 x 2 x 1 target this gives sx = 3, sy = 0.5 and sz = 1.
      double sx = target.X.Length / source.X.Length;
      double sy = target.Y.Length / source.Y.Length;
      double sz = target.Z.Length / source.Z.Length;

      var cmp0 = new Scale(pln_source, sx, sy, sz);
      var cmp1 = new Orientation(pln_source, pln_target);

      var transform = new GH_Transform();
      transform.CompoundTransforms.Add(cmp0);
      transform.CompoundTransforms.Add(cmp1);
      // Clears cached data so the matrix read through Value comes from the two components just
      // added.
      transform.ClearCaches();
      DA.SetData(1, transform);

      if (geo == null) return;

      var rc = geo.DuplicateGeometry();
      rc = rc.Transform(transform.Value);
      DA.SetData(0, rc);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{8465BCCE-9E0A-4CF4-BBDA-1A7CE5681E10}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get { return XformComponents.Properties.Resources.BoxMapping_24x24; }
    }
  }
}
