/*
 * Dimensions a chain of points projected onto a base line. The points arrive as a list, and each
 * solved item adds one SerialDimension to the base class's list for preview and baking.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using DefDimensionComponents = CurveComponents.Properties.Resources;

namespace DimensionComponents
{
  public class Component_SerialDimension : Component_AbstractDimension
  {
    public Component_SerialDimension()
      : base("Serial Dimension", "SerialDim", "Create a distance annotation between multiple points, projected to a line.")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddLineParameter("Line", "L", "Dimension base line", GH_ParamAccess.item);
      // List access, so all points of a branch arrive in one call rather than one per iteration.
      pManager.AddPointParameter("Points", "P", "Dimension points, the first one marks the zero point", GH_ParamAccess.list);
      pManager.AddTextParameter("Text", "T", "Dimension text", GH_ParamAccess.item, "{0:0.00}");
      pManager.AddNumberParameter("Size", "S", "Dimension size", GH_ParamAccess.item, 1.0);
      pManager.HideParameter(0);
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{7DD42002-75BB-4F41-857F-472A140B3B28}"); }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    protected override Bitmap Icon
    {
      get
      {
        return DefDimensionComponents.DimensionSerial_24x24;
      }
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Line line = Line.Unset;
      // Raw GH_Point values are collected so that null or invalid entries can be filtered out
      // before the dimension is built.
      List<GH_Point> pt = new List<GH_Point>();
      string txt = null;
      double size = double.NaN;

      if (!DA.GetData(0, ref line)) return;
      if (!DA.GetDataList(1, pt)) return;
      if (!DA.GetData(2, ref txt)) return;
      if (!DA.GetData(3, ref size)) return;

      List<Point3d> list = new List<Point3d>();
      foreach (GH_Point gpt in pt)
      {
        // Null and invalid points are dropped, e.g. five inputs with one null give four points;
        // the rest keep their order.
        if((gpt == null) || (!gpt.IsValid)) continue;
        list.Add(gpt.Value);
      }

      // The filtered list is passed on even if filtering left it empty.
      SerialDimension d = new SerialDimension(line, list, txt, size);
      _dims.Add(d);
    }
  }
}
