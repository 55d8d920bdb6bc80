/*
 * Grasshopper component that turns an arc, an offset, a format text and a size into one
 * AngleDimension and appends it to the _dims list of its base class. Inputs are read in
 * registration order, and the solve returns with no output as soon as any read fails.
 */
using System;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace DimensionComponents
{
  public class Component_AngularArcDimension : Component_AbstractDimension
  {
    public Component_AngularArcDimension()
      : base("Arc Dimension", "ArcDim", "Create an angle annotation based on an arc.")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddArcParameter("Arc", "A", "Arc guide", GH_ParamAccess.item);
      pManager.AddNumberParameter("Offset", "O", "Dimension offset", GH_ParamAccess.item, 2);
      pManager.AddTextParameter("Text", "T", "Dimension text", GH_ParamAccess.item,"{0:0.0}°");
      pManager.AddNumberParameter("Size", "S", "Dimension size", GH_ParamAccess.item,1.0);
    }

    public override Guid ComponentGuid => new Guid("{1BD97813-4FEC-4453-9645-4AC920844F9D}");

    protected override Bitmap Icon => CurveComponents.Properties.Resources.DimensionAngleArc_24x24;

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Placeholder values; each is overwritten by a successful GetData, and a failed read ends
      // the solve before any of them is used.
      Arc arc = Arc.Unset;
      double offset = Double.NaN;
      string text = null;
      double size = Double.NaN;
      
      if (!DA.GetData(0, ref arc))
      {
        return;
      }

      if (!DA.GetData(1, ref offset))
      {
        return;
      }

      if (!DA.GetData(2, ref text))
      {
        return;
      }

      if (!DA.GetData(3, ref size))
      {
        return;
      }

      AngleDimension dim = new AngleDimension(arc, offset, text, size);
      _dims.Add(dim);
    }
  }
}
