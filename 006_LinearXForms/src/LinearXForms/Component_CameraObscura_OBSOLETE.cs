using System;
using System.Drawing;

using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using XformComponents.Properties;

namespace LinearXForms
{
  /// <summary>
  /// Represents the Camera Obscura component.
  /// </summary>
  public class Component_CameraObscura_OBSOLETE : GH_Component
  {
    #region (constructor)
    /// <summary>
    /// Initializes a new instance of the Camera Obscura class.
    /// </summary>
    public Component_CameraObscura_OBSOLETE()
      : base("Camera Obscura", "CO", "Camera Obscura (point mirror) transformation.", "Transform", "Morph")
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
      // Unset and NaN starting values ensure that unread inputs fail the validity checks.
      Rhino.Geometry.Point3d Point = Point3d.Unset;
      double Factor = Double.NaN;

      // Retrieve input parameters.
      if (!DA.GetData(0, ref Geometry)) return;
      if (!DA.GetData(1, ref Point)) return;
      if (!DA.GetData(2, ref Factor)) return;

      // Abort if input parameters are invalid.
      if (!Point.IsValid) return;
      // Rejects NaN and other invalid factors before they reach the matrix.
      if (!Rhino.RhinoMath.IsValidDouble(Factor)) return;

      // Create output geometry.
      Geometry = Geometry.DuplicateGeometry();

      Transform Xform = Rhino.Geometry.Transform.Identity;

      // The linear part is -Factor times the identity, which is a point reflection scaled by
      // Factor.
      Xform.M00 = -Factor;
      Xform.M11 = -Factor;
      Xform.M22 = -Factor;
      Xform.M33 = 1.0;

      // The translation (1+F)·P keeps P fixed: -F·P + (1+F)·P = P. For example, P=(1,0,0) and F=1
      // map the origin to (2,0,0).
      Xform.M03 = (1 + Factor) * Point.X;
      Xform.M13 = (1 + Factor) * Point.Y;
      Xform.M23 = (1 + Factor) * Point.Z;

      // Applying the transform changes the duplicate, not the input.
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
      // Hidden keeps older documents loadable without listing the component.
      get { return GH_Exposure.hidden; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{7EE33EDE-4CE1-482c-AB1A-EB7F9151FBC5}"); }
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
