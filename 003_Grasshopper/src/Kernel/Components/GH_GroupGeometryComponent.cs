using System;
using System.Drawing;
using Grasshopper.Kernel.Data;

using Rh = Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Geometry;
using System.Collections.Generic;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types.Transforms;
using Grasshopper.Kernel.Geometry.Delaunay;
using Grasshopper.GUI;

namespace Grasshopper.Kernel.Components
{
  /// <summary>
  /// GroupGeometry performs geometric grouping on a list of objects.
  /// </summary>
  public class GH_GroupGeometryComponent : GH_Component
  {
    /// <summary>
    /// Creates a new instance of the GroupGeometry component.
    /// </summary>
    public GH_GroupGeometryComponent()
      : base("Group", "Group", "Group a set of objects", "Transform", "Util")
    { }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid { get { return new Guid("{874EEBE7-835B-4f4f-9811-97E031C41597}"); } }

    protected override System.Drawing.Bitmap Icon { get { return Grasshopper.Resources.Res_ObjectIcons.GroupObjects_24x24; } }
    public override GH_Exposure Exposure { get { return GH_Exposure.quarternary | GH_Exposure.dropdown; } }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Objects", "O", "Objects to group", GH_ParamAccess.list);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGroupParameter("Group", "G", "Grouped objects", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<IGH_GeometricGoo> objects = new List<IGH_GeometricGoo>();

      // An empty or missing list produces no group at all rather than an empty group.
      if (!DA.GetDataList(0, objects)) { return; }

      GH_GeometryGroup group = new GH_GeometryGroup();
      // The objects are added by reference in input order, and any nulls in the list are carried
      // along unchanged.
      group.Objects.AddRange(objects);
      DA.SetData(0, group);
    }
  }

  /// <summary>
  /// Deconstructs sets of geometry.
  /// </summary>
  public class GH_UngroupGeometryComponent : GH_Component
  {
    /// <summary>
    /// Creates a new instance of the UngroupGeometry component.
    /// </summary>
    public GH_UngroupGeometryComponent()
      : base("Ungroup", "Ungroup", "Ungroup a set of objects", "Transform", "Util")
    { }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid { get { return new Guid("{A45F59C8-11C1-4ea7-9E10-847061B80D75}"); } }

    protected override Bitmap Icon { get { return Grasshopper.Resources.Res_ObjectIcons.UngroupObjects_24x24; } }
    public override GH_Exposure Exposure { get { return GH_Exposure.quarternary | GH_Exposure.dropdown; } }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGroupParameter("Group", "G", "Group to break up", GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Objects", "O", "Objects inside group", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_GeometryGroup group = null;

      // When no group arrives, nothing is output and group.Objects is never touched.
      if (!DA.GetData(0, ref group)) { return; }

      // Outputs the objects in the group's own order, without copying them first.
      DA.SetDataList(0, group.Objects);
    }
  }
}
