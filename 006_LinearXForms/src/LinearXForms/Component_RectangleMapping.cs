/*
 * Maps geometry from a source rectangle into a target rectangle. It scales about the source center
 * along the source plane's X and Y axes, leaving the normal direction unscaled, and then orients
 * the centered source frame onto the centered target frame. The compound transform is output for
 * every valid pair of rectangles. The optional geometry is transformed as a duplicate only when it
 * is supplied.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Types.Transforms;
using Rhino.Geometry;

namespace LinearXForms
{
  public class Component_RectangleMapping : GH_Component
  {
    public Component_RectangleMapping()
      : base
      (
        // name, nickname, 
       "Rectangle Mapping", "RecMap",
       // description, category, subcategory.
       "Transform geometry from one rectangle into another.", "Transform", "Affine"
      )
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Base geometry", GH_ParamAccess.item);
      pManager.AddRectangleParameter("Source", "S", "Rectangle to map from", GH_ParamAccess.item);
      pManager.AddRectangleParameter("Target", "T", "Rectangle to map into", GH_ParamAccess.item);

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
      // A missing optional input leaves geo null, which later skips the geometry output.
      if (!DA.GetData(0, ref geo))
        geo = null;

      var source = Rectangle3d.Unset;
      var target = Rectangle3d.Unset;

      if (!DA.GetData(1, ref source)) return;
      if (!DA.GetData(2, ref target)) return;

      if (!source.IsValid) return;
      if (!target.IsValid) return;

      // A zero width or height gives zero area, so this guard keeps both divisions below from
      // dividing by zero.
      if (source.Area == 0.0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Source rectangle cannot be degenerate");
        return;
      }

      var pln_source = source.Plane;
      var pln_target = target.Plane;

      // Moving the plane origins to the centers makes the scale pivot there and maps center onto
      // center.
      pln_source.Origin = source.Center;
      pln_target.Origin = target.Center;

      // Intentionally zero scale if target dimension is zero.
      double sx = target.X.Length / source.X.Length;
      double sy = target.Y.Length / source.Y.Length;
      // Always unit scale in the Z-Axis.
      double sz = 1;

      // For a 4 x 2 source and an 8 x 1 target, sx = 2 and sy = 0.5, with the rectangle's normal
      // direction left at scale 1.
      var cmp0 = new Scale(pln_source, sx, sy, sz);
      var cmp1 = new Orientation(pln_source, pln_target);

      var transform = new GH_Transform();
      transform.CompoundTransforms.Add(cmp0);
      transform.CompoundTransforms.Add(cmp1);
      // Clears cached data so Value is rebuilt from the scale followed by the orientation.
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
      get { return new Guid("{17D40004-489E-42D9-AD10-857F7B436801}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get { return XformComponents.Properties.Resources.RectangleMapping_24x24; }
    }
  }
}
