using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

using System.Drawing;
using Grasshopper.GUI;

namespace SurfaceComponents.MeshComponents
{
  /// <summary>
  /// Component to test a point for mesh inclusion.
  /// </summary>
  public class Component_MeshInclusion : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Component_MeshInclusion" /> class.
    /// </summary>
    public Component_MeshInclusion()
      : base("Mesh Inclusion", "MInc", "Test a point for Mesh inclusion", "Mesh", "Analysis") { }

    /// <summary>
    /// Gets the Exposure of this instance, which is Secondary.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid(0x1E3991D, 0x18BD, 0x474f, 0x9F, 0xBD, 0x07, 0x6A, 0x87, 0x00, 0x15, 0x9F); }
    }

    /// <summary>
    /// Gets the icon.
    /// </summary>
    /// <value>
    /// The icon.
    /// </value>
    protected override Bitmap Icon
    {
      get { return Resources.MeshInclusion_24x24; }
    }

    /// <summary>
    /// Registers the input parameters.
    /// </summary>
    /// <param name="pManager">The p manager.</param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "Mesh for inclusion test (only closed meshes will be considered)", GH_ParamAccess.item);
      pManager.AddPointParameter("Point", "P", "Point for inclusion test", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Strict", "S", "If true, then the inclusion is strict", GH_ParamAccess.item, false);
    }

    /// <summary>
    /// Registers the output parameters.
    /// </summary>
    /// <param name="pManager">The p manager.</param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddBooleanParameter("Inside", "I", "Inside flag for point inclusion", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object can be used to retrieve data from input parameters and
    /// to store data in output parameters.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Mesh M = null;
      Point3d P = Point3d.Unset;
      bool S = false;
      if (!DA.GetData(0, ref M)) return;
      if (!DA.GetData(1, ref P)) return;
      if (!DA.GetData(2, ref S)) return;

      // Only closed meshes give a meaningful answer, as the input description states. With Strict
      // set, a point lying on the surface within the document tolerance is not counted as inside.
      DA.SetData(0, M.IsPointInside(P, DocumentTolerance(), S));
    }
  }
}
