/*
 * Grasshopper parameter that stores twisted boxes, draws their wireframes and bakes them into a
 * Rhino document. Setting persistent data runs a loop of point getters, one per corner, until
 * eight corners are collected. The plural prompt repeats the singular prompt, previewing each
 * finished box as a Brep until the user finishes or cancels. Preview and bake walk every branch of
 * the data tree and skip null items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Collections;


namespace SquishyXMorphs
{
  public class Parameter_TwistedBox : GH_PersistentGeometryParam<GH_TwistedBox>, IGH_PreviewObject, IGH_BakeAwareObject
  {
    public Parameter_TwistedBox()
      : base(new GH_InstanceDescription("Twisted Box", "TBox", "Contains a collection of twisted boxes", "Params", "Geometry"))
    {
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{6DB039C4-CAD1-4549-BD45-E31CB0F71692}"); }
    }

    public override GH_Exposure Exposure
    {
      // Obscure exposure hides it from the toolbar while keeping it in the tertiary section.
      get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return XformComponents.Properties.Resources.TwistedBoxParam_24x24; }
    }

    /// <summary>
    /// Builds a new getter per corner from the list returned by the previous one, so each pass adds
    /// one point. Enter returns accept and leaves value untouched. Any other non-point result
    /// cancels. After eight corners, an existing value is overwritten in place and otherwise a new
    /// box is created.
    /// </summary>
    protected override GH_GetterResult Prompt_Singular(ref GH_TwistedBox value)
    {
      Point3dList corners = new Point3dList();
      do
      {
        GH_TwistedBoxGetter getter = new GH_TwistedBoxGetter(corners);
        Rhino.Input.GetResult res = getter.Get();
        if (res == Rhino.Input.GetResult.Point)
        {
          corners = getter.Points;
          continue;
        }
        if (res == Rhino.Input.GetResult.Nothing) return GH_GetterResult.accept;
        return GH_GetterResult.cancel;
      } while (corners.Count < 8);
      if (value == null)
        value = new GH_TwistedBox(corners);
      else
        value.Set(corners);

      return GH_GetterResult.success;
    }

    /// <summary>
    /// Collects boxes until the user finishes with Enter. A cancel at any point discards every box
    /// collected so far.
    /// </summary>
    protected override GH_GetterResult Prompt_Plural(ref List<GH_TwistedBox> values)
    {
      List<GH_TwistedBox> boxes = new List<GH_TwistedBox>();
      GH_PreviewUtil preview = new GH_PreviewUtil();
      try
      {
        bool firstPass = false;
        while (true)
        {
          GH_TwistedBox box = null;
          // A fresh null box is passed each time, so a new GH_TwistedBox is created per pass.
          GH_GetterResult res = Prompt_Singular(ref box);

          switch (res)
          {
            case GH_GetterResult.success:
              preview.AddBrep(box.ToBRep());
              boxes.Add(box);
              break;
            case GH_GetterResult.cancel:
              return GH_GetterResult.cancel;
            case GH_GetterResult.accept:
              firstPass = true;
              break;
          }

          if (firstPass) break;
        }

        // Finishing without a complete box counts as cancel, so values is never set to an empty
        // list here.
        if (boxes.Count == 0) return GH_GetterResult.cancel;

        values = boxes;
        return GH_GetterResult.success;
      }
      finally
      {
        // Runs on every exit path, including cancel, so the temporary previews never remain in the
        // viewport.
        preview.Clear();
        preview.Dispose();
        preview = null;
      }
    }

    protected override string HtmlHelp_Source()
    {
      Grasshopper.GUI.HTML.GH_HtmlFormatter html = new Grasshopper.GUI.HTML.GH_HtmlFormatter(this);
      html.Title = "Twisted Box Parameter";
      html.Description = "Represents a list of twisted boxes. "
        + "Twisted boxes are primarily used in deformation (morph) components where they define non-euclidean spaces. <BR><BR>" + Environment.NewLine
        + "Twisted Box parameters are capable of storing persistent data. You can set the persistent records through the parameter menu.";
      html.ContactURI = "contact@components.example";

      html.AddRemark("A twisted box is defined by eight corner coordinates. When two or more of these corners are (nearly) coincident, "
        + "the box becomes degenerate, and the topology will lose a number of vertices, edges and sometimes even faces. <BR>" + Environment.NewLine
        + "There is nothing intrinsically invalid about degerate boxes, but bear in mind that most deformation specifications cannot properly deal with them.",
        Grasshopper.GUI.HTML.GH_HtmlFormatterPalette.Black, Grasshopper.GUI.HTML.GH_HtmlFormatterPalette.Red);

      html.AddRemark("When twisted boxes are transformed or deformed, the operation only affects the corner coordinates. If you want to deform the actual geometry of the box (the edges and faces), "
        + "you have to convert the box to a Brep or Mesh first.",
        Grasshopper.GUI.HTML.GH_HtmlFormatterPalette.Black, Grasshopper.GUI.HTML.GH_HtmlFormatterPalette.Red);

      html.AddRemark("Twisted Box parameters accept data in multiple formats. When confronted with any kind of non-box geometry, "
        + "the world boundingbox of that geometry will be used to instantiate a new Twisted Box. ",
        Grasshopper.GUI.HTML.GH_HtmlFormatterPalette.Black, Grasshopper.GUI.HTML.GH_HtmlFormatterPalette.Red);

      html.AddRemark("If confronted with uncastable data, the parameter will contain an error message for each failed conversion",
        Grasshopper.GUI.HTML.GH_HtmlFormatterPalette.Black, Grasshopper.GUI.HTML.GH_HtmlFormatterPalette.Red);

      return html.HtmlFormat();
    }

    #region IGH_PreviewObject
    private bool m_hidden;
    public bool Hidden { get { return m_hidden; } set { m_hidden = value; } }
    /// <summary>
    /// Union of the clipping boxes of all non-null items. It stays empty when there is no data.
    /// </summary>
    public BoundingBox ClippingBox
    {
      get
      {
        BoundingBox cbox = BoundingBox.Empty;
        for (int p_id = 0; p_id < m_data.PathCount; p_id++)
        {
          for (int i = 0; i < m_data.Branches[p_id].Count; i++)
          {
            if (m_data[p_id][i] != null)
              cbox.Union(m_data[p_id][i].ClippingBox);
          }
        }
        return cbox;
      }
    }

    /// <summary>
    /// Nothing is drawn in shaded mode; only wireframes are previewed.
    /// </summary>
    public void DrawViewportMeshes(IGH_PreviewArgs args)
    {
    }

    public void DrawViewportWires(IGH_PreviewArgs args)
    {
      GH_PreviewWireArgs wa = null;
      // Wire colour follows the selection state of the top-level attributes.
      if (Attributes.GetTopLevel.Selected)
        wa = new GH_PreviewWireArgs(args.Viewport, args.Display, args.WireColour_Selected, args.DefaultCurveThickness);
      else
        wa = new GH_PreviewWireArgs(args.Viewport, args.Display, args.WireColour, args.DefaultCurveThickness);

      System.Drawing.Color color = args.WireColour;
      if (Attributes.Selected) color = args.WireColour_Selected;

      for (int p = 0; p < m_data.PathCount; p++)
      {
        for (int i = 0; i < m_data.Branches[p].Count; i++)
        {
          if (m_data[p][i] != null)
            m_data[p][i].DrawViewportWires(wa);
        }
      }
    }

    public bool IsPreviewCapable { get { return true; } }
    #endregion

    #region IGH_BakeAwareObject
    /// <summary>
    /// Uses the document's default attributes and delegates to the overload below.
    /// </summary>
    public void BakeGeometry(Rhino.RhinoDoc doc, List<Guid> obj_ids)
    {
      Rhino.DocObjects.ObjectAttributes att = doc.CreateDefaultAttributes();
      BakeGeometry(doc, att, obj_ids);
    }

    public void BakeGeometry(Rhino.RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, List<Guid> obj_ids)
    {
      foreach (List<GH_TwistedBox> list in m_data.Branches)
      {
        foreach (GH_TwistedBox box in list)
        {
          if (box == null) continue;
          Guid id;
          // Only boxes that report a successful bake add their object id.
          if (box.BakeGeometry(doc, att, out id))
            obj_ids.Add(id);
        }
      }
    }

    /// <summary>
    /// Baking is offered only when the data tree holds at least one item.
    /// </summary>
    public bool IsBakeCapable { get { return !m_data.IsEmpty; } }
    #endregion

  }
}
