using System;
using System.Drawing.Drawing2D;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Rhino.Geometry;
using Rhino.UI;

namespace Grasshopper.GUI.Canvas.Interaction
{
  /// <summary>
  /// Freehand sketch tool. Each left-button drag becomes one polyline in m_markup.Marks.
  /// Right-click, Return or accepting the dialog adds the markup to the document; Escape or denying
  /// the dialog discards every stroke.
  /// </summary>
  public class GH_SketchInteraction : GH_AbstractInteraction
  {
    #region fields
    //display form
    protected GH_MarkupAttributesForm m_dlg;

    //visual
    protected Polyline m_stripe;
    /// <summary>
    /// Screen feedback only. The strokes that are kept live in m_markup.Marks; this path is just
    /// drawn over the canvas while sketching.
    /// </summary>
    protected GraphicsPath m_path;
    protected System.Drawing.PointF m_point;

    //Flag if the object has been released by a button click on the dialog
    protected bool m_externalrelease = false;
    #endregion

    protected GH_Markup m_markup = new GH_Markup();

    #region constructor
    public GH_SketchInteraction(GH_Canvas iParent) : base(iParent, new GH_CanvasMouseEvent(), false)
    {
      //Hook into the canvas PostPaintObjects event
      m_canvas.CanvasPostPaintObjects += Canvas_PostPaintObjects;

      Instances.CursorServer.AttachCursor(iParent, "GH_Pencil");

      // Must run before ReadAttributes(Att) below, because Att casts m_markup.Attributes.
      m_markup.CreateAttributes();

      m_dlg = new GH_MarkupAttributesForm();
      // The dialog opens with the markup's current attributes and is placed at the canvas's
      // top-left corner in screen coordinates.
      m_dlg.Attributes.ReadAttributes(Att);

      var pt = iParent.PointToScreen(new System.Drawing.Point(0, 0));
      m_dlg.Location = new Eto.Drawing.Point(pt.X, pt.Y);
      m_dlg.Owner = Canvas.FindForm().ToEto();
      m_dlg.Show();

      //Rhino will swallow keyboard presses if used excessively...
      System.Windows.Forms.Application.DoEvents();

      //hook into dialog events
      m_dlg.Attributes.AttributesChanged += AttributesChanged;
      m_dlg.Attributes.AttributesAccepted += OnAttributesAccepted;
      m_dlg.Attributes.AttributesDenied += OnAttributesDenied;
    }
    #endregion

    /// <summary>
    /// Unhooking the paint handler keeps the canvas from calling into this interaction after it has
    /// been released.
    /// </summary>
    public override void Destroy()
    {
      m_canvas.CanvasPostPaintObjects -= Canvas_PostPaintObjects;
      base.Destroy();
    }

    protected GH_MarkupAttributes Att
    {
      get { return (GH_MarkupAttributes) m_markup.Attributes; }
    }

    #region visual cues/feedback

    // in order to show the line, we hook into the paint objects methods of the graphics surface

    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      base.RespondToMouseMove(sender, e);
      // if the button isn't pressed, then don't do nuthanks
      if (e.Button != System.Windows.Forms.MouseButtons.Left) return GH_ObjectResponse.Ignore;
      
      //trick to make sure after mouse down/move that the dialog is back in focus and receiving key strokes
      m_dlg.Focus();
      var v = new Point3d(e.CanvasX, e.CanvasY, 0);

      // make the base of new marker/
      if (m_stripe == null)
      {
        m_stripe = new Polyline();
        m_stripe.Add(e.CanvasX, e.CanvasY, 0);
      }
      else
      {
        // Points closer than 2 canvas units to the last kept point are dropped, which thins the
        // stroke and ignores jitter.
        if (m_stripe.Last().DistanceTo(v) >= 2.0) m_stripe.Add(e.CanvasX, e.CanvasY, 0);
      }

      if (m_path == null) m_path = new GraphicsPath();


      // With only one stripe point the loop never runs, so the feedback path starts once the
      // stripe has a second point.
      var pointCount = m_stripe.Count() - 2;
      for (var i = 0; i <= pointCount; i++)
      {
        System.Drawing.PointF oldpoint = m_point;
        System.Drawing.PointF newpoint = e.CanvasLocation;

        // This is a per-axis test, unlike the distance test above. A move of (1.5, 1.5) is 2.12
        // units away, so it adds a stripe point but no feedback segment.
        if ((System.Math.Abs(oldpoint.X - newpoint.X) > 2) ||
            System.Math.Abs(oldpoint.Y - newpoint.Y) > 2)
        {
          m_path.AddLine(oldpoint, newpoint);
          m_point = e.CanvasLocation;
        }
      }
      // Repaint now so the PostPaintObjects handler draws the growing path during the drag.
      sender.Refresh();

      //sketch interaction does not do anything with hovered items....
      return GH_ObjectResponse.Ignore;
    }

    #endregion

    #region left-mouse button down

    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      switch (e.Button)
      {
        case System.Windows.Forms.MouseButtons.Left:
          // The next feedback segment starts from this point, not from the end of the previous
          // stroke.
          m_point = e.CanvasLocation;
          

          if (m_path == null) m_path = new GraphicsPath();
          // A new figure keeps this stroke from being joined to the end of the previous stroke by
          // a line.
          m_path.StartFigure();

          // Any stripe left without a mouse-up is replaced here and never reaches Marks.
          m_stripe = new Polyline();
          m_stripe.Add(e.CanvasX, e.CanvasY, 0);

          // The dialog is null once it has been closed and cleared. It is reopened with the same
          // placement and handlers as in the constructor.
          if (m_dlg == null)
          {
            m_dlg = new GH_MarkupAttributesForm();
            m_dlg.Attributes.ReadAttributes(Att);

            var pt = sender.PointToScreen(new System.Drawing.Point(0, 0));
            m_dlg.Location = new Eto.Drawing.Point(pt.X, pt.Y);
            m_dlg.Owner = Canvas.FindForm().ToEto();
            m_dlg.Show();

            //Rhino will swallow keyboard presses if used excessively...
            System.Windows.Forms.Application.DoEvents();

            //hook into dialog events
            m_dlg.Attributes.AttributesChanged += AttributesChanged;
            m_dlg.Attributes.AttributesAccepted += OnAttributesAccepted;
            m_dlg.Attributes.AttributesDenied += OnAttributesDenied;
          }

          return GH_ObjectResponse.Ignore;
        // Right-click ends the whole sketch. A stroke still in m_stripe is not in Marks, so it is
        // not included.
        case System.Windows.Forms.MouseButtons.Right:
          // finish the marker
          Complete();
          return GH_ObjectResponse.Release;
        default:
          return GH_ObjectResponse.Ignore;
      }
    }

    #endregion

    #region left-mouse button up

    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      switch (e.Button)
      {
        case System.Windows.Forms.MouseButtons.Left:
          // finish the stripe, and add it to the list
          if (m_stripe != null)
          {
            // A click without movement leaves a single point, and single-point stripes are
            // discarded.
            if (m_stripe.Count() > 1)
            {
              m_markup.Marks.Add(m_stripe);
            }
            m_stripe = null;
          }

          break;
      }
      return GH_ObjectResponse.Ignore;
    }

    #endregion

    #region key down

    public override GH_ObjectResponse RespondToKeyDown(GH_Canvas sender, System.Windows.Forms.KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case System.Windows.Forms.Keys.Escape:
        case System.Windows.Forms.Keys.Cancel:
          // Escape discards every stroke, not just the current one, and releases the interaction.
          if (m_dlg != null)
          {
            m_dlg.Close();
            m_dlg = null;
          }
          if (m_markup != null) m_markup.Marks.Clear();
          // Reset the feedback
          if (m_path != null)
          {
            m_path.Reset();
            m_path.Dispose();
          }

          return GH_ObjectResponse.Release;
        case System.Windows.Forms.Keys.Return:
          // finish the sketch
          Complete();

          return GH_ObjectResponse.Release;
      }
      return GH_ObjectResponse.Ignore;
    }

    #endregion

    #region form event handler delegates

    protected void AttributesChanged(GH_MarkupAttributesPanel sender)
    {
      if (sender == null) return;
      if (Att == null) return;
      // Copies the dialog values onto the markup and repaints, so the feedback pen shows the
      // change straight away.
      sender.WriteAttributes(Att);
      Instances.InvalidateCanvas();
    }

    protected void OnAttributesAccepted(GH_MarkupAttributesPanel sender)
    {
      try
      {
        Complete();
        m_externalrelease = true;
        // Clearing the active interaction is what ends this tool after the dialog is accepted.
        m_canvas.ActiveInteraction = null;
      }
      catch (Exception ex)
      {
        Tracing.Assert(new Guid("{AD310541-8168-4eb7-8E1E-1FEE218DCD4F}"),
          "An error occured inside the OnAttributesAccepted handler", ex);
        // The error is reported to the user rather than let escape from the dialog's event.
        System.Windows.Forms.MessageBox.Show("Sketch attributes could not be set. We don't know why though…", null, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
      }
    }

    protected void OnAttributesDenied(GH_MarkupAttributesPanel sender)
    {
      if (m_dlg != null)
      {

        // Unhooked before closing, so a closed dialog no longer drives this interaction.
        m_dlg.Attributes.AttributesDenied -= OnAttributesDenied;
        m_dlg.Attributes.AttributesAccepted -= OnAttributesAccepted;

        m_dlg.Visible = false;
        m_dlg.Close();
        m_dlg = null;
      }

      if (m_markup != null) m_markup.Marks.Clear();
      // Reset the feedback
      if (m_path != null) m_path.Reset();
      if (m_canvas != null) m_canvas.ActiveInteraction = null;
    }

    private void Canvas_PostPaintObjects(GH_Canvas sender)
    {
      try
      {
        m_canvas.Graphics.SmoothingMode = SmoothingMode.HighQuality;
        // A path needs at least two points before there is anything to draw.
        if (Att != null)
          if (m_path != null)
            if (m_path.PointCount > 1)
              m_canvas.Graphics.DrawPath(Att.Pen_Enabled(m_canvas), m_path);
      }
      catch (Exception ex)
      {
        // Exceptions are traced and swallowed so that canvas painting carries on.
        Tracing.Assert(new Guid("{DDCE523F-BE96-430c-9299-74771491D8E9}"),
          "An exception was thrown during GH_MarkupInteraction.Regen()" + Environment.NewLine + ex.Message, ex);
      }
    }

    #endregion

    /// <summary>
    /// Resets the cursor, makes sure the canvas holds a real document, closes the dialog, then adds
    /// the markup to the document.
    /// </summary>
    protected void Complete()
    {
      Instances.CursorServer.ResetCursor(Canvas);
      // it is possible that the user presses the key shortcut while the focus is on a 
      // non-document canvas, so we first have to be sure that the document is a real one
      if (!Canvas.IsDocument)
      {
        // if not, make sure there is no prompt, and then begin a new document
        var doc = Instances.DocumentServer.AddNewDocument();
        // The new document takes over the current view, so the sketch lands where it was drawn on
        // screen.
        doc.Properties.ViewTarget = Canvas.Viewport.Target;
        doc.Properties.ZoomFactor = Canvas.Viewport.Zoom;
        Canvas.Document = doc;
      }

      if (m_dlg != null)
      {
        m_dlg.Close();
        m_dlg = null;
      }

      // Must run before AddObject so the markup goes in with current attribute data.
      m_markup.UpdateAttributeData();

      // add the cloud to the document
      Canvas.Document.AddObject(m_markup, false, int.MaxValue);
      // Expires the cached layout so it is rebuilt from the marks that were just added.
      m_markup.Attributes.ExpireLayout();
      if (m_path != null)
      {
        m_path.Dispose();
        m_path = null;
      }

    }//--end of complete()
  }
}
