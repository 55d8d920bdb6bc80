/*
 * Grasshopper component that samples a field over a rectangular section and previews the result as
 * arrows. SolveInstance splits the rectangle into an Nx by Ny grid of cells, sized from the sample
 * count by AbstractFieldSection.ComputeWH. For each cell, SampleLine evaluates the field tensor at
 * the cell centre and builds a line centred there. The lines and their combined bounding box live
 * in fields that are reset on the first iteration and grow over later ones, then are read by
 * ClippingBox and DrawViewportWires. No outputs are registered, so the arrows exist only as
 * viewport preview.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace FieldComponents
{
  public class FieldArrowSection : GH_Component
  {
    /// <summary>
    /// Arrow lines gathered from every iteration of the current solution; null before the first
    /// solve, which DrawViewportWires checks for.
    /// </summary>
    List<Line>  m_arrows;
    /// <summary>
    /// Union of all arrow bounding boxes, merged into ClippingBox so arrows outside the component's
    /// other geometry are not clipped in the viewport.
    /// </summary>
    BoundingBox m_arrowBox;

    public FieldArrowSection()
      : base("Tensor Display", "FTensor", "Display the tensor vectors of a field section", "Vector", "Field")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddFieldParameter("Field", "F", "Field to evaluate", GH_ParamAccess.item);
      pManager.AddRectangleParameter("Section", "S", "Rectangle describing section", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Samples", "N", "Section sample count indicator", GH_ParamAccess.item, 1000);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    { }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.FieldArrowSection_24x24; }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.quarternary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{08619B6D-F9C4-4cb2-ADCD-90959F08DC0D}"); }
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Iteration 0 begins a new solution, so arrows from the previous one are dropped here, while
      // later iterations append to the same lists.
      if (DA.Iteration == 0)
      {
        m_arrows   = new List<Line>();
        m_arrowBox = BoundingBox.Empty;
      }

      GH_Field field = null;
      if (!DA.GetData(0, ref field))
        return;
      Rectangle3d section = Rectangle3d.Unset;
      if (!DA.GetData(1, ref section))
        return;
      int count = 0;
      if (!DA.GetData(2, ref count))
        return;
      if(count <= 0)
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "A positive count is required");

      int Nx, Ny;
      AbstractFieldSection.ComputeWH(section, count, out Nx, out Ny);
      if (Nx == 0 || Ny == 0)
        return;
      // Steps are in normalized section parameters; e.g. Nx = 4 gives dx = 0.25, so cell i spans
      // 0.25i to 0.25(i+1) of the section width.
      double dx = 1.0 / Nx;
      double dy = 1.0 / Ny;

      for(int i = 0; i < Nx; ++i)
      {
        double x0 = section.X.ParameterAt(i*dx);
        double x1 = section.X.ParameterAt((i+1)*dx);

        for(int j = 0; j < Ny; ++j)
        {
          double y0 = section.Y.ParameterAt(j*dy);
          double y1 = section.Y.ParameterAt((j+1)*dy);

          // Each cell is built in the section plane, so its centre, where the field is sampled,
          // lies on the section.
          Rectangle3d cell = new Rectangle3d(section.Plane, new Interval(x0, x1), new Interval(y0, y1));
          Line cline = SampleLine(field, cell);
          // Cells whose sample fails (zero size, invalid or zero tensor) add no arrow and do not
          // widen the box.
          if(cline.IsValid)
          {
            m_arrows.Add(cline);
            m_arrowBox.Union(cline.BoundingBox);
          }
        }
      }
    }

    /// <summary>
    /// Returns a line through the cell centre along the unit tensor direction, half-length 0.45
    /// times the smaller cell side, or Line.Unset; e.g. a 2 by 1 cell gives a line of length 0.9,
    /// leaving a gap to neighbouring arrows.
    /// </summary>
    Line SampleLine(GH_Field field, Rectangle3d cell)
    {
      Point3d pt   = cell.Center;
      // Width and height are taken as absolute values because a section with reversed intervals
      // reports them as negative.
      double  mlen = 0.45 * Math.Min(Math.Abs(cell.Width), Math.Abs(cell.Height));
      if (mlen <= 0.0) return Line.Unset;

      Vector3d tensor = Vector3d.Zero;
      tensor = field.TensorAt(pt);
      if (!tensor.IsValid) return Line.Unset;
      // A zero tensor has no direction to unitize, so no arrow is drawn for it.
      if (tensor.IsZero) return Line.Unset;

      tensor.Unitize();
      tensor *= mlen;
      return new Line(pt - tensor, pt + tensor);
    }

    public override BoundingBox ClippingBox
    {
      get
      {
        BoundingBox bb = base.ClippingBox;
        bb.Union(m_arrowBox);
        return bb;
      }
    }

    public override void DrawViewportWires(IGH_PreviewArgs args)
    {
      base.DrawViewportWires(args);

      if (m_arrows != null)
      {
        System.Drawing.Color color = Attributes.Selected ? args.WireColour_Selected : args.WireColour;

        foreach(Line arrow in m_arrows)
        {
          // The arrowhead is a quarter of the line length, so it scales with cell size.
          args.Display.DrawLineArrow(arrow, color, 2, arrow.Length * 0.25);
        }
      }
    }
  }
}
