/*
 * Places a text marker described by a line, adding one MarkerDimension per solved item to the base
 * class's list for preview and baking.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using DefDimensionComponents = CurveComponents.Properties.Resources;

namespace DimensionComponents
{
  public class Component_MarkerDimension : Component_AbstractDimension
  {
    public Component_MarkerDimension()
      : base("Marker Dimension", "MarkDim", "Create a text annotation at a point")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddLineParameter("Line", "L", "Dimension base line", GH_ParamAccess.item);
      // The default pattern fills slot 2 with one decimal after "Z="; which value lands in slot 2
      // is set by MarkerDimension.
      pManager.AddTextParameter("Text", "T", "Dimension text", GH_ParamAccess.item, "Z={2:0.0}");
      pManager.AddNumberParameter("Size", "S", "Dimension size", GH_ParamAccess.item, 1.0);
      // The line is hidden so only the marker text is previewed.
      pManager.HideParameter(0);
    }

    protected override Bitmap Icon
    {
      get
      {
        return DefDimensionComponents.DimensionMarker_24x24;
      }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{C5208969-16F9-48AF-8A86-E500C033FB76}"); }
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Line line = Line.Unset;
      string txt = null;
      double size = double.NaN;

      // Any missing input skips the item without adding a marker.
      if (!DA.GetData(0, ref line)) return;
      if (!DA.GetData(1, ref txt)) return;
      if (!DA.GetData(2, ref size)) return;

      MarkerDimension d = new MarkerDimension(line, txt, size);
      _dims.Add(d);
    }
  }
}
