/*
 * Draws and edits a canvas object whose owner holds a layer filter, a name filter and a set of
 * object-type flags. Layout fits the box around the longest text and splits it into four equal
 * rows: title, layer, name and type. The tag, field and slot rectangles are cut from those rows
 * and are shared by Render, SetupTooltip and RespondToMouseDoubleClick, so Layout must have run
 * before any of them. Double-clicking a text field opens an inline input box that writes the new
 * text back to the owner. Double-clicking a type slot toggles that bit on the owner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.GUI.Base;

namespace Grasshopper.Kernel.Special
{
  public class GH_GeometryPipelineAttributes : GH_Attributes<GH_GeometryPipeline>
  {
    #region name tags

    /// <summary>
    /// Width of the left-hand label column ("Layer:", "Name:", "Type:"); every field and type slot
    /// starts to the right of it.
    /// </summary>
    const int TagWidth = 50;

    #endregion name tags

    #region other resources

    /// <summary>
    /// Icons are static and shared by all instances. Render picks the On or Off image of each pair
    /// by testing the owner's TypeFilter bit.
    /// </summary>
    private static Bitmap m_iconPointOn = Resources.Res_GUI.Filter_Point_20x20;
    private static Bitmap m_iconPointOff = Resources.Res_GUI.Filter_PointInactive_20x20;
    private static Bitmap m_iconCurveOn = Resources.Res_GUI.Filter_Curve_20x20;
    private static Bitmap m_iconCurveOff = Resources.Res_GUI.Filter_CurveInactive_20x20;
    private static Bitmap m_iconBrepOn = Resources.Res_GUI.Filter_Brep_20x20;
    private static Bitmap m_iconBrepOff = Resources.Res_GUI.Filter_BrepInactive_20x20;
    private static Bitmap m_iconMeshOn = Resources.Res_GUI.Filter_Mesh_20x20;
    private static Bitmap m_iconMeshOff = Resources.Res_GUI.Filter_MeshInactive_20x20;

    #endregion other resources

    #region properties

    /// <summary>
    /// Row rectangles in canvas coordinates, set only by Layout. Until Layout runs they are empty,
    /// so hit tests and drawing would miss.
    /// </summary>
    private RectangleF m_titleRegion;
    private RectangleF m_layerRegion;
    private RectangleF m_nameRegion;
    private RectangleF m_typeRegion;

    #endregion properties

    #region constructors
    public GH_GeometryPipelineAttributes(GH_GeometryPipeline owner)
      : base(owner)
    {
    }
    #endregion constructors 
    #region methods

    /// <summary>
    /// The object has no input grip; Render only adds an output grip.
    /// </summary>
    public override bool HasInputGrip
    {
      get
      {
        return false;
      }
    }
    public override void ExpireLayout()
    {
      base.ExpireLayout();
    }
    protected override void Layout()
    {
      // The width is the largest of TagWidth, the nickname width, each filter's italic width plus
      // TagWidth, and room for the four 24-unit type slots, then 10 units of padding. With short
      // texts that gives 4*24+50 = 146, plus 10 = 156. A layer filter 200 units wide gives 250 +
      // 10 = 260.
      int w = TagWidth;

      w = Math.Max(w, GH_FontServer.StringWidth(Owner.NickName, GH_FontServer.Standard));
      w = Math.Max(w, GH_FontServer.StringWidth(Owner.LayerFilter, GH_FontServer.StandardItalic) + TagWidth);
      w = Math.Max(w, GH_FontServer.StringWidth(Owner.NameFilter, GH_FontServer.StandardItalic) + TagWidth);
      // Must stay in step with TypeRegionField, which places four 24-unit slots after the tag
      // column.
      w = Math.Max(w, 4 * 24 + TagWidth);
      w += 10;
      
      // The height is fixed at 80, so each of the four rows is exactly 20 units high.
      Bounds = new RectangleF(Pivot, new Size(w, 80));

      // The rows stack top to bottom, each one starting at the Bottom of the previous row.
      // Convert.ToInt32 rounds the quarter height; with a height of 80 no rounding happens.
      m_titleRegion = new RectangleF(Bounds.X, Bounds.Y, Bounds.Width, Convert.ToInt32(Bounds.Height / 4f));
      m_layerRegion = new RectangleF(Bounds.X, m_titleRegion.Bottom, Bounds.Width, Convert.ToInt32(Bounds.Height / 4f));
      m_nameRegion = new RectangleF(Bounds.X, m_layerRegion.Bottom, Bounds.Width, Convert.ToInt32(Bounds.Height / 4f));
      m_typeRegion = new RectangleF(Bounds.X, m_nameRegion.Bottom, Bounds.Width, Convert.ToInt32(Bounds.Height / 4f));
    }

    private RectangleF LayerRegionTag
    {
      get
      {
        RectangleF rec = m_layerRegion;
        rec.Width = TagWidth;
        return rec;
      }
    }
    /// <summary>
    /// The value area to the right of the layer tag, shrunk by 3 units on each side. With Bounds
    /// 156 wide it starts 53 units in and is 100 units wide. The same rectangle is used for the
    /// tooltip, the double-click hit test, the drawn text and the input box bounds.
    /// </summary>
    private RectangleF LayerRegionField
    {
      get
      {
        RectangleF rec = m_layerRegion;
        rec.X += TagWidth;
        rec.Width -= TagWidth;
        rec.Inflate(-3, 0);
        return rec;
      }
    }
    private RectangleF NameRegionTag
    {
      get
      {
        RectangleF rec = m_nameRegion;
        rec.Width = TagWidth;
        return rec;
      }
    }
    private RectangleF NameRegionField
    {
      get
      {
        RectangleF rec = m_nameRegion;
        rec.X += TagWidth;
        rec.Width -= TagWidth;
        rec.Inflate(-3, 0);
        return rec;
      }
    }
    private RectangleF TypeRegionTag
    {
      get
      {
        RectangleF rec = m_typeRegion;
        rec.Width = TagWidth;
        return rec;
      }
    }
    /// <summary>
    /// Returns the 24-unit slot for one type, starting 3 units past the tag column. The slot index
    /// is Point 0, Curve 1, Brep 2 and Mesh 3, so Brep sits at Bounds.X + 53 + 48. Any other type
    /// falls through the switch and gets the Point slot's position.
    /// </summary>
    private RectangleF TypeRegionField(Rhino.DocObjects.ObjectType type)
    {
      RectangleF rec = m_typeRegion;
      rec.X += TagWidth + 3; 
      rec.Width = 24;

      switch (type)
      {
        case Rhino.DocObjects.ObjectType.Point:
          rec.X += 0 * rec.Width;
          break;
        case Rhino.DocObjects.ObjectType.Curve:
          rec.X += 1 * rec.Width;
          break;
        case Rhino.DocObjects.ObjectType.Brep:
          rec.X += 2 * rec.Width;
          break;
        case Rhino.DocObjects.ObjectType.Mesh:
          rec.X += 3 * rec.Width;
          break;
      }

      return rec;
    }

    /// <summary>
    /// Regions are tested in order: layer, name, then the four type slots. The first hit sets the
    /// text and returns. A point outside all of them gets the base tooltip.
    /// </summary>
    public override void SetupTooltip(PointF point, GH_TooltipDisplayEventArgs e)
    {
      e.Title = "Geometry Pipeline";
      e.Icon = Owner.Icon_24x24;

      if (LayerRegionField.Contains(point))
      {
        e.Text = "Double click to change the layer filter";
        e.Description = "Filter is case-sensitive." + Environment.NewLine + 
          "The following wildcards are allowed:" + Environment.NewLine +
          "? (any single character)" + Environment.NewLine +
          "* (zero or more characters)" + Environment.NewLine +
          "# (any single digit [0-9])" + Environment.NewLine +
          "[chars] (any single character in chars)" + Environment.NewLine +
          "[!chars] (any single character not in chars)";
        return;
      }
      if (NameRegionField.Contains(point))
      {
        e.Text = "Double click to change the name filter";
        e.Description = "Filter is case-sensitive." + Environment.NewLine +
          "The following wildcards are allowed:" + Environment.NewLine +
          "? (any single character)" + Environment.NewLine +
          "* (zero or more characters)" + Environment.NewLine +
          "# (any single digit [0-9])" + Environment.NewLine +
          "[chars] (any single character in chars)" + Environment.NewLine +
          "[!chars] (any single character not in chars)";
        return;
      }

      if (TypeRegionField(Rhino.DocObjects.ObjectType.Point).Contains(point))
      {
        e.Text = "Double click to toggle the point-type filter";
        return;
      }
      if (TypeRegionField(Rhino.DocObjects.ObjectType.Curve).Contains(point))
      {
        e.Text = "Double click to toggle the curve-type filter";
        return;
      }
      if (TypeRegionField(Rhino.DocObjects.ObjectType.Brep).Contains(point))
      {
        e.Text = "Double click to toggle the brep-type filter";
        return;
      }
      if (TypeRegionField(Rhino.DocObjects.ObjectType.Mesh).Contains(point))
      {
        e.Text = "Double click to toggle the mesh-type filter";
        return;
      }

      base.SetupTooltip(point, e);
    }

    /// <summary>
    /// Fields only react at zoom 0.6 or more. Below that, or outside every field, the base handler
    /// runs. Render already shows text from zoom 0.5, so between 0.5 and 0.6 the fields are visible
    /// but do not respond.
    /// </summary>
    public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (sender.Viewport.Zoom >= 0.6f)
      {
        if (LayerRegionField.Contains(e.CanvasLocation))
        {
          LayerInputBox box = new LayerInputBox(this);
          // The current filter is the initial text. The canvas-to-control matrix lets the box be
          // placed over the field's canvas rectangle.
          box.ShowTextInputBox(sender, Owner.LayerFilter, true, true, sender.Viewport.XFormMatrix(GH_Viewport.GH_DisplayMatrix.CanvasToControl));
          return GH_ObjectResponse.Handled;
        }

        if (NameRegionField.Contains(e.CanvasLocation))
        {
          NameInputBox box = new NameInputBox(this);
          box.ShowTextInputBox(sender, Owner.NameFilter, true, true, sender.Viewport.XFormMatrix(GH_Viewport.GH_DisplayMatrix.CanvasToControl));
          return GH_ObjectResponse.Handled;
        }

        if (TypeRegionField(Rhino.DocObjects.ObjectType.Point).Contains(e.CanvasLocation))
        {
          Owner.ToggleTypeFilter(Rhino.DocObjects.ObjectType.Point);
          return GH_ObjectResponse.Handled;
        }
        if (TypeRegionField(Rhino.DocObjects.ObjectType.Curve).Contains(e.CanvasLocation))
        {
          Owner.ToggleTypeFilter(Rhino.DocObjects.ObjectType.Curve);
          return GH_ObjectResponse.Handled;
        }
        if (TypeRegionField(Rhino.DocObjects.ObjectType.Brep).Contains(e.CanvasLocation))
        {
          Owner.ToggleTypeFilter(Rhino.DocObjects.ObjectType.Brep);
          return GH_ObjectResponse.Handled;
        }
        if (TypeRegionField(Rhino.DocObjects.ObjectType.Mesh).Contains(e.CanvasLocation))
        {
          Owner.ToggleTypeFilter(Rhino.DocObjects.ObjectType.Mesh);
          return GH_ObjectResponse.Handled;
        }
      }

      return base.RespondToMouseDoubleClick(sender, e);
    }

    /// <summary>
    /// Bounds are copied from LayerRegionField once, when the box is built. A later Layout does not
    /// move an open box.
    /// </summary>
    private class LayerInputBox : GH_TextBoxInputBase
    {
      GH_GeometryPipelineAttributes m_att;

      public LayerInputBox(GH_GeometryPipelineAttributes owner)
      {
        m_att = owner;
        this.Bounds = GH_Convert.ToRectangle(owner.LayerRegionField);
        this.Font = GH_FontServer.Console;
      }

      protected override void HandleTextInputAccepted(string text)
      {
        // Unchanged text returns early, so no undo entry is recorded and no recompute happens. The
        // undo event is recorded before the assignment so that it can capture the old value.
        if (m_att.Owner.LayerFilter == text) return;

        m_att.Owner.RecordUndoEvent("Layer Filter");
        m_att.Owner.LayerFilter = text;
        m_att.Owner.ExpireSolution(true);
      }
    }
    private class NameInputBox : GH_TextBoxInputBase
    {
      GH_GeometryPipelineAttributes m_att;

      public NameInputBox(GH_GeometryPipelineAttributes owner)
      {
        m_att = owner;
        this.Bounds = GH_Convert.ToRectangle(owner.NameRegionField);
        this.Font = GH_FontServer.Console;
      }

      protected override void HandleTextInputAccepted(string text)
      {
        // Same rule as the layer box: no-op on identical text, undo before the change, then expire
        // the solution with true.
        if (m_att.Owner.NameFilter == text) return;

        m_att.Owner.RecordUndoEvent("Name Filter");
        m_att.Owner.NameFilter = text;
        m_att.Owner.ExpireSolution(true);
      }
    }

    /// <summary>
    /// Draws only on the Objects channel. The capsule is always drawn, but the labels, filters and
    /// icons appear only at zoom 0.5 or more.
    /// </summary>
    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      if (channel == GH_CanvasChannel.Objects)
      {
        GH_Capsule capsule = GH_Capsule.CreateCapsule(Bounds, GH_Palette.Normal);
        capsule.AddOutputGrip(OutputGrip.Y);
        capsule.SetJaggedEdges(true, false);
        capsule.Render(graphics, Selected, Owner.Locked, Owner.Hidden);

        if (canvas.Viewport.Zoom >= 0.5f)
        {
          // Crisp text hinting is used only at exactly 100% zoom; every other zoom level gets
          // smooth text.
          if (canvas.Viewport.Zoom == 1.0f)
            graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
          else
            graphics.TextRenderingHint = GH_TextRenderingConstants.GH_SmoothText;

          // The text colour follows the capsule's style for the current selected, locked and
          // hidden state. FadeColour then adjusts it by zoom over the 0.5–0.8 range.
          Color txt_color = GH_CapsuleRenderEngine.GetImpliedStyle(capsule.Palette, Selected, Owner.Locked, Owner.Hidden).Text;

          txt_color = GH_GraphicsUtil.FadeColour(0.5, 0.8, canvas.Viewport.Zoom, txt_color);
          SolidBrush txt = new SolidBrush(txt_color);

          graphics.DrawString(Owner.NickName, GH_FontServer.Standard, txt, m_titleRegion, GH_TextRenderingConstants.CenterCenter);
          GH_GraphicsUtil.EtchFadingHorizontal(graphics, Convert.ToInt32(m_titleRegion.X), Convert.ToInt32(m_titleRegion.Right), Convert.ToInt32(m_titleRegion.Bottom), 200, 35);

          graphics.DrawString("Layer:", GH_FontServer.Standard, txt, LayerRegionTag, GH_TextRenderingConstants.FarCenter);
          graphics.DrawString("Name:", GH_FontServer.Standard, txt, NameRegionTag, GH_TextRenderingConstants.FarCenter);
          graphics.DrawString("Type:", GH_FontServer.Standard, txt, TypeRegionTag, GH_TextRenderingConstants.FarCenter);

          // The filter strings are left-aligned in their field rectangles; the tags above are
          // right-aligned against the field.
          graphics.DrawString(Owner.LayerFilter, GH_FontServer.StandardItalic, txt, LayerRegionField, GH_TextRenderingConstants.NearCenter);
          graphics.DrawString(Owner.NameFilter, GH_FontServer.StandardItalic, txt, NameRegionField, GH_TextRenderingConstants.NearCenter);

          // A masked test on the flags: the On icon is drawn when the Point bit is set in
          // TypeFilter, the Off icon otherwise. The next three blocks do the same for Curve, Brep
          // and Mesh.
          if ((Owner.TypeFilter & Rhino.DocObjects.ObjectType.Point) == Rhino.DocObjects.ObjectType.Point)
            GH_GraphicsUtil.RenderCenteredIcon(graphics, TypeRegionField(Rhino.DocObjects.ObjectType.Point), m_iconPointOn);
          else
            GH_GraphicsUtil.RenderCenteredIcon(graphics, TypeRegionField(Rhino.DocObjects.ObjectType.Point), m_iconPointOff);

          if ((Owner.TypeFilter & Rhino.DocObjects.ObjectType.Curve) == Rhino.DocObjects.ObjectType.Curve)
            GH_GraphicsUtil.RenderCenteredIcon(graphics, TypeRegionField(Rhino.DocObjects.ObjectType.Curve), m_iconCurveOn);
          else
            GH_GraphicsUtil.RenderCenteredIcon(graphics, TypeRegionField(Rhino.DocObjects.ObjectType.Curve), m_iconCurveOff);

          if ((Owner.TypeFilter & Rhino.DocObjects.ObjectType.Brep) == Rhino.DocObjects.ObjectType.Brep)
            GH_GraphicsUtil.RenderCenteredIcon(graphics, TypeRegionField(Rhino.DocObjects.ObjectType.Brep), m_iconBrepOn);
          else
            GH_GraphicsUtil.RenderCenteredIcon(graphics, TypeRegionField(Rhino.DocObjects.ObjectType.Brep), m_iconBrepOff);

          if ((Owner.TypeFilter & Rhino.DocObjects.ObjectType.Mesh) == Rhino.DocObjects.ObjectType.Mesh)
            GH_GraphicsUtil.RenderCenteredIcon(graphics, TypeRegionField(Rhino.DocObjects.ObjectType.Mesh), m_iconMeshOn);
          else
            GH_GraphicsUtil.RenderCenteredIcon(graphics, TypeRegionField(Rhino.DocObjects.ObjectType.Mesh), m_iconMeshOff);
        }
        // The capsule is disposed even when the zoom is too low for text.
        capsule.Dispose();
      }
    }

    #endregion methods 
  }
}
