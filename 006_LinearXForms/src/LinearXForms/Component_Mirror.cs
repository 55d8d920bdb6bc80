using System;
using System.Drawing;

using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Types.Transforms;

using XformComponents.Properties;

namespace LinearXForms
{
  /// <summary>
  /// Represents the Mirror component.
  /// </summary>
  public class Component_Mirror : GH_Component
  {
    #region (constructor)
    /// <summary>
    /// Initializes a new instance of the Mirror class.
    /// </summary>
    public Component_Mirror()
      : base("Mirror", "Mirror", "Mirror an object.", "Transform", "Euclidean")
    {
    }
    #endregion

    #region (registration)
    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Base geometry", GH_ParamAccess.item);
      // The default WorldYZ plane mirrors across X, which flips the sign of the x coordinate.
      pManager.AddPlaneParameter("Plane", "P", "Mirror plane", GH_ParamAccess.item, Rhino.Geometry.Plane.WorldYZ);
      // Geometry is optional so that only the transform can be produced.
      pManager[0].Optional = true;
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Mirrored geometry", GH_ParamAccess.item);
      pManager.AddTransformParameter("Transform", "X", "Transformation data", GH_ParamAccess.item);
    }
    #endregion

    #region (solution)
    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Initialize local variables.
      IGH_GeometricGoo Geometry = null;
      Rhino.Geometry.Plane Plane = Rhino.Geometry.Plane.Unset;

      // Retrieve input parameters.
      DA.GetData(0, ref Geometry);
      // The plane must be valid before anything is output.
      if (!DA.GetData(1, ref Plane)) return;

      // Abort if input parameters are invalid.
      if (!Plane.IsValid) return;

      // Construct Grasshopper transformation.
      ITransform Xform = new Scale(Plane, 1, 1, -1);
      // Scaling by -1 along the plane Z axis is a reflection in the plane, stored as a Grasshopper
      // Scale transform.
      DA.SetData(1, Xform);

      // Abort if the geometry is null.
      if (Geometry == null) return;

      // Create output geometry.
      Geometry = Geometry.DuplicateGeometry();
      // The geometry is duplicated first so the upstream instance is not mirrored in place.
      Geometry = Geometry.Transform(Xform.ToMatrix());

      DA.SetData(0, Geometry);
    }
    #endregion

    #region (other overrides)
    /// <summary>
    /// Gets the exposure of this component.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{F12DAA2F-4FD5-48c1-8AC3-5DEA476912CA}"); }
    }

    /// <summary>
    /// Gets the component icon
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.Mirror_24x24; }
    }
    #endregion
  }
}
