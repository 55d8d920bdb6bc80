using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

using System.Drawing;
using Grasshopper.Kernel.Types;

namespace SurfaceComponents.PrimitiveComponents
{
  /// <summary>
  /// Component to calculate a world aligned bounding box around an object.
  /// </summary>
  public class Component_BoundingBox_OBSOLETE : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Component_BoundingBox_OBSOLETE" /> class.
    /// </summary>
    public Component_BoundingBox_OBSOLETE()
      : base("Bounding Box [OBSOLETE]", "BBox", "Solve world oriented geometry bounding boxes.", "Surface", "Primitive") { }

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

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Content", "C", "Geometry to contain", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddBoxParameter("Box", "B", "World aligned bounding box", GH_ParamAccess.item);
    }

    /// <summary>
    /// Called by grasshopper when the result is to be calculated.
    /// </summary>
    /// <param name="DA">The DA.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_GeometricGoo content = null;
      if (!DA.GetData(0, ref content)) return;
      // Invalid geometry gives no output and no message. A valid item whose box is invalid gives a
      // warning instead.
      if (!content.IsValid) return;

      var bbox = content.Boundingbox;
      if (bbox.IsValid)
      {
        GH_Box result = new GH_Box(bbox);
        DA.SetData(0, result);
      }
      else
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Bounding box for GH_Geometry could not be calculated");
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid(0x9D375779, 0x649D, 0x49f1, 0xBA, 0xAF, 0x04, 0x56, 0x0A, 0x51, 0xCD, 0x3D);  }
    }

    /// <summary>
    /// Gets the icon.
    /// </summary>
    /// <value>
    /// The icon.
    /// </value>
    protected override Bitmap Icon
    {
      get { return Resources.BoundingBox_24x24; }
    }
  }
}
