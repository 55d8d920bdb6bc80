using System;
using System.Drawing;

using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using XformComponents.Properties;

namespace LinearXForms
{
  /// <summary>
  /// Represents the Project component.
  /// </summary>
  public class Component_Project_OBSOLETE : GH_Component
  {
    #region (constructor)
    /// <summary>
    /// Initializes a new instance of the Project class.
    /// </summary>
    public Component_Project_OBSOLETE()
      : base("Project", "Project", "Project an object onto a plane.", "Transform", "Affine")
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
      // This plane has no default, so a plane must be supplied.
      pManager.AddPlaneParameter("Plane", "P", "Projection plane", GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Projected geometry", GH_ParamAccess.item);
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
      if (!DA.GetData(0, ref Geometry)) return;
      if (!DA.GetData(1, ref Plane)) return;

      // Abort if input parameters are invalid.
      if (!Plane.IsValid) return;

      // Create output geometry.
      Geometry = Geometry.DuplicateGeometry();
      // Planar projection flattens the geometry onto the plane. It cannot be inverted.
      Transform Xform = Transform.PlanarProjection(Plane);

      // The projection changes the duplicate, not the input geometry.
      Geometry = Geometry.Transform(Xform);
      DA.SetData(0, Geometry);
    }
    #endregion

    #region (other overrides)
    /// <summary>
    /// Gets the exposure of this component.
    /// </summary>
    public override GH_Exposure Exposure
    {
      // Hidden keeps this component loadable from older documents but off the toolbar.
      get { return GH_Exposure.hidden; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{24E913C9-7530-436d-B81D-BC3AA27296A4}"); }
    }

    /// <summary>
    /// Gets the component icon
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.Project_24x24; }
    }
    #endregion
  }
}
