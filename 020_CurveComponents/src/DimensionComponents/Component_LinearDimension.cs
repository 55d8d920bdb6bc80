/*
 * Measures two points projected onto a base line. Each solved item adds one LinearDimension to the
 * shared list that the base class previews and bakes.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using DefDimensionComponents = CurveComponents.Properties.Resources;

namespace DimensionComponents
{
  public class Component_LinearDimension : Component_AbstractDimension
  {
    public Component_LinearDimension()
      : base("Linear Dimension", "LinearDim", "Create a distance annotation between points, projected to a line.")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddLineParameter("Line", "L", "Dimension base line", GH_ParamAccess.item);
      pManager.AddPointParameter("Point A", "A", "First dimension point", GH_ParamAccess.item);
      pManager.AddPointParameter("Point B", "B", "Second dimension point", GH_ParamAccess.item);
      // {0:0.00} formats slot 0 with two decimals; the value placed there comes from
      // LinearDimension.
      pManager.AddTextParameter("Text", "T", "Dimension text", GH_ParamAccess.item, "{0:0.00}");
      pManager.AddNumberParameter("Size", "S", "Dimension size", GH_ParamAccess.item, 1.0);
      pManager.HideParameter(0);
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{5018BF8D-8566-4917-A6E3-5A623BDA8079}"); }
    }

    protected override Bitmap Icon
    {
      get
      {
        return DefDimensionComponents.DimensionLinear_24x24;
      }
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Line line = Line.Unset;
      Point3d a = Point3d.Unset, b = Point3d.Unset;
      string txt = null;
      double size = double.NaN;

      // Any missing input skips the item, leaving the dimension list unchanged.
      if (!DA.GetData(0, ref line)) return;
      if (!DA.GetData(1, ref a)) return;
      if (!DA.GetData(2, ref b)) return;
      if (!DA.GetData(3, ref txt)) return;
      if (!DA.GetData(4, ref size)) return;

      // The constructor takes the two points first and the line third, unlike the input order.
      LinearDimension d = new LinearDimension(a, b, line, txt, size);
      _dims.Add(d);
    }
  }
}
