/*
 * Draws a small status icon near the top-right corner of each on-screen active document object
 * that carries runtime messages, and makes those icons show tooltips and respond to clicks. Render
 * clears and rebuilds the per-instance balloon list on every paint, so Contains, SetupTooltip and
 * RespondToMouseDown all hit-test against the boxes from the most recent paint. A tooltip sums up
 * message counts per level and attaches a bitmap that lists up to twelve messages. A left click
 * moves the object's runtime-message submenu items into a new dropdown shown at the mouse.
 * Visibility is a static flag shared by every instance and persisted in settings.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using Grasshopper.Kernel;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.GUI.Widgets
{
  /// <summary>
  /// GH_MessageWidget widget renders warning, remarks and error messages on the canvas
  /// </summary>
  public class GH_MessageWidget : GH_Widget
  {
    #region Properties

    /// <summary>
    /// Widget name.
    /// </summary>
    public override string Name
    {
      get { return "Message Balloons"; }
    }
    /// <summary>
    /// Widget description.
    /// </summary>
    public override string Description
    {
      get { return "Whaddup?"; }
    }
    /// <summary>
    /// Widget Icon.
    /// </summary>
    public override Bitmap Icon_24x24
    {
      get { return Resources.Res_ObjectIcons.Balloon_Info_24x24; }
    }

    #endregion

    #region Event delegates

    /// <summary>
    /// Signature for visibility change events.
    /// </summary>
    public delegate void WidgetVisibleChangedEventHandler();
    /// <summary>
    /// Signature for level change events.
    /// </summary>
    public delegate void WidgetLevelChangedEventHandler();

    /// <summary>
    /// Fires when <see cref="SharedVisible"/> property has changed.
    /// </summary>
    public static event WidgetVisibleChangedEventHandler WidgetVisibleChanged;
    /// <summary>
    /// Fires when the widget level has changed.
    /// </summary>
    public static event WidgetLevelChangedEventHandler WidgetLevelChanged;

    #endregion

    #region Fields

    /// <summary>
    /// Shared by all instances. It is read once from the settings key, with true passed to GetValue
    /// as the fallback, and written back by SharedVisible.
    /// </summary>
    private static bool m_showWidget = Instances.Settings.GetValue("Widget.Messages.Show", true);

    /// <summary>
    /// Static icons reused by every instance; Render draws them into 20x20 boxes.
    /// </summary>
    private static Bitmap m_iconRemark = Resources.Res_ContextMenu.RemarkSymbol_20x20;
    private static Bitmap m_iconWarning = Resources.Res_ContextMenu.WarningSymbol_20x20;
    private static Bitmap m_iconError = Resources.Res_ContextMenu.ErrorSymbol_20x20;

    /// <summary>
    /// Rebuilt on each Render. Rectangles are in control (screen) pixels because Render resets the
    /// graphics transform before computing them.
    /// </summary>
    private readonly List<Balloon> m_boxes = new List<Balloon>();
    /// <summary>
    /// Value type holding one drawn icon: its hit rectangle, the level it was drawn for, and the
    /// owning object's InstanceGuid, so the object can be looked up again later.
    /// </summary>
    private struct Balloon
    {
      public GH_RuntimeMessageLevel level;
      public Guid id;
      public Rectangle box;
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Initialize a new instance of the <see cref="GH_MessageWidget"/> class.
    /// </summary>
    public GH_MessageWidget()
    {
    }

    #endregion

    #region Top-level Control Properties

    /// <summary>
    /// Gets or sets whether or not message balloons are shown.
    /// </summary>
    public static bool SharedVisible
    {
      get { return m_showWidget; }
      set
      {
        // Returning on an unchanged value avoids a redundant settings write and a spurious
        // WidgetVisibleChanged event.
        if (m_showWidget == value) return;

        m_showWidget = value;
        Instances.Settings.SetValue("Widget.Messages.Show", value);

        // The event is static, so subscribers hear about changes made through any instance.
        if (WidgetVisibleChanged != null)
          WidgetVisibleChanged();
      }
    }
    /// <summary>
    /// Gets or sets whether or not message balloons are shown.
    /// </summary>
    public override bool Visible
    {
      // Forwards to the static flag, so hiding one widget instance hides message balloons
      // everywhere.
      get { return SharedVisible; }
      set { SharedVisible = value; }
    }

    #endregion

    #region Display logic

    /// <summary>
    /// Setup tool tip.
    /// </summary>
    /// <param name="canvasPoint">Canvas point.</param>
    /// <param name="e">Event info.</param>
    public override void SetupTooltip(PointF canvasPoint, GH_TooltipDisplayEventArgs e)
    {
      var doc = Owner.Document;
      if (doc == null) return;

      // The boxes are in control coordinates, so the canvas point is projected the same way Render
      // projects object bounds before testing.
      var pt = Grasshopper.Kernel.GH_Convert.ToPoint(Owner.Viewport.ProjectPoint(canvasPoint));
      // The loop does not stop at a hit; if boxes overlap, the last matching box writes the
      // tooltip. The returns below end the whole search when the hit object no longer exists or is
      // not an active object, leaving e unchanged.
      foreach (var balloon in m_boxes)
      {
        if (balloon.box.Contains(pt))
        {
          var obj = doc.FindObject(balloon.id, true);
          if (obj == null) return;
          if (!(obj is IGH_ActiveObject)) return;
          var active = obj as IGH_ActiveObject;

          var e_msg = active.RuntimeMessages(GH_RuntimeMessageLevel.Error);
          var w_msg = active.RuntimeMessages(GH_RuntimeMessageLevel.Warning);
          var r_msg = active.RuntimeMessages(GH_RuntimeMessageLevel.Remark);

          var e_cnt = e_msg.Count;
          var w_cnt = w_msg.Count;
          var r_cnt = r_msg.Count;

          string message = string.Empty;
          // Names only the levels with nonzero counts, in the order error, warning, remark. For
          // example, 2 errors, 0 warnings and 1 remark give "This object contains two errors and
          // one remark."
          if (e_cnt == 0)
          {
            if (w_cnt == 0)
            {
              if (r_cnt == 0)
                message = "This object contains no runtime messages.";
              else
                message = string.Format("This object contains {0}.", MessageDescription("remark", r_cnt));
            }
            else
            {
              if (r_cnt == 0)
                message = string.Format("This object contains {0}.", MessageDescription("warning", w_cnt));
              else
                message = string.Format("This object contains {0} and {1}.", MessageDescription("warning", w_cnt), MessageDescription("remark", r_cnt));
            }
          }
          else
          {
            if (w_cnt == 0)
            {
              if (r_cnt == 0)
                message = string.Format("This object contains {0}.", MessageDescription("error", e_cnt));
              else
                message = string.Format("This object contains {0} and {1}.", MessageDescription("error", e_cnt), MessageDescription("remark", r_cnt));
            }
            else
            {
              if (r_cnt == 0)
                message = string.Format("This object contains {0} and {1}.", MessageDescription("error", e_cnt), MessageDescription("warning", w_cnt));
              else
                message = string.Format("This object contains {0}, {1} and {2}.", MessageDescription("error", e_cnt), MessageDescription("warning", w_cnt), MessageDescription("remark", r_cnt));
            }
          }

          e.Title = string.Format("{0} ({1})", obj.NickName, obj.Name);
          e.Text = message + Environment.NewLine + "Click on the balloon to see all messages";
          // Width 300; this is null when the object has no messages at all.
          e.Diagram = CreateRuntimeLogImage(active, 300);

          // The icon follows the object's overall level; any level other than warning or error
          // gets the info balloon.
          switch (active.RuntimeMessageLevel)
          {
            case GH_RuntimeMessageLevel.Warning:
              e.Icon = Resources.Res_ObjectIcons.Balloon_Warning_24x24;
              break;
            case GH_RuntimeMessageLevel.Error:
              e.Icon = Resources.Res_ObjectIcons.Balloon_Error_24x24;
              break;
            default:
              e.Icon = Resources.Res_ObjectIcons.Balloon_Info_24x24;
              break;
          }
        }
      }
    }
    /// <summary>
    /// Renders the messages as one line each: errors in red, then warnings in orange, then remarks
    /// in green, over a hatched background. Returns null when there are no messages, and leaves
    /// disposal of the returned bitmap to the caller.
    /// </summary>
    private Bitmap CreateRuntimeLogImage(IGH_ActiveObject obj, int width)
    {
      var errors = obj.RuntimeMessages(GH_RuntimeMessageLevel.Error);
      var warnings = obj.RuntimeMessages(GH_RuntimeMessageLevel.Warning);
      var remarks = obj.RuntimeMessages(GH_RuntimeMessageLevel.Remark);

      var messages = errors.Count + warnings.Count + remarks.Count;
      if (messages == 0)
        return null;

      // Caps the bitmap at twelve rows, and row height shrinks as the total count grows. For
      // example, 7 messages give 7 × 18 = 126 px, and 20 messages give 12 × 16 = 192 px.
      var lines = Math.Min(messages, 12);

      int itemHeight = 0;
      if (messages == 1)
        itemHeight = 24;
      else if (messages < 5)
        itemHeight = 20;
      else if (messages < 10)
        itemHeight = 18;
      else
        itemHeight = 16;

      var height = lines * itemHeight;

      var bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
      var g = Graphics.FromImage(bitmap);
      g.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;

      var bgBrush = new HatchBrush(HatchStyle.DarkUpwardDiagonal, Color.FromArgb(240, 240, 240), Color.FromArgb(250, 250, 250));
      g.FillRectangle(bgBrush, 0, 0, width, height);
      bgBrush.Dispose();

      var tBrush_E = new SolidBrush(Color.FromArgb(200, 0, 40));
      var tBrush_W = new SolidBrush(Color.FromArgb(240, 80, 0));
      var tBrush_R = new SolidBrush(Color.FromArgb(0, 180, 100));

      // Starts one row above the top so that the first increment in the loops places the first
      // line at Y = 0.
      var bounds = new Rectangle(4, -itemHeight, width - 8, itemHeight);

      foreach (var item in errors)
      {
        bounds.Y += itemHeight;
        // Once a row starts past the bitmap's bottom, the goto skips the remaining message lists
        // entirely.
        if (bounds.Y > height)
          goto exit;
        g.DrawString(item, GH_FontServer.StandardBold, tBrush_E, bounds, GH_TextRenderingConstants.NearCenter);
      }
      foreach (var item in warnings)
      {
        bounds.Y += itemHeight;
        if (bounds.Y > height)
          goto exit;
        g.DrawString(item, GH_FontServer.StandardBold, tBrush_W, bounds, GH_TextRenderingConstants.NearCenter);
      }
      foreach (var item in remarks)
      {
        bounds.Y += itemHeight;
        if (bounds.Y > height)
          break;
        g.DrawString(item, GH_FontServer.StandardBold, tBrush_R, bounds, GH_TextRenderingConstants.NearCenter);
      }

      // Reached either after all three lists or early through goto, so brush disposal and the
      // shadow happen on both paths.
      exit:

      tBrush_E.Dispose();
      tBrush_W.Dispose();
      tBrush_R.Dispose();

      // Drawn after the text so the shadow overlays the whole image.
      GH_GraphicsUtil.ShadowRectangle(g, new Rectangle(0, 0, width, height), 10, 20);

      g.Dispose();
      return bitmap;
    }
    /// <summary>
    /// Spells counts 0 through 12 as words and pluralises by appending "s"; larger counts use
    /// digits. For example, ("warning", 3) gives "three warnings", ("error", 1) gives "one error",
    /// and ("remark", 15) gives "15 remarks".
    /// </summary>
    private string MessageDescription(string term, int count)
    {
      switch (count)
      {
        case 0:
          return string.Format("no {0}s", term);
        case 1:
          return string.Format("one {0}", term);
        case 2:
          return string.Format("two {0}s", term, count);
        case 3:
          return string.Format("three {0}s", term, count);
        case 4:
          return string.Format("four {0}s", term, count);
        case 5:
          return string.Format("five {0}s", term, count);
        case 6:
          return string.Format("six {0}s", term, count);
        case 7:
          return string.Format("seven {0}s", term, count);
        case 8:
          return string.Format("eight {0}s", term, count);
        case 9:
          return string.Format("nine {0}s", term, count);
        case 10:
          return string.Format("ten {0}s", term, count);
        case 11:
          return string.Format("eleven {0}s", term, count);
        case 12:
          return string.Format("twelve {0}s", term, count);
        default:
          // Argument {1} is the count and {0} the term, which puts the number first.
          return string.Format("{1} {0}s", term, count);
      }
    }

    /// <summary>
    /// Test for interactions/contains.
    /// </summary>
    /// <param name="pt_control">Control point.</param>
    /// <param name="pt_canvas">Canvas point.</param>
    /// <returns>True if widget wants/reacts to this point.</returns>
    public override bool Contains(Point pt_control, PointF pt_canvas)
    {
      // Only the control-space point is tested, matching the coordinate space of the stored boxes;
      // no balloons means no hits.
      foreach (var box in m_boxes)
      {
        if (box.box.Contains(pt_control))
          return true;
      }

      return false;
    }
    /// <summary>
    /// Displays the Widget.
    /// </summary>
    /// <param name="canvas">The Canvas this Widget is being rendered on.</param>
    public override void Render(GH_Canvas canvas)
    {
      // Cleared before the early returns, so when nothing is drawn no stale boxes remain for
      // clicks or tooltips.
      m_boxes.Clear();

      if (canvas.DrawingMode != GH_CanvasMode.Control)
        return;
      // Draws nothing when the canvas's medium zoom fade value is zero.
      if (GH_Canvas.ZoomFadeMedium == 0)
        return;

      var doc = canvas.Document;
      if (doc == null) return;

      var gfx = canvas.Graphics;
      // The interpolation mode and transform are saved here and restored at the end. Resetting the
      // transform lets icons be drawn at fixed pixel size regardless of zoom.
      var ipo = gfx.InterpolationMode;
      var trn = gfx.Transform;
      gfx.InterpolationMode = InterpolationMode.NearestNeighbor;
      gfx.ResetTransform();

      // The offset grows with zoom: zoom 1 gives floor(3) + 15 = 18, and zoom 2 gives 21. The 20
      // px icon's left edge sits rad pixels left of the object's right edge, so at zoom 1 it
      // overhangs by 2 px.
      int rad = Convert.ToInt32(Math.Floor(canvas.Viewport.Zoom * 3.0f)) + 15;

      foreach (var obj in doc.Objects)
      {
        if (obj == null) continue;
        var att = obj.Attributes;
        if (att == null) continue;
        // Objects that disallow balloons, that are not active objects, or that have a Blank level
        // get neither an icon nor a box.
        if (!att.AllowMessageBalloon) continue;

        var active = obj as IGH_ActiveObject;
        if (active == null) continue;
        var level = active.RuntimeMessageLevel;
        if (level == GH_RuntimeMessageLevel.Blank)
          continue;

        var bnd = att.Bounds;
        var pbox = Kernel.GH_Convert.ToRectangle(canvas.Viewport.ProjectRectangle(bnd));
        // Off-screen objects are skipped, so they cannot be hovered or clicked.
        if (!canvas.ClientRectangle.IntersectsWith(pbox))
          continue;

        var balloon = new Balloon
        {
          box = new Rectangle(pbox.Right - rad, pbox.Y - 16, 20, 20),
          level = level,
          id = active.InstanceGuid
        };

        m_boxes.Add(balloon);

        // A level outside these three cases still adds a clickable box but draws no image.
        switch (level)
        {
          case GH_RuntimeMessageLevel.Remark:
            gfx.DrawImage(m_iconRemark, balloon.box);
            break;
          case GH_RuntimeMessageLevel.Warning:
            gfx.DrawImage(m_iconWarning, balloon.box);
            break;
          case GH_RuntimeMessageLevel.Error:
            gfx.DrawImage(m_iconError, balloon.box);
            break;
        }
      }

      gfx.Transform = trn;
      gfx.InterpolationMode = ipo;
    }

    #endregion

    #region Mouse Handling

    /// <summary>
    /// Respond to mouse down events.
    /// </summary>
    /// <param name="sender">Entity raising event.</param>
    /// <param name="e">Event args.</param>
    /// <returns>Mouse down response.</returns>
    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      // Only the left button is handled here; every other button falls through to the base
      // handler.
      if (e.Button == MouseButtons.Left)
      {
        var doc = Owner.Document;
        if (doc == null) return GH_ObjectResponse.Ignore;

        foreach (var box in m_boxes)
        {
          if (box.box.Contains(e.ControlLocation))
          {
            var obj = doc.FindObject(box.id, true);
            // A click on a balloon reports Handled even when nothing can be shown, so the click
            // does not pass through to the canvas.
            if (obj == null) return GH_ObjectResponse.Handled;
            if (!(obj is IGH_ActiveObject)) return GH_ObjectResponse.Handled;
            var active = obj as IGH_ActiveObject;

            // The object fills a temporary dropdown with its normal menu. Only submenus whose text
            // exactly matches "Runtime errors", "Runtime warnings" or "Runtime remarks" (ordinal,
            // case-sensitive) are copied, each group preceded by a separator.
            var menu = new ToolStripDropDown();
            if (!active.AppendMenuItems(menu))
              return GH_ObjectResponse.Handled;
            if (menu.Items.Count == 0)
              return GH_ObjectResponse.Handled;

            var contextMenu = new ToolStripDropDownMenu();
            // Enumerating menu.Items stays valid because MigrateItems only empties each submenu's
            // DropDownItems, not menu.Items itself.
            foreach (var left in menu.Items)
            {
              var right = left as ToolStripDropDownItem;
              if (right == null)
                continue;

              if (right.Text.Equals("Runtime errors", StringComparison.Ordinal))
              {
                GH_DocumentObject.Menu_AppendSeparator(contextMenu);
                MigrateItems(right.DropDownItems, contextMenu.Items, Resources.Res_ContextMenu.ErrorSymbol_20x20);
              }

              if (right.Text.Equals("Runtime warnings", StringComparison.Ordinal))
              {
                GH_DocumentObject.Menu_AppendSeparator(contextMenu);
                MigrateItems(right.DropDownItems, contextMenu.Items, Resources.Res_ContextMenu.WarningSymbol_20x20);
              }

              if (right.Text.Equals("Runtime remarks", StringComparison.Ordinal))
              {
                GH_DocumentObject.Menu_AppendSeparator(contextMenu);
                MigrateItems(right.DropDownItems, contextMenu.Items, Resources.Res_ContextMenu.RemarkSymbol_20x20);
              }
            }
            // Shown relative to the canvas control at the click point.
            contextMenu.Show(sender, e.ControlLocation);

            return GH_ObjectResponse.Handled;
          }
        }
      }

      return base.RespondToMouseDown(sender, e);
    }
    /// <summary>
    /// Moves every item from one collection to another in order, tagging dropdown items with the
    /// icon when one is given. Removing index 0 before adding keeps the next item at index 0, and
    /// the loop ends when the source is empty.
    /// </summary>
    private void MigrateItems(ToolStripItemCollection from, ToolStripItemCollection to, Bitmap icon)
    {
      while (from.Count > 0)
      {
        var item = from[0];
        from.RemoveAt(0);
        to.Add(item);

        if (icon != null)
        {
          var toolDrop = item as ToolStripDropDownItem;
          if (toolDrop != null)
            toolDrop.Image = icon;
        }
      }
    }

    #endregion
  }
}
