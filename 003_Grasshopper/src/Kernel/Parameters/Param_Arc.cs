/*
 * Holds circular arcs as GH_Arc items. Users can pick arcs in Rhino, bake them into a Rhino
 * document and preview them as wires. Incoming data converts directly only when it is an Arc
 * value. Baking and the clipping box both walk the stored data tree m_data and skip null entries,
 * so they reflect whatever the last solution or the persistent records left there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.GUI.HTML;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Grasshopper.Getters;
using Grasshopper.Kernel.Types;


namespace Grasshopper.Kernel.Parameters {
  public class Param_Arc : GH_PersistentParam<GH_Arc>, IGH_PreviewObject, IGH_BakeAwareObject {
    /// <summary>
    /// Backs Hidden. It starts false, so the preview shows until a caller sets it.
    /// </summary>
    bool m_hidden;

    /// <summary>
    /// Initializes a new instance of the Param_Arc class.
    /// </summary>
    public Param_Arc()
      : base(new GH_InstanceDescription("Circular Arc", "Arc", "Contains a collection of circular arcs", "Params", "Geometry")) {
    }

    protected override GH_Arc InstantiateT() {
      return new GH_Arc();
    }

    /// <summary>
    /// Only an Arc value is wrapped here; any other object type yields null.
    /// </summary>
    protected override GH_Arc PreferredCast(object data) {
      return data is Arc ? new GH_Arc((Arc) data) : null;
    }

    public override Guid ComponentGuid {
      get { return new Guid("{04D3EACE-DEAA-475e-9E69-8F804D687998}"); }
    }
    public override GH_Exposure Exposure {
      get { return GH_Exposure.secondary; }
    }
    protected override System.Drawing.Bitmap Icon {
      get {
        return Resources.Res_ObjectIcons.Param_Arc_24x24;
      }
    }

    /// <summary>
    /// The getter's result is returned as is, and null from the getter maps to cancel.
    /// </summary>
    protected override GH_GetterResult Prompt_Singular(ref GH_Arc value) {
      value = GH_ArcGetter.GetArc();
      return value != null ? GH_GetterResult.success : GH_GetterResult.cancel;
    }

    /// <summary>
    /// A null or empty list counts as cancel, so success always carries at least one arc.
    /// </summary>
    protected override GH_GetterResult Prompt_Plural(ref List<GH_Arc> values) {
      values = GH_ArcGetter.GetArcs();
      return (values == null || 0 == values.Count) ? GH_GetterResult.cancel : GH_GetterResult.success;
    }

    protected internal override string HtmlHelp_Source() {
      GH_HtmlFormatter html = new GH_HtmlFormatter(this);

      html.Title = "Arc parameter";
      html.Description = "Represents a collection of Circular Arc primitives. Arcs are stored as parametric (non-nurbs) curves internally and can thus not be linked to arc-like curve objects in the Rhino model since arcs in Rhino are not guaranteed to remain arcs; both linear transforms and morphs might turn them into elliptical arcs or nurbs curves. <BR> <BR> " + 
                         Environment.NewLine + "Arc parameters are capable of storing persistent data. You can set the persistent records through the parameter menu.";

      html.ContactURI = "contact@docs.example";

      html.AddRemark("Arcs can instantiate themselves from other parametric circles and arcs and from arc-like curves. Although Arc parameters do not accept Rhino object references, they are able to recognize arc-like nurbs curves when they are offered as input. This means you can sometimes feed arcs and circles through components that accept and output curve geometry and still end up with valid arcs on the other end.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      html.AddRemark("If confronted with uncastable data, the parameter will contain an error message for each failed conversion", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      return html.HtmlFormat();
    }

    #region IGH_BakeAwareObject implementation

    /// <summary>
    /// True as soon as the data tree holds anything, even if every item in it is null.
    /// </summary>
    public bool IsBakeCapable {
      get { return (m_data.IsEmpty == false); }
    }

    public void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids) {
      BakeGeometry(doc, null, obj_ids);
    }

    /// <summary>
    /// Ids of newly baked objects are appended to obj_ids, which must be non-null and is not
    /// cleared first. When att is null, the document's default attributes are used for every
    /// object. Items whose bake reports failure add no id, so obj_ids may gain fewer entries than
    /// there are items.
    /// </summary>
    public void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids) {
      if (att == null) {
        att = doc.CreateDefaultAttributes();
      }

      foreach (IGH_BakeAwareData data in m_data) {
        if (data == null) {
          continue;
        }

        Guid new_id;
        if (data.BakeGeometry(doc, att, out new_id)) {
          obj_ids.Add(new_id);
        }
      }
    }

    #endregion
    #region IGH_PreviewObject implementation

    public bool Hidden {
      get { return m_hidden; }
      set { m_hidden = value; }
    }
    public bool IsPreviewCapable {
      get { return true; }
    }
    /// <summary>
    /// Starts from an empty box and unions the boxes of valid arcs only. With no data or no valid
    /// arcs, the result stays BoundingBox.Empty.
    /// </summary>
    public BoundingBox ClippingBox {
      get {
        BoundingBox bbox = BoundingBox.Empty;

        if (m_data.IsEmpty) {
          return bbox;
        }

        foreach (GH_Arc arc in m_data.NonNulls) {
          if (!arc.IsValid) {
            continue;
          }
          bbox.Union(arc.Boundingbox);
        }

        return bbox;
      }
    }

    /// <summary>
    /// Arcs are curves, so there is nothing to shade; the wires are drawn by DrawViewportWires.
    /// </summary>
    public void DrawViewportMeshes(IGH_PreviewArgs args) {}
    public void DrawViewportWires(IGH_PreviewArgs args) { Preview_DrawWires(args); }
    #endregion
  }
}
