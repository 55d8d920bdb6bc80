/*
 * Holds curve data, wrapping Rhino curves as GH_Curve values and letting the user pick curves
 * through the curve getter. An optional Reparameterize flag ties several members together. The
 * context menu toggles it, StateTags shows it, Write and Read store it, and RemoveEffects clears
 * it. While it is set, OnVolatileDataCollected replaces every curve whose domain is not exactly 0
 * to 1 with a unitized copy. Preview draws wires only. Baking hands each non-null item to its own
 * BakeGeometry and collects the ids that succeed.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;

using Grasshopper.Getters;
using Grasshopper.GUI;
using Grasshopper.GUI.HTML;

using GH_IO.Serialization;
using DocObjects = Rhino.DocObjects;

namespace Grasshopper.Kernel.Parameters
{
  public class Param_Curve : GH_PersistentGeometryParam<GH_Curve>, IGH_BakeAwareObject, IGH_PreviewObject
  {
    #region Members
    /// <summary>
    /// When true, OnVolatileDataCollected swaps curves for unit-domain copies after every data
    /// collection; it is set from the menu or Read and reset by RemoveEffects.
    /// </summary>
    private bool m_reparameterize = false;
    /// <summary>
    /// Backing value for Hidden; nothing else in this class reads it.
    /// </summary>
    private bool m_hidden = false;
    #endregion

    #region Constructors
    public Param_Curve()
      : base(new GH_InstanceDescription("Curve", "Crv", "Contains a collection of generic curves", "Params", "Geometry"))
    {
    }
    #endregion

    protected override GH_Curve InstantiateT()
    {
      return new GH_Curve();
    }
    /// <summary>
    /// The `is` test also accepts every Curve subclass, such as NurbsCurve or LineCurve; any other
    /// object yields null here.
    /// </summary>
    protected override GH_Curve PreferredCast(object data)
    {
      if (data is Curve) return new GH_Curve(data as Curve);
      return null;
    }
    protected override GH_GetterResult Prompt_Singular(ref GH_Curve value)
    {
      value = GH_CurveGetter.GetCurve();
      // A null result from the getter counts as a cancelled prompt rather than an empty success.
      return value == null ? GH_GetterResult.cancel : GH_GetterResult.success;
    }
    protected override GH_GetterResult Prompt_Plural(ref List<GH_Curve> value)
    {
      value = GH_CurveGetter.GetCurves();
      return value == null ? GH_GetterResult.cancel : GH_GetterResult.success;
    }

    public override string TypeName
    {
      get { return "Curve"; }
    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary; }
    }
    protected override Bitmap Icon
    {
      get { return Resources.Res_ObjectIcons.Param_Curve_24x24; }
    }

    public override void RemoveEffects()
    {
      base.RemoveEffects();
      // Clearing the flag after the base reset means a parameter with effects removed stops
      // unitizing on its next collection.
      m_reparameterize = false;
    }
    public override GH_StateTagList StateTags
    {
      get
      {
        GH_StateTagList states = base.StateTags;
        // Adds a canvas tag so an active Reparameterize flag is visible without opening the menu.
        if (m_reparameterize) states.Add(new GH_StateTag_Reparameterize());
        return states;
      }
    }
    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
      base.AppendAdditionalMenuItems(menu);

      // The item's checked state mirrors m_reparameterize; the menu is rebuilt each time it opens,
      // so it reflects the current flag.
      ToolStripMenuItem item = GH_DocumentObject.Menu_AppendItem(menu, "Reparameterize", Menu_ReparameterizeClicked, Resources.Res_ContextMenu.Modifier_Normalise_16x16, true, m_reparameterize);
      // Places the new item next to the other data modifier items listed here.
      GH_DocumentObject.Menu_MoveItem(item, new string[] { "Simplify", "Graft", "Flatten", "Reverse" });
    }
    private void Menu_ReparameterizeClicked(object sender, EventArgs e)
    {
      // The undo record is taken before the flag flips, so undoing restores the previous setting.
      RecordUndoEvent("Reparameterize");
      m_reparameterize = !m_reparameterize;

      // For an output parameter the data comes from the owning component, so that component is
      // expired too and the new setting takes effect when it recomputes.
      if (this.Kind == GH_ParamKind.output)
      {
        ExpireOwner();
      }
      this.ExpireSolution(true);
    }
    protected internal override string HtmlHelp_Source()
    {
      var html = new GH_HtmlFormatter(this)
      {
        Title = "Curve parameter",
        Description = "Represents a collection of Curve geometry. Curve geometry is the common denominator of all curve types in Grasshopper.",
        ContactURI = "support@vendor.example",
      };

      html.AddRemark("Curve data can either be inherited from other components inside the Grasshopper Network, or they can be referenced objects in the Rhino model. If you reference an existing curve or edge object, this Grasshopper Network becomes dependent to your current Rhino model.",
        GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      html.AddRemark("Curve geometry can have any intrinsic parameter domain, depending on what subtype of curve is represented and the method of creation that was used. However, by enabling the 'Reparameterize' option in Parameter menu, all local curves will be forced unit domains (0.0 ~ 1.0).",
        GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      html.AddRemark("Curve geometry can instantiate itself from all other curve types such as Lines, Polylines, Circles and Arcs (incomplete list)",
        GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      html.AddRemark("If confronted with uncastable data, the parameter will contain an error message for each failed conversion",
        GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      return html.HtmlFormat();
    }
    protected override void OnVolatileDataCollected()
    {
      base.OnVolatileDataCollected();

      // Curves are edited in place in each branch list; a curve is only ever replaced by a
      // duplicate, so the original goo, which may be shared upstream, is not modified.
      if (m_reparameterize)
      {
        foreach (List<GH_Curve> branch in m_data.Branches)
        {
          for (int i = 0; i < branch.Count; i++)
          {
            GH_Curve curve_goo = branch[i];
            if (curve_goo == null) continue;
            if (curve_goo.Value == null) continue;
            // Exact comparison: a curve with domain 0 to 1 is kept as is, while one with domain 0
            // to 10.5 goes on to be duplicated and unitized.
            if (curve_goo.Value.Domain.T0 == 0 && curve_goo.Value.Domain.T1 == 1) continue;

            GH_Curve unitized_goo = curve_goo.DuplicateCurve();
            unitized_goo.Value.Domain = new Interval(0, 1);
            // Example: if setting the domain to 0 to 1 on the duplicate still reads back as 0 to
            // 10.5, the curve is converted to NURBS, given domain 0 to 1, and that NURBS curve
            // becomes the value.
            if (unitized_goo.Value.Domain.T0 != 0 || unitized_goo.Value.Domain.T1 != 1)
            {
              //Some curve types cannot change their domain, but do include internal NURBS forms which can.
              //Those which cannot change their domain, return a non-zero to non-one domain.
              //In these cases we clone into a Nurbs form, assign the domain and then reassign the new curve
              //to the output param.

              NurbsCurve nurbs = unitized_goo.Value.ToNurbsCurve();
              nurbs.Domain = new Interval(0, 1);
              unitized_goo.Value = nurbs;
            }

            // The unitized copy no longer matches any referenced Rhino object, so its reference id
            // is cleared.
            unitized_goo.ReferenceID = Guid.Empty;
            branch[i] = unitized_goo;
          }
        }
      }
    }

    #region IGH_PreviewObject Members

    public bool Hidden
    {
      get { return m_hidden; }
      set { m_hidden = value; }
    }
    public bool IsPreviewCapable
    {
      get { return true; }
    }
    public BoundingBox ClippingBox
    {
      get { return this.Preview_ComputeClippingBox(); }
    }
    public void DrawViewportMeshes(IGH_PreviewArgs args)
    {
      //Do nothing, we're never drawing meshes.
    }
    public void DrawViewportWires(IGH_PreviewArgs args)
    {
      this.Preview_DrawWires(args);
    }
    
    #endregion

    #region IGH_BakeAwareObject Members

    public bool IsBakeCapable
    {
      // Bake is offered whenever the volatile data holds any item, even if some of those items are
      // null.
      get { return (!m_data.IsEmpty); }
    }
    public void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids)
    {
      this.BakeGeometry(doc, null, obj_ids);
    }
    public void BakeGeometry(RhinoDoc doc, DocObjects.ObjectAttributes att, List<Guid> obj_ids)
    {
      // Callers may pass null attributes; the document's default attributes are used instead.
      if (att == null)
        att = doc.CreateDefaultAttributes();
      foreach (IGH_BakeAwareData data in m_data)
      {
        if (data == null) continue;
        Guid new_guid;
        // Only successful bakes append an id, so obj_ids can end up shorter than the number of
        // items; the caller owns the list.
        if (data.BakeGeometry(doc, att, out new_guid))
          obj_ids.Add(new_guid);
      }
    }

    #endregion



    public override Guid ComponentGuid
    {
      get { return new Guid("{D5967B9F-E8EE-436b-A8AD-29FDCECF32D5}"); }
    }

    
    public override bool Write(GH_IWriter writer)
    {
      bool rc = base.Write(writer);
      // The key is written only when the flag is true; Read treats a missing key as false.
      if (m_reparameterize)
        writer.SetBoolean("Reparameterize", m_reparameterize);
      return rc;
    }
    public override bool Read(GH_IReader reader)
    {
      bool rc = base.Read(reader);
      // Reset first so that a file holding neither key loads with the flag off.
      m_reparameterize = false;
      // If a "UnitizeStream" key is present it wins; otherwise TryGetBoolean leaves the value at
      // false when "Reparameterize" is also absent.
      if (reader.ItemExists("UnitizeStream"))
        m_reparameterize = reader.GetBoolean("UnitizeStream");
      else
        reader.TryGetBoolean("Reparameterize", ref m_reparameterize);

      return rc;
    }
  }
}
