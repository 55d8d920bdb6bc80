/*
 * Implements two drag interactions that link a Galapagos object to other objects on the canvas.
 * One adds, removes or replaces entries in the object's gene input list; the other sets the
 * object's single fitness Output. Each interaction subscribes to the canvas post-paint event in
 * its constructor, to draw a live wire from the object's grip to the cursor or to the hovered
 * target, and unsubscribes in Destroy. Mouse moves update the point and the target and refresh the
 * canvas. Mouse up commits the link with an undo record, and Escape or Cancel drops it. Auto-pan
 * runs for the whole lifetime of each interaction.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Parameters;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI.Canvas.Interaction;

namespace GalapagosComponents
{
  /// <summary>
  /// Drag interaction that starts at the gene grip. The modifier keys held at release decide
  /// whether the hovered target replaces, joins or leaves the source's Inputs list.
  /// </summary>
  public class GalapagosGenomeLinker : GH_AbstractInteraction
  {
    /// <summary>
    /// Undoes the constructor's setup. If the paint handler stayed attached, the canvas would keep
    /// drawing this wire after the interaction had ended.
    /// </summary>
    public override void Destroy()
    {
      m_canvas.CanvasPostPaintObjects -= new GH_Canvas.CanvasPostPaintObjectsEventHandler(Canvas_PostPaintObjects);
      m_canvas.StopAutoPan();
      base.Destroy();
    }
    public GalapagosGenomeLinker(GH_Canvas canvas, GH_CanvasMouseEvent c_event, GalapagosObject source) : base(canvas, c_event, true)
    {
      m_source = source;

      // The default cursor is set here because FixCursor returns early in its default case while
      // m_mode still holds its zero value, Replace.
      Grasshopper.Instances.CursorServer.AttachCursor(this.Canvas, "GH_Genome");

      FixCursor();

      canvas.StartAutoPan();
      canvas.CanvasPostPaintObjects += new GH_Canvas.CanvasPostPaintObjectsEventHandler(Canvas_PostPaintObjects);
    }

    /// <summary>
    /// Keeps the cursor and m_mode in step with the modifier keys, and attaches a new cursor only
    /// when the mode changes. The match is exact, so Shift and Control held together match neither
    /// case and fall to Replace.
    /// </summary>
    private void FixCursor()
    {
      switch (Control.ModifierKeys)
      {
        case Keys.Shift:
          if (m_mode == LinkMode.Add) return;
          Grasshopper.Instances.CursorServer.AttachCursor(this.Canvas, "GH_AddGenome");
          m_mode = LinkMode.Add;
          break;

        case Keys.Control:
          if (m_mode == LinkMode.Remove) return;
          Grasshopper.Instances.CursorServer.AttachCursor(this.Canvas, "GH_RemoveGenome");
          m_mode = LinkMode.Remove;
          break;

        default:
          if (m_mode == LinkMode.Replace) return;
          Grasshopper.Instances.CursorServer.AttachCursor(this.Canvas, "GH_Genome");
          m_mode = LinkMode.Replace;
          break;
      }
    }

    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      base.RespondToMouseMove(sender, e);

      // Called on every move, so a modifier pressed in the middle of a drag updates the cursor at
      // once.
      FixCursor();

      if (!m_active) return GH_ObjectResponse.Ignore;

      GH_Document doc = sender.Document;
      if (doc == null) return GH_ObjectResponse.Ignore;

      m_point = e.CanvasLocation;

      m_target = null;
      // Hit-tests within 3 canvas units. Only number sliders and gene list objects qualify;
      // anything else leaves m_target null, and the wire then ends at the cursor.
      IGH_DocumentObject obj = doc.FindObject(m_point, 3);
      if (obj != null)
      {
        if (obj is GH_NumberSlider) m_target = obj;
        if (obj is GalapagosGeneListObject)
          m_target = obj;
      }
      // The refresh causes a repaint, which runs Canvas_PostPaintObjects with the new point and
      // target.
      sender.Refresh();

      return GH_ObjectResponse.Handled;
    }

    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      Grasshopper.Instances.CursorServer.ResetCursor(sender);

      if (!m_active) return GH_ObjectResponse.Release;
      if (m_target == null) return GH_ObjectResponse.Release;

      // Reads the keys again at release instead of using m_mode, with the same exact matching as
      // FixCursor.
      switch (Control.ModifierKeys)
      {
        case Keys.Shift:
          // Add and Remove do nothing, and record no undo, when the guid is already present or
          // already absent.
          if (!m_source.Inputs.Contains(m_target.InstanceGuid))
          {
            m_source.RecordUndoEvent("Add Gene");
            m_source.Inputs.Add(m_target.InstanceGuid);
          }
          break;


        case Keys.Control:
          if (m_source.Inputs.Contains(m_target.InstanceGuid))
          {
            m_source.RecordUndoEvent("Remove Gene");
            m_source.Inputs.Remove(m_target.InstanceGuid);
          }
          break;

        default:
          // If the target is already the only input, replacing would change nothing, so it returns
          // without an undo record. Otherwise the list is cleared down to this one guid.
          if (m_source.Inputs.Count == 1 && m_source.IsInput(m_target.InstanceGuid))
          {
            return GH_ObjectResponse.Release;
          }
          else
          {
            m_source.RecordUndoEvent("Set Gene");
            m_source.Inputs.Clear();
            m_source.Inputs.Add(m_target.InstanceGuid);
          }
          break;
      }
      return GH_ObjectResponse.Release;
    }

    public override GH_ObjectResponse RespondToKeyUp(GH_Canvas sender, KeyEventArgs e)
    {
      FixCursor();
      return GH_ObjectResponse.Ignore;

    }
    public override GH_ObjectResponse RespondToKeyDown(GH_Canvas sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Escape:
        case Keys.Cancel:
          // Inputs is edited only on mouse up, so dropping both references here leaves the source
          // unchanged.
          m_source = null;
          m_target = null;
          Grasshopper.Instances.CursorServer.ResetCursor(sender);
          return GH_ObjectResponse.Release;
      }
      FixCursor();
      return GH_ObjectResponse.Ignore;
    }

    private enum LinkMode
    {
      Replace = 0,
      Add = 1,
      Remove = 2,
    }

    private GalapagosObject m_source;
    private IGH_DocumentObject m_target;
    private LinkMode m_mode;
    /// <summary>
    /// NaN until the first mouse move, so the paint handler draws nothing before a location is
    /// known.
    /// </summary>
    private PointF m_point = new PointF(float.NaN, float.NaN);
    /// <summary>
    /// Draws the pending wire from the gene grip to the target's bounds, or to a 2x2 box at the
    /// cursor when nothing valid is hovered. Exceptions while drawing are swallowed, so a failure
    /// only skips the wire for that paint.
    /// </summary>
    private void Canvas_PostPaintObjects(GH_Canvas sender)
    {
      try
      {
        if (float.IsNaN(m_point.X) || float.IsNaN(m_point.Y)) return;
        sender.Graphics.SmoothingMode = SmoothingMode.HighQuality;


        PointF pt_source = ((GalapagosObjectAttributes)m_source.Attributes).GeneGrip;
        RectangleF bx_target = new RectangleF(m_point, new SizeF(2, 2));

        if (m_target != null)
        {
          bx_target = m_target.Attributes.Bounds;
          bx_target.Inflate(0, 0);
        }

        GraphicsPath path = GalapagosObjectAttributes.SourceWirePath(pt_source, bx_target);
        if (path != null) Canvas.Graphics.DrawPath(GalapagosObjectAttributes.SourceWire_Thick, path);
      }
      catch (Exception)
      {

      }
    }

  }
  /// <summary>
  /// Drag interaction that starts at the fitness grip. It points the source's Output at one number
  /// or generic parameter that is not an input.
  /// </summary>
  public class GalapagosFitnessLinker : GH_AbstractInteraction
  {
    public override void Destroy()
    {
      m_canvas.StopAutoPan();
      m_canvas.CanvasPostPaintObjects -= new GH_Canvas.CanvasPostPaintObjectsEventHandler(Canvas_PostPaintObjects);
      base.Destroy();
    }
    public GalapagosFitnessLinker(GH_Canvas canvas, GH_CanvasMouseEvent c_event, GalapagosObject source)
      : base(canvas, c_event, true)
    {
      m_source = source;

      canvas.StartAutoPan();
      canvas.CanvasPostPaintObjects += new GH_Canvas.CanvasPostPaintObjectsEventHandler(Canvas_PostPaintObjects);

      Grasshopper.Instances.CursorServer.AttachCursor(this.Canvas, "GH_NewWire");
    }
    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      base.RespondToMouseMove(sender, e);

      if (!m_active) return GH_ObjectResponse.Ignore;

      GH_Document doc = sender.Document;
      if (doc == null) return GH_ObjectResponse.Ignore;

      m_point = e.CanvasLocation;

      m_target = null;
      // Tries a direct hit on an object first, then falls back to searching for a grip within 12
      // units of the point.
      IGH_Attributes att = doc.FindAttribute(m_point, false);
      if (att == null)
      {
        att = doc.FindAttributeByGrip(m_point, false, 12);
      }

      if (att != null)
      {
        IGH_DocumentObject obj = att.DocObject;
        // Only number and generic parameters qualify, and parameters of kind input are rejected.
        if (obj is Param_Number || obj is Param_GenericObject)
        {
          m_target = (IGH_Param)obj;
          if (m_target.Kind == GH_ParamKind.input) m_target = null;
        }
      }

      sender.Refresh();
      return GH_ObjectResponse.Handled;
    }

    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      Grasshopper.Instances.CursorServer.ResetCursor(sender);

      if (!m_active) return GH_ObjectResponse.Release;
      if (m_target == null) return GH_ObjectResponse.Release;

      // This linker has no modes: any valid target overwrites the single Output guid, even when it
      // is the same guid.
      m_source.RecordUndoEvent("Fitness Target");
      m_source.Output = m_target.InstanceGuid;

      return GH_ObjectResponse.Release;
    }

    public override GH_ObjectResponse RespondToKeyUp(GH_Canvas sender, KeyEventArgs e)
    {
      return GH_ObjectResponse.Ignore;
    }
    public override GH_ObjectResponse RespondToKeyDown(GH_Canvas sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Escape:
        case Keys.Cancel:
          m_source = null;
          m_target = null;
          Grasshopper.Instances.CursorServer.ResetCursor(sender);
          return GH_ObjectResponse.Release;
      }
      return GH_ObjectResponse.Ignore;
    }

    private GalapagosObject m_source;
    private IGH_Param m_target;
    private PointF m_point = new PointF(float.NaN, float.NaN);
    private void Canvas_PostPaintObjects(GH_Canvas sender)
    {
      if (float.IsNaN(m_point.X) || float.IsNaN(m_point.Y)) return;

      try
      {
        sender.Graphics.SmoothingMode = SmoothingMode.HighQuality;

        PointF pt_source = ((GalapagosObjectAttributes)m_source.Attributes).FitnessGrip;
        RectangleF bx_target = new RectangleF(m_point, new SizeF(2, 2));

        if (m_target != null) bx_target = m_target.Attributes.Bounds;

        GraphicsPath path = null;
        // A top-level parameter, or no target at all, gets the floating wire shape. A parameter
        // that belongs to another object gets the linked shape.
        if (m_target == null || m_target.Attributes.IsTopLevel)
        {
          path = GalapagosObjectAttributes.FloatingTargetWirePath(pt_source, bx_target);
        }
        else
        {
          path = GalapagosObjectAttributes.LinkedTargetWirePath(pt_source, bx_target);
        }
        if (path != null) Canvas.Graphics.DrawPath(GalapagosObjectAttributes.TargetWire_Thick, path);
      }
      catch (Exception)
      {

      }
    }
  }
}
