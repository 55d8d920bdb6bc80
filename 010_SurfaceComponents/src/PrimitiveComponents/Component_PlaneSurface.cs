using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.PrimitiveComponents
{
  /// <summary>
  /// Component to create a plane surface.
  /// </summary>
  public class Component_PlaneSurface : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Component_PlaneSurface" /> class.
    /// </summary>
    public Component_PlaneSurface()
      : base("Plane Surface", "PlaneSrf", "Create a plane surface", "Surface", "Primitive") { }

    /// <summary>
    /// Registers the input parameters.
    /// </summary>
    /// <param name="pManager">The p manager.</param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter("Plane", "P", "Surface base plane", GH_ParamAccess.item, Plane.WorldXY);

      pManager.AddIntervalParameter("X Size", "X", "Dimensions in X direction", GH_ParamAccess.item, new Interval(-10.0, 10.0));
      pManager.AddIntervalParameter("Y Size", "Y", "Dimensions in Y direction", GH_ParamAccess.item, new Interval(-10.0, 10.0));
    }

    /// <summary>
    /// Registers the output parameters.
    /// </summary>
    /// <param name="pManager">The p manager.</param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Plane", "P", "Resulting plane surface", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object can be used to retrieve data from input parameters and
    /// to store data in output parameters.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Plane plane = Plane.Unset;
      Interval x = Interval.Unset;
      Interval y = Interval.Unset;

      // Retrieve input
      if (!DA.GetData(0, ref plane)) return;
      if (!DA.GetData(1, ref x)) return;
      if (!DA.GetData(2, ref y)) return;
      if (!plane.IsValid) return;
      if (!x.IsValid) return;
      if (!y.IsValid) return;

      // Swap if intervals are reversed.
      if (x.Length < 0.0) x.Swap();
      if (y.Length < 0.0) y.Swap();

      // Zero sized surfaces are not possible
      if (x.Length < 1e-12 || y.Length < 1e-12)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Plane surface cannot be constructed with zero dimensions");
        return;
      }

      PlaneSurface result = new PlaneSurface(plane, x, y);
      DA.SetData(0, result);
    }

    /// <summary>
    /// Gets the Exposure of this instance, which is Primary and obscure.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary | GH_Exposure.obscure; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid(0x439A55A5, 0x2F9E, 0x4f66, 0x9D, 0xE2, 0x32, 0xF2, 0x4F, 0xEC, 0x2E, 0xF5); }
    }

    /// <summary>
    /// Gets the icon.
    /// </summary>
    /// <value>
    /// The icon.
    /// </value>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.PlaneSurface_24x24; }
    }
  }
}
