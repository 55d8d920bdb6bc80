/*
 * Draws a canvas overlay of small align and distribute buttons around the current selection and
 * applies the chosen operation to the document. Every Render calls LayoutWidget, which rebuilds
 * the button list from the bounds of selected non-group objects in control pixels. The mouse
 * handlers and Contains hit-test against the layout from the most recent Render. Hovering a button
 * changes the tooltip text, and a left click records an undo event and asks the document to align
 * the selection. Visibility is one static flag shared by all instances, persisted in the settings
 * and announced through WidgetVisibleChanged.
 */
namespace Grasshopper.GUI.Widgets
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Windows.Forms;
  using Grasshopper.GUI.Alignment;
  using Grasshopper.GUI.Canvas;
  using Grasshopper.Kernel;
  using Grasshopper.Kernel.Special;
  using Grasshopper.Resources;

  public class GH_AlignWidget : GH_Widget
  {
    /// <summary>
    /// Read from the settings when the type is first used, defaulting to true; SharedVisible writes
    /// it back.
    /// </summary>
    private static bool m_showWidget = Instances.Settings.GetValue("Widget.Align.Show", true);

    public GH_AlignWidget()
    {
    }

    /// <summary>
    /// One clickable icon: a rectangle in control pixels plus either an alignment or a distribution
    /// mode, with the other mode left at its default value.
    /// </summary>
    private class GH_AlignWidgetButton
    {
      public GH_Align m_align;
      public GH_Distribute m_distribute;
      public Rectangle m_rec = Rectangle.Empty;

      public GH_AlignWidgetButton() { }
      public GH_AlignWidgetButton(Rectangle rec, GH_Align align)
      {
        this.m_rec = rec;
        this.m_align = align;
      }
      public GH_AlignWidgetButton(Rectangle rec, GH_Distribute distribute)
      {
        this.m_rec = rec;
        this.m_distribute = distribute;
      }
      /// <summary>
      /// Makes a square centered on the anchor with side 2*radius+1. For example, anchor (100,50)
      /// with radius 5 gives (95,45,11,11), the size of the 11x11 icons.
      /// </summary>
      public GH_AlignWidgetButton(int anchor_x, int anchor_y, int radius)
      {
        this.m_rec = new Rectangle(anchor_x - radius, anchor_y - radius, (radius * 2) + 1, (radius * 2) + 1);
      }
      public GH_AlignWidgetButton(int anchor_x, int anchor_y, int radius, GH_Align align)
        : this(anchor_x, anchor_y, radius)
      {
        this.m_align = align;
      }
      public GH_AlignWidgetButton(int anchor_x, int anchor_y, int radius, GH_Distribute distribute)
        : this(anchor_x, anchor_y, radius)
      {
        this.m_distribute = distribute;
      }
    }

    private List<GH_AlignWidgetButton> m_buttons = new List<GH_AlignWidgetButton>();
    /// <summary>
    /// Tooltip text, replaced by RespondToMouseMove while a button is hovered and not reset when
    /// the pointer leaves.
    /// </summary>
    private string m_desc = "Align & Distribute objects";

    public override string Name
    {
      get { return "Align"; }
    }
    public override string Description
    {
      get { return "Mr. Sparkle"; }
    }
    public override string TooltipText
    {
      get { return m_desc; }
    }
    public override Bitmap Icon_24x24
    {
      get { return Res_ObjectIcons.Widget_Align_24x24; }
    }
    /// <summary>
    /// Only a left click on a button acts. Once a button is hit, the click is reported as handled
    /// even with no document or no selection. The pivot undo record is taken before AlignObjects,
    /// so the move can be undone.
    /// </summary>
    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (e.Button == MouseButtons.Left)
      {
        foreach (GH_AlignWidgetButton button in m_buttons)
        {
          if (button.m_rec.Contains(e.ControlLocation))
          {
            var doc = Owner.Document;
            if (doc == null)
              return GH_ObjectResponse.Handled;
            if (doc.SelectedCount == 0)
              return GH_ObjectResponse.Handled;

            var data = doc.SelectedObjects();

            doc.UndoUtil.RecordPivotEvent("Align", data);
            doc.AlignObjects(button.m_align, button.m_distribute);
            Instances.RedrawCanvas();
            return GH_ObjectResponse.Handled;
          }
        }
      }
      return GH_ObjectResponse.Ignore;
    }
    /// <summary>
    /// The tooltip changes only when no mouse button is held. The first button under the pointer
    /// decides the text, and the event is then passed to the base class.
    /// </summary>
    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (e.Button == MouseButtons.None)
      {
        foreach (GH_AlignWidgetButton button in m_buttons)
        {
          if (button.m_rec.Contains(e.ControlLocation))
          {
            switch (button.m_align)
            {
              case GH_Align.Left: m_desc = "Align the left edges of objects"; break;
              case GH_Align.Right: m_desc = "Align the right edges of objects"; break;
              case GH_Align.Top: m_desc = "Align the top edges of objects"; break;
              case GH_Align.Bottom: m_desc = "Align the bottom edges of objects"; break;
              case GH_Align.Horizontal: m_desc = "Align objects horizontally"; break;
              case GH_Align.Vertical: m_desc = "Align objects vertically"; break;
              // Distribute buttons are reached through this branch and described by their
              // distribution mode.
              case GH_Align.None:
                switch (button.m_distribute)
                {
                  case GH_Distribute.Horizontal: m_desc = "Distribute objects horizontally"; break;
                  case GH_Distribute.Vertical: m_desc = "Distribute objects vertically"; break;
                  case GH_Distribute.None: m_desc = "Align & Distribute objects"; break;
                }
                break;
            }
            break;
          }
        }
      }
      return base.RespondToMouseMove(sender, e);
    }


    public delegate void WidgetVisibleChangedEventHandler();

    /// <summary>
    /// Fires when the <see cref="GH_AlignWidget.SharedVisible"/> property has changed.
    /// </summary>
    public static event WidgetVisibleChangedEventHandler WidgetVisibleChanged;

    /// <summary>
    /// Gets or sets whether the widget is globally visible on all canvas objects.
    /// </summary>
    public static bool SharedVisible
    {
      get { return m_showWidget; }
      // Stores and persists the flag, and raises WidgetVisibleChanged, only when the value
      // actually changes.
      set
      {
        if (m_showWidget == value)
          return;

        m_showWidget = value;

        Instances.Settings.SetValue("Widget.Align.Show", value);

        if (WidgetVisibleChanged != null)
          WidgetVisibleChanged();
      }
    }
    /// <summary>
    /// Gets or sets whether the widget is globally visible on all canvas objects.
    /// </summary>
    public override bool Visible
    {
      // Instance visibility only reads and writes the static flag, so hiding one widget hides it
      // for every instance.
      get { return SharedVisible; }
      set { SharedVisible = value; }
    }

    /// <summary>
    /// Only the button squares count as hits, not the dashed frame, using positions from the last
    /// Render.
    /// </summary>
    public override bool Contains(Point pt_control, PointF pt_canvas)
    {
      foreach (GH_AlignWidgetButton button in m_buttons)
      {
        if (button.m_rec.Contains(pt_control))
          return true;
      }

      return false;
    }
    /// <summary>
    /// Nothing is drawn when LayoutWidget finds fewer than two objects to align.
    /// </summary>
    public override void Render(GH_Canvas canvas)
    {
      Rectangle align = new Rectangle();
      if (!LayoutWidget(canvas, ref align))
        return;

      // The layout is in control pixels, so the canvas transform is cleared for drawing and
      // restored at the end.
      Matrix current = canvas.Graphics.Transform;
      canvas.Graphics.ResetTransform();

      Pen pn = new Pen(Color.FromArgb(100, Color.Black), 1f);
      pn.DashPattern = new float[] { 2f, 2f };
      canvas.Graphics.SmoothingMode = SmoothingMode.None;
      canvas.Graphics.DrawRectangle(pn, align);
      pn.Dispose();

      // Nearest-neighbour sampling keeps the 11x11 icons sharp when drawn into the 11-pixel button
      // squares.
      canvas.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
      foreach (GH_AlignWidgetButton button in m_buttons)
      {
        switch (button.m_align)
        {
          case GH_Align.Left: canvas.Graphics.DrawImage(Res_ContextMenu.Align_Left_11x11, button.m_rec); break;
          case GH_Align.Top: canvas.Graphics.DrawImage(Res_ContextMenu.Align_Top_11x11, button.m_rec); break;
          case GH_Align.Right: canvas.Graphics.DrawImage(Res_ContextMenu.Align_Right_11x11, button.m_rec); break;
          case GH_Align.Bottom: canvas.Graphics.DrawImage(Res_ContextMenu.Align_Bottom_11x11, button.m_rec); break;
          case GH_Align.Horizontal: canvas.Graphics.DrawImage(Res_ContextMenu.Align_Horizontal_11x11, button.m_rec); break;
          case GH_Align.Vertical: canvas.Graphics.DrawImage(Res_ContextMenu.Align_Vertical_11x11, button.m_rec); break;
          case GH_Align.None:
            switch (button.m_distribute)
            {
              case GH_Distribute.Vertical: canvas.Graphics.DrawImage(Res_ContextMenu.Distribute_Vertical_11x11, button.m_rec); break;
              case GH_Distribute.Horizontal: canvas.Graphics.DrawImage(Res_ContextMenu.Distribute_Horizontal_11x11, button.m_rec); break;
            }
            break;
        }
      }

      canvas.Graphics.Transform = current;
    }

    /// <summary>
    /// Clears the buttons first, so a false return leaves nothing to hit. Takes the union of the
    /// bounds of selected objects, skipping groups, and needs at least two of them.
    /// </summary>
    private bool LayoutWidget(GH_Canvas Canvas, ref Rectangle align_rec)
    {
      m_buttons.Clear();
      if (m_owner == null)
        return false;
      GH_Document doc = Owner.Document;
      if (doc == null)
        return false;

      RectangleF selection = RectangleF.Empty;
      IList<IGH_DocumentObject> obj = doc.Objects;
      int rec_count = 0;

      for (int i = 0; i < obj.Count; i++)
      {
        if (!obj[i].Attributes.Selected)
          continue;
        if (obj[i].ComponentGuid.Equals(GH_Group.GroupID))
          continue;

        if (rec_count == 0)
        {
          selection = doc.Objects[i].Attributes.Bounds;
        }
        else
        {
          selection = RectangleF.Union(selection, doc.Objects[i].Attributes.Bounds);
        }
        rec_count++;
      }

      //No records, or too few to align
      if (rec_count < 2)
        return false;

      // Canvas coordinates become control pixels, and the frame is then grown by 12 px on every
      // side so it lies clear of the objects.
      selection = Canvas.Viewport.ProjectRectangle(selection);
      align_rec = Grasshopper.Kernel.GH_Convert.ToRectangle(selection);
      align_rec.Inflate(12, 12);

      int box_width = 11;
      int nudge = 5;
      int fudge = 1;


      // The top and bottom rows appear only when the frame is wider than 33 px. Each row centers a
      // Vertical align button on the edge, with Left and Right buttons 12 px to either side (an 11
      // px box plus a 1 px gap), and a vertical distribute button 12 px further outward.
      if (align_rec.Width > (3 * box_width))
      {
        int anchorX = align_rec.X + (align_rec.Width / 2);
        int anchorY = align_rec.Y;

        m_buttons.Add(new GH_AlignWidgetButton(anchorX, anchorY, nudge, GH_Align.Vertical));
        m_buttons.Add(new GH_AlignWidgetButton(anchorX - box_width - fudge, anchorY, nudge, GH_Align.Left));
        m_buttons.Add(new GH_AlignWidgetButton(anchorX + box_width + fudge, anchorY, nudge, GH_Align.Right));

        m_buttons.Add(new GH_AlignWidgetButton(anchorX, anchorY - box_width - fudge, nudge, GH_Distribute.Vertical));

        anchorY = align_rec.Bottom;
        m_buttons.Add(new GH_AlignWidgetButton(anchorX, anchorY, nudge, GH_Align.Vertical));
        m_buttons.Add(new GH_AlignWidgetButton(anchorX - box_width - fudge, anchorY, nudge, GH_Align.Left));
        m_buttons.Add(new GH_AlignWidgetButton(anchorX + box_width + fudge, anchorY, nudge, GH_Align.Right));

        m_buttons.Add(new GH_AlignWidgetButton(anchorX, anchorY + box_width + fudge, nudge, GH_Distribute.Vertical));
      }

      // The left and right columns appear only when the frame is taller than 33 px. Each puts a
      // Horizontal align button on the edge midpoint, Top and Bottom buttons 12 px above and below
      // it, and a horizontal distribute button 12 px outward.
      if (align_rec.Height > (3 * box_width))
      {
        int anchorX = align_rec.X;
        int anchorY = align_rec.Y + (align_rec.Height / 2);

        m_buttons.Add(new GH_AlignWidgetButton(anchorX, anchorY, nudge, GH_Align.Horizontal));
        m_buttons.Add(new GH_AlignWidgetButton(anchorX, anchorY - box_width - fudge, nudge, GH_Align.Top));
        m_buttons.Add(new GH_AlignWidgetButton(anchorX, anchorY + box_width + fudge, nudge, GH_Align.Bottom));

        m_buttons.Add(new GH_AlignWidgetButton(anchorX - box_width - fudge, anchorY, nudge, GH_Distribute.Horizontal));

        anchorX = align_rec.Right;
        m_buttons.Add(new GH_AlignWidgetButton(anchorX, anchorY, nudge, GH_Align.Horizontal));
        m_buttons.Add(new GH_AlignWidgetButton(anchorX, anchorY - box_width - fudge, nudge, GH_Align.Top));
        m_buttons.Add(new GH_AlignWidgetButton(anchorX, anchorY + box_width + fudge, nudge, GH_Align.Bottom));

        m_buttons.Add(new GH_AlignWidgetButton(anchorX + box_width + fudge, anchorY, nudge, GH_Distribute.Horizontal));
      }

      return true;
    }
  }
}
