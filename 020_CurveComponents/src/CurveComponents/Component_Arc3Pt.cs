using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using CurveComponents.Properties;

namespace CurveComponents
{
  /// <summary>
  /// Component to create an arc through 3 points
  /// </summary>
  public class Component_Arc3Pt : GH_Component
  {
    #region Constructor
    /// <summary>
    /// Each implementation of GH_Component must provide a public 
    /// constructor without any arguments.
    /// Category represents the Tab in which the component will appear, 
    /// Subcategory the panel. If you use non-existing tab or panel names, 
    /// new tabs/panels will automatically be created.
    /// </summary>
    public Component_Arc3Pt()
      : base("Arc 3Pt", "Arc",
          "Create an arc through three points.",
          "Curve", "Primitive")
    {
    }
    #endregion

    #region Input and output
    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      // Inputs are registered in this order, and SolveInstance reads them by index 0, 1, 2, so
      // reordering them changes which point is read.
      pManager.AddPointParameter("Point A", "A", "Start point of arc", GH_ParamAccess.item);
      pManager.AddPointParameter("Point B", "B", "Point on arc interior", GH_ParamAccess.item);
      pManager.AddPointParameter("Point C", "C", "End point of arc", GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Arc", "A", "Resulting arc", GH_ParamAccess.item);
      pManager.AddPlaneParameter("Plane", "P", "Arc plane", GH_ParamAccess.item);
      pManager.AddNumberParameter("Radius", "R", "Arc radius", GH_ParamAccess.item);
      // Hides the plane preview (output 1). The arc and radius outputs stay visible.
      pManager.HideParameter(1);
    }
    #endregion

    #region Main calculation
    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Declare variables and assign them default values
      Point3d A = Point3d.Unset;
      Point3d B = Point3d.Unset;
      Point3d C = Point3d.Unset;

      // Collect data from input parameters
      if (!DA.GetData(0, ref A))
        return;
      if (!DA.GetData(1, ref B))
        return;
      if (!DA.GetData(2, ref C))
        return;

      if (!A.IsValid)
        return;
      if (!B.IsValid)
        return;
      if (!C.IsValid)
        return;

      // If A, B and C are co-linear or coincident, the resulting arc is not valid and the else
      // branch runs.
      Arc arc = new Arc(A, B, C);
      if (arc.IsValid)
      {
        DA.SetData(0, new GH_Arc(arc));
        DA.SetData(1, arc.Plane);
        DA.SetData(2, arc.Radius);
      } else
      {
        // Fallback: outputs 0 to 2 still receive a line, a plane and a radius, so downstream data
        // keeps one item per solution.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Co-linear points result in a line segment instead of an arc");
        Vector3d v = B - A;
        // Guards against A and B coinciding, which would leave the plane with no usable X
        // direction.
        if (v.IsTiny(1e-16)) v = Vector3d.XAxis;
        Vector3d x = v;
        x.PerpendicularTo(v);

        DA.SetData(0, new GH_Line(new Line(A, C)));
        DA.SetData(1, new Plane(A, v, x));
        // A straight segment is treated as an arc of infinite radius.
        DA.SetData(2, Double.PositiveInfinity);
      }

    }
    #endregion

    /// <summary>
    /// The Exposure property controls where in the panel a component icon 
    /// will appear. There are seven possible locations (primary to septenary), 
    /// each of which can be combined with the GH_Exposure.obscure flag, which 
    /// ensures the component will only be visible on panel dropdowns.
    /// </summary>
    public override GH_Exposure Exposure
    {
      // Placed in the third group of the Primitive panel.
      get { return GH_Exposure.tertiary; }
    }


    /// <summary>
    /// Provides an Icon for the component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Resources.Arc3Pt_24x24;
      }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      // Saved documents refer to the component by this ID, so changing it breaks existing files.
      get { return new Guid("{9FA1B081-B1C7-4a12-A163-0AA8DA9FF6C4}"); }
    }
  }
}
