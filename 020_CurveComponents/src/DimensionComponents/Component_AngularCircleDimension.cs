/*
 * Grasshopper component that builds one AngleDimension from a guide circle, two points, a format
 * text and a size, and appends it to the inherited _dims list. The five inputs are read by index
 * in the order they are registered, and any failed read ends the solve without output.
 */
using System;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace DimensionComponents
{
  public class Component_AngularCircleDimension : Component_AbstractDimension
  {
    public Component_AngularCircleDimension()
      : base("Circular Dimension", "CircleDim", "Create an angle annotation projected to a circle.")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCircleParameter("Circle", "C", "Dimension guide circle", GH_ParamAccess.item);
      pManager.AddPointParameter("Point A", "A", "First angle point", GH_ParamAccess.item);
      pManager.AddPointParameter("Point B", "B", "Second angle point", GH_ParamAccess.item);
      // The default is a .NET composite format that shows one decimal place followed by a degree
      // sign.
      pManager.AddTextParameter("Text", "T", "Dimension text", GH_ParamAccess.item,"{0:0.0}°");
      pManager.AddNumberParameter("Size", "S", "Dimension size", GH_ParamAccess.item,1.0);
    }

    public override Guid ComponentGuid => new Guid("{7E9489E0-122D-401A-ABA8-F1DAE0217C40}");

    protected override Bitmap Icon => CurveComponents.Properties.Resources.DimensionAngleCircle_24x24;

    /// <summary>
    /// The obscure flag keeps the component out of the regular toolbar panel while it stays
    /// reachable through search.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.tertiary | GH_Exposure.obscure;

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Circle circle = Circle.Unset;

      Point3d a = Point3d.Unset;
      Point3d b = Point3d.Unset;

      string text = null;
      double size = Double.NaN;

      if (!DA.GetData(0, ref circle))
      {
        return;
      }

      if (!DA.GetData(1, ref a))
      {
        return;
      }

      if (!DA.GetData(2, ref b))
      {
        return;
      }

      if (!DA.GetData(3, ref text))
      {
        return;
      }

      if (!DA.GetData(4, ref size))
      {
        return;
      }



      AngleDimension dim = new AngleDimension(circle, a,b, text, size);
      _dims.Add(dim);
    }
  }
}
