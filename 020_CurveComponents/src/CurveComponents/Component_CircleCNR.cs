using System;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace CurveComponents
{
  public class Component_CircleCNR : GH_Component, IGH_InitCodeAware
  {
    /// <summary>
    /// Initializes a new instance of the Component_CircleCNR class.
    /// </summary>
    public Component_CircleCNR()
      : base("Circle CNR", "Circle",
          "Create a circle defined by center, normal and radius.",
          "Curve", "Primitive")
    {
    }

    public void SetInitCode(string code)
    {
      // Typed init code goes to the radius input, index 2.
      base.AssignInitCodeToInputParameter(2, code);
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Center", "C", "Center point", GH_ParamAccess.item);
      // The normal defaults to world Z, so only a centre is needed for a flat circle.
      pManager.AddVectorParameter("Normal", "N", "Normal vector of circle plane", GH_ParamAccess.item, Vector3d.ZAxis);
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
      Point3d cPt = Point3d.Unset;
      Vector3d N = Vector3d.Unset;
      double radius = double.NaN;

      if (!DA.GetData(0, ref cPt)) return;
      if (!DA.GetData(1, ref N)) return;
      if (!DA.GetData(2, ref radius)) return;

      // The checks run after all three reads; any missing or invalid value leaves the output empty
      // with no message.
      if (!cPt.IsValid) return;
      if (!N.IsValid) return;
      if (!RhinoMath.IsValidDouble(radius)) return;

      // Next construct the circle.
      DA.SetData(0, new Circle(new Plane(cPt, N), Math.Abs(radius)));
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{D114323A-E6EE-4164-946B-E4CA0CE15EFA}"); }
    }

    /// <summary>
    /// Returns an image that represents the desired functionality of this component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.CircleCNR_24x24; }
    }
  }
}
