using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

using System.Drawing;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;

namespace SurfaceComponents.PrimitiveComponents
{
  /// <summary>
  /// Component to calculate a world aligned bounding box around an object.
  /// </summary>
  public class Component_BoundingBox_OBSOLETEASWELL : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Component_BoundingBox_OBSOLETEASWELL" /> class.
    /// </summary>
    public Component_BoundingBox_OBSOLETEASWELL()
      : base("Bounding Box", "BBox", "Solve world oriented geometry bounding boxes.", "Surface", "Primitive") { }

    /// <summary>
    /// Gets the Exposure of this instance, which is Hidden.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Content", "C", "Geometry to contain", GH_ParamAccess.list);
      pManager.AddBooleanParameter("Union", "U", "Create a single unified box for all objects", GH_ParamAccess.item, false);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddBoxParameter("Box", "B", "World aligned bounding box", GH_ParamAccess.list);
    }

    /// <summary>
    /// Called by grasshopper when the result is to be calculated.
    /// </summary>
    /// <param name="DA">The DA.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var content = new List<IGH_GeometricGoo>();
      if (!DA.GetDataList(0, content)) return;
      // An empty list produces no output, not an empty box.
      if (content.Count == 0) return;

      // Optional input parameter goes vvv
      bool singleUnified = false;
      // Union defaults to false, so this call only fails when the supplied data cannot be read.
      if (!DA.GetData(1, ref singleUnified)) return;


      if (singleUnified)
      {
        // Starts empty, so the union holds only valid boxes. If every item is skipped, an empty
        // box is output.
        var unified = BoundingBox.Empty;
        foreach (var geom in content)
        {
          // Null items and items whose box is invalid are skipped, each invalid box with its own
          // warning, so the output list can be shorter than the input.
          if (geom == null) continue;
          var bbox = geom.Boundingbox;
          if (!bbox.IsValid)
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Bounding box for GH_Geometry could not be calculated");
            continue;
          }

          unified.Union(bbox);
        }

        // The unified result is still output as a list with one item, to match the list access of
        // the output.
        DA.SetDataList(0, new[] {unified});
      }
      else
      {
        var boxes = new List<GH_Box>();

        foreach (var geom in content)
        {
          if (geom == null) continue;
          var bbox = geom.Boundingbox;
          if (!bbox.IsValid)
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Bounding box for GH_Geometry could not be calculated");
            continue;
          }

          boxes.Add(new GH_Box(bbox));
        }

        DA.SetDataList(0, boxes);
      }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{6AA8DA2E-6F25-4585-8B37-AA44609BEB46}"); }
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
