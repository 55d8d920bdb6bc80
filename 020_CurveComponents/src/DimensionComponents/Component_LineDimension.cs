/*
 * Adds one line dimension along an input line per solved item to the shared dimension list, which
 * the base class draws and bakes.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using DefDimensionComponents = CurveComponents.Properties.Resources;

namespace DimensionComponents
{
  /// <summary>
  /// Create a distance annotation along a line.
  /// </summary>
  public class Component_LineDimension : Component_AbstractDimension
  {
    public Component_LineDimension()
      : base("Line Dimension", "LineDim", "Create a distance annotation along a line.")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddLineParameter("Line", "L", "Dimension base line", GH_ParamAccess.item);
      pManager.AddTextParameter("Text", "T", "Dimension text", GH_ParamAccess.item, "{0:0.00}");
      pManager.AddNumberParameter("Size", "S", "Dimension size", GH_ParamAccess.item, 1.0);
      // The line input is hidden so that only the dimension, not the base line, is previewed.
      pManager.HideParameter(0);
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{D78F026A-0109-4BCC-BF91-D08475711466}"); }
    }

    protected override Bitmap Icon
    {
      get
      {
        return DefDimensionComponents.DimensionLine_24x24;
      }
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Line line = Line.Unset;
      string txt = null;
      double size = double.NaN;

      // Any missing input stops the item early, so no dimension is added for it.
      if (!DA.GetData(0, ref line)) return;
      if (!DA.GetData(1, ref txt)) return;
      if (!DA.GetData(2, ref size)) return;

      // The line, text pattern and size are passed as read; formatting and measuring happen inside
      // LineDimension.
      LineDimension d = new LineDimension(line, txt, size);
      _dims.Add(d);
    }
  }
}
