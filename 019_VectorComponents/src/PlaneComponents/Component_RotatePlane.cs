using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

using Rhino;
using Rhino.Geometry;
using Rhino.Runtime;

namespace VectorComponents.PlaneComponents
{
  /// <summary>
  /// Perform a rotation on a plane around its normal vector.
  /// </summary>
  public class Component_RotatePlane : GH_Component
  {
    /// <summary>
    /// Each implementation of GH_Component must provide a public
    /// constructor without any arguments.
    /// Category represents the Tab in which the component will appear, 
    /// Subcategory the panel. If you use non-existing tab or panel names, 
    /// new tabs/panels will automatically be created.
    /// </summary>
    public Component_RotatePlane()
      : base("Rotate Plane", "PRot",
        "Perform plane rotation around plane z-axis", "Vector", "Plane")
    {
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.tertiary;
      }
    }

    /// <summary>
    /// Each component must have a unique Guid to identify it. 
    /// It is vital this Guid doesn't change otherwise old ghx files 
    /// that use the old ID will partially fail during loading.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{F6F14B09-6497-4564-8403-09E4EB5A6B82}"); }
    }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return global::VectorComponents.Resources.RotatePlane_24x24;
      }
    }

    /// <summary>
    /// Whether the angle input is in degrees. This is read once per solution, on the first
    /// iteration.
    /// </summary>
    private bool m_degrees = false;

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter("Plane", "P", "Plane to rotate", GH_ParamAccess.item);
      pManager.AddAngleParameter("Angle", "A", "Rotation (counter clockwise) around plane z-axis in radians", GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPlaneParameter("Plane", "P", "Rotated plane", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // The UseDegrees setting on the angle parameter is read at iteration 0 only. It cannot
      // change within one solution.
      if (DA.Iteration == 0)
        m_degrees = ((Param_Number)Params.Input[1]).UseDegrees;

      Plane P = Plane.Unset;
      double A = double.NaN;

      if (!DA.GetData(0, ref P)) { return; }
      if (!DA.GetData(1, ref A)) { return; }

      if (!P.IsValid) { return; }
      if (!RhinoMath.IsValidDouble(A)) { return; }

      // Plane.Rotate takes radians, so an input given in degrees is converted first.
      if (m_degrees)
        A = RhinoMath.ToRadians(A);

      // A positive angle turns the plane counter-clockwise when viewed down its own z-axis.
      P.Rotate(A, P.ZAxis, P.Origin);

      DA.SetData(0, P);
    }
  }
}
