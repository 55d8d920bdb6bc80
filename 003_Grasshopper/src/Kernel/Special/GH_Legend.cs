/*
 * Collects colour and tag lists from the inputs, pairs them into one GH_LegendData per solver
 * iteration and keeps these in m_legends, which both the canvas attributes and the Rhino viewport
 * preview draw from. The first iteration of each solution clears the previous legends and the
 * accumulated 3D box. The legend type is shared state: SetType changes it from the context menu or
 * from a double-click in the attributes, pushes it into every existing legend, and Write and Read
 * persist it. ClippingBox is widened by every valid input rectangle so the 3D legends are not
 * clipped.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using GH_IO.Serialization;
using Parameters = Grasshopper.Kernel.Parameters;

using Grasshopper.GUI;
using Grasshopper.Kernel.Special;
using Rhino.Geometry;
using Grasshopper.Kernel.Attributes;

namespace Grasshopper.Kernel.Special
{
  /// <summary>
  /// Implements a Generic Legend Component.
  /// </summary>
  public class GH_Legend : GH_Component
  {
    /// <summary>
    /// Union of the bounding boxes of every valid input rectangle seen during the current solution;
    /// reset to Empty on iteration 0 and merged into ClippingBox.
    /// </summary>
    private BoundingBox m_legendBox;

    /// <summary>
    /// One entry per iteration that supplied both colours and tags; GH_LegendAttributes reads it
    /// directly and draws a legend only when it holds exactly one.
    /// </summary>
    internal List<GH_LegendData> m_legends = new List<GH_LegendData>();
    /// <summary>
    /// Also the fallback type that Read uses when a file stores none.
    /// </summary>
    internal GH_LegendType m_type = GH_LegendType.DiscreteVertical;

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the GH_Legend class.
    /// </summary>
    public GH_Legend()
      : base("Legend", "Legend", "Display a legend consisting of Tags and Colours", "Display", "Graphs")
    {
    }
    #endregion

    #region Component Overrides
    /// <summary>
    /// Creates the custom legend attributes.
    /// </summary>
    public override void CreateAttributes()
    {
      // These attributes lay out the input parameters and draw the 2D legend on the canvas.
      m_attributes = new GH_LegendAttributes(this);
    }

    /// <summary>
    /// Gets the Legend Icon.
    /// </summary>
    protected override Bitmap Icon
    {
      get
      {
        return Grasshopper.Resources.Res_ObjectIcons.Obj_Legend_24x24;
      }
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.primary;
      }
    }

    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{F6867CDD-2216-4451-9134-7DA94BDCD5AF}");
      }
    }

    public GH_LegendType LegendType
    {
      get { return m_type; }
      set { m_type = value; }
    }
    #endregion

    #region Menu Handling
    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      // Append the items to the menu, always enabled and checked for the current legend type.
      Menu_AppendItem(menu, "Vertical Discrete", Menu_DiscreteVerticalClicked, Grasshopper.Resources.Res_ContextMenu.LegendDiscreteVertical_16x16, true, m_type == GH_LegendType.DiscreteVertical);
      Menu_AppendItem(menu, "Vertical Smooth", Menu_SmoothVerticalClicked, Grasshopper.Resources.Res_ContextMenu.LegendSmoothVertical_16x16, true, m_type == GH_LegendType.SmoothVertical);
      Menu_AppendItem(menu, "Horizontal Discrete", Menu_DiscreteHorizontalClicked, Grasshopper.Resources.Res_ContextMenu.LegendDiscreteHorizontal_16x16, true, m_type == GH_LegendType.DiscreteHorizontal);
      Menu_AppendItem(menu, "Horizontal Smooth", Menu_SmoothHorizontalClicked, Grasshopper.Resources.Res_ContextMenu.LegendSmoothHorizontal_16x16, true, m_type == GH_LegendType.SmoothHorizontal);
    }
    private void Menu_DiscreteVerticalClicked(Object sender, EventArgs e)
    {
      this.SetType(GH_LegendType.DiscreteVertical);
    }
    private void Menu_DiscreteHorizontalClicked(Object sender, EventArgs e)
    {
      this.SetType(GH_LegendType.DiscreteHorizontal);
    }
    private void Menu_SmoothVerticalClicked(Object sender, EventArgs e)
    {
      this.SetType(GH_LegendType.SmoothVertical);
    }
    private void Menu_SmoothHorizontalClicked(Object sender, EventArgs e)
    {
      this.SetType(GH_LegendType.SmoothHorizontal);
    }

    /// <summary>
    /// Returns early when the type is unchanged, so no undo record or redraw is made; the undo
    /// event is recorded before m_type changes so undo restores the previous type.
    /// </summary>
    public void SetType(GH_LegendType type)
    {
      if (m_type == type) return;

      this.RecordUndoEvent("Legend Type");

      m_type = type;
      foreach (GH_LegendData data in m_legends)
      {
        data.Type = m_type;
        // Cached geometry was built for the old type, so it must be rebuilt.
        data.ClearCachedGeometry();
      }

      // The layout is expired before the redraw so the canvas and viewports show the new style.
      this.Attributes.ExpireLayout();
      Instances.RedrawAll();
    }
    #endregion

    #region Parameter Registration
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddColourParameter("Colour", "C", "Legend colours", GH_ParamAccess.list);
      pManager.AddTextParameter("Tags", "T", "Legend tags", GH_ParamAccess.list);
      pManager.AddRectangleParameter("Rectangle", "R", "Optional legend rectangle in 3D space", GH_ParamAccess.item);

      (pManager[0] as Parameters.Param_Colour).SetPersistentData(Color.LightGray, Color.DimGray, Color.Maroon, Color.Navy);
      (pManager[1] as Parameters.Param_String).SetPersistentData("One Fish", "Two Fish", "Red Fish", "Blue Fish");

      // All inputs are optional, and colours and tags have four persistent defaults, so an
      // unconnected component still shows a sample legend.
      pManager[0].Optional = true;
      pManager[1].Optional = true;
      pManager[2].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
    }
    #endregion

    #region Solver
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Absolute solver reset.
      if (DA.Iteration == 0)
      {
        // Runs once per solution, so later iterations append to a fresh list and grow a fresh box.
        foreach (GH_LegendData data in m_legends)
          data.ClearCachedGeometry();

        m_legends.Clear();
        m_legendBox = BoundingBox.Empty;
      }

      List<Color> colors = new List<Color>();
      List<string> labels = new List<string>();
      // Stays Unset when no rectangle arrives, so IsValid fails and the box is not grown.
      Rectangle3d rec = Rectangle3d.Unset;

      DA.GetDataList<Color>(0, colors);
      DA.GetDataList<string>(1, labels);
      DA.GetData<Rectangle3d>(2, ref rec);

      // The box grows even when this iteration then returns without a legend.
      if (rec.IsValid)
        m_legendBox.Union(rec.BoundingBox);

      // Either list being empty yields no legend for this iteration.
      if (colors.Count == 0 || labels.Count == 0) return;

      // Pads the shorter list so counts match: 3 colours and 5 tags gain two White colours; 5
      // colours and 3 tags gain two empty tags.
      while (colors.Count < labels.Count)
        colors.Add(Color.White);

      while (labels.Count < colors.Count)
        labels.Add(String.Empty);

      // Takes the current type; Bounds3D receives rec even when it is Unset.
      GH_LegendData legend = new GH_LegendData();
      legend.Type = LegendType;
      legend.Bounds3D = rec;
      legend.Names.AddRange(labels);
      legend.Colours.AddRange(colors);

      m_legends.Add(legend);
    }
    #endregion

    #region IO
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // The type is stored as its integer value under "LegendType".
      writer.SetInt32("LegendType", (int)this.LegendType);
      return base.Write(writer);
    }
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Reset to the default first, so a file without the item, or one whose value fails to read,
      // yields DiscreteVertical.
      this.LegendType = GH_LegendType.DiscreteVertical;
      if (reader.ItemExists("LegendType"))
      {
        try { this.LegendType = (GH_LegendType)reader.GetInt32("LegendType"); }
        catch (Exception) { }
      }

      return base.Read(reader);
    }
    #endregion

    #region Overrides
    public override BoundingBox ClippingBox
    {
      get
      {
        BoundingBox bbox = base.ClippingBox;
        bbox.Union(m_legendBox);
        return bbox;
      }
    }

    public override void DrawViewportWires(IGH_PreviewArgs args)
    {
      base.DrawViewportWires(args);

      // Each legend draws its own wires using the viewport's wire colour at thickness 1.
      GH_PreviewWireArgs preview = new GH_PreviewWireArgs(args.Viewport, args.Display, args.WireColour, 1);
      foreach (GH_LegendData data in m_legends)
        data.DrawViewportWires(preview);
    }

    public override void DrawViewportMeshes(IGH_PreviewArgs args)
    {
      base.DrawViewportMeshes(args);

      // Each legend draws its own meshes with the preview's shade material and meshing parameters.
      GH_PreviewMeshArgs preview = new GH_PreviewMeshArgs(args.Viewport, args.Display, args.ShadeMaterial, args.MeshingParameters);
      foreach (GH_LegendData data in m_legends)
        data.DrawViewportMeshes(preview);
    }
    #endregion
  }
}
