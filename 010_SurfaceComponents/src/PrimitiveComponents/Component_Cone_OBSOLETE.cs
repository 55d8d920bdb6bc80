using System;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

// ReSharper disable CheckNamespace
namespace SurfaceComponents.PrimitiveComponents
{
  /// <summary>
  /// Obsolete cone component. Use Cone instead.
  /// </summary>
  public class Component_Cone_OBSOLETE : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Component_Cone_OBSOLETE" /> class.
    /// </summary>
    public Component_Cone_OBSOLETE()
      : base("Cone [OBSOLETE]", "Cone", "This component is obsolete and has been replaced by another Cone component.", "Surface", "Primitive")
    {
    }

    /// <summary>
    /// Adds input params.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter("Base", "B", "Base plane of cone", GH_ParamAccess.item);
      pManager.AddNumberParameter("Radius", "R", "Radius at cone base", GH_ParamAccess.item, 0.5);
      pManager.AddNumberParameter("Length", "L", "Length override", GH_ParamAccess.item, 1.0);
    }

    /// <summary>
    /// Adds output params.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Cone", "C", "The 3D cone", GH_ParamAccess.item);
    }

    /// <summary> 
    /// Performs the actual component computation.
    /// </summary>
    /// <param name="DA">Data access object.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Unset and NaN start values make a missing input visible instead of passing a silent zero
      // on to the geometry.
      Plane basePlane = Plane.Unset;
      double radius = double.NaN;
      double length = double.NaN;

      // SolveInstance either aborts or supplies every parameter!
      if (!DA.GetData(0, ref basePlane)) { return; }
      if (!DA.GetData(1, ref radius)) { return; }
      if (!DA.GetData(2, ref length)) { return; }

      // Improved for Inf input:
      if (!RhinoMath.IsValidDouble(radius) || !RhinoMath.IsValidDouble(length)) { return; }
      // A zero or negative radius is raised to a tiny positive value, so a flat or inverted base
      // cannot reach the cone constructor.
      radius = Math.Max(radius, 4.94e-322);
      // Only a length close to zero is replaced; a negative length is kept and builds the cone on
      // the other side of the base plane.
      if (Math.Abs(length) < 4.94e-322) { length = 4.94e-322; }

      // The plane is moved to the far end and flipped, so the cone's apex plane points back at the
      // base. With length 1 the tip sits at the base origin plus one unit of ZAxis.
      Vector3d zDir = basePlane.ZAxis * length;
      basePlane.Translate(zDir);
      basePlane.Flip();

      Cone cone = new Cone(basePlane, length, radius);

      // Unlike the newer Cone component, this one outputs the Cone struct itself and not a
      // revolution surface.
      DA.SetData(0, cone);
    }

    /// <summary>
    /// The GUID keeps definitions that were saved with this component loadable, so it must never
    /// change.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{22E61C07-C02F-4c53-B567-C821A164FD92}");
    protected override System.Drawing.Bitmap Icon => null;
    public override GH_Exposure Exposure => GH_Exposure.hidden;
  }
}
