/*
 * Builds a cone surface from a base plane, base radius and height. Inputs are read in order and
 * any missing or invalid value ends the solve with no output. The plane is then moved to the tip
 * and flipped, because a Rhino Cone puts its apex at its plane origin and its base one height
 * along the plane's Z axis, so this places the base circle back on the input plane.
 */
using System;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace SurfaceComponents.PrimitiveComponents
{
  /// <summary>
  /// Supplants the obsolete Cone Component
  /// </summary>
  public class Component_Cone : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Component_Cone"/> class.
    /// </summary>
    public Component_Cone()
      : base("Cone", "Cone", "Create a conical surface", "Surface", "Primitive")
    {
    }

    /// <summary>
    /// Adds input params.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter("Base", "B", "Base plane", GH_ParamAccess.item, Plane.WorldXY);
      pManager.AddNumberParameter("Radius", "R", "Radius at cone base", GH_ParamAccess.item, 0.5);
      pManager.AddNumberParameter("Length", "L", "Cone height", GH_ParamAccess.item, 1.0);
    }

    /// <summary>
    /// Adds output params.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Cone", "C", "Resulting cone", GH_ParamAccess.item);
      pManager.AddPointParameter("Tip", "T", "Tip of cone", GH_ParamAccess.item );
      // The tip output is hidden so its point is not drawn in the viewport by default.
      pManager.HideParameter(1);
    }

    /// <summary> 
    /// Performs the actual component computation.
    /// </summary>
    /// <param name="DA">Data Access object.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Plane basePlane = Plane.Unset;
      double radius = double.NaN;
      double length = double.NaN;

      if (!DA.GetData(0, ref basePlane)) { return; }
      if (!DA.GetData(1, ref radius)) { return; }
      if (!DA.GetData(2, ref length)) { return; }

      if(! basePlane.IsValid) { return; }
      if(! RhinoMath.IsValidDouble(radius) ) { return; }
      if(! RhinoMath.IsValidDouble(length)) { return; }

      // The sign is dropped and the radius is floored at SqrtEpsilon: -2 becomes 2, and 0 becomes
      // SqrtEpsilon so the cone does not collapse to a line.
      double radOut = Math.Max(Math.Abs(radius), RhinoMath.SqrtEpsilon);

      double len1 = length;
      Vector3d zDir = basePlane.ZAxis * len1;
      // A negative length moves the tip against the plane's Z axis; for example, -1 puts the tip
      // one unit below the base plane.
      basePlane.Translate(zDir);

      // Flipping reverses Z so the cone's height runs from the tip back to the input base plane.
      basePlane.Flip(); // pitched downwards.


      Cone cone = new Cone(basePlane, len1, radOut);

      DA.SetData(0, cone.ToRevSurface());
      // The cone's plane origin is the translated origin, which is the tip.
      DA.SetData(1, cone.Plane.Origin);
    }

    public override GH_Exposure Exposure => GH_Exposure.tertiary | GH_Exposure.obscure;
    public override Guid ComponentGuid => new Guid("{03E331ED-C4D1-4a23-AFA2-F57B87D2043C}");
    protected override System.Drawing.Bitmap Icon => Resources.ConeAR_24x24;
  }
}
