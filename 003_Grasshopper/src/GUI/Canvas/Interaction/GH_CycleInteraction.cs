using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Resources;
using System.Drawing.Drawing2D;

namespace Grasshopper.GUI.Canvas.Interaction
{
  /// <summary>
  /// This interaction manages document cycling.
  /// When active, this interaction filters all keyboard events and draws an overlay
  /// on the canvas.
  /// </summary>
  public class GH_CycleInteraction : GH_AbstractInteraction
  {
    #region members

    /// <summary>
    /// Remembered so releasing the tool only swaps documents when the choice differs.
    /// </summary>
    private GH_Document m_activedoc;
    private List<Rectangle> m_docboxes;
    private List<GH_Document> m_documents;
    private int m_docindex;
    private Bitmap m_canvasimage;

    #endregion

    #region constructor

    /// <summary>
    /// Create a new CycleInteraction.
    /// </summary>
    /// <param name="parentCanvas">Canvas that owns this interaction.</param>
    public GH_CycleInteraction(GH_Canvas parentCanvas)
      : base(parentCanvas, new GH_CanvasMouseEvent(), true)
    {
      // Get active document
      m_activedoc = Canvas.Document;

      // Build document list.
      m_documents = new List<GH_Document>();
      m_docboxes = new List<Rectangle>();
      // The list is a snapshot; documents opened or closed meanwhile are not reflected.
      for (int i = 0; i <= Instances.DocumentServer.DocumentCount - 1; i++)
      {
        m_documents.Add(Instances.DocumentServer[i]);
        m_docboxes.Add(Rectangle.Empty);
      }

      // Determine initial index.
      m_docindex = m_documents.IndexOf(m_activedoc) + 1;
      if (m_docindex == Instances.DocumentServer.DocumentCount) { m_docindex = 0; }

      // The overlay shows a darkened grey copy of the canvas; blurring runs off the UI thread.
      m_canvasimage = parentCanvas.GetCanvasScreenBuffer(GH_CanvasMode.Thumbnail);
      if (m_canvasimage != null)
      {
        GH_MemoryBitmap memBitmap = new GH_MemoryBitmap(m_canvasimage);
        // Scales RGB by 0.25 to dim the image before the grey-scale pass.
        memBitmap.Filter_Multiply(GH_BitmapChannel.RGB, 0.25, 255);
        memBitmap.Filter_GreyScale();
        memBitmap.Release(true);

        Thread backgroundThread = new Thread(BlurCanvasImage);
        backgroundThread.Priority = ThreadPriority.BelowNormal;
        backgroundThread.Start();
      }

      // Set event.
      parentCanvas.CanvasPostPaintWidgets += CanvasPaintPostWidgets;
    }

    /// <summary>
    /// Unhooking the paint event is required, otherwise the canvas would keep drawing the overlay
    /// after release.
    /// </summary>
    public override void Destroy()
    {
      // Stop events.
      Canvas.CanvasPostPaintWidgets -= CanvasPaintPostWidgets;
      if (m_canvasimage != null)
      {
        m_canvasimage.Dispose();
        m_canvasimage = null;
      }

      base.Destroy();
    }

    #endregion

    #region image manipulation
    private delegate void BlankDelegate();
    /// <summary>
    /// Each pass blurs a clone and swaps the field, so the painter never draws a bitmap being
    /// changed; 100 passes each trigger a repaint.
    /// </summary>
    void BlurCanvasImage()
    {
      try
      {
        for (int i = 0; i <= 99; i++)
        {
          Image image = m_canvasimage;
          // Destroy nulls the image, which ends the loop early.
          if (image == null) { return; }
          image = (Image)(image.Clone());
          GH_MemoryBitmap memBitmap = new GH_MemoryBitmap(image);
          memBitmap.Filter_Blur();
          memBitmap.Release(true);

          m_canvasimage = image as Bitmap;

          GH_Canvas canvas = Canvas;
          if (canvas == null) { return; }

          // Refresh must run on the UI thread, hence Invoke.
          canvas.Invoke(new BlankDelegate(canvas.Refresh));
        }
      }
      catch (Exception) { }
    }
    #endregion

    /// <summary>
    /// Losing focus ends cycling so the overlay is not left up without the Control key held.
    /// </summary>
    public override bool DeactivateOnFocusLoss
    {
      get
      {
        return true;
      }
    }

    #region events
    /// <summary>
    /// Respond to key down events in the canvas.
    /// </summary>
    /// <param name="sender">Object that initiated the event.</param>
    /// <param name="e">Key information.</param>
    /// <returns></returns>
    public override GH_ObjectResponse RespondToKeyDown(GH_Canvas sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Escape:
          {
            return GH_ObjectResponse.Release;
          }
        case Keys.Tab:
          {
            // Tab advances with wrap-around, e.g. with 3 documents the index goes 2 then 0.
            m_docindex++;
            if (m_docindex == Instances.DocumentServer.DocumentCount) { m_docindex = 0; }
            sender.Refresh();
            return GH_ObjectResponse.Handled;
          }
      } // end switch

      return GH_ObjectResponse.Ignore;
    }
    /// <summary>
    /// Respond to key up events in the canvas.
    /// Here we only care for the CTRL key up event, in that case we will release our tool and the 
    /// corresponding canvas document.
    /// </summary>
    /// <param name="sender">Object that initiated the event.</param>
    /// <param name="e">Event information.</param>
    /// <returns></returns>
    public override GH_ObjectResponse RespondToKeyUp(GH_Canvas sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        // Releasing Control commits the chosen document and ends the tool.
        case Keys.Control:
        case Keys.ControlKey:
          // Unhooked before Refresh so the repaint no longer shows the overlay.
          sender.CanvasPostPaintWidgets -= CanvasPaintPostWidgets;
          sender.Refresh();

          if (!ReferenceEquals(m_activedoc, m_documents[m_docindex]))
          {
            sender.Document = m_documents[m_docindex];
            // Only a document that has actually changed is recalculated.
            sender.Document.NewSolution(false);
          }

          return GH_ObjectResponse.Release;
        default:
          return GH_ObjectResponse.Ignore;
      }
    }
    /// <summary>
    /// Respond to mouse double click events in the canvas.
    /// Here we will suppress mouse double click events, as to keep the 
    /// canvas identical if the tool is released.
    /// </summary>
    /// <param name="sender">Object that initiated the event.</param>
    /// <param name="e">Event information.</param>
    /// <returns></returns>
    public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      return GH_ObjectResponse.Handled;
    }
    /// <summary>
    /// Respond to mouse move events in the canvas.
    /// Here we will determine if the mouse is moving inside one of the Document boxes.
    /// </summary>
    /// <param name="sender">Object that initiated the event.</param>
    /// <param name="e">Event information.</param>
    /// <returns></returns>
    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      // Boxes stay empty until the first paint, so hovering does nothing before then.
      for (int i = 0; i <= m_docboxes.Count - 1; i++)
      {
        if (m_docboxes[i].Contains(e.ControlLocation))
        {
          if (i != m_docindex)
          {
            m_docindex = i;
            sender.Refresh();
          }
          break;
        }
      }
      return GH_ObjectResponse.Handled;
    }
    /// <summary>
    /// Respond to mouse up events in the canvas.
    /// Here we will ignore all mouse up events.
    /// </summary>
    /// <param name="sender">Object that initiated the event.</param>
    /// <param name="e">Event information.</param>
    /// <returns></returns>
    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      return GH_ObjectResponse.Handled;
    }
    /// <summary>
    /// Respond to mouse down events in the canvas.
    /// Here we will trick a left mouse button down event into a key up event.
    /// </summary>
    /// <param name="sender">Object that initiated the event.</param>
    /// <param name="e">Event information.</param>
    /// <returns></returns>
    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      // A left click commits the selection as if Control were released.
      if (e.Button == MouseButtons.Left)
        return RespondToKeyUp(sender, new KeyEventArgs(Keys.ControlKey));
      return GH_ObjectResponse.Handled;
    }
    #endregion

    #region Rendering

    private void CanvasPaintPostWidgets(GH_Canvas sender)
    {
      sender.Graphics.SmoothingMode = SmoothingMode.HighQuality;
      sender.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
      sender.Graphics.ResetTransform();
      Rectangle r = m_canvas.ClientRectangle;
      // Inflated by 2 so the fill covers the edges of the client area.
      r.Inflate(2, 2);
      if (m_canvasimage == null)
      {
        HatchBrush hatch = new HatchBrush(HatchStyle.DarkUpwardDiagonal, Color.FromArgb(230, Color.White), Color.FromArgb(200, Color.White));
        sender.Graphics.FillRectangle(hatch, r);
        hatch.Dispose();
      }
      else
        sender.Graphics.DrawImage(m_canvasimage, 0, 0, m_canvasimage.Width, m_canvasimage.Height);

      int x = 32;
      int y = 32;
      for (int i = 0; i <= m_documents.Count - 1; i++)
      {
        RenderDocThumb(sender.Graphics, m_documents[i], i, ref x, ref y);
      } // end for
    }

    private void RenderDocThumb(Graphics G, GH_Document doc, int i, ref int x, ref int y)
    {
      Rectangle image_box = new Rectangle(new Point(x, y), GH_Canvas.ThumbnailSize);
      Rectangle strip_box = image_box;
      strip_box.Y = strip_box.Bottom;
      strip_box.Height = 20;
      // The hit box covers the thumbnail and its 20-pixel caption strip; mouse moves read it back.
      m_docboxes[i] = Rectangle.Union(image_box, strip_box);

      if (i == m_docindex)
      {
        Rectangle hl_box = m_docboxes[i]; hl_box.Inflate(5, 5);
        GraphicsPath hl_path = GH_CapsuleRenderEngine.CreateRoundedRectangle(hl_box, 5);

        Brush hl_brush = GH_GraphicsUtil.HighlightBrush();
        Pen hl_pen = GH_GraphicsUtil.HighlightPen();

        G.FillPath(hl_brush, hl_path);
        G.DrawPath(hl_pen, hl_path);

        hl_path.Dispose();
        hl_pen.Dispose();
        hl_brush.Dispose();
      }

      Bitmap thumb = m_documents[i].Thumbnail;
      if (thumb == null)
        GH_GraphicsUtil.RenderCenteredIcon(G, image_box, Res_FileIcons.MRU_Unknown_32x36);
      else
        G.DrawImage(thumb, image_box);

      G.DrawString(doc.DisplayName, GH_FontServer.Standard, Brushes.Black, strip_box, GH_TextRenderingConstants.CenterCenter);

      // Layout flows left to right with 32-pixel gaps and wraps to a new row when the next
      // thumbnail plus 16 pixels would pass the right edge.
      x = image_box.Right + 32;
      if (x + image_box.Width + 16 > m_canvas.ClientRectangle.Right)
      {
        x = 32;
        y = strip_box.Bottom + 32;
      }
    }

    #endregion
  } // end class
}
