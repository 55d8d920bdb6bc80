/*
 * Defines two hidden components that draw text tags in Rhino viewports from a plane, a string and
 * a height; the second also takes an optional colour for each tag. SolveInstance runs once per
 * data iteration, and each valid call builds a Text3d, grows the clipping box and appends the tag
 * to the list. The preview draws that list, and baking adds each tag to the Rhino document as a
 * text object. ClearData disposes the tags so the next solution starts empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;
using GH_IO.Serialization;
using Rhino;
using Rhino.Geometry;
using Rhino.Display;
using Grasshopper.GUI;
using Grasshopper.Kernel.Data;

namespace Grasshopper.Kernel.Components
{
  /// <summary>
  /// Base OBSOLETE component.
  /// </summary>
  public class GH_TextTag3DComponent_OBSOLETE : GH_Component
  {
    /// <summary>
    /// Holds the tags built over all iterations of the current solution. This object owns them and
    /// disposes them in ClearData.
    /// </summary>
    List<Text3d> m_tags;
    /// <summary>
    /// Union of all tag bounding boxes. It is reset on the first iteration and returned as the
    /// preview clipping box.
    /// </summary>
    BoundingBox m_clip;

    /// <summary>
    /// Initializes a new instance of the GH_TextTag3DComponent_OBSOLETE class.
    /// </summary>
    public GH_TextTag3DComponent_OBSOLETE()
      : base("Text Tag 3D", "Tag", "Represents a list of 3D text tags in a Rhino viewport", "Vector", "Point")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter("Location", "L", "Location and orientation of text tag", GH_ParamAccess.item);
      pManager.AddTextParameter("Text", "T", "The text to display", GH_ParamAccess.item);
      pManager.AddNumberParameter("Size", "S", "Size of text", GH_ParamAccess.item, 1.0);
      // Hides the plane input's own preview so that only the text is drawn.
      pManager.HideParameter(0);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
    }

    /// <summary>
    /// Text3d is disposable, so every tag is disposed before the list is emptied rather than simply
    /// dropping the references.
    /// </summary>
    public override void ClearData()
    {
      base.ClearData();

      if (m_tags != null)
      {
        foreach (Text3d tag in m_tags)
        {
          tag.Dispose();
        }
        m_tags.Clear();
      }
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Only the first iteration resets the box. The tag list is not recreated here, so it is
      // emptied only by ClearData.
      if (DA.Iteration == 0)
        m_clip = BoundingBox.Empty;

      #region collect data
      Plane P = Plane.Unset;
      String t = null;
      Double h = Double.NaN;

      if (!DA.GetData<Plane>(0, ref P)) return;
      if (!DA.GetData<string>(1, ref t)) return;
      if (!DA.GetData<double>(2, ref h)) return;
      #endregion

      #region check data
      // Invalid input skips the item silently. A NaN size passes the h <= 0.0 test, because any
      // comparison with NaN is false, so it is IsValidDouble that rejects it.
      if (!P.IsValid) return;
      if (t == null) return;
      if (t.Length == 0) return;
      if (h <= 0.0) return;
      if (!RhinoMath.IsValidDouble(h)) return;
      #endregion

      #region add
      if (m_tags == null) m_tags = new List<Text3d>();

      Text3d tag = new Text3d(t);
      tag.Height = h;
      tag.TextPlane = P;

      m_clip.Union(tag.BoundingBox);
      m_tags.Add(tag);
      #endregion
    }
    /// <summary>
    /// Bakes with the document's default attributes. Ids are collected only for objects the
    /// document actually added, that is, where AddText returned a non-empty Guid.
    /// </summary>
    public override void BakeGeometry(Rhino.RhinoDoc doc, List<Guid> obj_ids)
    {
      base.BakeGeometry(doc, obj_ids);
      if (m_tags == null) return;

      Rhino.DocObjects.ObjectAttributes att = doc.CreateDefaultAttributes();
      foreach (Text3d tag in m_tags)
      {
        Guid id = doc.Objects.AddText(tag, att);
        if (id != Guid.Empty) obj_ids.Add(id);
      }
    }

    public override bool IsPreviewCapable
    {
      get { return true; }
    }
    public override BoundingBox ClippingBox
    {
      get { return m_clip; }
    }
    /// <summary>
    /// A locked component draws nothing. Otherwise every tag uses the wire colour, or the selected
    /// wire colour while the component is selected.
    /// </summary>
    public override void DrawViewportWires(IGH_PreviewArgs args)
    {
      if (Locked) return;
      base.DrawViewportWires(args);
      if (m_tags == null) return;

      Color col = args.WireColour;
      if (this.Attributes.Selected)
        col = args.WireColour_Selected;

      foreach (Text3d tag in m_tags)
      {
        args.Display.Draw3dText(tag, col);
      }
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }

    protected override Bitmap Icon
    {
      get
      {
        return Grasshopper.Resources.Res_ObjectIcons.Obj_3DTextTag_24x24;
      }
    }

    /// <summary>
    /// Gets the unique id of this component.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{EBF4D987-09B9-4825-A735-CAC3D4770C19}"); }
    }
  }



  public class GH_TextTag3DComponent_OBSOLETE_AS_WELL : GH_Component
  {
    /// <summary>
    /// Parallel to m_tags: entry i holds the colour input for tag i, so both lists must grow
    /// together.
    /// </summary>
    private List<System.Drawing.Color> m_colours;
    List<Text3d> m_tags;
    BoundingBox m_clip;

    /// <summary>
    /// Initializes a new instance of the GH_TextTag3DComponent_OBSOLETE_AS_WELL class.
    /// </summary>
    public GH_TextTag3DComponent_OBSOLETE_AS_WELL()
      : base("Text Tag 3D", "Tag", "Represents a list of 3D text tags in a Rhino viewport", "Vector", "Point")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter("Location", "L", "Location and orientation of text tag", GH_ParamAccess.item);
      pManager.AddTextParameter("Text", "T", "The text to display", GH_ParamAccess.item);
      pManager.AddNumberParameter("Size", "S", "Size of text", GH_ParamAccess.item, 1.0);
      pManager.AddColourParameter("Colour", "C", "Optional colour of tag", GH_ParamAccess.item);
      pManager.HideParameter(0);

      // The colour input is optional, so a missing colour does not stop the solve.
      pManager[3].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
    }

    public override void ClearData()
    {
      base.ClearData();

      if (m_tags != null)
      {
        foreach (Text3d tag in m_tags)
        {
          tag.Dispose();
        }
        m_tags.Clear();
      }
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Unlike the first component, this one rebuilds all three collections on the first
      // iteration.
      if (DA.Iteration == 0)
      {
        m_clip = BoundingBox.Empty;
        m_tags = new List<Text3d>();
        m_colours = new System.Collections.Generic.List<System.Drawing.Color>();
      }

      #region collect data
      Plane P = Plane.Unset;
      String t = null;
      Double h = Double.NaN;
      // Transparent (alpha 0) stays in place when no colour arrives, and later means "use the wire
      // colour".
      System.Drawing.Color c = System.Drawing.Color.Transparent;

      if (!DA.GetData<Plane>(0, ref P)) return;
      if (!DA.GetData<string>(1, ref t)) return;
      if (!DA.GetData<double>(2, ref h)) return;
      // The return value is ignored here, while a failure on any of the three inputs above ends
      // the iteration.
      DA.GetData<System.Drawing.Color>(3, ref c);
      #endregion

      #region check data
      if (!P.IsValid) return;
      if (t == null) return;
      if (t.Length == 0) return;
      if (h <= 0.0) return;
      if (!RhinoMath.IsValidDouble(h)) return;
      #endregion

      #region add
      Text3d tag = new Text3d(t);
      tag.Height = h;
      tag.TextPlane = P;

      m_clip.Union(tag.BoundingBox);
      m_tags.Add(tag);
      m_colours.Add(c);
      #endregion
    }
    public override void BakeGeometry(Rhino.RhinoDoc doc, List<Guid> obj_ids)
    {
      BakeGeometry(doc, null, obj_ids);
    }
    /// <summary>
    /// A null attribute set is replaced with the document defaults before each tag is added as
    /// text.
    /// </summary>
    public override void BakeGeometry(Rhino.RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, List<Guid> obj_ids)
    {
      if (m_tags == null) return;
      if (att == null) att = doc.CreateDefaultAttributes();

      foreach (Text3d tag in m_tags)
      {
        Guid id = doc.Objects.AddText(tag, att);
        if (id != Guid.Empty) obj_ids.Add(id);
      }
    }

    public override bool IsPreviewCapable
    {
      get { return true; }
    }
    public override BoundingBox ClippingBox
    {
      get { return m_clip; }
    }
    public override void DrawViewportWires(IGH_PreviewArgs args)
    {
      if (Locked) return;
      base.DrawViewportWires(args);
      if (m_tags == null) return;
      if (m_colours == null) return;

      Color col = args.WireColour;
      if (this.Attributes.Selected)
        col = args.WireColour_Selected;

      // Each tag takes its own colour unless that colour is fully transparent. For example, an
      // input of Transparent (A = 0) falls back to the wire or selected-wire colour, while any
      // alpha from 1 to 255 uses the supplied colour.
      for (int i = 0; i <= m_tags.Count - 1; i++)
      {
        Color col2;

        col2 = col;
        if (m_colours[i].A != 0)
          col2 = m_colours[i];

        args.Display.Draw3dText(m_tags[i], col2);
      }
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }

    protected override Bitmap Icon
    {
      get
      {
        return Grasshopper.Resources.Res_ObjectIcons.Obj_3DTextTag_24x24;
      }
    }

    /// <summary>
    /// Gets the unique id of this component.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{18564C36-5652-4c63-BB6F-F0E1273666DD}"); }
    }
  }


}
