using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;

using GH_IO.Serialization;

using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.HTML;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Data;

namespace Grasshopper.Kernel.Parameters
{
  /// <summary>
  /// Defines the Grasshopper Surface param.
  /// </summary>
  [CLSCompliant(false)]
  public class Param_Surface : GH_PersistentGeometryParam<GH_Surface>, IGH_PreviewObject, IGH_BakeAwareObject, IGH_RenderAwareObject
  {
    #region fields
    /// <summary>
    /// Reparameterize flag.
    /// </summary>
    protected bool m_reparameterize = false;
    private bool m_hidden;
    #endregion

    #region constructors
    /// <summary>
    /// Initializes a new instance of the Param_Surface class.
    /// </summary>
    public Param_Surface()
      : base(new GH_InstanceDescription("Surface", "Srf", "Contains a collection of generic surfaces", "Params", "Geometry"))
    {
    }
    #endregion

    #region original solution
    /// <summary>
    /// Fast instantiation non-singleton object type, sometimes just the same as CreateT.
    /// </summary>
    /// <returns></returns>
    protected override GH_Surface InstantiateT()
    {
      return new GH_Surface();
    }
    /// <summary>
    /// This function is triggered by ComputeData when the result is expected to be non-tree.
    /// </summary>
    /// <param name="value">A single item if you require one.</param>
    /// <returns></returns>
    protected override GH_GetterResult Prompt_Singular(ref GH_Surface value)
    {
      value = Grasshopper.Getters.GH_SurfaceGetter.GetSurface();
      if (value == null) return GH_GetterResult.cancel;
      return GH_GetterResult.success;
    }
    /// <summary>
    /// This function is triggered by ComputeData when the result is expected to be a tree.
    /// </summary>
    /// <param name="values">A list of items if you require one.</param>
    /// <returns></returns>
    protected override GH_GetterResult Prompt_Plural(ref List<GH_Surface> values)
    {
      values = Grasshopper.Getters.GH_SurfaceGetter.GetSurfaces();
      if (values == null || values.Count == 0) return GH_GetterResult.cancel;
      return GH_GetterResult.success;
    }
    #endregion

    #region menu and toggles

    /// <summary>
    /// Removes all global effects (reparamterize)..
    /// </summary>
    public override void RemoveEffects()
    {
      base.RemoveEffects();
      // Turning off the reparameterize flag here also removes its state tag and menu check mark.
      m_reparameterize = false;
    }

    /// <summary>
    /// Provides state tags for the canvas renderer.
    /// </summary>
    public override GH_StateTagList StateTags
    {
      get
      {
        GH_StateTagList list = base.StateTags;
        if (m_reparameterize) list.Add(new GH_StateTag_Reparameterize());

        return list;
      }
    }

    /// <summary>
    /// Append additional context menu items.
    /// </summary>
    /// <param name="menu"></param>
    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
      base.AppendAdditionalMenuItems(menu);

      ToolStripMenuItem item = Menu_AppendItem(menu, "Reparameterize", Menu_ReparameterizeClicked, Resources.Res_ContextMenu.Modifier_Normalise_16x16, true, m_reparameterize);
      // The Reparameterize item is moved in among the Simplify, Graft, Flatten and Reverse items
      // in the menu.
      Menu_MoveItem(item, new string[] { "Simplify", "Graft", "Flatten", "Reverse" });
    }
    /// <summary>
    /// On-state event handler.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Menu_ReparameterizeClicked(object sender, EventArgs e)
    {
      m_reparameterize = !m_reparameterize;
      // An output parameter's data comes from its owner, so the owner has to be expired too,
      // otherwise the flag would not be applied to fresh data.
      if (this.Kind == GH_ParamKind.output) ExpireOwner();
      ExpireSolution(true);
    }

    #endregion

    #region settings
    /// <summary>
    /// Gets the exposure of this param in its exposure flags.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary; }
    }

    /// <summary>
    /// Gets the bmp icon for this param.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.Res_ObjectIcons.Param_Surface_24x24; }
    }
    /// <summary>
    /// Gets the name of the Grasshopper type of this Param when it is used in other components.
    /// For example: the Double type is used as Number.
    /// </summary>
    public override string TypeName
    {
      get { return "Surface"; }
    }
    #endregion

    #region HTML Help
    /// <summary>
    /// Provides the HTML help for this parameter.
    /// </summary>
    protected internal override string HtmlHelp_Source()
    {
      GH_HtmlFormatter html = new GH_HtmlFormatter(this);

      html.Title = "Surface parameter";
      html.Description = "Represents a collection of Surface geometry. Surface geometry is the common denominator of all surface types in Grasshopper.";
      html.ContactURI = "support@vendor.example";
      html.AddRemark("Surface data can either be inherited from other components inside the Grasshopper Network, or they can be referenced objects in the Rhino model. If you reference an existing surface object, this Grasshopper Network becomes dependent to your current Rhino model.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      html.AddRemark("Surface geometry in Grasshopper supports trim curves, which differentiates it from OpenNurbs surfaces. Components that deal with surfaces, are often smart enough to take trims into account as well. If you want to operate on the underlying base surface, you must first untrim it using the Untrim Component.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      html.AddRemark("Surface geometry can have any intrinsic parameter domain, depending on what subtype of surface is represented and the method of creation that was used. However, by enabling the 'Reparameterize' option in Parameter menu, all local surfaces will be forced unit domains in both u and v directions (0.0 ~ 1.0).", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      html.AddRemark("Surface geometry can instantiate itself from all other surface types such as Spheres, Cylinders Single-Face Breps and Cones (incomplete list).", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      html.AddRemark("If confronted with uncastable data, the parameter will contain an error message for each failed conversion", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      return html.HtmlFormat();
    }
    #endregion

    #region previewing

    /// <summary>
    /// Gets or sets whether the preview of this param is hidden.
    /// </summary>
    public bool Hidden
    {
      get { return m_hidden; }
      set { m_hidden = value; }
    }

    /// <summary>
    /// Can we draw?
    /// </summary>
    public bool IsPreviewCapable
    {
      get { return true; }
    }

    /// <summary>
    /// Gets the clipping box for all current objects.
    /// The default result is based on a simple union of all individual clipping boxes.
    /// </summary>
    public BoundingBox ClippingBox
    {
      get { return Preview_ComputeClippingBox(); }
    }

    /// <summary>
    /// Draws all geometric previews.
    /// </summary>
    /// <param name="args"></param>
    public void DrawViewportMeshes(IGH_PreviewArgs args)
    {
      Preview_DrawMeshes(args);
    }

    /// <summary>
    /// Draws all Wire (curve) previews.
    /// </summary>
    /// <param name="args"></param>
    public void DrawViewportWires(IGH_PreviewArgs args)
    {
      Preview_DrawWires(args);
    }

    /// <summary>
    /// Appends any render geometry to the given render engine.
    /// </summary>
    /// <param name="args"></param>
    public void AppendRenderGeometry(GH_RenderArgs args)
    {
      Render_AppendGeometry(args);
    }
    #endregion

    #region object baking
    /// <summary>
    /// Can this object be baked?
    /// </summary>
    public bool IsBakeCapable
    {
      // Baking is offered whenever any data is present, even if every item is null.
      get { return !m_data.IsEmpty; }
    }

    /// <summary>
    /// Bakes all data in this param to the given document and ads
    /// all baked objects as guid to the obj_ids list.
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="obj_ids"></param>
    public void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids)
    {
      BakeGeometry(doc, null, obj_ids);
    }

    /// <summary>
    /// Bakes all data in this param to the given document and ads
    /// all baked objects as guid to the obj_ids list.
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="att"></param>
    /// <param name="obj_ids"></param>
    public void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
    {
      // A null attribute set is replaced with the document defaults, so callers may pass null.
      if (att == null) att = doc.CreateDefaultAttributes();

      foreach (IGH_BakeAwareData data in m_data)
      {
        if (data == null) continue;
        Guid obj_guid;
        // Only objects that bake successfully add their ID, so obj_ids can end up shorter than the
        // number of data items.
        if (data.BakeGeometry(doc, att, out obj_guid)) obj_ids.Add(obj_guid);
      }
    }
    #endregion

    #region reparameterization
    /// <summary>
    /// Manipulates the data after it has been collected.
    /// </summary>
    protected override void OnVolatileDataCollected()
    {
      // The base collection step runs first, and reparameterization then works on its result.
      base.OnVolatileDataCollected();
      if (!m_reparameterize) return;

      foreach (List<GH_Surface> branch in m_data.Branches)
      {
        for (int i = 0; i < branch.Count; i++)
        {
          GH_Surface surface = branch[i];
          if (surface == null) continue;
          if (surface.Face == null) continue;

          // test to see if pre-reparameterized
          Interval dom_u = surface.Face.Domain(0);
          Interval dom_v = surface.Face.Domain(1);
          // Surfaces whose domains are already exactly 0 to 1 in both directions are skipped, so
          // they keep their original instance and reference ID. This is an exact floating-point
          // compare: a domain of 0 to 0.9999999 still gets copied.
          if (dom_u.T0 == 0.0 && dom_u.T1 == 1.0 &&
              dom_v.T0 == 0.0 && dom_v.T1 == 1.0) continue;

          // duplicate original local copy, and reparameterize
          GH_Surface surface2 = surface.DuplicateSurface();
          surface2.Face.SetDomain(0, new Interval(0, 1));
          surface2.Face.SetDomain(1, new Interval(0, 1));

          // The copy is given an empty reference ID because it no longer matches the referenced
          // model object's parameterization, for example a face with domain 2 to 7 that now runs
          // from 0 to 1.
          surface2.ReferenceID = Guid.Empty;
          branch[i] = surface2; // replace original with reparameterized copy...
        }
      }
    }
    #endregion

    /// <summary>
    /// Gets the unique ID for this object.
    /// </summary>
    public override System.Guid ComponentGuid
    {
      get { return new Guid("{DEAF8653-5528-4286-807C-3DE8B8DAD781}"); }
    }
    /// <summary>
    /// Writes additional information about this parameter.
    /// </summary>
    /// <param name="writer">Writer to serialize to.</param>
    /// <returns>True on success, false on failure.</returns>
    public override bool Write(GH_IWriter writer)
    {
      bool rc = base.Write(writer);
      // The flag is written only when it is true; Read treats a missing key as false.
      if (m_reparameterize) writer.SetBoolean("Reparameterize", m_reparameterize);
      return rc;
    }
    /// <summary>
    /// Reads additional information about this parameter.
    /// </summary>
    /// <param name="reader">Reader to deserialize from.</param>
    /// <returns>True on success, false on failure.</returns>
    public override bool Read(GH_IReader reader)
    {
      bool rc = base.Read(reader);

      m_reparameterize = false;
      // The older "UnitizeStream" key takes priority when it exists; the current key is read only
      // when the old one is absent.
      if (reader.ItemExists("UnitizeStream")) // Older name of the Reparameterize flag.
        m_reparameterize = reader.GetBoolean("UnitizeStream");
      else // Current name of the Reparameterize flag.
        reader.TryGetBoolean("Reparameterize", ref m_reparameterize);

      return rc;
    }
  }
}
