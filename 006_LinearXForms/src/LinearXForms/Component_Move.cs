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
  /// Represents the Translate (Move) component.
  /// </summary>
  public class Component_Move : GH_Component, IGH_InitCodeAware
  {
    #region (constructor)
    /// <summary>
    /// Initializes a new instance of the Translate class.
    /// </summary>
    public Component_Move()
      : base("Move", "Move", "Translate (move) an object along a vector.", "Transform", "Euclidean")
    {
    }

    /// <summary>
    /// The init code typed on the canvas goes to input index 1, the Motion vector, not to the
    /// geometry input.
    /// </summary>
    void IGH_InitCodeAware.SetInitCode(string code)
    {
      // Assign Init Code to the 'Motion' (T) input parameter.
      AssignInitCodeToInputParameter(1, code);
    }
    #endregion

    #region (registration)
    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Base geometry", GH_ParamAccess.item);

      // The default of (0,0,10) lets the component produce a transform even when nothing is wired
      // into Motion.
      pManager.AddVectorParameter("Motion", "T", "Translation vector", GH_ParamAccess.item, new Vector3d(0, 0, 10));
      // Geometry is optional so that the transform output still works when no geometry is
      // supplied.
      pManager[0].Optional = true;
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Translated geometry", GH_ParamAccess.item);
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
      // Starts as Unset so that a failed read cannot pass as a real zero vector.
      Rhino.Geometry.Vector3d Motion = Vector3d.Unset;

      // Retrieve input parameters.
      DA.GetData(0, ref Geometry);

      // Retrieve single data.
      if (!DA.GetData(1, ref Motion)) return;

      // Abort if input parameters are invalid.
      if (!Motion.IsValid) return;

      // Construct Grasshopper transformation.
      ITransform Xform = new Translation(Motion);

      // Set transformation to output.
      DA.SetData(1, Xform);

      // Abort if the geometry is null.
      if (Geometry == null) return;

      // Create output geometry.
      if (Motion.IsZero)
      {
        // A zero motion passes the input through unchanged, with no duplicate made.
        DA.SetData(0, Geometry);
      }
      else
      {
        // The geometry is duplicated first so the transform never changes the upstream input
        // instance.
        Geometry = Geometry.DuplicateGeometry();
        Geometry = Geometry.Transform(Xform.ToMatrix());

        DA.SetData(0, Geometry);
      }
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
      // Saved documents find this component by this ID, so changing it stops them from loading it.
      get { return new Guid("{E9EB1DCF-92F6-4d4d-84AE-96222D60F56B}"); }
    }

    /// <summary>
    /// Gets the component icon
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.Move_24x24; }
    }
    #endregion
  }
}
