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
  /// Represents the Camera Obscura component.
  /// </summary>
  public class Component_CameraObscura : GH_Component
  {
    #region (constructor)
    /// <summary>
    /// Initializes a new instance of the Camera Obscura class.
    /// </summary>
    public Component_CameraObscura()
      : base("Camera Obscura", "CO", "Camera Obscura (point mirror) transformation.", "Transform", "Affine")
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
      pManager.AddPointParameter("Point", "P", "Mirror point", GH_ParamAccess.item, Point3d.Origin);
      pManager.AddNumberParameter("Factor", "F", "Scaling factor", GH_ParamAccess.item, 1.0);

      // Geometry is optional so that only the transform output is produced.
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
      Rhino.Geometry.Point3d Point = Point3d.Unset;
      double Factor = Double.NaN;

      // Retrieve input parameters.
      DA.GetData(0, ref Geometry);
      if (!DA.GetData(1, ref Point)) return;
      if (!DA.GetData(2, ref Factor)) return;

      // Abort if input parameters are invalid.
      if (!Point.IsValid) return;
      // NaN and other invalid factors are rejected before the matrix is built.
      if (!Rhino.RhinoMath.IsValidDouble(Factor)) return;

      // Construct Xform matrix.
      Transform Xform = Rhino.Geometry.Transform.Identity;

      // Each point X maps to P - F·(X - P). A factor of 1 is a pure point mirror, and a factor of
      // 0 collapses everything onto P.
      Xform.M00 = -Factor;
      Xform.M11 = -Factor;
      Xform.M22 = -Factor;
      Xform.M33 = 1.0;

      // The translation column keeps the mirror point fixed: (1+F)·P.
      Xform.M03 = (1 + Factor) * Point.X;
      Xform.M13 = (1 + Factor) * Point.Y;
      Xform.M23 = (1 + Factor) * Point.Z;

      // The raw matrix is wrapped as a Generic transform so it can be output as transform data.
      ITransform gxxf = new Generic(Xform);
      // The transform is output before the geometry null check, so it is available without
      // geometry.
      DA.SetData(1, gxxf);

      // Abort if the geometry is null.
      if (Geometry == null) return;

      // Create output geometry.
      Geometry = Geometry.DuplicateGeometry();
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
      // Secondary and obscure keep this variant off the main panel.
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{407E35C6-7C40-4652-BD80-FDE1EB7EC034}"); }
    }

    /// <summary>
    /// Gets the component icon
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.CameraObscura_24x24; }
    }
    #endregion
  }
}
