using System;
using System.Drawing;

using Grasshopper.Kernel;

using Rhino;
using Rhino.Geometry;

namespace VectorComponents.PlaneComponents
{
  /// <summary>
  /// Adjust a plane such that its normal vector coincides with a new direction.
  /// </summary>
  public class Component_AdjustPlane : GH_Component
  {
    /// <summary>
    /// Each implementation of GH_Component must provide a public
    /// constructor without any arguments.
    /// Category represents the Tab in which the component will appear, 
    /// Subcategory the panel. If you use non-existing tab or panel names, 
    /// new tabs/panels will automatically be created.
    /// </summary>
    public Component_AdjustPlane()
      : base("Adjust Plane", "PAdjust",
        "Adjust a plane to match a new normal direction", "Vector", "Plane")
    {
    }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return global::VectorComponents.Resources.AdjustPlane_24x24;
      }
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.tertiary | GH_Exposure.obscure;
      }
    }

    /// <summary>
    /// Each component must have a unique Guid to identify it. 
    /// It is vital this Guid doesn't change otherwise old ghx files 
    /// that use the old ID will partially fail during loading.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{9CE34996-D8C6-40d3-B442-1A7C8C093614}"); }
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter("Plane", "P", "Plane to adjust", GH_ParamAccess.item);
      // The normal defaults to world Z, so an unconnected N tilts the plane so that it lies
      // parallel to world XY.
      pManager.AddVectorParameter("Normal", "N", "New plane z-axis direction", GH_ParamAccess.item, Vector3d.ZAxis);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPlaneParameter("Plane", "P", "Adjusted plane", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Plane P = Plane.WorldXY;
      Vector3d N = Vector3d.ZAxis;

      if (!DA.GetData(0, ref P)) { return; }
      if (!DA.GetData(1, ref N)) { return; }
      // A zero normal is warned about, and the input plane is passed through unchanged rather than
      // producing no output.
      if (N.IsZero) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Normal vector cannot be zero-length"); DA.SetData(0, P); return; }

      // This is the rotation about the origin that takes the current z-axis onto N. The x and y
      // axes follow it, so the plane keeps its twist as far as the rotation allows.
      Transform xform = Transform.Rotation(P.ZAxis, N, P.Origin);
      P.Transform(xform);

      DA.SetData(0, P);
    }
  }

}
