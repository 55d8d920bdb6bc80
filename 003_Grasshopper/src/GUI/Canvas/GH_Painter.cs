/*
 * Renders a Grasshopper canvas through the Graphics object of the GH_Canvas the painter is built
 * for. It draws the background (fill, grid and shadow edge, or one flat colour in thumbnail or
 * mono mode), then the document objects through their attributes, then overlays such as pivot
 * crosses, recipient cones and solution-phase labels. Wires go through DrawConnection: it drops
 * invisible ones, builds a Bezier with ConnectionPath, and picks a pen by wire type whose brush
 * comes from GenerateWirePen_Fill according to which ends are selected. The painter holds the
 * canvas reference and a paranoid flag; once an exception sets the flag, object drawing switches
 * to a loop that catches errors per object.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Text;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Undo.Actions;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Resources;
using Rhino;
using Rhino.UI;
using Rhino.Runtime;

namespace Grasshopper.GUI.Canvas
{
  /// <summary>
  /// Provides static methods for drawing things onto the canvas. This is also the place where the look of Grasshopper is determined.
  /// </summary>
  public class GH_Painter
  {
    /// <summary>
    /// Constructs a new Painter instance for a certain canvas.
    /// </summary>
    /// <param name="owner">Owner canvas.</param>
    public GH_Painter(GH_Canvas owner)
    {
      // A painter needs a canvas, since every drawing method reads its Graphics, Viewport or
      // Document from m_canvas; a null owner is reported through Tracing.Assert.
      if (owner == null) { Tracing.Assert(new Guid("{C0AC4B93-B8D0-4fdd-9492-6215B1453E6D}"), "GH_Painter cannot be constructed without a GH_Canvas."); }

      m_canvas = owner;
    }

    #region Wire Type
    /// <summary>
    /// This method returns a wire type based on a tree definition.
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public static GH_WireType DetermineWireType(IGH_Structure target)
    {
      // Classifies by shape. Null or empty structures give @null. A single path gives @null, item
      // or list for 0, 1 or more entries. Any non-empty structure with two or more paths gives
      // tree. Example: one path with 3 items yields list, and two paths with 1 item each yield
      // tree.
      if (target == null || target.IsEmpty) return GH_WireType.@null;
      switch (target.PathCount)
      {
        case 0:
          return GH_WireType.@null;
        case 1:
          if (target.Branch(0).Count == 0) return GH_WireType.@null;
          if (target.Branch(0).Count == 1) return GH_WireType.item;
          return GH_WireType.list;
        default:
          return GH_WireType.tree;
      }
    }
    #endregion

    #region Internal

    /// <summary>
    /// The property reads the canvas's Graphics on every access, so it always returns whatever
    /// Graphics the canvas holds at the moment of the call.
    /// </summary>
    internal Graphics Graphics
    {
      get { return m_canvas.Graphics; }
    }

    #endregion

    #region Painting Methods

    /// <summary>
    /// Draws the background of a canvas.
    /// </summary>
    /// <param name="viewport">Drawing instructions dependent on the viewport.</param>
    public void DrawBackground(GH_Viewport viewport)
    {
      // The visible region bounds every background fill; the fill, grid and shadow helpers compare
      // it against the canvas origin (0,0).
      RectangleF bVR = viewport.VisibleRegion; 
      GH_CanvasMode m = m_canvas.DrawingMode;

      // Thumbnails get a plain system colour and skip the skin, grid and shadow entirely.
      if (m == GH_CanvasMode.Thumbnail)
      {
        m_canvas.Graphics.FillRectangle(SystemBrushes.ControlLight, bVR);
        return;
      }

      // A mono skin likewise replaces the whole fill, grid and shadow sequence with one flat
      // colour.
      if (GH_Skin.canvas_mono)
      {
        SolidBrush SB = new SolidBrush(GH_Skin.canvas_mono_color);
        m_canvas.Graphics.FillRectangle(SB, bVR);
        SB.Dispose();
        return;
      }

      // The order matters: the fill is painted first so that the grid lines and the shadow and
      // edge along the origin land on top of it.
      DrawCanvasFill(viewport, bVR);
      DrawCanvasGrid(viewport, bVR);
      DrawCanvasShadowEdge(viewport, bVR);
    }
    /// <summary>
    /// Draws all the objects in foreground.
    /// </summary>
    /// <param name="doc">Document containing objects to be drawn.</param>
    /// <param name="channel">Channel to draw in.</param>
    public void DrawMiddleGround(GH_Document doc, GH_CanvasChannel channel)
    {
      if (doc == null) { Tracing.Assert(new Guid("{A335EC0E-B22D-4766-A0EA-1F9726F563BD}"), "Cannot draw a NULL document."); }

      // These quality settings are set once here and apply to every object rendered in this pass,
      // unless an object's own renderer changes them.
      m_canvas.Graphics.SmoothingMode = SmoothingMode.HighQuality;
      m_canvas.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;

      // In paranoid mode each object is rendered inside its own try block, so a failing object is
      // replaced by an error box and the rest still draw. The normal path wraps the whole loop in
      // a single try, which stops at the first failure.
      if (m_paranoid_mode)
      {
        IGH_DocumentObject obj = null;
        for (int I = 0; I <= doc.ObjectCount - 1; I++)
        {
          try
          {
            obj = doc.Objects[I];
            obj.Attributes.RenderToCanvas(m_canvas, channel);
          }
          catch (Exception ex)
          {
            #region do nasty error drawing for this frame

            //Get integrity report
            StringBuilder report = new StringBuilder();
            // Walks the InnerException chain, so the box shows the outermost message first and
            // each nested cause on its own line.
            while (ex != null)
            {
              report.AppendLine(ex.Message);
              ex = ex.InnerException;
            }

            Rectangle rec = GH_Convert.ToRectangle(obj.Attributes.Bounds);
            // The text rectangle is the bounds shrunk by 3 on every side; a 100x40 box gives a
            // 94x34 text area offset by (3,3).
            Rectangle tR = rec; tR.Inflate(-3, -3);

            TextureBrush bloodDrip = new TextureBrush(Grasshopper.Resources.Res_GUI.BloodDrip_48x24, WrapMode.TileFlipXY);
            // Translating the texture to the box corner anchors the tiled image at each object's
            // top-left rather than at the canvas origin.
            bloodDrip.TranslateTransform(rec.X, rec.Y);
            // The textured strip is at most 24 units tall, the height of the texture, and shorter
            // for boxes lower than that.
            Rectangle bloodRec = rec; bloodRec.Height = Math.Min(24, rec.Height);
            // The clip is reset because the failing renderer may have left a clip region that
            // would hide part of the error box.
            m_canvas.Graphics.ResetClip();
            m_canvas.Graphics.FillRectangle(Brushes.White, rec);
            m_canvas.Graphics.FillRectangle(bloodDrip, bloodRec);
            m_canvas.Graphics.DrawString(
              report.ToString(),
              GH_FontServer.ConsoleSmall, Brushes.DarkRed,
              tR, GH_TextRenderingConstants.NearCenter);
            m_canvas.Graphics.DrawRectangle(Pens.Black, rec);
            bloodDrip.Dispose();

            #endregion
          }
          
        }

        obj = null;
      }
      else
      {
        IGH_DocumentObject obj = null;
        try
        {
          // obj tracks the object currently being rendered so that the message box can name it if
          // rendering throws.
          for (int I = 0; I <= doc.ObjectCount - 1; I++)
          {
            obj = doc.Objects[I];
            obj.Attributes.RenderToCanvas(m_canvas, channel);
          }
          obj = null;
        }
        catch (Exception ex)
        {
          HostUtils.ExceptionReport(ex);
          Dialogs.ShowMessageBox(
            "An exception was thrown inside the drawing pipeline:" + Environment.NewLine +
            "Object: " + obj.Name + Environment.NewLine +
            "Source: " + ex.Source + Environment.NewLine +
            "Type: " + ex.Message + Environment.NewLine +
            Environment.NewLine + "The Grasshopper display routines have gone into" + Environment.NewLine +
            "ultra-paranoid mode in a last-ditch attempt to" + Environment.NewLine +
            "minimize damage. One or more objects will probably" + Environment.NewLine +
            "be drawn as blank rectangles with error messages." + Environment.NewLine +
            Environment.NewLine + "Display performance might be affected for this session.",
            "Grasshopper display error");
          // Setting the flag and invalidating makes the next paint redraw the whole frame through
          // the per-object loop; nothing in this class clears the flag again.
          m_paranoid_mode = true;
          m_canvas.Invalidate();
        }
      }
    }

    /// <summary>
    /// Draws a small cross at each attribute's pivot in screen space. The world transform is saved
    /// and reset, so the crosses keep a fixed pixel size at any zoom, and it is restored at the
    /// end.
    /// </summary>
    public void DrawPivots(GH_Document doc)
    {
      Matrix transform = m_canvas.Graphics.Transform;
      float zoom = transform.Elements[0];
      m_canvas.Graphics.ResetTransform();

      using (Pen pivot_outline = new Pen(Color.White, 3.0f))
      {
        pivot_outline.StartCap = LineCap.Square;
        pivot_outline.EndCap = LineCap.Square;

        Pen pivot_fill = new Pen(Color.Black, 1.0f);
        // Half-length of each cross arm in pixels, so each arm spans from pt - 3 to pt + 3.
        float l = 3.0f;

        foreach (IGH_Attributes obj in doc.Attributes)
        {
          // ProjectPoint maps the canvas-space pivot into control coordinates, which matches the
          // reset transform; the result is rounded to whole pixels.
          PointF ptP = m_canvas.Viewport.ProjectPoint(obj.Pivot);
          Point pt = GH_Convert.ToPoint(ptP);

          // The 3-pixel white stroke with square caps goes first and the 1-pixel black stroke over
          // it, so each cross reads as black with a white halo on any background.
          m_canvas.Graphics.DrawLine(pivot_outline, pt.X, pt.Y - l, pt.X, pt.Y + l);
          m_canvas.Graphics.DrawLine(pivot_outline, pt.X - l, pt.Y, pt.X + l, pt.Y);

          m_canvas.Graphics.DrawLine(pivot_fill, pt.X, pt.Y - l, pt.X, pt.Y + l);
          m_canvas.Graphics.DrawLine(pivot_fill, pt.X - l, pt.Y, pt.X + l, pt.Y);
        }

        pivot_outline.Dispose();
        pivot_fill.Dispose();
      }

      // Restoring the saved transform is required because later drawing in the same pass works in
      // canvas coordinates.
      m_canvas.Graphics.Transform = transform;
    }
    /// <summary>
    /// Only selected attributes whose object is a parameter contribute; every other attribute is
    /// skipped.
    /// </summary>
    public void DrawRecipientLinks(GH_Document doc)
    {
      foreach (IGH_Attributes att in doc.Attributes)
      {
        if (att.Selected == false) { continue; }
        if (att.DocObject is IGH_Param)
        {
          DrawRecipientLinks((IGH_Param)att.DocObject);
        }
      }
    }
    /// <summary>
    /// For each recipient, fills and outlines a translucent magenta cone from this parameter's
    /// output grip to the recipient's bounds. The bounds are inflated by 2 so the outline does not
    /// sit on the object's edge.
    /// </summary>
    protected void DrawRecipientLinks(IGH_Param param)
    {
      // The pen width is scaled by the viewport's ZoomInverse, so the outline's on-screen width
      // does not grow as the view zooms in.
      Pen pen = new Pen(Color.DarkMagenta, m_canvas.Viewport.ZoomInverse);
      SolidBrush brush = new SolidBrush(Color.FromArgb(100, Color.Magenta));

      foreach (IGH_Param target in param.Recipients)
      {
        Rectangle rec = GH_Convert.ToRectangle(target.Attributes.Bounds);
        rec.Inflate(2, 2);

        PointF outputGrip = param.Attributes.OutputGrip;

        GraphicsPath drop = GH_GraphicsUtil.BoxViewCone(outputGrip, rec);
        // BoxViewCone can return null; recipients without a cone are simply not drawn.
        if (drop == null) { continue; }

        m_canvas.Graphics.FillPath(brush, drop);
        m_canvas.Graphics.DrawPath(pen, drop);
        drop.Dispose();
      }

      pen.Dispose();
    }

    /// <summary>
    /// Writes each active object's solution phase in a 20-unit band directly above its bounds. The
    /// text is centred horizontally and bottom-aligned, so it sits just on top of the object.
    /// </summary>
    public void DrawStateFlags(GH_Document doc)
    {
      // Elements[0] is the x scale of the transform, used here as the zoom; below 0.8 no labels
      // are drawn at all.
      float zoom = m_canvas.Graphics.Transform.Elements[0];
      if (zoom < 0.8f) { return; }

      foreach (IGH_DocumentObject obj in doc.Objects)
      {
        if (!(obj is IGH_ActiveObject)) { continue; }

        IGH_ActiveObject ao = (IGH_ActiveObject)obj;
        RectangleF bnds = ao.Attributes.Bounds;
        // Example: bounds starting at Y=100 become a band from Y=80 to Y=100.
        bnds.Height = 20.0f;
        bnds.Y -= bnds.Height;

        switch (ao.Phase)
        {
          case GH_SolutionPhase.Blank:
            {
              m_canvas.Graphics.DrawString(
                "Blank",
                GH_FontServer.StandardItalic,
                Brushes.DarkRed,
                bnds,
                GH_TextRenderingConstants.StringFormat(StringAlignment.Center, StringAlignment.Far));
              break;
            }
          case GH_SolutionPhase.Collected:
            {
              m_canvas.Graphics.DrawString(
                "Collected",
                GH_FontServer.StandardItalic,
                Brushes.DarkRed,
                bnds,
                GH_TextRenderingConstants.StringFormat(StringAlignment.Center, StringAlignment.Far));
              break;
            }
          case GH_SolutionPhase.Collecting:
            {
              m_canvas.Graphics.DrawString(
                "Collecting",
                GH_FontServer.StandardItalic,
                Brushes.DarkRed,
                bnds,
                GH_TextRenderingConstants.StringFormat(StringAlignment.Center, StringAlignment.Far));
              break;
            }
          case GH_SolutionPhase.Computed:
            {
              m_canvas.Graphics.DrawString(
                "Computed",
                GH_FontServer.StandardItalic,
                Brushes.DarkRed,
                bnds,
                GH_TextRenderingConstants.StringFormat(StringAlignment.Center, StringAlignment.Far));
              break;
            }
          case GH_SolutionPhase.Computing:
            {
              m_canvas.Graphics.DrawString(
                "Computing",
                GH_FontServer.StandardItalic,
                Brushes.DarkRed,
                bnds,
                GH_TextRenderingConstants.StringFormat(StringAlignment.Center, StringAlignment.Far));
              break;
            }
          case GH_SolutionPhase.Failed:
            {
              m_canvas.Graphics.DrawString(
                "Failed",
                GH_FontServer.StandardItalic,
                Brushes.DarkRed, bnds,
                GH_TextRenderingConstants.StringFormat(StringAlignment.Center, StringAlignment.Far));
              break;
            }
          // Any phase not matched above is labelled Unknown.
          default:
            {
              m_canvas.Graphics.DrawString(
                "Unknown",
                GH_FontServer.StandardItalic,
                Brushes.DarkRed,
                bnds,
                GH_TextRenderingConstants.StringFormat(StringAlignment.Center, StringAlignment.Far));
              break;
            }
        }
      }
    }

    /// <summary>
    /// Overlays a translucent white wash on the whole control and draws a help text in screen
    /// coordinates, then restores the saved transform.
    /// </summary>
    public void DrawNoDocumentMessage()
    {
      Matrix transform = m_canvas.Graphics.Transform;

      m_canvas.Graphics.ResetTransform();
      using (SolidBrush shade = new SolidBrush(Color.FromArgb(80, 255, 255, 255)))
      {
        using (Font font = GH_FontServer.NewFont(FontFamily.GenericSerif, 12.0f, FontStyle.Italic))
        {
          // The wash extends one pixel past every edge so that no unwashed line remains at the
          // borders.
          m_canvas.Graphics.FillRectangle(shade, -1, -1, m_canvas.Viewport.Width + 2, m_canvas.Viewport.Height + 2);
          m_canvas.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
          m_canvas.Graphics.DrawString("Either drag a new component onto the canvas,\ndouble click the canvas to create a new component\nor open an existing document via the menu or the tiles.", font, Brushes.Black, 16.0f, 16.0f);
        }
      }

      m_canvas.Graphics.Transform = transform;
    }

    /// <summary>
    /// Fills the client area with a vertical orange-to-red gradient and draws the message twice:
    /// first a faint copy offset by 2 pixels as a drop shadow, then the opaque text.
    /// </summary>
    public void DrawNULLBuffer()
    {
      Graphics g = m_canvas.Graphics;
      Rectangle rc = m_canvas.ClientRectangle;
      LinearGradientBrush gB = new LinearGradientBrush(rc, Color.OrangeRed, Color.DarkRed, LinearGradientMode.Vertical);

      g.FillRectangle(gB, m_canvas.ClientRectangle);
      g.TextRenderingHint = TextRenderingHint.AntiAlias;

      string msg = "This control is inactive during Designmode...";
      Font f = GH_FontServer.NewFont(FontFamily.GenericSansSerif, 12f, FontStyle.Bold | FontStyle.Italic);
      SolidBrush sbDark = new SolidBrush(Color.FromArgb(50, Color.Black));
      SolidBrush sbLight = new SolidBrush(Color.FromArgb(255, Color.Black));
      g.DrawString(msg, f, sbDark, 22, 22);
      g.DrawString(msg, f, sbLight, 20, 20);
      sbDark.Dispose();
      sbLight.Dispose();

      gB.Dispose();
      f.Dispose();
    }

    /// <summary>
    /// Paints background fill.
    /// </summary>
    private void DrawCanvasFill(GH_Viewport VP, RectangleF pRec)
    {
      // Documents with an Owner get a fixed bluish fill instead of the skin colour.
      Color colFill = GH_Skin.canvas_back;
      if (m_canvas.IsDocument && m_canvas.Document.Owner != null)
      {
        colFill = Color.FromArgb(165, 185, 235);
      }

      //Track the fade.
      double fade = 1.0 - GH_Canvas.ZoomFadeLow / 255.0;
      // fade goes from 1 at ZoomFadeLow 0 down to 0 at 255. With ZoomFadeLow 255, faBase is 0.94
      // and faMax1 is 1.0; with ZoomFadeLow 0, both factors become 0.97.
      double faBase = 0.94 + fade * 0.03;
      double faMax1 = 1.0 - fade * 0.03;
      Color cA = GH_GraphicsUtil.ScaleColour(colFill, faBase);
      Color cB = GH_GraphicsUtil.ScaleColour(colFill, faMax1);

      SolidBrush sbFill = new SolidBrush(colFill);  //Not scaled for easy comparison in thumbnail/screen-shot mode.
      SolidBrush sbFade = new SolidBrush(cA);  //Scaled for fancy screen mode.

      //Calculate the edges.
      float x0 = pRec.Left;
      // x1 and y1 clamp the left and top edges to the origin. The area at negative coordinates,
      // left of or above the origin, gets the fade colour, and the rest gets the plain fill.
      float x1 = Math.Max(0, x0);
      float x3 = pRec.Right;
      float y0 = pRec.Top;
      float y1 = Math.Max(0, y0);
      float y3 = pRec.Bottom;

      m_canvas.Graphics.SmoothingMode = SmoothingMode.None;
      // There are three cases. If the view lies wholly at negative x or y, it gets only fade. If
      // it starts past the origin on both axes, it gets only fill. Otherwise it straddles an axis
      // and is split at x1 and y1.
      if (x3 < 0 | y3 < 0)
      {
        //Fill entirely with the fade.
        m_canvas.Graphics.FillRectangle(sbFade, pRec);
      }
      else if (x0 > 0 & y0 > 0)
      {
        //Fill fully.
        m_canvas.Graphics.FillRectangle(sbFill, pRec);
      }
      else
      {
        // These are the sizes of the four pieces. Example: a region from (-50,-20) to (150,80)
        // gives fade strips 50 wide and 20 tall, and a plain fill of 150 by 80 starting at the
        // origin.
        float fadeOnlyX0 = Clip((x1 - x0), 0, pRec.Width);
        float fadeOnlyX1 = Clip((x3 - x1), 0, pRec.Width);
        float fadeOnlyY0 = Clip((y1 - y0), 0, pRec.Height);
        float fadeOnlyY1 = Clip((y3 - y1), 0, pRec.Height);

        // The top-left corner, the left strip and the top strip get the fade; only the quadrant at
        // or past the origin gets the plain fill.
        m_canvas.Graphics.FillRectangle(sbFade, x0, y0, fadeOnlyX0, fadeOnlyY0);
        m_canvas.Graphics.FillRectangle(sbFade, x0, y1, fadeOnlyX0, fadeOnlyY1);
        m_canvas.Graphics.FillRectangle(sbFade, x1, y0, fadeOnlyX1, fadeOnlyY0);
        m_canvas.Graphics.FillRectangle(sbFill, x1, y1, fadeOnlyX1, fadeOnlyY1);
      }

      sbFade.Dispose();
      sbFill.Dispose();
    }
    /// <summary>
    /// Paints a shadow and edge along the upper and left edges of the canvas.
    /// </summary>
    private void DrawCanvasShadowEdge(GH_Viewport viewport, RectangleF bounds)
    {
      #region the border consists of a colour and a height.

      //Colour
      int shade = Convert.ToInt32(GH_Skin.canvas_shade.A * (GH_Canvas.ZoomFadeLow / 255.0));
      // The skin's shade alpha is scaled by ZoomFadeLow/255; alpha 80 with ZoomFadeLow 128 gives
      // 40. colB is the same colour fully transparent and forms the far end of every gradient.
      Color colA = Color.FromArgb(shade, GH_Skin.canvas_shade);
      Color colB = Color.FromArgb(0, GH_Skin.canvas_shade);
      RectangleF bnd = default(RectangleF);

      //Height.
      LinearGradientBrush lgb = null;
      int _Size = GH_Skin.canvas_shade_size;
      float X0 = 0;

      // X0 and Y0 are the origin's coordinates clamped into the visible bounds, so each strip
      // starts at the origin, or at the view's edge when the origin lies beyond it.
      X0 = Math.Max(X0, bounds.Left);
      X0 = Math.Min(X0, bounds.Right);

      float Y0 = 0;
      Y0 = Math.Max(Y0, bounds.Top);
      Y0 = Math.Min(Y0, bounds.Bottom);

      // Shadows are skipped when they are nearly transparent (alpha 2 or less) or only one unit
      // deep.
      if (shade > 2 && _Size > 1)
      {
        // Top < 0 and Top > -(Height + size) mean the view reaches above y = 0 while its bottom
        // lies below -size, so the band from -size to 0 overlaps the view.
        if (bounds.Top < 0 & bounds.Top > -(bounds.Height + _Size))
        {
          // The strip spans from -size to 0 above the x axis and is 10 units wider than the view.
          // Its gradient runs from transparent at the top to the shade colour at the axis, with a
          // bell-shaped falloff.
          bnd = new RectangleF(X0, -_Size, bounds.Width + 10, _Size);
          lgb = new LinearGradientBrush(bnd, colB, colA, LinearGradientMode.Vertical);
          lgb.SetSigmaBellShape(0.99f);
          m_canvas.Graphics.FillRectangle(lgb, bnd);
          lgb.Dispose();
        }

        if (bounds.Left < 0 & bounds.Left > -(bounds.Width + _Size))
        {
          // Mirrors the top strip to the left of the y axis: transparent at the far left and
          // darkest at x = 0.
          bnd = new RectangleF(-_Size, Y0, _Size, bounds.Height + 10);
          lgb = new LinearGradientBrush(bnd, colB, colA, LinearGradientMode.Horizontal);
          lgb.SetSigmaBellShape(0.99f);
          m_canvas.Graphics.FillRectangle(lgb, bnd);
          lgb.Dispose();
        }

        // This is the square of radius size around the origin. Only its upper-left quarter is
        // filled, with a radial gradient centred on the origin, so the two strips meet in a
        // rounded corner instead of overlapping.
        bnd = new RectangleF(-_Size, -_Size, 2 * _Size, 2 * _Size);
        if (!RectangleF.Intersect(bounds, bnd).IsEmpty)
        {
          using (GraphicsPath path = new GraphicsPath())
          {
            path.AddEllipse(bnd);

            using (PathGradientBrush pgb = new PathGradientBrush(path))
            {
              pgb.CenterColor = colA;
              pgb.CenterPoint = new Point(0, 0);
              pgb.SurroundColors = new Color[] { colB };
              pgb.SetSigmaBellShape(0.99f);

              m_canvas.Graphics.FillRectangle(pgb, new RectangleF(-_Size, -_Size, _Size, _Size));
            }
          }
        }
      }

      #endregion

      #region the edge forms a highlight along the top and left edges.

      // The edge line is drawn even when the shadow is skipped. It runs along y = 0 and x = 0 for
      // the view's width or height from the clamped start, under the same overlap tests as the
      // strips.
      Pen p = new Pen(GH_Skin.canvas_edge);
      if (bounds.Top < 0 & bounds.Top > -(bounds.Height + _Size)) m_canvas.Graphics.DrawLine(p, X0, 0, X0 + bounds.Width, 0);
      if (bounds.Left < 0 & bounds.Left > -(bounds.Width + _Size)) m_canvas.Graphics.DrawLine(p, 0, Y0, 0, Y0 + bounds.Height);
      p.Dispose();

      #endregion
    }

    /// <summary>
    /// Paints texture in the form of lines (horizontal and vertical) on the canvas.
    /// </summary>
    private void DrawCanvasGrid(GH_Viewport viewport, RectangleF bounds)
    {
      //Track the fade.
      int shade = Convert.ToInt32(GH_Skin.canvas_grid.A * (GH_Canvas.ZoomFadeLow / 255.0));

      //Don't draw the grid if hidden.
      if (shade < 2) { return; }

      // The grid alpha follows the same ZoomFadeLow scaling as the canvas shadow.
      Color colGrid = Color.FromArgb(shade, GH_Skin.canvas_grid);

      int colSpacing = GH_Skin.canvas_grid_col;
      int rowSpacing = GH_Skin.canvas_grid_row;

      // Documents with an Owner use a dark blue grid with square cells of the smaller skin
      // spacing; spacings of 150 by 20 become 20 by 20.
      if (m_canvas.IsDocument && m_canvas.Document.Owner != null)
      {
        colGrid = Color.FromArgb(shade, 000, 000, 100);

        colSpacing = Math.Min(colSpacing, rowSpacing);
        rowSpacing = colSpacing;
      }


      Pen penGrid = new Pen(Color.FromArgb(shade, colGrid));

      int iX0 = 0;

      // The first column index is one below the rounded left edge divided by the spacing, so the
      // first line lies at or left of the view. Example: left -130 with spacing 50 gives
      // round(-2.6) - 1 = -4, so the lines start at x = -200.
      iX0 = Convert.ToInt32(bounds.Left / colSpacing) - 1;
      float iY0 = 0;
      iY0 = Math.Max(iY0, bounds.Top);
      iY0 = Math.Min(iY0, bounds.Bottom);

      // The int.MaxValue bound only keeps the loop open; it ends through the break once a line
      // lies past the right edge.
      for (int i = iX0; i <= int.MaxValue; i++)
      {
        int x = colSpacing * i;
        if (x > bounds.Right) break;

        m_canvas.Graphics.DrawLine(penGrid, x, bounds.Top, x, bounds.Bottom);
      }

      int iY1 = 0;

      // Rows use the same scheme as columns, starting one index above the rounded top edge and
      // stopping once a line lies past the bottom.
      iY1 = Convert.ToInt32(bounds.Top / rowSpacing) - 1;
      float iX1 = 0;
      iX1 = Math.Max(iX1, bounds.Left);
      iX1 = Math.Min(iX1, bounds.Right);

      for (int i = iY1; i <= int.MaxValue; i++)
      {
        int y = rowSpacing * i;
        if (y > bounds.Bottom) break;

        m_canvas.Graphics.DrawLine(penGrid, bounds.Left, y, bounds.Right, y);
      }

      penGrid.Dispose();
    }

    /// <summary>
    /// Builds a closed triangle with its base from (-1,0) to (1,0) and its apex at (0,3) as a
    /// filled custom cap, in units of the pen width.
    /// </summary>
    private CustomLineCap ArrowLineCap()
    {
      float Scale = 1;
      GraphicsPath P = new GraphicsPath();
      P.AddLines(new PointF[] { 
        new PointF(0 * Scale, 0 * Scale),
        new PointF(-1 * Scale, 0 * Scale),
        new PointF(0 * Scale, 3 * Scale),
        new PointF(1 * Scale, 0 * Scale),
        new PointF(0 * Scale, 0 * Scale) });
      P.CloseAllFigures();

      CustomLineCap C = new CustomLineCap(null, P, LineCap.ArrowAnchor, 0);
      C.SetStrokeCaps(LineCap.Flat, LineCap.Flat);
      P.Dispose();
      return C;
    }
    /// <summary>
    /// Uses the same scheme at scale 2. It forms a body 4 units wide whose sides taper to a 2-wide
    /// top at y = 6, with two prongs at x = ±1 reaching y = 10.
    /// </summary>
    private CustomLineCap PlugLineCap()
    {
      float Scale = 2;
      GraphicsPath P = new GraphicsPath();
      P.AddLines(new PointF[] { 
        new PointF(0 * Scale, 0 * Scale),
        new PointF(-Scale, 0 * Scale),
        new PointF(-Scale, 2 * Scale),
        new PointF(-0.5f * Scale, 3 * Scale),
        new PointF(-0.5f * Scale, 5 * Scale),
        new PointF(-0.5f * Scale, 3 * Scale),
        new PointF(0.5f * Scale, 3 * Scale),
        new PointF(0.5f * Scale, 5 * Scale),
        new PointF(0.5f * Scale, 3 * Scale),
        new PointF(Scale, 3 * Scale),
        new PointF(Scale, 0 * Scale),
        new PointF(0 * Scale, 0 * Scale) });
      P.CloseAllFigures();

      CustomLineCap C = new CustomLineCap(null, P, LineCap.ArrowAnchor, 0);
      C.SetStrokeCaps(LineCap.Flat, LineCap.Flat);
      P.Dispose();
      return C;
    }

    /// <summary>
    /// Builds a cubic Bezier whose control points sit horizontally off each end, to the left or
    /// right according to that end's direction, so the wire leaves and enters its grips
    /// horizontally.
    /// </summary>
    public static GraphicsPath ConnectionPath(PointF A, PointF B, GH_WireDirection ADir, GH_WireDirection BDir)
    {
      PointF Aa = new PointF();
      PointF Bb = new PointF();

      // The tangent length is half the horizontal gap, but at least three quarters of the vertical
      // gap, so steep wires still bend smoothly. Example: for A(0,0) and B(100,200), tanX is 150;
      // with A to the right and B to the left, the controls are (150,0) and (-50,200).
      float deltaY = 0.75f * Math.Abs(B.Y - A.Y);
      float tanX = Math.Abs(0.5f * (B.X - A.X));
      if (tanX < deltaY) tanX = deltaY;

      if (ADir == GH_WireDirection.left)
        Aa = new PointF(A.X - tanX, A.Y);
      else
        Aa = new PointF(A.X + tanX, A.Y);

      if (BDir == GH_WireDirection.left)
        Bb = new PointF(B.X - tanX, B.Y);
      else
        Bb = new PointF(B.X + tanX, B.Y);

      GraphicsPath P = new GraphicsPath();
      // The points are added from B to A, so the path starts at B; the dynamic pen's arrow cap
      // sits on the path start.
      P.AddBezier(B, Bb, Aa, A);
      return P;
    }
    /// <summary>
    /// Clamps to [min, max]; min is applied first, so when min exceeds max the result is max.
    /// </summary>
    private int Clip(int @in, int min = int.MinValue, int max = int.MaxValue)
    {
      return Math.Min(Math.Max(@in, min), max);
    }
    private float Clip(float @in, float min = float.MinValue, float max = float.MaxValue)
    {
      return Math.Min(Math.Max(@in, min), max);
    }

    /// <summary>
    /// Converts radians to degrees as a float; for example, π/2 gives 90.
    /// </summary>
    private float ToDegrees(double @in)
    {
      return (Convert.ToSingle(180.0 * (@in / Math.PI)));
    }
    public bool ConnectionVisible(PointF a, PointF b)
    {
      //On canvas dimensions.
      if (Math.Abs(a.X - b.X) < 2.0f && Math.Abs(a.Y - b.Y) < 2.0f)
        return false;

      //Screen dimensions.
      float pX = Math.Abs(b.X - a.X);
      float pY = Math.Abs(b.Y - a.Y);
      // dim is the wire's longer extent in screen pixels. A 20-unit span at zoom 0.3 is 6 pixels,
      // under the 8-pixel threshold, so that wire is skipped.
      float dim = Math.Max(pX, pY) * m_canvas.Viewport.Zoom;
      if (dim < 8)
        return false;

      RectangleF tR = m_canvas.Viewport.VisibleRegion;
      // Inflate adds 100 horizontally and 10 vertically, and the tests below add the same margins
      // again. A wire is dropped only when both ends lie more than 200 units past the left or
      // right, or 20 past the top or bottom. The wider horizontal margin allows for the curve's
      // control points, which lie horizontally off its ends.
      tR.Inflate(100, 10);

      if (a.Y < tR.Top - 10 && b.Y < tR.Top - 10) return false;
      if (a.Y > tR.Bottom + 10 && b.Y > tR.Bottom + 10) return false;
      if (a.X < tR.Left - 100 && b.X < tR.Left - 100) return false;
      if (a.X > tR.Right + 100 && b.X > tR.Right + 100) return false;

      return true;
    }

    /// <summary>
    /// Draws one wire and disposes both the path and the pen in the finally block. It falls back to
    /// a straight line or a plain black pen when a builder gives null.
    /// </summary>
    public void DrawConnection(PointF a, PointF b, GH_WireDirection adir, GH_WireDirection bdir, bool asel, bool bsel, GH_WireType type)
    {
      if (!ConnectionVisible(a, b)) { return; }

      GraphicsPath P = ConnectionPath(a, b, adir, bdir);

      if (P == null)
      {
        //Something went wrong. Draw a straight line instead.
        P = new GraphicsPath();
        P.AddLine(a, b);
      }

      Pen pen = GenerateWirePen(a, b, asel, bsel, type);
      // GenerateWirePen returns null for wire types it does not map, and those draw as a thin
      // black line.
      if (pen == null)
      {
        pen = new Pen(Color.Black);
      }

      try
      {
        m_canvas.Graphics.DrawPath(pen, P);
      }
      catch (Exception ex)
      {
        // The failure report carries every input value so that the failing geometry can be
        // reproduced.
        Tracing.Assert(new Guid("{72303320-11AD-484e-BE32-8BDAA7377BE0}"),
          "Connection could not be drawn:" + Environment.NewLine +
          ex.Message + Environment.NewLine + Environment.NewLine +
          string.Format("A: ({0}, {1})", a.X, a.Y) + Environment.NewLine +
          string.Format("B: ({0}, {1})", b.X, b.Y) + Environment.NewLine +
          string.Format("A_Dir: {0}", adir) + Environment.NewLine +
          string.Format("B_Dir: {0}", bdir) + Environment.NewLine +
          string.Format("A_Selected: {0}", asel) + Environment.NewLine +
          string.Format("B_Selected: {0}", bsel) + Environment.NewLine +
          string.Format("Type: {0}", type),
          ex);
      }
      finally
      {
        P.Dispose();
        pen.Dispose();
      }
    }

    private Pen GenerateWirePen(PointF a, PointF b, bool asel, bool bsel, GH_WireType wiretype)
    {
      switch (wiretype)
      {
        case GH_WireType.generic:
          return GenerateWirePen_Static_Generic(a, b, asel, bsel, false);
        case GH_WireType.@null:
          return GenerateWirePen_Static_Generic(a, b, asel, bsel, true);
        case GH_WireType.faint:
          return GenerateWirePen_Static_Faint();
        case GH_WireType.item:
          return GenerateWirePen_Static_Item(a, b, asel, bsel, false);
        case GH_WireType.list:
          return GenerateWirePen_Static_List(a, b, asel, bsel, false);
        case GH_WireType.tree:
          return GenerateWirePen_Static_Tree(a, b, asel, bsel, false);
        case GH_WireType.dynamic:
          return GenerateWirePen_Dynamic();
        case GH_WireType.wireless:
          return GenerateWirePen_WireLess(a, b, asel, bsel, false);
        default:
          return null;
      }
    }

    /// <summary>
    /// Dynamic wires use the solid default colour at width 3, dashed 2 on and 1 off in pen widths,
    /// with the arrow cap at the path start.
    /// </summary>
    private Pen GenerateWirePen_Dynamic()
    {
      return new Pen(Color.FromArgb(255, GH_Skin.wire_default), 3.0f)
      {
        CustomStartCap = ArrowLineCap(),
        DashPattern = new float[] { 2, 1 },
        LineJoin = LineJoin.Round
      };
    }

    /// <summary>
    /// Wireless wires use dashes of 0.1 and gaps of 1 pen width with round dash caps, so each dash
    /// shows as a round dot.
    /// </summary>
    private Pen GenerateWirePen_WireLess(PointF a, PointF b, bool asel, bool bsel, bool empty)
    {
      return new Pen(GenerateWirePen_Fill(a, b, asel, bsel, empty), 4.0f)
      {
        DashCap = DashCap.Round,
        DashPattern = new float[] { 0.1f, 1f },
        LineJoin = LineJoin.Round
      };
    }

    private Pen GenerateWirePen_Static_Generic(PointF A, PointF B, bool A_Selected, bool B_Selected, bool Empty)
    {
      Pen P = new Pen(GenerateWirePen_Fill(A, B, A_Selected, B_Selected, Empty), 3.0f);
      return P;
    }

    /// <summary>
    /// Faint wires are thin and mostly transparent (alpha 50) in the default colour, regardless of
    /// selection.
    /// </summary>
    private Pen GenerateWirePen_Static_Faint()
    {
      return new Pen(Color.FromArgb(50, GH_Skin.wire_default), 1.5f)
      {
        LineJoin = LineJoin.Round
      };
    }

    private Pen GenerateWirePen_Static_Item(PointF A, PointF B, bool A_Selected, bool B_Selected, bool Empty)
    {
      Pen P = new Pen(GenerateWirePen_Fill(A, B, A_Selected, B_Selected, Empty), 3.0f);
      return P;
    }
    /// <summary>
    /// Below a zoom of 0.5, lists fall back to the single-line item pen. Above it, a 5-wide pen
    /// with CompoundArray 0–0.4 and 0.6–1 draws two strands, each 2 units wide, around a 1-unit
    /// gap.
    /// </summary>
    private Pen GenerateWirePen_Static_List(PointF A, PointF B, bool A_Selected, bool B_Selected, bool Empty)
    {
      if (m_canvas.Graphics.Transform.Elements[0] < 0.5f) { return GenerateWirePen_Static_Item(A, B, A_Selected, B_Selected, Empty); }

      return new Pen(GenerateWirePen_Fill(A, B, A_Selected, B_Selected, Empty), 5.0f)
      {
        CompoundArray = new[] {
          0.0f,
          0.4f,
          0.6f,
          1.0f }
      };
    }
    /// <summary>
    /// Trees use the same zoom fallback. Otherwise they draw two strands of 1.75 around a 1.5 gap,
    /// dashed 3 on and 0.5 off in pen widths, that is 15 and 2.5 units.
    /// </summary>
    private Pen GenerateWirePen_Static_Tree(PointF A, PointF B, bool A_Selected, bool B_Selected, bool Empty)
    {
      if (m_canvas.Graphics.Transform.Elements[0] < 0.5f) { return GenerateWirePen_Static_Item(A, B, A_Selected, B_Selected, Empty); }

      return new Pen(GenerateWirePen_Fill(A, B, A_Selected, B_Selected, Empty), 5.0f)
      {
        DashCap = DashCap.Round,
        DashPattern = new float[] { 3.0f, 0.5f },
        CompoundArray = new[] {
          0.0f,
          0.35f,
          0.65f,
          1.0f }
      };
    }

    /// <summary>
    /// Returns a new brush that the caller disposes. It is one solid colour when both ends or
    /// neither end is selected, and otherwise a gradient between the selected colour and the other
    /// colour across the wire's bounding box.
    /// </summary>
    public Brush GenerateWirePen_Fill(PointF a, PointF b, bool asel, bool bsel, bool empty)
    {
      //Fast, solid colours
      if (asel && bsel)
      {
        return new SolidBrush(GH_Skin.wire_selected_a);
      }
      else if (!asel && !bsel)
      {
        if (empty)
        {
          return new SolidBrush(GH_Skin.wire_empty);
        }
        else
        {
          return new SolidBrush(GH_Skin.wire_default);
        }
      }
      else
      {
        //More complicated gradients.
        Color selected_b = GH_Skin.wire_selected_b;
        // With one end selected, the unselected end gets wire_selected_b, or wire_empty for empty
        // wires.
        if (empty)
        {
          selected_b = GH_Skin.wire_empty;
        }

        float dX = Math.Abs(a.X - b.X);
        float dY = Math.Abs(a.Y - b.Y);
        // The gradient box spans both endpoints and is inflated by 2, so horizontal or vertical
        // wires never give it zero width or height.
        RectangleF bound = RectangleF.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
        bound.Inflate(2, 2);

        LinearGradientBrush lgb = null;

        // The gradient runs along the wire's dominant axis, with the selected colour at the end
        // whose endpoint is selected. Example: with a at (0,0) selected and b at (100,20), dX > dY
        // and a.X < b.X, so wire_selected_a is on the left.
        if (dX > dY)
        {
          if ((asel & a.X < b.X | bsel & b.X < a.X))
          {
            lgb = new LinearGradientBrush(bound, GH_Skin.wire_selected_a, selected_b, LinearGradientMode.Horizontal);
          }
          else
          {
            lgb = new LinearGradientBrush(bound, selected_b, GH_Skin.wire_selected_a, LinearGradientMode.Horizontal);
          }
        }
        else
        {
          if ((asel & a.Y < b.Y | bsel & b.Y < a.Y))
          {
            lgb = new LinearGradientBrush(bound, GH_Skin.wire_selected_a, selected_b, LinearGradientMode.Vertical);
          }
          else
          {
            lgb = new LinearGradientBrush(bound, selected_b, GH_Skin.wire_selected_a, LinearGradientMode.Vertical);
          }
        }

        if (lgb != null)
        {
          // TileFlipXY mirrors the gradient outside the box instead of restarting it, so curve
          // parts that bulge past the endpoints keep a smooth colour.
          lgb.WrapMode = WrapMode.TileFlipXY;
          return lgb;
        }
        else
        {
          return new SolidBrush(selected_b);
        }
      }
    }

    #endregion

    #region Fields

    /// <summary>
    /// The canvas whose Graphics, Viewport and Document the drawing methods use.
    /// </summary>
    private GH_Canvas m_canvas;
    /// <summary>
    /// Set by the first exception in the normal drawing path and never cleared in this class; while
    /// it is true, DrawMiddleGround renders each object in its own try block.
    /// </summary>
    private bool m_paranoid_mode;
    #endregion
  }
}
