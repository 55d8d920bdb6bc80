using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.GUI.Canvas.Interaction
{
  /// <summary>
  /// This interaction is created when the user drags a wire
  /// from a parameter grip inside a document canvas.
  /// </summary>
  public class GH_WireInteraction : GH_AbstractInteraction
  {
    /// <summary>
    /// The mode only follows the cursor feedback; the actual wire edit reads ModifierKeys again on
    /// mouse up.
    /// </summary>
    private enum LinkMode : int
    {
      Replace = 0,
      Add = 1,
      Remove = 2
    }

    /// <summary>
    /// Source parameter.
    /// </summary>
    private IGH_Param m_source;

    /// <summary>
    /// Target parameter over which the cursor is hovering.
    /// </summary>
    private IGH_Param m_target;

    /// <summary>
    /// Current linking mode.
    /// </summary>
    private LinkMode m_mode;

    /// <summary>
    /// True if the interaction was started with an input grip, false otherwise.
    /// </summary>
    private bool m_dragfrominput = true;

    /// <summary>
    /// Point that needs to be connected to the start grip.
    /// </summary>
    private PointF m_point = new PointF(float.NaN, float.NaN);

    /// <summary>
    /// Instantiate a new Wire interaction.
    /// </summary>
    /// <param name="iParent">Owner of the interaction.</param>
    /// <param name="mEvent">Mouse event that initiated the interaction.</param>
    /// <param name="Source">Source parameter where the interaction was initiated.</param>
    public GH_WireInteraction(GH_Canvas iParent, GH_CanvasMouseEvent mEvent, IGH_Param Source)
      : base(iParent, mEvent, true)
    {
      // Auto-pan and the overlay hook are undone in Destroy.
      iParent.StartAutoPan();
      iParent.CanvasPostPaintObjects += Canvas_DrawOverlay;

      m_source = Source;
      switch (Source.Kind)
      {
        case GH_ParamKind.input:
          m_dragfrominput = true;
          break;
        case GH_ParamKind.output:
          m_dragfrominput = false;
          break;
        case GH_ParamKind.floating:
          // A floating parameter drags from whichever grip it has; with both, the one nearer the
          // click on X wins.
          if (Source.Attributes.HasInputGrip == false)
          {
            m_dragfrominput = false;
          }
          else if (Source.Attributes.HasOutputGrip == false)
          {
            m_dragfrominput = true;
          }
          else if (Math.Abs(Source.Attributes.OutputGrip.X - mEvent.CanvasX) < Math.Abs(Source.Attributes.InputGrip.X - mEvent.CanvasX))
          {
            m_dragfrominput = false;
          }
          else
          {
            m_dragfrominput = true;
          }

          break;
        default:
          break;
      }

      Instances.CursorServer.AttachCursor(Canvas, "GH_NewWire");
      // FixCursor starts from Replace, so only Shift or Control change the cursor here.
      FixCursor();
    }

    public override void Destroy()
    {
      Canvas.StopAutoPan();
      Canvas.CanvasPostPaintObjects -= Canvas_DrawOverlay;
      base.Destroy();
    }

    /// <summary>
    /// Refresh the wire cursor based on the keyboard state.
    /// </summary>
    private void FixCursor()
    {
      switch (Control.ModifierKeys)
      {
        case Keys.Shift:
          if (m_mode != LinkMode.Add)
          {
            Instances.CursorServer.AttachCursor(Canvas, "GH_AddWire");
            m_mode = LinkMode.Add;
          }
          break;
        case Keys.Control:
          if (m_mode != LinkMode.Remove)
          {
            Instances.CursorServer.AttachCursor(Canvas, "GH_RemoveWire");
            m_mode = LinkMode.Remove;
          }
          break;
        default:
          if (m_mode != LinkMode.Replace)
          {
            Instances.CursorServer.AttachCursor(Canvas, "GH_NewWire");
            m_mode = LinkMode.Replace;
          }
          break;
      }
    }

    /// <summary>
    /// Respond to mouse movement messages.
    /// </summary>
    /// <param name="sender">Canvas that initiated the event.</param>
    /// <param name="e">Event information.</param>
    /// <returns></returns>
    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      base.RespondToMouseMove(sender, e);
      FixCursor();

      if (!m_active) { return GH_ObjectResponse.Ignore; }

      GH_Document doc = sender.Document;
      if (doc == null) { return GH_ObjectResponse.Ignore; }

      m_point = e.CanvasLocation;
      m_target = null;

      // Searches within 20 units for the grip on the opposite side of the drag start.
      IGH_Attributes att = doc.FindAttributeByGrip(e.CanvasLocation, false, !m_dragfrominput, m_dragfrominput, 20);
      if (att == null)
      {
        Canvas.Refresh();
        return GH_ObjectResponse.Handled;
      }

      // Wiring an object to itself is refused, including between two parameters of the same
      // component.
      if (ReferenceEquals(att.GetTopLevel.DocObject, m_source.Attributes.GetTopLevel.DocObject))
      {
        // Self-reference
        Canvas.Refresh();
        return GH_ObjectResponse.Handled;
      }

      // The grip owner must itself be a parameter, not a component.
      if (!(att.DocObject is IGH_Param))
      {
        // Incorrect type
        Canvas.Refresh();
        return GH_ObjectResponse.Handled;
      }

      // We hit a grip, it's in the right spot and it's of the right object type.
      m_target = att.DocObject as IGH_Param;
      // The wire end snaps to the target's facing grip.
      if (m_dragfrominput)
        m_point = m_target.Attributes.OutputGrip;
      else
        m_point = m_target.Attributes.InputGrip;

      Canvas.Refresh();
      return GH_ObjectResponse.Handled;
    }

    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      switch (e.Button)
      {
        case MouseButtons.Left:

          return GH_ObjectResponse.Handled;

        case MouseButtons.Right:

          if (!m_active) { return GH_ObjectResponse.Handled; }
          if (Canvas.IsDocument == false) { return GH_ObjectResponse.Release; }

          if (m_target != null)
          {
            // The parameter that receives the wire is always the input-side one, whichever end the
            // drag began from.
            IGH_Param source = m_dragfrominput ? m_source : m_target;
            IGH_Param target = m_dragfrominput ? m_target : m_source;

            // A right click while dragging applies the wire and keeps the tool running, so several
            // wires can be made in one drag.
            Canvas.Document.AutoSave(GH_AutoSaveTrigger.wire_event);

            // Unlike mouse up, this path does not consult Canvas.Validator.
            switch (Control.ModifierKeys)
            {
              case Keys.Shift:
                Canvas.Document.UndoUtil.RecordWireEvent("Add wire", source);
                source.AddSource(target);
                break;
              case Keys.Control:
                // Recording and removing only when the wire exists keeps undo free of no-op
                // entries.
                if (source.Sources.Contains(target))
                {
                  Canvas.Document.UndoUtil.RecordWireEvent("Remove wire", source);
                  source.RemoveSource(target);
                }
                break;
              default:
                Canvas.Document.UndoUtil.RecordWireEvent("New wire", source);
                // Replace mode drops all existing inputs before adding the new one.
                source.RemoveAllSources();
                source.AddSource(target);
                break;
            }

          }

          sender.Document.NewSolution(false);
          return GH_ObjectResponse.Handled;

        default:

          // Any other mouse button will be ignored, so as not to confuse the user.
          return GH_ObjectResponse.Handled;
      }
    }

    /// <summary>
    /// React to mouse up events in the canvase.
    /// In this case, the wire interaction will be released.
    /// </summary>
    /// <param name="sender">Canvas that initiated the event.</param>
    /// <param name="e">Event information.</param>
    /// <returns></returns>
    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      switch (e.Button)
      {
        case MouseButtons.Left:

          Instances.CursorServer.ResetCursor(sender);

          // The cursor is reset before every exit on left release.
          if (!m_active) { return GH_ObjectResponse.Release; }
          if (Canvas.IsDocument == false) { return GH_ObjectResponse.Release; }

          if (m_target != null)
          {
            IGH_Param source = m_dragfrominput ? m_source : m_target;
            IGH_Param target = m_dragfrominput ? m_target : m_source;

            Canvas.Document.AutoSave(GH_AutoSaveTrigger.wire_event);

            switch (Control.ModifierKeys)
            {
              case Keys.Shift:
                // A refused edit ends the tool without an undo record or solution.
                if (Canvas.Validator.CanCreateWire(target, source) == false) { return GH_ObjectResponse.Release; }
                Canvas.Document.UndoUtil.RecordWireEvent("Add wire", source);
                source.AddSource(target);
                break;
              case Keys.Control:
                if (Canvas.Validator.CanDeleteWire(target, source) == false) { return GH_ObjectResponse.Release; }
                if (source.Sources.Contains(target))
                {
                  Canvas.Document.UndoUtil.RecordWireEvent("Remove wire", source);
                  source.RemoveSource(target);
                }
                break;
              default:
                if (Canvas.Validator.CanCreateWire(target, source) == false) { return GH_ObjectResponse.Release; }
                Canvas.Document.UndoUtil.RecordWireEvent("New wire", source);
                source.RemoveAllSources();
                source.AddSource(target);
                break;
            }
          }
          else
          {
            return GH_ObjectResponse.Release;
          }

          // The solution is recalculated only when a target was present and the edit was allowed.
          sender.Document.NewSolution(false);
          return GH_ObjectResponse.Release;

        case MouseButtons.Right:

          return GH_ObjectResponse.Handled;

        default:

          // Any other mouse button will be ignored, so as not to confuse the user.
          return GH_ObjectResponse.Handled;
      }
    }

    /// <summary>
    /// Respond to key up events on the cavas.
    /// Fix the cursor but don't close the wire tool.
    /// </summary>
    /// <param name="sender">Object that initiated the event.</param>
    /// <param name="e">Event information.</param>
    /// <returns></returns>
    public override GH_ObjectResponse RespondToKeyUp(GH_Canvas sender, KeyEventArgs e)
    {
      FixCursor();
      return GH_ObjectResponse.Handled;
    }
    /// <summary>
    /// Respond to key down events on the cavas.
    /// Fix the cursor or close the tool if the key is the Escape key.
    /// </summary>
    /// <param name="sender">Object that initiated the event.</param>
    /// <param name="e">Event information.</param>
    /// <returns></returns>
    public override GH_ObjectResponse RespondToKeyDown(GH_Canvas sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Escape:
        case Keys.Cancel:
          Instances.CursorServer.ResetCursor(sender);
          return GH_ObjectResponse.Release;

        default:
          FixCursor();
          return GH_ObjectResponse.Handled;
      }
    }

    #region Rendering
    /// <summary>
    /// Draw overlay when cursor interacts with canvas.
    /// </summary>
    /// <param name="sender"></param>
    private void Canvas_DrawOverlay(GH_Canvas sender)
    {
      // Nothing is drawn until the mouse has moved at least once.
      if (float.IsNaN(m_point.X)) { return; }
      if (float.IsNaN(m_point.Y)) { return; }

      PointF pt_A = new PointF();
      PointF pt_B = new PointF();
      GH_WireDirection dir_A = GH_WireDirection.left;
      GH_WireDirection dir_B = GH_WireDirection.left;
      bool sel_A = false;
      bool sel_B = false;
      GH_WireType type = GH_WireType.@dynamic;

      try
      {
        sender.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

        pt_B = m_point;
        // An unattached end is drawn as a dynamic wire; snapped to a target it becomes generic and
        // shows selection.
        if (m_target == null)
        {
          type = GH_WireType.dynamic;
          sel_A = false;
          sel_B = false;

          if (m_dragfrominput)
          {
            pt_A = m_source.Attributes.InputGrip;
            dir_A = GH_WireDirection.left;
            dir_B = GH_WireDirection.right;
          }
          else
          {
            pt_A = m_source.Attributes.OutputGrip;
            dir_A = GH_WireDirection.right;
            dir_B = GH_WireDirection.left;
          }
        }
        else
        {
          type = GH_WireType.generic;
          sel_A = m_source.Attributes.Selected;
          sel_B = m_target.Attributes.Selected;

          if (m_dragfrominput)
          {
            pt_A = m_source.Attributes.InputGrip;
            dir_A = GH_WireDirection.left;
            dir_B = GH_WireDirection.right;
          }
          else
          {
            pt_A = m_source.Attributes.OutputGrip;
            dir_A = GH_WireDirection.right;
            dir_B = GH_WireDirection.left;
          }
        }

        sender.Painter.DrawConnection(pt_A, pt_B, dir_A, dir_B, sel_A, sel_B, type);
      }
      catch (Exception ex)
      {
        // Drawing errors are reported with the wire's values instead of propagating out of the
        // paint handler.
        string error = "An error occured during Wire drawing: " + ex.Message + Environment.NewLine;

        error += "Data dump:" + Environment.NewLine;
        error += string.Format("pt_A({0},{1})", pt_A.X, pt_A.Y) + Environment.NewLine;
        error += string.Format("pt_B({0},{1})", pt_B.X, pt_B.Y) + Environment.NewLine;
        error += string.Format("dir_A({0})", dir_A) + Environment.NewLine;
        error += string.Format("dir_B({0})", dir_B) + Environment.NewLine;
        error += string.Format("sel(A:{0}  B:{1})", sel_A, sel_B) + Environment.NewLine;
        error += string.Format("Type: {0}", type);

        Tracing.Assert(new Guid("{67D94565-3B7B-4e42-AEFB-213B4EAB27C0}"), error, ex);
      }
    }
    #endregion
  }
}
