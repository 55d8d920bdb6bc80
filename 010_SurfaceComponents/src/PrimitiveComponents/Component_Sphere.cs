/*
 * Creates a sphere of a given radius centred on a base plane's origin.
 */
using System;
using System.Linq;
using System.Drawing;

using Rhino;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.PrimitiveComponents
{
  public class Component_Sphere : GH_Component, IGH_InitCodeAware
  {
    public Component_Sphere () : base("Sphere", "Sph", "Create a spherical surface.", "Surface", "Primitive") { }
    /// <summary>
    /// Init code typed when the component is placed is assigned to input 1, the radius.
    /// </summary>
    public void SetInitCode (string code) { AssignInitCodeToInputParameter(1, code); }
    protected override void RegisterInputParams (GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter("Base", "B", "Base plane", GH_ParamAccess.item, Plane.WorldXY);
      pManager.AddNumberParameter("Radius", "R", "Sphere radius", GH_ParamAccess.item, 1.0);
    }
    protected override void RegisterOutputParams (GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Sphere", "S", "Resulting sphere", GH_ParamAccess.item);
    }

    protected override void SolveInstance (IGH_DataAccess DA)
    {
      Plane plane = Plane.Unset;
      double radius = double.NaN;
      if (!DA.GetData(0, ref plane)) { return; }
      if (!DA.GetData(1, ref radius)) { return; }
      if (!plane.IsValid) { return; }
      if (!RhinoMath.IsValidDouble(radius)) { return; }

      // The radius is made positive and kept at or above SqrtEpsilon, so -2 gives 2 and 0 gives a
      // tiny sphere rather than a zero-radius one.
      double r = Math.Max(Math.Abs(radius), RhinoMath.SqrtEpsilon);
      DA.SetData(0, new Sphere(plane, r));
    }

    public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
    public override Guid ComponentGuid { get { return new Guid("{DABC854D-F50E-408a-B001-D043C7DE151D}"); } }
    protected override System.Drawing.Bitmap Icon { get { return Resources.SphereCR_24x24; } }
  }
}
