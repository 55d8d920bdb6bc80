/*
 * Moves, or on mouse-up duplicates, the canvas's selected objects while the mouse is held down.
 * The constructor gathers the attributes of every selected object, replacing each selected group
 * by its non-group members. It stores each attribute's starting pivot as an anchor and builds an
 * undo pivot record before anything moves. If exactly one attribute is gathered, it also builds
 * horizontal snap guides from that object's wired parameters. Each mouse move recomputes every
 * pivot from its anchor plus the mouse offset; tapping Alt switches to Copy, which restores the
 * anchors and paints offset ghost boxes until mouse-up pastes real copies.
 */
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Parameters;
using System.Drawing;

namespace Grasshopper.GUI.Canvas.Interaction
{
  public class GH_DragInteraction : GH_AbstractInteraction
  {
    /// <summary>
    /// Starts as Drag, the enum's zero value, and changes only through the Alt toggle in
    /// RespondToKeyDown.
    /// </summary>
    private Mode m_mode;
    /// <summary>
    /// m_att and m_anchors are parallel lists, filled only through AddAttribute: m_anchors[i] is
    /// the pivot m_att[i] had when it was added, and every move or restore is computed from it.
    /// </summary>
    private List<IGH_Attributes> m_att = new List<IGH_Attributes>();
    private List<PointF> m_anchors = new List<PointF>();
    /// <summary>
    /// Stays null when the canvas has no document; RespondToMouseUp checks for that before
    /// recording.
    /// </summary>
    private GH_UndoRecord m_undo_record;

    public GH_DragInteraction(GH_Canvas canvas, GH_CanvasMouseEvent e) : base(canvas, e, true)
    {
      canvas.StartAutoPan();

      GH_Document doc = canvas.Document;
      if (doc != null)
      {
        // Both Contains checks stop an attribute being added twice, for example when an object is
        // selected and also sits in a selected group, or belongs to two selected groups.
        foreach (IGH_DocumentObject obj in canvas.Document.Objects)
        {
          if (!obj.Attributes.Selected) continue;
          if (obj is GH_Group)
          {
            GH_Group gr = (GH_Group)obj;
            List<IGH_DocumentObject> li = gr.ObjectsRecursive();
            foreach (IGH_DocumentObject ho in li)
            {
              // Groups are not moved themselves, only the objects inside them.
              if (ho is GH_Group) continue;
              if (m_att.Contains(ho.Attributes)) continue;
              AddAttribute(ho.Attributes);
            }
          }
          else
          {
            if (!m_att.Contains(obj.Attributes)) AddAttribute(obj.Attributes);
          }
        }
        var docobjects = new List<IGH_DocumentObject>();
        foreach (IGH_Attributes att in m_att)
        {
          docobjects.Add(att.DocObject);
        }
        m_undo_record = m_canvas.Document.UndoUtil.CreatePivotEvent("Drag", docobjects);

        // Guides come only from this one attribute, so a multi-object drag never snaps.
        if (m_att.Count == 1)
          AddSnapAttributes(m_att[0]);

        // Unsubscribed in Destroy, which also stops the auto-pan started above.
        canvas.CanvasPostPaintObjects += CanvasPostPaintObjects;
      }
    }

    public override void Destroy()
    {
      m_canvas.StopAutoPan();
      m_canvas.CanvasPostPaintObjects -= CanvasPostPaintObjects;
      base.Destroy();
    }

    readonly List<SnapGuide> _guides = new List<SnapGuide>();

    /// <summary>
    /// For each wired parameter in the attribute's tree, the guide target is the Y a pivot needs so
    /// that this grip lines up with a connected grip. Example: pivot Y 100, input grip Y 110,
    /// source output grip Y 200 gives diffY = -10 and a guide at 190; the pivot at 190 puts the
    /// grip at 200 if the grip moves with the pivot. Each guide spans the whole X range.
    /// </summary>
    public void AddSnapAttributes(IGH_Attributes attribute)
    {
      var temp = new List<IGH_Attributes>();
      attribute.AppendToAttributeTree(temp);

      var oldPivot = attribute.Pivot;

      float refY = oldPivot.Y;

      foreach (IGH_Attributes att in temp)
      {
        if (!(att.DocObject is IGH_Param))
          continue;

        var p = (IGH_Param)att.DocObject;
        // Parameters without wires have nothing to line up with.
        if (p.SourceCount == 0 && p.Recipients.Count == 0)
          continue;

        // sink's y
        float sinkY = 0;
        var recipients = new List<float>();
        // The input grip takes priority; with neither grip, sinkY stays 0.
        if (att.HasInputGrip)
          sinkY = att.InputGrip.Y;
        else if (att.HasOutputGrip)
          sinkY = att.OutputGrip.Y;

        foreach (var recp in p.Sources)
          recipients.Add(recp.Attributes.OutputGrip.Y);
        foreach (var recp in p.Recipients)
          recipients.Add(recp.Attributes.InputGrip.Y);

        if (recipients.Count == 0)
          continue;

        var diffY = refY - sinkY;
        foreach (var recipient in recipients)
        {
          _guides.Add(SnapGuide.CreateHorizontal(recipient + diffY, SnapRadius));
        }
      }
    }

    public void AddAttribute(IGH_Attributes attribute)
    {
      m_att.Add(attribute);
      m_anchors.Add(attribute.Pivot);
    }

    public int AttributeCount
    {
      get { return m_att.Count; }
    }

    /// <summary>
    /// Puts every attribute back at its anchor; used by Escape and when entering Copy mode.
    /// </summary>
    private void RestoreObjects()
    {
      for (int i = 0; i <= m_att.Count - 1; i++)
      {
        m_att[i].Pivot = m_anchors[i];
        m_att[i].ExpireLayout();
        m_att[i].PerformLayout();
      }
    }

    private void DragObjects(GH_CanvasMouseEvent e)
    {
      // The offset is measured from the mouse-down point, not the previous move, so positions
      // never build up drift.
      float dx = e.CanvasX - m_canvas_mousedown.X;
      float dy = e.CanvasY - m_canvas_mousedown.Y;
      // Only Shift alone counts, so Ctrl+Shift neither locks the axis nor disables snapping. The
      // smaller component is dropped: dx 30, dy 5 gives dy 0, and a tie zeroes dy.
      if (Control.ModifierKeys == Keys.Shift)
      {
        if (Math.Abs(dx) < Math.Abs(dy))
          dx = 0;
        else
          dy = 0;
      }
      for (int i = 0; i <= m_att.Count - 1; i++)
      {
        var pivot = new PointF(m_anchors[i].X + dx, m_anchors[i].Y + dy);
        if (Control.ModifierKeys != Keys.Shift)
          pivot = SnapToGuides(pivot);

        m_att[i].Pivot = pivot;
        m_att[i].ExpireLayout();
        m_att[i].PerformLayout();
      }
    }

    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      // A right click during the drag is swallowed, so it never reaches the base handler.
      if (e.Button == MouseButtons.Right)
        return GH_ObjectResponse.Handled;
      else
        return base.RespondToMouseDown(sender, e);
    }

    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      base.RespondToMouseMove(sender, e);
      // The base handler decides when the interaction becomes active; until then nothing moves.
      if (!m_active)
        return GH_ObjectResponse.Ignore;

      switch (m_mode)
      {
        case Mode.Drag:
          DragObjects(e);
          break;
        case Mode.Copy:
          //Do nothing, maintain position.
          break;
      }

      sender.Refresh();
      return GH_ObjectResponse.Ignore;
    }

    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      // Copy mode copies the gathered objects by instance id to the local clipboard and pastes
      // them into a separate document. There they are shifted by the mouse offset and given new
      // ids, then merged into the canvas document as one undoable add.
      if (m_mode == Mode.Copy)
      {
        float dx = e.CanvasX - m_canvas_mousedown.X;
        float dy = e.CanvasY - m_canvas_mousedown.Y;
        var att_guids = new List<Guid>();
        for (int i = 0; i <= m_att.Count - 1; i++)
        {
          att_guids.Add(m_att[i].InstanceGuid);
        }

        var doc = new GH_DocumentIO(sender.Document);
        doc.Copy(GH_ClipboardType.Local, att_guids);
        // A failed paste ends the interaction with nothing added.
        if (!doc.Paste(GH_ClipboardType.Local))
          return GH_ObjectResponse.Release;

        //Set pivots.
        for (int i = 0; i <= doc.Document.ObjectCount - 1; i++)
        {
          doc.Document.Objects[i].Attributes.Pivot = doc.Document.Objects[i].Attributes.Pivot + new SizeF(dx, dy);
          doc.Document.Objects[i].Attributes.ExpireLayout();
          doc.Document.Objects[i].Attributes.PerformLayout();
        }

        doc.Document.SelectAll();
        doc.Document.ExpireSolution();
        doc.Document.MutateAllIds();
        // Taken before the merge, so the undo event lists exactly the pasted objects.
        var mod_objects = doc.Document.Objects;

        sender.Document.DeselectAll();
        sender.Document.MergeDocument(doc.Document);
        sender.Document.UndoUtil.RecordAddObjectEvent("Copy", mod_objects);
        sender.Document.NewSolution(false);
      }
      else
      {
        // A click without movement records no pivot undo event.
        if (e.CanvasLocation != m_canvas_mousedown)
        {
          if (m_undo_record != null)
          {
            sender.Document.UndoUtil.RecordEvent(m_undo_record);
          }
        }
      }

      if (IsActive)
      {
        Canvas.Document.Modified();
      }
      
      return GH_ObjectResponse.Release;
    }

    public override GH_ObjectResponse RespondToKeyDown(GH_Canvas sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        // Restores the anchors before releasing, so a cancelled drag leaves every pivot as it
        // started.
        case Keys.Escape:
        case Keys.Cancel:
          RestoreObjects();
          return GH_ObjectResponse.Release;
        case Keys.Alt:
        case Keys.Menu:
          // Held Alt repeats key-down events; m_alt_up stays false until key-up, so one press
          // toggles only once.
          if (!m_alt_up)
            return GH_ObjectResponse.Ignore;

          m_alt_up = false;
          switch (m_mode)
          {
            case Mode.Copy:
              Point current = m_canvas.PointToClient(Cursor.Position);
              // Objects are moved at once to the current cursor position, instead of waiting for
              // the next mouse move.
              var dummy_event = new GH_CanvasMouseEvent(m_canvas.Viewport, new MouseEventArgs(MouseButtons.Left, 1, current.X, current.Y, 0));

              m_mode = Mode.Drag;
              DragObjects(dummy_event);
              Instances.CursorServer.ResetCursor(m_canvas);
              m_canvas.Refresh();
              break;
            case Mode.Drag:
              m_mode = Mode.Copy;
              RestoreObjects();
              Instances.CursorServer.AttachCursor(m_canvas, "GH_DragCopy");
              m_canvas.Refresh();
              break;
          }

          return GH_ObjectResponse.Handled;
        default:
          return GH_ObjectResponse.Ignore;
      }
    }

    public override GH_ObjectResponse RespondToKeyUp(GH_Canvas sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Menu:
        case Keys.Alt:
          m_alt_up = true;
          break;
      }
      return base.RespondToKeyUp(sender, e);
    }

    enum Mode
    {
      Drag,
      Copy
    }

    bool m_alt_up = true; //Used to make sure that the same hotkey up event isn't fired multiple times.

    #region alignment
    enum SnapType
    {
      None,
      Horizontal,
      Vertical
    }

    /// <summary>
    /// _data holds, in order, radius, target, minimum and maximum, as the properties below read it.
    /// </summary>
    class SnapGuide
    {

      readonly SnapType _type;
      readonly float[] _data;

      private SnapGuide(SnapType type, float[] data)
      {
        this._type = type;
        this._data = data.Clone() as float[];
        if (this._data == null)
          throw new ArgumentNullException("data");
      }

      internal static SnapGuide CreateHorizontal(float y, float radius)
      {
        return CreateHorizontal(y, radius, float.MinValue, float.MaxValue);
      }

      internal static SnapGuide CreateHorizontal(float y, float radius, float x0, float x1)
      {
        return new SnapGuide(SnapType.Horizontal, new[] {radius, y, x0, x1});
      }

      internal float Radius { get { return this._data[0]; } }
      internal float Target { get { return this._data[1]; } }
      internal float Minimum { get { return this._data[2]; } }
      internal float Maximum { get { return this._data[3]; } }
    
      /// <summary>
      /// A horizontal guide replaces Y with Target and clamps X into [Minimum, Maximum]; with the
      /// default full range X is unchanged.
      /// </summary>
      internal PointF SnapTo(PointF point)
      {
        switch (this._type)
        {
          case SnapType.Horizontal:
            var pt1 = point;
            pt1.Y = this.Target;
            pt1.X = Math.Max(pt1.X, Minimum);
            pt1.X = Math.Min(pt1.X, Maximum);
            return pt1;

          case SnapType.Vertical:
            var pt2 = point;
            pt2.X = this.Target;
            pt2.Y = Math.Max(pt2.Y, Minimum);
            pt2.Y = Math.Min(pt2.Y, Maximum);
            return pt2;
        }
        return point;
      }

      /// <summary>
      /// Distance from the point to its snapped position; for a full-range horizontal guide this is
      /// |Y - Target|. Type None returns float.MaxValue, so it never falls within a radius.
      /// </summary>
      internal float DistanceTo(PointF point)
      {
        switch (this._type)
        {
          case SnapType.Horizontal:
            var pt1 = point;
            pt1.Y = this.Target;
            pt1.X = Math.Max(pt1.X, Minimum);
            pt1.X = Math.Min(pt1.X, Maximum);
            return GH_GraphicsUtil.Distance(point, pt1);

          case SnapType.Vertical:
            var pt2 = point;
            pt2.X = this.Target;
            pt2.Y = Math.Max(pt2.Y, Minimum);
            pt2.Y = Math.Min(pt2.Y, Maximum);
            return GH_GraphicsUtil.Distance(point, pt2);
        }
        return float.MaxValue;
      }
    }

    const float SnapRadius = 4;

    /// <summary>
    /// Guides farther than their own radius are ignored and the closest remaining one wins; on a
    /// tie the first added is kept. Example: pivot Y 102 with guides at 100 and 105 picks 100
    /// (distance 2 against 3).
    /// </summary>
    SnapGuide NearestGuide(PointF pivot)
    {
      float minDistance = float.MaxValue;
      SnapGuide guide = null;
      foreach (var g in this._guides)
      {
        var d = g.DistanceTo(pivot);
        if (d > g.Radius)
          continue;
        if (d < minDistance)
        {
          minDistance = d;
          guide = g;
        }
      }

      return guide;
    }

    PointF SnapToGuides(PointF pivot)
    {

      var g = NearestGuide(pivot);
      if (g == null)
        return pivot;

      pivot = g.SnapTo(pivot);
      return pivot;
    }

    /// <summary>
    /// In Copy mode each attribute's bounds are shifted by cursor minus mouse-down and drawn as
    /// translucent boxes in canvas space; the ZoomInverse pen width keeps the border about one
    /// screen pixel wide at any zoom.
    /// </summary>
    void CanvasPostPaintObjects(GH_Canvas sender)
    {
      if (m_mode == Mode.Copy)
      {
        // Draw temporary objects
        Pen borderPen = new Pen(GH_Skin.canvas_edge, sender.Viewport.ZoomInverse);
        SolidBrush boxBrush = new SolidBrush(Color.FromArgb(100, GH_GraphicsUtil.ForegroundColour(GH_Skin.canvas_edge, 255)));

        PointF offset = new PointF(sender.CursorCanvasPosition.X - m_canvas_mousedown.X, sender.CursorCanvasPosition.Y - m_canvas_mousedown.Y);
        for (int i = 0; i <= m_att.Count - 1; i++)
        {
          RectangleF R = m_att[i].Bounds;
          R.Offset(offset);
          Rectangle r = GH_Convert.ToRectangle(R);
          sender.Graphics.FillRectangle(boxBrush, r);
          sender.Graphics.DrawRectangle(borderPen, r);
        }
        borderPen.Dispose();
        boxBrush.Dispose();
      }
    }
    #endregion
  }
}
