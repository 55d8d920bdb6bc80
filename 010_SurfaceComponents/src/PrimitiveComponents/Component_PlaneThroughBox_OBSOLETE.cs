using System;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

using System.Drawing;

namespace SurfaceComponents.PrimitiveComponents
{
  /// <summary>
  /// Component to create create a planar surface that exceeds the boundaries of a given box.
  /// </summary>
  public class Component_PlaneThroughBox_OBSOLETE : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Component_PlaneThroughBox_OBSOLETE"/> class.
    /// </summary>
    public Component_PlaneThroughBox_OBSOLETE()
      : base("Plane Through Box", "PxB", "Fit a rectangular surface through a Box.", "Surface", "Primitive") { }

    /// <summary>
    /// Registers the input parameters.
    /// </summary>
    /// <param name="pManager">The p manager.</param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter("Plane", "P", "Section plane", GH_ParamAccess.item);
      pManager.AddBoxParameter("Box", "B", "Box to intersect", GH_ParamAccess.item);
      pManager.AddNumberParameter("Inflate", "I", "Box inflation value", GH_ParamAccess.item, 1.0);
    }

    /// <summary>
    /// Registers the output parameters.
    /// </summary>
    /// <param name="pManager">The p manager.</param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surfaces", "S", "Resulting planar surface", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object can be used to retrieve data from input parameters and
    /// to store data in output parameters.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Variable declaration
      double inflate = 0.0;
      Plane plane = Plane.Unset;
      Box box = Box.Unset;

      // Input parameters
      if (!DA.GetData(0, ref plane)) return;
      if (!DA.GetData(1, ref box)) return;
      if (!DA.GetData(2, ref inflate)) return;

      // Input data validation
      if (!plane.IsValid) return;
      if (!RhinoMath.IsValidDouble(inflate)) return;
      inflate = Math.Max(inflate, 0.0);

      // Transformations
      var transfromToWorld = Transform.ChangeBasis(Plane.WorldXY, box.Plane);
      var transformToBox = Transform.ChangeBasis(box.Plane, Plane.WorldXY);

      var localBox = box;
      localBox.Transform(transfromToWorld);

      var localPlane = plane;
      localPlane.Transform(transfromToWorld);

      // Calculate a planar surface
      BoundingBox bbox = localBox.BoundingBox;
      // Inflation is applied in the box frame, so it grows the box along its own axes.
      bbox.Inflate(inflate);

      // When no surface is produced, a 2 by 2 fallback centred on the plane is used so the
      // component still outputs something.
      PlaneSurface srfPlane = Grasshopper.Kernel.Parameters.Param_Plane.PlaneThroughBox(localPlane, bbox);
      if (srfPlane == null)
        srfPlane = new PlaneSurface(localPlane, new Interval(-1, 1), new Interval(-1, 1));

      // Maps the result back from the box frame to the world.
      srfPlane.Transform(transformToBox);
      DA.SetData(0, srfPlane);
    }

    /// <summary>
    /// Gets the Exposure of this instance, which is Hidden.
    /// The Exposure of a component defines where the component will be placed when it is installed in the main Grasshopper toolbar.
    /// Everything that has a lower value than 100 is considered hidden.
    /// Everything that has a higher value than 200 is considered an advanced component.
    /// Make sure you leave enough space in between the standard values to allow for future expansion!
    /// Valid values are:
    /// hidden, quarternary, tertiary, secondary, senary, primary
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid(0xF565FD67, 0x5A98, 0x4b48, 0x9E, 0xA9, 0x2E, 0x18, 0x4A, 0x9E, 0xF0, 0xE6); }
    }

    /// <summary>
    /// Gets the icon.
    /// </summary>
    /// <value>
    /// The icon.
    /// </value>
    protected override Bitmap Icon
    {
      get { return Resources.PlaneThroughBox_24x24; }
    }
  }
}
