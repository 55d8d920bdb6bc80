using System;
using System.Drawing;

using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Types.Transforms;

namespace LinearXForms
{
  /// <summary>
  /// Represents the Move Away From component.
  /// </summary>
  public partial class Component_MoveAwayFrom : GH_Component
  {
    #region (constructor)
    /// <summary>
    /// Initializes a new instance of the Move Away From class.
    /// </summary>
    public Component_MoveAwayFrom()
      : base("Move Away From", "MoveAway", "Translate (move) an object away from another object.", "Transform", "Euclidean")
    {
    }
    #endregion

    #region (registration)
    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Geometry to move", GH_ParamAccess.item);
      pManager.AddGeometryParameter("Emitter", "E", "Geometry to move away from", GH_ParamAccess.item);
      // A negative distance reverses the direction, so the geometry moves towards the emitter.
      pManager.AddNumberParameter("Distance", "D", "Distance to move (negative values move towards)", GH_ParamAccess.item, 10.0);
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
      IGH_GeometricGoo Emitter = null;
      double Distance = 0;

      // Retrieve input parameters.
      if (!DA.GetData(0, ref Geometry)) return;
      if (Geometry == null) return;

      if (!DA.GetData(1, ref Emitter)) return;
      if (Emitter == null) return;

      if (!DA.GetData(2, ref Distance)) return;

      // A zero distance passes the input through with an identity transform, before any repel
      // point is computed.
      if (Distance == 0)
      {
        DA.SetData(0, Geometry);
        DA.SetData(1, Transform.Identity);
        return;
      }

      // Find out whether we need to move.
      BoundingBox BBox = Geometry.Boundingbox;
      // The bounding box centre of the moving geometry is the reference point for the direction.
      Point3d Center = BBox.Center;

      // FindRepelPoint is defined in another part of this partial class.
      Point3d Repel = this.FindRepelPoint(Emitter, Center);
      Vector3d Repose = Center - Repel;

      // If the centre coincides with the repel point there is no direction, so nothing moves and a
      // zero translation is reported.
      if (Repose.IsZero)
      {
        DA.SetData(0, Geometry);
        DA.SetData(1, Transform.Translation(Vector3d.Zero));
        return;
      }

      // The direction is unitized before scaling, so the move length equals |Distance|. For
      // example, Distance 10 along (3,4,0) gives (6,8,0).
      Repose.Unitize();
      Repose *= Distance;

      // Construct Grasshopper transformation.
      ITransform Xform = new Translation(Repose);

      // Create output geometry.
      Geometry = Geometry.DuplicateGeometry();
      // This transforms the duplicate, so the input geometry is left as it was.
      Geometry = Geometry.Transform(Xform.ToMatrix());

      DA.SetData(0, Geometry);
      DA.SetData(1, Xform);
    }
    #endregion

    #region (other overrides)
    /// <summary>
    /// Gets the exposure of this component.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{DD9F597A-4DB0-42B1-9CB2-5607EC97DB09}"); }
    }

    /// <summary>
    /// Gets the component icon
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return XformComponents.Properties.Resources.MoveAwayFrom_24x24; }
    }
    #endregion
  }
}
