/*
 * Builds an angle dimension from a centre and two points, optionally for the reflex angle. It adds
 * the dimension to the base class's list for preview and baking.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using DefDimensionComponents = CurveComponents.Properties.Resources;

namespace DimensionComponents
{
  public class Component_AngularSimpleDimension : Component_AbstractDimension
  {
    public Component_AngularSimpleDimension()
      : base("Angular Dimension", "AngleDim", "Create an angle annotation between points.")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Center", "C", "Angle centre point", GH_ParamAccess.item);
      pManager.AddPointParameter("Point A", "A", "End of first angle direction", GH_ParamAccess.item);
      pManager.AddPointParameter("Point B", "B", "End of second angle direction", GH_ParamAccess.item);
      // Reflex defaults to false, so the non-reflex angle is dimensioned unless the input is set.
      pManager.AddBooleanParameter("Reflex", "R", "Create dimension for reflex angle", GH_ParamAccess.item, false);
      // The pattern has one decimal followed by a degree sign; the value in slot 0 is supplied by
      // AngleDimension.
      pManager.AddTextParameter("Text", "T", "Dimension text", GH_ParamAccess.item, "{0:0.0}°");
      pManager.AddNumberParameter("Size", "S", "Dimension size", GH_ParamAccess.item, 1.0);
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{FC6B519E-DF6D-4CE1-A1F4-083F1C217C14}"); }
    }

    protected override Bitmap Icon
    {
      get
      {
        return DefDimensionComponents.DimensionAngleSimple_24x24;
      }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary; }
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Point3d ctr = Point3d.Unset, a = Point3d.Unset, b = Point3d.Unset;
      bool reflex = false;
      string txt = null;
      double size = double.NaN;

      // Any missing input skips this item without adding a dimension.
      if (!DA.GetData(0, ref ctr)) return;
      if (!DA.GetData(1, ref a)) return;
      if (!DA.GetData(2, ref b)) return;
      if (!DA.GetData(3, ref reflex)) return;
      if (!DA.GetData(4, ref txt)) return;
      if (!DA.GetData(5, ref size)) return;

      // The reflex flag is passed last, after text and size, not in the order the inputs are
      // registered.
      AngleDimension d = new AngleDimension(ctr, a, b, txt, size, reflex);
      _dims.Add(d);
    }
  }
}
