using System;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

// ReSharper disable CheckNamespace
namespace SurfaceComponents.PrimitiveComponents
{
  /// <summary>
  /// Supplants the obsolete Cylinder Component
  /// </summary>
  public class Component_Cylinder : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Component_Cylinder" /> class.
    /// </summary>
    public Component_Cylinder()
      : base("Cylinder", "Cyl", "Create a cylindrical surface.", "Surface", "Primitive")
    {
    }

    /// <summary>
    /// Adds input params.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter("Base", "B", "Base plane", GH_ParamAccess.item, Plane.WorldXY);
      pManager.AddNumberParameter("Radius", "R", "Cylinder radius", GH_ParamAccess.item, 0.5);
      pManager.AddNumberParameter("Length", "L", "Cylinder height", GH_ParamAccess.item, 1.0);

    }

    /// <summary>
    /// Adds output params.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Cylinder", "C", "Resulting cylinder", GH_ParamAccess.item);
    }

    /// <summary> 
    /// Performs the actual component computation.
    /// </summary>
    /// <param name="DA">Data Access object.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Don't initialize values to zero!
      Plane basePlane = Plane.Unset;
      // Like the plane, these start as NaN and not zero, so a value that was never read cannot
      // look like valid input.
      double radius = double.NaN;
      double length = double.NaN;

      // Let it first pull in wired data, then check the results from GetData
      // to see if it can freely continue:
      if (!DA.GetData(0, ref basePlane)) { return; }
      if (!DA.GetData(1, ref radius)) { return; }
      if (!DA.GetData(2, ref length)) { return; }

      // Conduct some quick checks, then stop everything if something's off
      if (!basePlane.IsValid) { return; }
      if (!RhinoMath.IsValidDouble(radius)) { return; }
      if (!RhinoMath.IsValidDouble(length)) { return; }

      // Do some data conversions
      double rad = Math.Max(Math.Abs(radius), RhinoMath.SqrtEpsilon);
      double len = length;
      // A length close to zero is replaced with 1e-12 so the cylinder never has zero height. A
      // negative length is kept and extrudes against the plane normal.
      if (Math.Abs(len) < 1e-12) { len = 1e-12; }

      // Compute the actual result:
      Cylinder cylinder = new Cylinder(new Circle(basePlane, rad), len);

      // Set the result into Grasshopper:
      DA.SetData(0, cylinder.ToRevSurface());
    }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;
    public override Guid ComponentGuid => new Guid("{0373008A-80EE-45be-887D-AB5A244AFC29}");
    protected override System.Drawing.Bitmap Icon => Resources.Cylinder_24x24;
  }
}
