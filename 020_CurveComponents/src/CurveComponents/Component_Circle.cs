using System;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace CurveComponents
{
  public class Component_Circle : GH_Component, IGH_InitCodeAware
  {
    /// <summary>
    /// Initializes a new instance of the Component_Circle class.
    /// </summary>
    public Component_Circle()
      : base("Circle", "Cir",
          "Create a circle defined by base plane and radius.",
          "Curve", "Primitive")
    {
    }

    public void SetInitCode(string code)
    {
      // Typed init code goes to the radius input, index 1.
      base.AssignInitCodeToInputParameter(1, code);
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter("Plane", "P", "Base plane of circle", GH_ParamAccess.item, Plane.WorldXY);
      // The default plane and radius of 1 let the component give a circle with nothing connected.
      pManager.AddNumberParameter("Radius", "R", "Radius of circle", GH_ParamAccess.item, 1.0);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddCircleParameter("Circle", "C", "Resulting circle", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // First we need to declare variables and assign them default values.
      Plane cPlane = Plane.Unset;
      double radius = double.NaN;

      if (!DA.GetData(0, ref cPlane))
      {
        return;
      }

      // An unset or invalid plane yields no circle and gives no message.
      if (!cPlane.IsValid)
      {
        return;
      }

      if (!DA.GetData(1, ref radius))
      {
        return;
      }

      // NaN or infinite radii end the solve silently; negative ones are accepted and made positive
      // below.
      if (!RhinoMath.IsValidDouble(radius))
      {
        return;
      }

      // Next construct the circle.
      DA.SetData(0, new Circle(cPlane, Math.Abs(radius)));
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{807B86E3-BE8D-4970-92B5-F8CDCB45B06B}"); }
    }

    /// <summary>
    /// Returns an image that represents the desired functionality of this component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.Circle_24x24; }
    }
  }
}
