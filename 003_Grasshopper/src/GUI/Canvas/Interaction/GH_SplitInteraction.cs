/*
 * Pushes document objects apart to open a gap at the point where the mouse went down. The
 * constructor takes every non-group object, storing its pivot and an undo pivot record. On each
 * move, objects on the side of the mouse-down line that the mouse moved toward are shifted by the
 * full offset, while the rest keep their stored pivots. A Menu (Alt) tap switches between
 * splitting along X and along Y. After objects are painted, the handler draws a hatched band with
 * dashed edges and a clipped arrow showing the gap, plus a hint capsule. Mouse-up records the undo
 * event if the mouse moved; Escape restores the stored pivots.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Special;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Grasshopper.GUI.Canvas.Interaction
{
  public class GH_SplitInteraction : GH_AbstractInteraction
  {
    /// <summary>
    /// Parallel lists: m_pivots[i] is the pivot m_attributes[i] had when added, and SplitObjects
    /// always starts from it.
    /// </summary>
    private List<IGH_Attributes> m_attributes = new List<IGH_Attributes>();
    private List<PointF> m_pivots = new List<PointF>();

    private GH_UndoRecord m_undoRecord;

    private SplitMode m_mode;
    /// <summary>
    /// Starting as true means an Alt already held when the interaction begins does not toggle the
    /// mode until it is released.
    /// </summary>
    private bool m_altDown = true;

    /// <summary>
    /// Canvas coordinates of the mouse-down point and of the latest mouse position.
    /// </summary>
    private PointF m_p0;
    private PointF m_p1;

    /// <summary>
    /// Half the thickness of the arrow shaft in screen pixels; the head is 50 pixels to each side.
    /// </summary>
    private const int ArrowSize = 25;

    public GH_SplitInteraction(GH_Canvas canvas, GH_CanvasMouseEvent e) : base(canvas, e, true)
    {
      m_mode = SplitMode.Vertical;
      m_p0 = e.CanvasLocation;
      m_p1 = m_p0;

      GH_Document doc = canvas.Document;
      if (doc != null)
      {
        foreach (IGH_DocumentObject obj in canvas.Document.Objects)
        {
          // Every object takes part, not only selected ones.
          if (obj is GH_Group) continue;
          AddAttribute(obj.Attributes);
        }

        var docobjects = new List<IGH_DocumentObject>();
        foreach (IGH_Attributes att in m_attributes)
        {
          docobjects.Add(att.DocObject);
        }
        m_undoRecord = m_canvas.Document.UndoUtil.CreatePivotEvent("Split", docobjects);

        canvas.CanvasPostPaintObjects += CanvasPostPaintObjects;
        canvas.StartAutoPan();
      }
    }

    public override void Destroy()
    {
      m_canvas.StopAutoPan();
      m_canvas.CanvasPostPaintObjects -= CanvasPostPaintObjects;
      base.Destroy();
    }

    public void AddAttribute(IGH_Attributes Attribute)
    {
      m_attributes.Add(Attribute);
      m_pivots.Add(Attribute.Pivot);
    }
    private void RestoreObjects()
    {
      for (int i = 0; i <= m_attributes.Count - 1; i++)
      {
        m_attributes[i].Pivot = m_pivots[i];
        m_attributes[i].ExpireLayout();
        m_attributes[i].PerformLayout();
      }
    }
    /// <summary>
    /// Recomputed from the stored pivots each call, so switching mode undoes the other axis's
    /// shift. Example, Vertical: p0.X 100, p1.X 160 gives dx 60; a pivot at X 150 moves to 210, one
    /// at 80 stays. With dx &lt; 0 only objects left of the line move left. A pivot exactly on the
    /// line never moves.
    /// </summary>
    private void SplitObjects()
    {
      float dx = m_p1.X - m_p0.X;
      float dy = m_p1.Y - m_p0.Y;
      for (int i = 0; i <= m_attributes.Count - 1; i++)
      {
        var pivot = m_pivots[i];
        switch (m_mode)
        {
          case SplitMode.Vertical:
            if (dx < 0)
            {
              if (pivot.X < m_p0.X) pivot.X += dx;
            }
            else
            {
              if (pivot.X > m_p0.X) pivot.X += dx;
            }
            break;
          case SplitMode.Horizontal:
            if (dy < 0)
            {
              if (pivot.Y < m_p0.Y) pivot.Y += dy;
            }
            else
            {
              if (pivot.Y > m_p0.Y) pivot.Y += dy;
            }
            break;
        }
        m_attributes[i].Pivot = pivot;
        m_attributes[i].ExpireLayout();
        m_attributes[i].PerformLayout();
      }
    }

    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      base.RespondToMouseMove(sender, e);
      // Updated even while inactive, so the drawn band follows the cursor.
      m_p1 = e.CanvasLocation;
      if (!m_active)
        return GH_ObjectResponse.Ignore;
      SplitObjects();
      sender.Refresh();
      return GH_ObjectResponse.Handled;
    }

    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      // Test if we've actually changed the canvas location. If we've merely 
      // clicked an object, we shouldn't even attempt to build an undo event.
      if (e.CanvasLocation != m_canvas_mousedown)
      {
        if (m_undoRecord != null)
        {
          sender.Document.UndoUtil.RecordEvent(m_undoRecord);
        }
      }
      // Marked modified even on a plain click.
      this.Canvas.Document.Modified();

      return GH_ObjectResponse.Release;
    }

    public override GH_ObjectResponse RespondToKeyDown(GH_Canvas sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Escape:
        case Keys.Cancel:
          RestoreObjects();
          return GH_ObjectResponse.Release;
        // Only Keys.Menu toggles here, not Keys.Alt; m_altDown blocks repeated key-downs until
        // RespondToKeyUp clears it.
        case Keys.Menu:
          if (m_altDown)
            return GH_ObjectResponse.Handled;
          m_altDown = true;
          if (m_mode == SplitMode.Horizontal)
            m_mode = SplitMode.Vertical;
          else
            m_mode = SplitMode.Horizontal;
          SplitObjects();
          sender.Invalidate();
          return GH_ObjectResponse.Handled;
        default:
          return GH_ObjectResponse.Ignore;
      }
    }
    public override GH_ObjectResponse RespondToKeyUp(GH_Canvas sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Menu)
      {
        m_altDown = false;
        return GH_ObjectResponse.Handled;
      }
      return base.RespondToKeyUp(sender, e);
    }

    /// <summary>
    /// None is never assigned in this class; DrawSplitArea simply draws nothing for it.
    /// </summary>
    private enum SplitMode
    {
      None,
      Vertical,
      Horizontal
    }

    private void CanvasPostPaintObjects(GH_Canvas canvas)
    {
      DrawSplitArea(canvas);
      DrawAltMessage(canvas);
    }
    /// <summary>
    /// Projects the band's edges to screen coordinates, then draws with the transform reset. The
    /// band runs between the mouse-down and current positions along the split axis and spans the
    /// visible region across the other axis. That span is padded 5 pixels past the view so no
    /// border shows there. The arrow is filled only inside the band, and dashed lines mark the two
    /// moving edges.
    /// </summary>
    private void DrawSplitArea(GH_Canvas canvas)
    {
      float top = 0f;
      float bottom = 0f;
      float d = 0f;
      float x = 0f;
      switch (m_mode)
      {
        case SplitMode.None:
          return;
        case SplitMode.Vertical:
          top = canvas.Viewport.VisibleRegion.Top;
          bottom = canvas.Viewport.VisibleRegion.Bottom;
          d = m_p0.X;
          x = m_p1.X;
          break;
        case SplitMode.Horizontal:
          top = m_p0.Y;
          bottom = m_p1.Y;
          d = canvas.Viewport.VisibleRegion.Left;
          x = canvas.Viewport.VisibleRegion.Right;
          break;
      }
      top = canvas.Viewport.ProjectY(top);
      bottom = canvas.Viewport.ProjectY(bottom);
      d = canvas.Viewport.ProjectX(d);
      x = canvas.Viewport.ProjectX(x);
      if (m_mode == SplitMode.Vertical)
      {
        top -= 5f;
        bottom += 5f;
      }
      else
      {
        d -= 5f;
        x += 5f;
      }
      RectangleF rect = new RectangleF();
      if (m_mode == SplitMode.Vertical)
      {
        rect = RectangleF.FromLTRB(Math.Min(d, x), top, Math.Max(d, x), bottom);
      }
      else
      {
        rect = RectangleF.FromLTRB(d, Math.Min(top, bottom), x, Math.Max(top, bottom));
      }
      var brush = new HatchBrush(HatchStyle.ZigZag, Color.FromArgb(100, Color.White), Color.FromArgb(150, Color.White));
      var penBorder = new Pen(Color.Black);
      penBorder.DashPattern = new float[] { 2, 2 };

      var oldMatrix = canvas.Graphics.Transform;
      canvas.Graphics.ResetTransform();

      GraphicsPath path = null;
      var mousedown = GH_Convert.ToPoint(canvas.Viewport.ProjectPoint(m_p0));
      switch (m_mode)
      {
        case SplitMode.Vertical:
          // No arrow is drawn while the mouse is still level with the mouse-down point.
          if (m_p1.X > m_p0.X)
          {
            path = ArrowRight(mousedown.X, mousedown.Y, Convert.ToInt32(x));
          }
          else if (m_p1.X < m_p0.X)
          {
            path = ArrowLeft(mousedown.X, mousedown.Y, Convert.ToInt32(x));
          }
          break;
        case SplitMode.Horizontal:
          if (m_p1.Y > m_p0.Y)
          {
            path = ArrowDown(mousedown.X, mousedown.Y, Convert.ToInt32(bottom));
          }
          else if (m_p1.Y < m_p0.Y)
          {
            path = ArrowUp(mousedown.X, mousedown.Y, Convert.ToInt32(bottom));
          }
          break;
      }
      if (path != null)
      {
        // Clipping keeps the arrow inside the band, so it appears to grow as the gap widens.
        canvas.Graphics.SetClip(rect);
        canvas.Graphics.FillPath(brush, path);
        canvas.Graphics.ResetClip();
        path.Dispose();
        path = null;
      }

      canvas.Graphics.SmoothingMode = SmoothingMode.None;
      if (m_mode == SplitMode.Vertical)
      {
        canvas.Graphics.FillRectangle(brush, rect);
        canvas.Graphics.DrawLine(penBorder, d, top, d, bottom);
        canvas.Graphics.DrawLine(penBorder, x, top, x, bottom);
      }
      else
      {
        canvas.Graphics.FillRectangle(brush, rect);
        canvas.Graphics.DrawLine(penBorder, d, top, x, top);
        canvas.Graphics.DrawLine(penBorder, d, bottom, x, bottom);
      }

      // Restores the canvas transform reset above so later drawing stays in canvas space.
      canvas.Graphics.Transform = oldMatrix;
      brush.Dispose();
      penBorder.Dispose();
    }
    /// <summary>
    /// Centres a capsule 10 pixels below the top of the control, 20 pixels high and 20 pixels wider
    /// than the text. Example: width 800 and text 240 give diff (800 - 240) / 2 - 10 = 270, so the
    /// capsule spans X 270 to 530.
    /// </summary>
    private void DrawAltMessage(GH_Canvas canvas)
    {
      var oldMatrix = canvas.Graphics.Transform;
      canvas.Graphics.ResetTransform();

      Rectangle capsuleRect = canvas.ClientRectangle;
      capsuleRect.Y += 10;
      capsuleRect.Height = 20;
      var text = "Tap ALT to toggle separation direction";
      var txtLength = GH_FontServer.StringWidth(text, GH_FontServer.StandardItalic);
      var diff = (capsuleRect.Width - txtLength) / 2;
      diff -= 10;
      capsuleRect.Inflate(-diff, 0);
      GH_Capsule capsule = GH_Capsule.CreateCapsule(capsuleRect, GH_Palette.White);
      capsule.Render(canvas.Graphics, false, false, false);
      capsule.Dispose();
      canvas.Graphics.DrawString(text, GH_FontServer.StandardItalic, Brushes.Black, capsuleRect, GH_TextRenderingConstants.CenterCenter);

      canvas.Graphics.Transform = oldMatrix;
    }

    /// <summary>
    /// The arrow head runs from the tip back 50 pixels; the shaft tail sits at basex or at least 10
    /// pixels behind the head. Example: base 100, tip 300 gives head base 250 and tail 100; tip 130
    /// gives head base 80 and tail 70. The open figure is closed implicitly when FillPath fills it.
    /// </summary>
    private GraphicsPath ArrowRight(int basex, int basey, int tipx)
    {
      var tipX = tipx;
      var beginX = tipX - 50;

      var rctStart = Math.Min(basex, beginX - 10);

      var beginY = basey;
      var fulltop = beginY - 50;
      var halftop = beginY - ArrowSize;
      var halfbottom = beginY + ArrowSize;
      var fullbottom = beginY + 50;

      var path = new GraphicsPath();
      path.AddLines(new Point[] 
      {
        new Point(tipX, beginY),
        new Point(beginX, fullbottom),
        new Point(beginX, halfbottom),
        new Point(rctStart, halfbottom),
        new Point(rctStart, halftop),
        new Point(beginX, halftop),
        new Point(beginX, fulltop)
      });
      
      return path;
    }
    /// <summary>
    /// Mirror of ArrowRight: the head base lies 50 pixels right of the tip and the tail at least 10
    /// pixels beyond it.
    /// </summary>
    private GraphicsPath ArrowLeft(int basex, int basey, int tipx)
    {
      var tipX = tipx;
      var beginX = tipX + 50;

      var rctStart = Math.Max(basex, beginX + 10);

      var beginY = basey;
      var fulltop = beginY - 50;
      var halftop = beginY - ArrowSize;
      var halfbottom = beginY + ArrowSize;
      var fullbottom = beginY + 50;

      var path = new GraphicsPath();
      path.AddLines(new Point[] 
      {
        new Point(tipX, beginY),
        new Point(beginX, fullbottom),
        new Point(beginX, halfbottom),
        new Point(rctStart, halfbottom),
        new Point(rctStart, halftop),
        new Point(beginX, halftop),
        new Point(beginX, fulltop)
      });

      return path;
    }
    /// <summary>
    /// Same shape as ArrowLeft with axes swapped; here fulltop through fullbottom hold X positions
    /// around basex.
    /// </summary>
    private GraphicsPath ArrowUp(int basex, int basey, int tipy)
    {
      var tipY = tipy;
      var beginY = tipY + 50;

      var rctStart = Math.Max(basey, beginY + 10);

      var beginX = basex;
      var fulltop = beginX - 50;
      var halftop = beginX - ArrowSize;
      var halfbottom = beginX + ArrowSize;
      var fullbottom = beginX + 50;

      var path = new GraphicsPath();
      path.AddLines(new Point[] 
      {
        new Point(beginX, tipY),
        new Point(fullbottom, beginY),
        new Point(halfbottom, beginY),
        new Point(halfbottom, rctStart),
        new Point(halftop, rctStart),
        new Point(halftop, beginY),
        new Point(fulltop, beginY)
      });

      return path;
    }
    /// <summary>
    /// Mirror of ArrowUp: the head base lies 50 pixels above the tip and the tail at least 10
    /// pixels above that.
    /// </summary>
    private GraphicsPath ArrowDown(int basex, int basey, int tipy)
    {
      var tipY = tipy;
      var beginY = tipY - 50;

      var rctStart = Math.Min(basey, beginY - 10);

      var beginX = basex;
      var fulltop = beginX - 50;
      var halftop = beginX - ArrowSize;
      var halfbottom = beginX + ArrowSize;
      var fullbottom = beginX + 50;

      var path = new GraphicsPath();
      path.AddLines(new Point[] 
      {
        new Point(beginX, tipY),
        new Point(fullbottom, beginY),
        new Point(halfbottom, beginY),
        new Point(halfbottom, rctStart),
        new Point(halftop, rctStart),
        new Point(halftop, beginY),
        new Point(fulltop, beginY)
      });

      return path;
    }
  }
}
