/*
 * Draws incoming geometry in Rhino viewports with a display material chosen per item instead of
 * the standard preview, and can limit this to viewports whose name matches a pattern.
 * SolveInstance collects one preview item for each valid pair of geometry and material. It grows a
 * clipping box around these items, and the list is reset on the first iteration of each solution.
 * ClearData discards the list. The draw overrides read that list, but use the selection colour and
 * material instead while the component is selected. The viewport pattern is saved with the
 * component, shown as its message, and edited through a context-menu text box with undo support.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using System.Drawing;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Grasshopper.Kernel.Components
{
  public class GH_CustomPreviewComponent : GH_Component
  {
    #region constructor
    /// <summary>
    /// Initialize a new instance of CustomPreviewComponent
    /// </summary>
    public GH_CustomPreviewComponent()
      : base("Custom Preview", "Preview", "Allows for customized geometry previews", "Display", "Preview")
    {
      // An empty filter means every viewport shows the preview.
      ViewportFilter = String.Empty;
    }
    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{537B0419-BBC2-4ff4-BF08-AFE526367B2C}"); }
    }

    /// <summary>
    /// Gets the exposure level for this component.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }
    #endregion
    #region icon
    /// <summary>
    /// Gets the icon for this component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Grasshopper.Resources.Res_ObjectIcons.Obj_CustomPreview_24x24; }
    }
    #endregion
    #region io setup
    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Geometry to preview", GH_ParamAccess.item);
      // The geometry input's own preview is hidden, so only the version shaded here appears.
      pManager.HideParameter(0);

      Param_OGLShader shd = new Param_OGLShader();
      // When the shader input is not connected, it falls back to a hot-pink material held as
      // persistent data.
      shd.SetPersistentData(new GH_Material(Color.HotPink));
      pManager.AddParameter(shd, "Shader", "S", "The preview shader override", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
    }
    #endregion

    #region data management
    public override void ClearData()
    {
      base.ClearData();
      // Nulling the list makes both draw methods and AppendRenderGeometry return early until the
      // next solution.
      m_items = null;
    }
    #endregion
    #region solution
    /// <summary>
    /// Compute output data for a single instance of this component.
    /// </summary>
    /// <param name="DA"></param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Items build up across all iterations of one solution, and only the first iteration starts
      // a new list and an empty clipping box.
      if (DA.Iteration == 0)
      {
        m_items = new List<GH_CustomPreviewItem>();
        m_clipbox = BoundingBox.Empty;
      }

      IGH_GeometricGoo goo = null;
      // Missing geometry, a missing shader or invalid geometry skips this iteration without a
      // message and without adding an item.
      if (!DA.GetData(0, ref goo)) return;
      Rhino.Display.DisplayMaterial shd = null;
      if (!DA.GetData(1, ref shd)) return;
      if (!goo.IsValid) return;

      // Geometry that cannot draw a preview gets a warning instead of an item.
      if ((goo as IGH_PreviewData) == null)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, goo.TypeName + " does not support previews");
        return;
      }

      var itm = new GH_CustomPreviewItem();
      itm.m_obj = goo as IGH_PreviewData;
      itm.m_mat = shd;
      // The diffuse colour is also used as the wire colour when the component is not selected.
      itm.m_col = shd.Diffuse;

      m_items.Add(itm);
      // A union with the empty box starts the box at the first item's bounds, and each later item
      // widens it.
      m_clipbox.Union(goo.Boundingbox);
    }
    #endregion solution
    #region fields
    /// <summary>
    /// To hide the geometry emblem on the preview, we implement the ClippingBox
    /// </summary>
    public override BoundingBox ClippingBox { get { return m_clipbox; } }

    private List<GH_CustomPreviewItem> m_items;
    private BoundingBox m_clipbox;
    #endregion
    #region preview

    public override void DrawViewportWires(IGH_PreviewArgs args)
    {
      if (m_items == null) return;
      // The filter uses the Visual Basic Like operator with case-insensitive text comparison, so
      // wildcards apply. For example, "top*" matches "Top" and "TopLeft", while "*" or an empty
      // filter matches every viewport.
      if (!String.IsNullOrEmpty(ViewportFilter) && ViewportFilter != "*" && !StringType.StrLike(args.Viewport.Name, ViewportFilter, Microsoft.VisualBasic.CompareMethod.Text))
        return;

      // When the component is selected, all items share one argument set in the selection colour.
      // Otherwise each item gets its own colour.
      if (this.Attributes.Selected)
      {
        var pwa = new GH_PreviewWireArgs(args.Viewport, args.Display, args.WireColour_Selected, args.DefaultCurveThickness);

        foreach (var itm in m_items)
        {
          // Mesh wireframes are left out while the global mesh-edge preview setting is off.
          if (itm.m_obj is GH_Mesh && CentralSettings.PreviewMeshEdges == false) continue;
          itm.m_obj.DrawViewportWires(pwa);
        }
      }
      else
      {
        foreach (var itm in m_items)
        {
          if (itm.m_obj is GH_Mesh && CentralSettings.PreviewMeshEdges == false) continue;
          var pwa = new GH_PreviewWireArgs(args.Viewport, args.Display, itm.m_col, args.DefaultCurveThickness);
          itm.m_obj.DrawViewportWires(pwa);
        }
      }
    }

    public override void DrawViewportMeshes(IGH_PreviewArgs args)
    {
      if (m_items == null) return;
      if (!String.IsNullOrEmpty(ViewportFilter) && ViewportFilter != "*" && !StringType.StrLike(args.Viewport.Name, ViewportFilter, Microsoft.VisualBasic.CompareMethod.Text))
        return;

      // While the component is selected, the selection material replaces the material of every
      // item.
      if (this.Attributes.Selected)
      {
        var pwa = new GH_PreviewMeshArgs(args.Viewport, args.Display, args.ShadeMaterial_Selected, args.MeshingParameters);

        foreach (var itm in m_items)
          itm.m_obj.DrawViewportMeshes(pwa);
      }
      else
      {
        foreach (var itm in m_items)
        {
          var pwa = new GH_PreviewMeshArgs(args.Viewport, args.Display, itm.m_mat, args.MeshingParameters);
          itm.m_obj.DrawViewportMeshes(pwa);
        }
      }
    }

    #endregion preview
    #region custom UI

    /// <summary>
    /// Gets or sets the name of the Viewport to preview.
    /// </summary>
    public string ViewportFilter { get; set; }

    /// <summary>
    /// Writes the object to a data container.
    /// </summary>
    /// <param name="writer"></param>
    /// <returns></returns>
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetString("ViewportFilter", ViewportFilter);
      return base.Write(writer);
    }

    /// <summary>
    /// Reads the object from a data container.
    /// </summary>
    /// <param name="reader"></param>
    /// <returns></returns>
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // The filter is reset before reading, so a file saved without the entry restores an empty
      // filter instead of keeping the current one.
      ViewportFilter = string.Empty;
      if (reader.ItemExists("ViewportFilter"))
        ViewportFilter = reader.GetString("ViewportFilter");
      // The filter is shown as the component's message text.
      Message = ViewportFilter;
      return base.Read(reader);
    }

    protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
    {
      base.AppendAdditionalComponentMenuItems(menu);
      var vp_menu = Menu_AppendItem(menu, "Viewport Filter");
      // Adds a label followed by an editable box that holds the current filter. Edits are applied
      // by the box's key handler.
      var vp_text = Menu_AppendTextItem(menu, ViewportFilter, VPFilterKeyDown, null, false);
    }

    /// <summary>
    /// Menu event handler, called whenever the user is trying to change the internal filter
    /// <para>user hits ENTER, or the parameter loses focus (clicking outside)</para>    
    /// </summary>
    private void VPFilterKeyDown(GUI.GH_MenuTextBox sender, System.Windows.Forms.KeyEventArgs e)
    {
      // Only Return commits a change, and other keys just edit the text.
      if (e.KeyCode == System.Windows.Forms.Keys.Return)
      {
        // An unchanged value returns before any undo record is made.
        if (this.ViewportFilter == sender.Text) return;
        // The undo record is taken before the assignment, so undoing restores the previous filter.
        RecordUndoEvent("Filter: " + sender.Text);
        this.ViewportFilter = sender.Text;
        this.Message = sender.Text;
        // The new message text changes the component's drawn size, so its layout is rebuilt. Then
        // everything is redrawn so the new filter takes effect.
        Attributes.ExpireLayout();
        Instances.RedrawAll();
      }
    }

    #endregion custom ui
    #region baking
    public override void AppendRenderGeometry(GH_RenderArgs args)
    {
      base.AppendRenderGeometry(args);
      var lst = m_items;
      if (lst == null) return;

      // Iterating a copy keeps this loop unaffected if m_items changes in the meantime.
      lst = new List<GH_CustomPreviewItem>(lst);
      if (lst.Count == 0) return;

      foreach (var itm in lst)
      {
        // Only items whose geometry supports render output are handled.
        var data = itm.m_obj as IGH_RenderAwareData;
        if (data == null) continue;

        // The Rhino material starts from the diffuse colour. It then takes each colour channel,
        // the shine and the transparency of the display material.
        var rhMat = GH_Material.CreateRhinoMaterial(itm.m_mat.Diffuse);
        rhMat.AmbientColor = itm.m_mat.Ambient;
        rhMat.DiffuseColor = itm.m_mat.Diffuse;
        rhMat.EmissionColor = itm.m_mat.Emission;
        rhMat.SpecularColor = itm.m_mat.Specular;
        rhMat.Shine = itm.m_mat.Shine;
        rhMat.Transparency = itm.m_mat.Transparency;

        throw new GhNeedsApiException();
      }
    }
    #endregion
  }
}
