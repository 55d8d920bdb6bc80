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
  public class Component_Mirror_OBSOLETE : GH_Component
  {
    #region (constructor)
    /// <summary>
    /// Initializes a new instance of the Mirror class.
    /// </summary>
    public Component_Mirror_OBSOLETE()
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
      // This plane has no default, so the component waits until a plane is supplied.
      pManager.AddPlaneParameter("Plane", "P", "Mirror plane", GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Mirrored geometry", GH_ParamAccess.item);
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
      // Geometry is required here, and the component produces no transform output.
      if (!DA.GetData(1, ref Plane)) return;

      // Abort if input parameters are invalid.
      if (!Plane.IsValid) return;

      // Create output geometry.
      Geometry = Geometry.DuplicateGeometry();
      // The mirror transform is applied straight to the duplicated geometry.
      Geometry = Geometry.Transform(Transform.Mirror(Plane));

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
      // This ID is what older documents use to resolve this component.
      get { return new Guid("{A70BDAC1-1ED2-40d3-B687-3437BC150AF0}"); }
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
