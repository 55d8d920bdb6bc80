using System;
using System.Drawing;

using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Types.Transforms;

namespace LinearXForms
{
  /// <summary>
  /// Represents the Move To Plane component.
  /// </summary>
  public class Component_MoveOntoPlane : GH_Component
  {
    #region (constructor)
    /// <summary>
    /// Initializes a new instance of the Move To Plane class.
    /// </summary>
    public Component_MoveOntoPlane()
      : base("Move To Plane", "MoveToPlane", "Translate (move) an object onto a plane.", "Transform", "Euclidean")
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
      pManager.AddPlaneParameter("Plane", "P", "Target plane", GH_ParamAccess.item, Rhino.Geometry.Plane.WorldXY);
      pManager.AddBooleanParameter("Above", "A", "Move when above plane", GH_ParamAccess.item, true);
      pManager.AddBooleanParameter("Below", "B", "Move when below plane", GH_ParamAccess.item, true);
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
      // Starts as Unset so the IsValid check rejects the plane if it was never assigned.
      Rhino.Geometry.Plane Plane = Rhino.Geometry.Plane.Unset;
      bool Above = true;
      bool Below = true;

      // Retrieve input parameters.
      if (!DA.GetData(0, ref Geometry)) return;
      if (Geometry == null) return;

      // Retrieve single data.
      if (!DA.GetData(1, ref Plane)) return;
      if (!DA.GetData(2, ref Above)) return;
      if (!DA.GetData(3, ref Below)) return;

      // Abort if input parameters are invalid.
      if (!Plane.IsValid) return;

      // Find out when we should actually move.
      Transform PPxf = Transform.PlaneToPlane(Plane, Rhino.Geometry.Plane.WorldXY);
      // The bounding box is measured in plane coordinates, so Min.Z is the lowest signed height of
      // the geometry above the target plane.
      BoundingBox BBox = Geometry.GetBoundingBox(PPxf);

      // If Above is off, geometry lying wholly above the plane (Min.Z > 0) is passed through with
      // an identity transform.
      if (!Above && BBox.Min.Z > 0)
      {
        DA.SetData(0, Geometry);
        DA.SetData(1, new Identity());
        return;
      }

      // If Below is off, geometry reaching below the plane (Min.Z < 0) is passed through
      // unchanged.
      if (!Below && BBox.Min.Z < 0)
      {
        DA.SetData(0, Geometry);
        DA.SetData(1, new Identity());
        return;
      }

      // Construct Grasshopper transformation.
      Vector3d mov = -Plane.ZAxis * BBox.Min.Z;
      // This moves along the plane normal by minus the lowest height. For example, Min.Z = 3 gives
      // a move of -3 along ZAxis, so the lowest point ends up on the plane.
      ITransform Xform = new Translation(mov);

      // Create output geometry.
      if (mov.IsZero)
      {
        DA.SetData(0, Geometry);
        // Resting geometry reports Identity instead of a zero translation, which matches the early
        // returns above.
        DA.SetData(1, new Identity());
      }
      else
      {
        Geometry = Geometry.DuplicateGeometry();
        Geometry = Geometry.Transform(Xform.ToMatrix());

        DA.SetData(0, Geometry);
        DA.SetData(1, Xform);
      }
    }
    #endregion

    #region (other overrides)
    /// <summary>
    /// Gets the exposure of this component.
    /// </summary>
    public override GH_Exposure Exposure
    {
      // The obscure flag keeps this component out of the main toolbar panel.
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{4FE87EF8-49E4-4605-9859-87940D62E1DE}"); }
    }

    /// <summary>
    /// Gets the component icon
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return XformComponents.Properties.Resources.MoveToPlane_24x24; }
    }
    #endregion
  }
}
