/*
 * Builds an aligned dimension between two points in a plane, offset from their base line, and
 * hands it to the base class for preview and baking. Each solved item adds one AlignedDimension to
 * the shared list.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using DefDimensionComponents = CurveComponents.Properties.Resources;

namespace DimensionComponents
{
  public class Component_AlignedDimension : Component_AbstractDimension
  {
    public Component_AlignedDimension()
      : base("Aligned Dimension", "AlignDim", "Create a distance annotation between two points")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // Defaults to the world XY plane; input 0 is hidden so the plane itself is not previewed.
      pManager.AddPlaneParameter("Plane", "P", "Plane for dimension", GH_ParamAccess.item, Plane.WorldXY);
      pManager.AddPointParameter("Point A", "A", "First dimension point", GH_ParamAccess.item);
      pManager.AddPointParameter("Point B", "B", "Second dimension point", GH_ParamAccess.item);
      pManager.AddNumberParameter("Offset", "O", "Offset for base line", GH_ParamAccess.item, 1.0);
      // {0:0.00} is a .NET composite format pattern with two decimals; which value fills the slot
      // is decided by AlignedDimension.
      pManager.AddTextParameter("Text", "T", "Dimension text", GH_ParamAccess.item, "{0:0.00}");
      pManager.AddNumberParameter("Size", "S", "Dimension size", GH_ParamAccess.item, 1.0);
      pManager.HideParameter(0);
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{3DE3D3A0-1A1B-488C-B3D9-3FBA0FDF07A8}"); }
    }

    protected override Bitmap Icon
    {
      get
      {
        return DefDimensionComponents.DimensionAligned_24x24;
      }
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Plane plane = Plane.Unset;
      Point3d a = Point3d.Unset, b = Point3d.Unset;
      double offset = double.NaN;
      string txt = null;
      double size = double.NaN;
      
      // Every input must yield a value; if any GetData fails, the item is skipped and no dimension
      // is added.
      if (!DA.GetData(0, ref plane)) return;
      if (!DA.GetData(1, ref a)) return;
      if (!DA.GetData(2, ref b)) return;
      if (!DA.GetData(3, ref offset)) return;
      if (!DA.GetData(4, ref txt)) return;
      if (!DA.GetData(5, ref size)) return;

      AlignedDimension d = new AlignedDimension(plane, a, b, offset, txt, size);
      // Appended, not replaced: items accumulate until the base class clears them for the next
      // solution.
      _dims.Add(d);
    }
  }
}
