using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using Rhino;
using CurveComponents.Properties;


namespace CurveComponents
{
  /// <summary>
  /// Component that builds an arc from a start point, an end point and the tangent at the start.
  /// The geometry is done in Component_PolyArc.ARC_SED.
  /// </summary>
  public class Component_ArcSED : GH_Component
  {
    #region Constructor
    /// <summary>
    /// Each implementation of GH_Component must provide a public 
    /// constructor without any arguments.
    /// Category represents the Tab in which the component will appear, 
    /// Subcategory the panel. If you use non-existing tab or panel names, 
    /// new tabs/panels will automatically be created.
    /// </summary>
    public Component_ArcSED()
      : base("Arc SED", "Arc",
          "Create an arc defined by start point, end point and a tangent vector.",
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
      // SolveInstance reads inputs by index: 0 is start, 1 is end, 2 is tangent.
      pManager.AddPointParameter("Start", "S", "Start point of arc", GH_ParamAccess.item);
      pManager.AddPointParameter("End", "E", "End point of arc", GH_ParamAccess.item);
      pManager.AddVectorParameter("Direction", "D", "Direction (tangent) at start", GH_ParamAccess.item);
    }
    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Arc", "A", "Resulting arc", GH_ParamAccess.item);
      pManager.AddPlaneParameter("Plane", "P", "Arc plane", GH_ParamAccess.item);
      pManager.AddNumberParameter("Radius", "R", "Arc radius", GH_ParamAccess.item);
      // Hides the plane preview (output 1).
      pManager.HideParameter(1);
    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary; }
    }
    #endregion

    #region Main calculation
    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Declare variables and assign them default values
      Point3d start = Point3d.Unset;
      Point3d end = Point3d.Unset;
      Vector3d tan = Vector3d.Unset;

      // Collect data from input parameters
      if (!DA.GetData(0, ref start)) { return; }
      if (!DA.GetData(1, ref end)) { return; }
      if (!DA.GetData(2, ref tan)) { return; }

      if (!start.IsValid) { return; }
      if (!end.IsValid) { return; }
      // A tangent that was never set fails here and produces no output at all.
      if (!tan.IsValid) { return; }

      // Actually do the work
      Arc arc = Component_PolyArc.ARC_SED(start, end, tan);
      if (arc.IsValid)
      {
        DA.SetData(0, new GH_Arc(arc));
        DA.SetData(1, arc.Plane);
        DA.SetData(2, arc.Radius);
      } else
      {
        // Fallback: a straight line from start to end with an infinite radius, so the outputs stay
        // populated.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input did not result in a proper arc");
        Vector3d v = end - start;
        // Guards against coincident start and end points, which would give a zero plane axis.
        if (v.IsTiny(1e-16)) v = Vector3d.XAxis;
        Vector3d x = v;
        x.PerpendicularTo(v);

        DA.SetData(0, new GH_Line(new Line(start, end)));
        DA.SetData(1, new Plane(start, v, x));
        DA.SetData(2, Double.PositiveInfinity);
      }
    }
    #endregion

    /// <summary>
    /// Provides an Icon for the component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Resources.ArcSED_24x24;
      }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      // Saved documents refer to the component by this ID, so it must stay fixed.
      get { return new Guid("{9D2583DD-6CF5-497c-8C40-C9A290598396}"); }
    }
  }
}
