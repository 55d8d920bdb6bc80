/*
 * Grasshopper component that stores point, vector, colour and width from each iteration as a
 * display record and draws each record as a line arrow. SolveInstance resets the list and bounds
 * on iteration 0. It skips inputs that are invalid, zero length, fully transparent or of
 * non-positive width, and extends the bounds to both ends of each kept vector. DrawViewportWires
 * then reads that list.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace VectorComponents.VectorComponents
{
  public class Component_VectorDisplay2 : GH_Component
  {
    public Component_VectorDisplay2()
      : base("Vector Display Ex", "VDisEx", "Preview vectors in the viewport", "Display", "Vector") {

    }

    protected override System.Drawing.Bitmap Icon {
      get { return Resources.VectorDisplay2_24x24; }
    }
    public override GH_Exposure Exposure {
      get { return GH_Exposure.tertiary; }
    }
    public override Guid ComponentGuid {
      get { return new Guid("{11E95A7B-1E2C-4b66-BD95-FCAD51F8662A}"); }
    }



    protected override void RegisterInputParams(GH_InputParamManager pManager) {
      pManager.AddPointParameter("Point", "P", "Start point of vector", GH_ParamAccess.item);
      pManager.AddVectorParameter("Vector", "V", "Vector to display", GH_ParamAccess.item);
      // Black and a width of 2 apply when these inputs are left unconnected.
      pManager.AddColourParameter("Colour", "C", "Colour of vector", GH_ParamAccess.item, Color.Black);
      pManager.AddIntegerParameter("Width", "W", "Width of vector lines", GH_ParamAccess.item, 2);

      pManager[0].Optional = true;
      pManager[1].Optional = true;
      pManager[2].Optional = true;
      pManager[3].Optional = true;
}

    protected override void RegisterOutputParams(GH_OutputParamManager pManager) {

    }

    /// <summary>
    /// Holds each vector with its own colour and line width.
    /// </summary>
    struct DisplayVector {
      public Point3d Point;
      public Vector3d Vector;
      public Color Colour;
      public int Width;
    }

    List<DisplayVector> m_vectors;
    /// <summary>
    /// Covers the start and end points of every stored vector, and is returned unchanged as the
    /// clipping box.
    /// </summary>
    BoundingBox m_bounds;

    protected override void SolveInstance(IGH_DataAccess DA) {
      if(DA.Iteration == 0) {
        m_vectors = new List<DisplayVector>();
        m_bounds = BoundingBox.Empty;
      }

      var pt = Point3d.Unset;
      var vc = Vector3d.Unset;
      var cl = Color.Black;
      var width = 1;

      if(!DA.GetData(0, ref pt)) return;
      if(!DA.GetData(1, ref vc)) return;
      if(!DA.GetData(2, ref cl)) return;
      if(!DA.GetData(3, ref width)) return;

      if(!pt.IsValid) return;
      if(!vc.IsValid) return;
      if(vc.IsZero) return;
      // A colour with zero alpha would draw nothing, so the vector is skipped.
      if(cl.A == 0) return;
      if(width <= 0) return;

      var V = new DisplayVector();
      V.Point = pt;
      V.Vector = vc;
      V.Colour = cl;
      V.Width = width;

      m_vectors.Add(V);

      m_bounds.Union(pt);
      m_bounds.Union(pt + vc);
    }

    public override BoundingBox ClippingBox {
      get {
        return m_bounds;
      }
    }

    /// <summary>
    /// Empty body, so nothing is drawn in the mesh pass.
    /// </summary>
    public override void DrawViewportMeshes(IGH_PreviewArgs args) {
    }

    public override void DrawViewportWires(IGH_PreviewArgs args) {
      if(Locked) return;
      if(m_vectors == null) return;

      foreach(var V in m_vectors) {
        var clr = V.Colour;
        // Selection replaces each vector's own colour with the selected wire colour.
        if(Attributes.Selected) clr = args.WireColour_Selected;

        var ln = new Line(V.Point, V.Point + V.Vector);
        // The arrow head is sized at 20% of the line length, so a vector of length 10 gets a head
        // of 2 units; line thickness comes from the stored width.
        args.Display.DrawLineArrow(ln, clr, V.Width, ln.Length * 0.2);
      }
    }
  }
}
