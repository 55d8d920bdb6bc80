/*
 * Shows a captured canvas bitmap in a dialog and lets the user lay three optional frames over it:
 * an axis-aligned cropping rectangle, a rotatable focus rectangle whose surroundings are subdued
 * on export, and a rotatable viewport rectangle filled with a capture of a Rhino view. All frames
 * live in the image panel's client pixel coordinates and are persisted in the
 * "grasshopper_quickexport" settings store as fractions of that panel size. LoadSettings turns the
 * fractions into pixels on Load, and SaveSettings turns them back when Copy or Save closes the
 * dialog. Mouse handlers hit-test through FrameElementAt, snapshot the starting state in m_drag on
 * press, rebuild frames on each move, and refresh the viewport capture on release.
 * CreateImageForExport then composes the canvas, focus filtering, shadows, a fresh viewport
 * capture and the version text into one cropped bitmap.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Resources;
using Rhino;
using Rhino.Collections;
using Rhino.Display;
using Rhino.Geometry;
using Point = System.Drawing.Point;
using Grasshopper.GUI.Canvas;
using Math = System.Math;

namespace Grasshopper.GUI
{
  /// <summary>
  /// This dialog allows to crop, annotate and export a canvas image.
  /// </summary>
  public class GH_QuickImageEditor : Eto.Forms.Dialog<bool>
  {
    #region members

    /// <summary>
    /// Snapshot of the current left-button drag, null between drags. MouseMove ignores left-button
    /// moves while it is null, and MouseUp clears it.
    /// </summary>
    DragData m_drag;
    /// <summary>
    /// Toolbar button edge length in pixels. Each toolbar region is this wide and sits
    /// ButtonSpacing pixels right of the previous one.
    /// </summary>
    const int ButtonSize = 28;
    const int ButtonSpacing = 8;

    /// <summary>
    /// Pixel radius used both to draw the round grips and to hit-test grips, crop corners and crop
    /// edges, so a drawn grip and its clickable area match.
    /// </summary>
    readonly int GripRadius = Instances.Settings.GetValue("QuickImage:GripRadius", 5);
    /// <summary>
    /// Pen width of the focus and viewport outlines. FrameElementAt accepts points within half of
    /// it outside a frame, and the export shadow pen is two pixels thinner.
    /// </summary>
    readonly int FrameWidth = Instances.Settings.GetValue("QuickImage:FrameWidth", 8);
    /// <summary>
    /// Alpha of the black export shadow. DrawFrameBackground clamps it to 0..255 before use.
    /// </summary>
    readonly int ShadowStrength = Instances.Settings.GetValue("QuickImage:ShadowStrength", 255);
    readonly int ShadowBlurring = Instances.Settings.GetValue("QuickImage:ShadowBlurring", 20);
    /// <summary>
    /// Blur parameters applied to the whole export when the focus frame is on, before the area
    /// inside the frame is redrawn sharp.
    /// </summary>
    readonly int FocusBlurring = Instances.Settings.GetValue("QuickImage:FocusBlurring", 1);
    readonly int FocusBlurWeight0 = Instances.Settings.GetValue("QuickImage:FocusBlurW0", 6);
    readonly int FocusBlurWeight1 = Instances.Settings.GetValue("QuickImage:FocusBlurW1", 1);
    /// <summary>
    /// Greyscale and contrast factors that, together with the blur, subdue everything outside the
    /// focus frame in the export.
    /// </summary>
    readonly double FocusGreyscale = Instances.Settings.GetValue("QuickImage:FocusGreyScale", 0.3);
    readonly double FocusContrast = Instances.Settings.GetValue("QuickImage:FocusContrast", 0.8);

    /// <summary>
    /// Its client size is the coordinate space of every frame and the basis of the fractions stored
    /// in settings.
    /// </summary>
    internal GH_DoubleBufferedPanel ImagePanel { get; set; }
    internal Eto.Forms.Button ButtonSave { get; set; }
    GH_TooltipComponent ImagePanelTooltip { get; set; }
    internal Eto.Forms.Button CopyButton { get; set; }
    /// <summary>
    /// Owner-drawn toolbar. Its buttons are plain rectangles that its own mouse and paint handlers
    /// hit-test and draw.
    /// </summary>
    internal GH_DoubleBufferedPanel ToolPanel { get; set; }
    internal GH_TooltipComponent ToolPanelTooltip { get; set; }

    #endregion

    #region constructors

    /// <summary>
    /// Constructs a new quick image editor.
    /// </summary>
    public GH_QuickImageEditor()
    {
      // Handlers are attached before InitializeComponent, but Load only fires after it has run, so
      // ImagePanel exists by then.
      Load += GH_QuickImageEditor_Load;
      KeyUp += GH_QuickImageEditor_KeyUp;
      KeyDown += GH_QuickImageEditor_KeyDown;

      this.InitializeComponent();
    }

    void GH_QuickImageEditor_KeyDown(object sender, Eto.Forms.KeyEventArgs e)
    {
      // Holding exactly Control or Shift changes the cursor over a focus or viewport frame.
      // Refreshing on key press and release updates it without waiting for a mouse move.
      if ((e.KeyData == Eto.Forms.Keys.Control) || (e.KeyData == Eto.Forms.Keys.Shift)) UpdateCursor();
    }

    void GH_QuickImageEditor_KeyUp(object sender, Eto.Forms.KeyEventArgs e)
    {
      if ((e.KeyData == Eto.Forms.Keys.Control) || (e.KeyData == Eto.Forms.Keys.Shift)) UpdateCursor();
    }

    /// <summary>
    /// Shows the canvas image, then loads the frames. LoadSettings must run before
    /// UpdateViewportImage because the capture size comes from FrameViewport.
    /// </summary>
    void GH_QuickImageEditor_Load(object sender, EventArgs e)
    {
      if (CanvasImage != null)
      {
        ImagePanel.BackgroundImage = CanvasImage;
        ImagePanel.BackgroundImageLayout = ImageLayout.Center;
      }

      LoadSettings();
      UpdateViewportImage();
    }

    /// <summary>
    /// Rebuilds every frame from stored fractions of the current panel size. Focus and viewport are
    /// stored as centre, full width, full height and a rotation angle. Crop is stored as edge
    /// fractions. Example with an 800x400 panel and the default values: the focus centre lands at
    /// (280,140) with half extents 100 and 50, giving a 200x100 rectangle. The viewport lands at
    /// (520,260) with half extents 60 and 30.
    /// </summary>
    void LoadSettings()
    {
      var settings = new GH_SettingsServer("grasshopper_quickexport");

      ShowVersion = settings.GetValue("ShowVersion", false);

      double fx = settings.GetValue("FocusX", 0.35);
      double fy = settings.GetValue("FocusY", 0.35);
      double fw = settings.GetValue("FocusW", 0.25);
      double fh = settings.GetValue("FocusH", 0.25);
      double fa = settings.GetValue("FocusA", 0.0);

      // The centre scales directly, while width and height are halved because the intervals below
      // run symmetrically from minus to plus half the extent.
      fx *= ImagePanel.ClientSize.Width;
      fy *= ImagePanel.ClientSize.Height;
      fw = 0.5 * fw * ImagePanel.ClientSize.Width;
      fh = 0.5 * fh * ImagePanel.ClientSize.Height;

      // The plane is placed at the frame centre and rotated about its own Z axis. The centred
      // intervals therefore make the rectangle rotate around its middle.
      var fplane = Plane.WorldXY;
      fplane.OriginX = fx;
      fplane.OriginY = fy;
      fplane.Rotate(fa, fplane.ZAxis, fplane.Origin);
      FrameFocus = new Rectangle3d(fplane, new Interval(-fw, fw), new Interval(-fh, fh));

      ShowFocusFrame = settings.GetValue("ShowFocusFrame", false);

      double vx = settings.GetValue("ViewportX", 0.65);
      double vy = settings.GetValue("ViewportY", 0.65);
      double vw = settings.GetValue("ViewportW", 0.15);
      double vh = settings.GetValue("ViewportH", 0.15);
      double va = settings.GetValue("ViewportA", 0.0);

      vx *= ImagePanel.ClientSize.Width;
      vy *= ImagePanel.ClientSize.Height;
      vw = 0.5 * vw * ImagePanel.ClientSize.Width;
      vh = 0.5 * vh * ImagePanel.ClientSize.Height;

      var vplane = Plane.WorldXY;
      vplane.OriginX = vx;
      vplane.OriginY = vy;
      vplane.Rotate(va, vplane.ZAxis, vplane.Origin);
      FrameViewport = new Rectangle3d(vplane, new Interval(-vw, vw), new Interval(-vh, vh));

      ShowViewportFrame = settings.GetValue("ShowViewportFrame", false);



      double x0 = settings.GetValue("CropX0", 0.1);
      double x1 = settings.GetValue("CropX1", 0.9);
      double y0 = settings.GetValue("CropY0", 0.1);
      double y1 = settings.GetValue("CropY1", 0.9);

      // Convert.ToInt32 rounds to the nearest pixel. With 800x400 and the defaults this gives left
      // 80, right 720, top 40, bottom 360.
      int rx0 = Convert.ToInt32(x0 * ImagePanel.ClientSize.Width);
      int rx1 = Convert.ToInt32(x1 * ImagePanel.ClientSize.Width);
      int ry0 = Convert.ToInt32(y0 * ImagePanel.ClientSize.Height);
      int ry1 = Convert.ToInt32(y1 * ImagePanel.ClientSize.Height);

      // Stored fractions that yield an inverted or zero-size crop, such as x1 <= x0 or a tiny
      // panel, fall back to a frame inset 32 pixels from each panel edge.
      if ((rx1 <= rx0) || (ry1 <= ry0))
      {
        FrameCrop = Rectangle.FromLTRB(32, 32, ImagePanel.ClientSize.Width - 32, ImagePanel.ClientSize.Height - 32);
      }
      else
      {
        FrameCrop = Rectangle.FromLTRB(rx0, ry0, rx1, ry1);
      }
      
      ShowCropFrame = settings.GetValue("ShowCropFrame", false);
    }

    /// <summary>
    /// Inverse of LoadSettings. The store is cleared first, so only the keys written here persist.
    /// Width and height are stored as full extents divided by the panel size. A 200-pixel-wide
    /// focus frame on an 800-pixel panel saves 0.25, which LoadSettings halves back to a 100-pixel
    /// half extent, so a round trip preserves the frame.
    /// </summary>
    void SaveSettings()
    {
      var settings = new GH_SettingsServer("grasshopper_quickexport");
      settings.Clear();

      settings.SetValue("ShowVersion", ShowVersion);

      double fx = FrameFocus.PointAt(0.5, 0.5).X;
      double fy = FrameFocus.PointAt(0.5, 0.5).Y;
      double fw = FrameFocus.Width;
      double fh = FrameFocus.Height;

      fx /= ImagePanel.ClientSize.Width;
      fy /= ImagePanel.ClientSize.Height;
      fw /= ImagePanel.ClientSize.Width;
      fh /= ImagePanel.ClientSize.Height;

      settings.SetValue("FocusX", fx);
      settings.SetValue("FocusY", fy);
      settings.SetValue("FocusW", fw);
      settings.SetValue("FocusH", fh);

      // The signed angle from world X to the frame's X axis, measured in the world XY plane. It is
      // the value LoadSettings passes back to Plane.Rotate.
      double fa = Vector3d.VectorAngle(Vector3d.XAxis, FrameFocus.Plane.XAxis, Plane.WorldXY);
      settings.SetValue("FocusA", fa);

      settings.SetValue("ShowFocusFrame", ShowFocusFrame);


      double vx = FrameViewport.PointAt(0.5, 0.5).X;
      double vy = FrameViewport.PointAt(0.5, 0.5).Y;
      double vw = FrameViewport.Width;
      double vh = FrameViewport.Height;

      vx /= ImagePanel.ClientSize.Width;
      vy /= ImagePanel.ClientSize.Height;
      vw /= ImagePanel.ClientSize.Width;
      vh /= ImagePanel.ClientSize.Height;

      settings.SetValue("ViewportX", vx);
      settings.SetValue("ViewportY", vy);
      settings.SetValue("ViewportW", vw);
      settings.SetValue("ViewportH", vh);

      double va = Vector3d.VectorAngle(Vector3d.XAxis, FrameViewport.Plane.XAxis, Plane.WorldXY);
      settings.SetValue("ViewportA", va);
      settings.SetValue("ShowViewportFrame", ShowViewportFrame);



      // Crop edges are read into doubles so the divisions below produce fractions rather than
      // integer zeros.
      double x0 = FrameCrop.Left;
      double x1 = FrameCrop.Right;
      double y0 = FrameCrop.Top;
      double y1 = FrameCrop.Bottom;

      x0 /= ImagePanel.ClientSize.Width;
      x1 /= ImagePanel.ClientSize.Width;
      y0 /= ImagePanel.ClientSize.Height;
      y1 /= ImagePanel.ClientSize.Height;

      settings.SetValue("CropX0", x0);
      settings.SetValue("CropX1", x1);
      settings.SetValue("CropY0", y0);
      settings.SetValue("CropY1", y1);

      settings.SetValue("ShowCropFrame", ShowCropFrame);

      settings.WritePersistentSettings();
    }

    #endregion

    /// <summary>
    /// Gets or sets the image to be edited.
    /// </summary>
    public Bitmap CanvasImage { get; set; }
    
    /// <summary>
    /// Latest capture of the chosen Rhino view, used only by the on-screen preview.
    /// UpdateViewportImage disposes and replaces it. The export takes its own larger capture
    /// instead.
    /// </summary>
    public Bitmap ViewportImage { get; set; }

    /// <summary>
    /// Gets or sets the cropping frame.
    /// </summary>
    public Rectangle FrameCrop { get; set; }

    /// <summary>
    /// Rotatable rectangle in panel pixels, with Y pointing down, on a plane lying in world XY.
    /// </summary>
    public Rectangle3d FrameFocus { get; set; }

    public Rectangle3d FrameViewport { get; set; }

    /// <summary>
    /// Viewport to capture, matched case-insensitively against view names. When no name is set or
    /// no view matches, the active view is used.
    /// </summary>
    public string ViewportName { get; set; }

    /// <summary>
    /// The four corners in Corner order, converted to GDI+ points for polygon drawing and hit
    /// paths.
    /// </summary>
    PointF[] FocusFramePoints
    {
      get
      {
        var pts = new PointF[4];
        for (int i = 0; i <= 3; i++) pts[i] = GH_Convert.ToPointF(FrameFocus.Corner(i));
        return pts;
      }
    }

    /// <summary>
    /// Orders the viewport corners so the captured image is mapped upright whatever the rotation.
    /// It picks the corner nearest an infinite line through the bounding box's top-left corner
    /// running toward up-right on screen, which is the corner with the smallest x+y. It walks the
    /// corners from there and reverses them if they run counter-clockwise on screen. Example: an
    /// unrotated frame spanning 460..580 by 230..290 yields (460,230), (580,230), (580,290),
    /// (460,290), so point 1 lies to the right of point 0 and point 3 lies below it.
    /// </summary>
    PointF[] ViewportFramePoints
    {
      get
      {
        var box = FrameViewport.BoundingBox;
        var line = new Line(box.PointAt(0, 0, 0), new Vector3d(10, -10, 0));
        int ix = -1;
        double dl = double.MaxValue;
        for (int i = 0; i <= 3; i++)
        {
          double d = line.DistanceTo(FrameViewport.Corner(i), false);
          if (d < dl)
          {
            dl = d;
            ix = i;
          }
        }

        var crv = new Polyline(5);
        var j = ix;
        for (int i = 0; i <= 3; i++)
        {
          crv.Add(FrameViewport.Corner(j));
          j++; if (j > 3) j = 0;
        }
        // Closing the polyline keeps the start corner at index 0 even after the Reverse below,
        // which only flips the direction of travel.
        crv.Add(crv.First);

        // With Y pointing down, a positive Z cross product means the corners run clockwise on
        // screen. A negative Z means they must be reversed.
        if (Vector3d.CrossProduct(crv[1] - crv[0], crv[2] - crv[1]).Z < 0)
          crv.Reverse();

        var pts = new PointF[4];
        for (int i = 0; i <= 3; i++) pts[i] = GH_Convert.ToPointF(crv[i]);
        return pts;
      }
    }

    /// <summary>
    /// Captures the chosen view at the frame's on-screen pixel size, clamped to at least 10x10.
    /// Example: a 120x60 frame captures 120x60, while a 4-pixel-wide frame still captures 10 pixels
    /// wide. The previous image is disposed only after a new capture succeeds, so a failed capture
    /// leaves the old one showing.
    /// </summary>
    void UpdateViewportImage()
    {
      RhinoView view = null;

      if (!string.IsNullOrEmpty(ViewportName))
      {
        foreach (var v in Instances.ActiveRhinoDoc.Views)
        {
          if (v.MainViewport.Name.Equals(ViewportName, StringComparison.OrdinalIgnoreCase))
          {
            view = v;
            break;
          }
        }
      }
      
      if (view == null) view = Instances.ActiveRhinoDoc.Views.ActiveView;

      var pts = ViewportFramePoints;
      // Width is the length of edge 0-1 and height the length of edge 0-3, matching the corner
      // order that PaintViewport uses to map the image.
      var w = Convert.ToInt32(GH_GraphicsUtil.Distance(pts[0], pts[1]));
      var h = Convert.ToInt32(GH_GraphicsUtil.Distance(pts[0], pts[3]));

      w = Math.Max(10, w);
      h = Math.Max(10, h);

      var bitmap = view.CaptureToBitmap(new System.Drawing.Size(w,h));
      if (bitmap != null)
      {
        if (ViewportImage != null)
        {
          ViewportImage.Dispose();
          ViewportImage = null;
        }
        ViewportImage = bitmap;
        ImagePanel.Invalidate();
      }
    }

    /// <summary>
    /// Hit-test results for the image panel. UL, UR, LR and LL are the crop corners in screen
    /// terms. Grip0 sits at parameter (0,0) of a rotatable frame and Grip1 at the opposite corner
    /// (1,1).
    /// </summary>
    enum UXElement
    {
      None,

      CropContent,
      CropUL,
      CropUR,
      CropLR,
      CropLL,
      CropL,
      CropT,
      CropR,
      CropB,

      FocusContent,
      FocusGrip0,
      FocusGrip1,

      ViewportContent,
      ViewportGrip0,
      ViewportGrip1
    }

    /// <summary>
    /// State captured at mouse down. Crop, grip and constrained moves rebuild frames from these
    /// snapshots plus the total mouse offset. DragLoose instead advances Point3d on every move and
    /// works incrementally. Point and Point3d hold the same press location in integer and 3D form.
    /// </summary>
    class DragData
    {
      public UXElement Element { get; set; }
      public bool Constrain { get; set; }
      public Rectangle3d FocusFrame { get; set; }
      public Rectangle3d ViewportFrame { get; set; }
      public Rectangle CroppingFrame { get; set; }
      public Point Point { get; set; }
      public Point3d Point3d { get; set; }
    }

    /// <summary>
    /// Tests in a fixed precedence: crop corners, then crop edges, then viewport grips and body,
    /// then focus grips and body, and finally the crop interior. Crop handles therefore win over
    /// overlapping rotatable frames, while the crop interior loses to them. Anything else returns
    /// None, which starts a new crop frame.
    /// </summary>
    UXElement FrameElementAt(Point point)
    {
      if (ShowCropFrame)
      {
        // Rectangle.IsEmpty is true only when position and size are all zero.
        if (!FrameCrop.IsEmpty)
        {
          double d = GH_GraphicsUtil.Distance(point, new PointF(FrameCrop.Left, FrameCrop.Top));
          if (d < GripRadius) return UXElement.CropUL;

          d = GH_GraphicsUtil.Distance(point, new PointF(FrameCrop.Right, FrameCrop.Top));
          if (d < GripRadius) return UXElement.CropUR;

          d = GH_GraphicsUtil.Distance(point, new PointF(FrameCrop.Right, FrameCrop.Bottom));
          if (d < GripRadius) return UXElement.CropLR;

          d = GH_GraphicsUtil.Distance(point, new PointF(FrameCrop.Left, FrameCrop.Bottom));
          if (d < GripRadius) return UXElement.CropLL;

          var pt3 = new Point3d(point.X, point.Y, 0);

          var ln = new Line(FrameCrop.Left, FrameCrop.Top, 0, FrameCrop.Right, FrameCrop.Top, 0);
          // The edge tests measure to the finite segment, so points beyond a side's ends do not
          // count as that edge.
          d = ln.DistanceTo(pt3, true);
          if (d < GripRadius) return UXElement.CropT;

          ln = new Line(FrameCrop.Right, FrameCrop.Top, 0, FrameCrop.Right, FrameCrop.Bottom, 0);
          d = ln.DistanceTo(pt3, true);
          if (d < GripRadius) return UXElement.CropR;

          ln = new Line(FrameCrop.Right, FrameCrop.Bottom, 0, FrameCrop.Left, FrameCrop.Bottom, 0);
          d = ln.DistanceTo(pt3, true);
          if (d < GripRadius) return UXElement.CropB;

          ln = new Line(FrameCrop.Left, FrameCrop.Bottom, 0, FrameCrop.Left, FrameCrop.Top, 0);
          d = ln.DistanceTo(pt3, true);
          if (d < GripRadius) return UXElement.CropL;
        }
      }

      if(ShowViewportFrame)
      {
        var pt3 = new Point3d(point.X, point.Y, 0);

        if (FrameViewport.PointAt(0, 0).DistanceTo(pt3) < GripRadius)
          return UXElement.ViewportGrip0;

        if (FrameViewport.PointAt(1, 1).DistanceTo(pt3) < GripRadius)
          return UXElement.ViewportGrip1;

        // Points inside or on the frame count, and the next test also accepts points just outside
        // it. Example with FrameWidth 8: anything within 4 pixels outside the outline still grabs
        // the frame, matching the thick drawn pen.
        if (FrameViewport.Contains(pt3) != PointContainment.Outside)
          return UXElement.ViewportContent;

        if (FrameViewport.ClosestPoint(pt3).DistanceTo(pt3) < 0.5 * FrameWidth)
          return UXElement.ViewportContent;
      }

      if (ShowFocusFrame)
      {
        var pt3 = new Point3d(point.X, point.Y, 0);

        if (FrameFocus.PointAt(0, 0).DistanceTo(pt3) < GripRadius)
          return UXElement.FocusGrip0;

        if (FrameFocus.PointAt(1, 1).DistanceTo(pt3) < GripRadius)
          return UXElement.FocusGrip1;

        if (FrameFocus.Contains(pt3) != PointContainment.Outside)
          return UXElement.FocusContent;

        if (FrameFocus.ClosestPoint(pt3).DistanceTo(pt3) < 0.5 * FrameWidth)
          return UXElement.FocusContent;
      }

      if (ShowCropFrame)
      {
        if (!FrameCrop.IsEmpty)
        {
          // Reached only when no other element claimed the point. Rectangle.Contains excludes the
          // right and bottom edges.
          if (FrameCrop.Contains(point))
            return UXElement.CropContent;
        }
      }

      return UXElement.None;
    }

    /// <summary>
    /// Key events carry no location, so the screen cursor position is converted into panel client
    /// coordinates.
    /// </summary>
    void UpdateCursor()
    {
      UpdateCursor(ImagePanel.PointToClient(System.Windows.Forms.Cursor.Position));
    }
    /// <summary>
    /// Chooses the cursor for whatever FrameElementAt reports, so the cursor always reflects what a
    /// press at this point would do.
    /// </summary>
    void UpdateCursor(Point point)
    {
      switch (FrameElementAt(point))
      {
        case UXElement.None:
          // Empty space gets the cropping cursor because dragging there draws a new crop frame.
          Instances.CursorServer.AttachCursor(ImagePanel, "GH_CroppingFrame");
          break;

        case UXElement.CropContent:
          ImagePanel.Cursor = Cursors.SizeAll;
          break;

        case UXElement.CropL:
        case UXElement.CropR:
          ImagePanel.Cursor = Cursors.SizeWE;
          break;

        case UXElement.CropT:
        case UXElement.CropB:
          ImagePanel.Cursor = Cursors.SizeNS;
          break;

        case UXElement.CropUL:
        case UXElement.CropLR:
          ImagePanel.Cursor = Cursors.SizeNWSE;
          break;

        case UXElement.CropUR:
        case UXElement.CropLL:
          ImagePanel.Cursor = Cursors.SizeNESW;
          break;

        case UXElement.FocusContent:
        case UXElement.ViewportContent:
          // Exactly Control or Shift selects the translation-only drag of DragConstrain. Otherwise
          // a drag both moves and rotates the frame.
          if (Control.ModifierKeys == Keys.Control || Control.ModifierKeys == Keys.Shift)
          {
            Instances.CursorServer.AttachCursor(ImagePanel, "GH_DragOrthogonal");
          }
          else
          {
            Instances.CursorServer.AttachCursor(ImagePanel, "GH_DragPhysical");
          }
          break;

        case UXElement.FocusGrip0:
        case UXElement.FocusGrip1:
        case UXElement.ViewportGrip0:
        case UXElement.ViewportGrip1:
          ImagePanel.Cursor = Cursors.SizeAll;
          break;

        default:
          Instances.CursorServer.ResetCursor(ImagePanel);
          break;
      }
    }

    /// <summary>
    /// A left press snapshots all three frames and the element under the mouse. The Constrain flag
    /// is fixed here, so changing modifier keys mid-drag alters only the cursor, not the drag mode.
    /// A right press on the viewport frame opens a menu of every Rhino view's viewport name.
    /// </summary>
    void ImagePanel_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        m_drag = new DragData();
        m_drag.CroppingFrame = FrameCrop;
        m_drag.FocusFrame = FrameFocus;
        m_drag.ViewportFrame = FrameViewport;
        m_drag.Point = e.Location;
        m_drag.Point3d = new Point3d(e.Location.X, e.Location.Y, 0);
        m_drag.Element = FrameElementAt(e.Location);

        if (Control.ModifierKeys == Keys.Control || Control.ModifierKeys == Keys.Shift)
        {
          m_drag.Constrain = true;
        }
        else
        {
          m_drag.Constrain = false;
        }
      }
      else if (e.Button == MouseButtons.Right)
      {
        if (ShowViewportFrame)
        {
          if (FrameElementAt(e.Location)==UXElement.ViewportContent)
          {
            var ctx = new ToolStripDropDownMenu();
            var name = ViewportName;
            if (name == null) name = string.Empty;

            foreach (var view in Instances.ActiveRhinoDoc.Views)
            {
              var viewportname = view.MainViewport.Name;
              var active = viewportname.Equals(name, StringComparison.OrdinalIgnoreCase);
              // Each entry's last argument is whether the name matches the current one
              // case-insensitively. Choosing an entry runs Menu_ViewportNameDown.
              GH_DocumentObject.Menu_AppendItem(ctx, viewportname, Menu_ViewportNameDown, true, active);
            }

            ctx.Show(ImagePanel, e.Location);
          }
        }
      }
    }

    /// <summary>
    /// With no button held, only the hover cursor is updated. Left-button moves reshape frames
    /// according to the element grabbed at press time.
    /// </summary>
    void ImagePanel_MouseMove(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.None)
      {
        UpdateCursor(e.Location);
        return;
      }

      if (e.Button == MouseButtons.Left)
      {
        if (m_drag == null) return;
        switch (m_drag.Element)
        {
          // Draws a new crop frame from the press point to the mouse. Min and max let the drag go
          // in any direction. Example: press at (300,200) and move to (100,50) gives left 100, top
          // 50, right 300, bottom 200, which is then clipped to the panel. The toolbar is
          // repainted because ShowCropFrame switches on.
          case UXElement.None:
            {
              var rec = Rectangle.FromLTRB(Convert.ToInt32(Math.Min(m_drag.Point.X, e.X)),
                                           Convert.ToInt32(Math.Min(m_drag.Point.Y, e.Y)),
                                           Convert.ToInt32(Math.Max(m_drag.Point.X, e.X)),
                                           Convert.ToInt32(Math.Max(m_drag.Point.Y, e.Y)));
              rec = Rectangle.Intersect(ImagePanel.ClientRectangle, rec);
              FrameCrop = rec;
              ShowCropFrame = true;
              ImagePanel.Invalidate();
              ToolPanel.Invalidate();
              break;
            }

          // Moves the snapshot by the total mouse offset since the press. The result is not
          // clamped here, and CreateImageForExport later intersects it with the panel.
          case UXElement.CropContent:
            {
              var rec = m_drag.CroppingFrame;
              int dx = Convert.ToInt32(e.X - m_drag.Point.X);
              int dy = Convert.ToInt32(e.Y - m_drag.Point.Y);
              rec.Offset(dx, dy);
              FrameCrop = rec;
              ImagePanel.Invalidate();
              break;
            }

          // Each edge or corner case replaces the grabbed coordinates with the mouse position and
          // keeps the rest from the snapshot. Min and max make a drag past the opposite edge flip
          // the frame instead of giving it a negative size. Example: dragging the left edge from
          // 80 to 750 with the right edge at 720 yields left 720 and right 750.
          case UXElement.CropL:
            {
              int x0 = e.X;
              int x1 = m_drag.CroppingFrame.Right;
              int y0 = m_drag.CroppingFrame.Top;
              int y1 = m_drag.CroppingFrame.Bottom;

              FrameCrop = Rectangle.FromLTRB(Math.Min(x0, x1), Math.Min(y0, y1), Math.Max(x0, x1), Math.Max(y0, y1));
              ImagePanel.Invalidate();
              break;
            }

          case UXElement.CropT:
            {
              int x0 = m_drag.CroppingFrame.Left;
              int x1 = m_drag.CroppingFrame.Right;
              int y0 = e.Y;
              int y1 = m_drag.CroppingFrame.Bottom;

              FrameCrop = Rectangle.FromLTRB(Math.Min(x0, x1), Math.Min(y0, y1), Math.Max(x0, x1), Math.Max(y0, y1));
              ImagePanel.Invalidate();
              break;
            }

          case UXElement.CropR:
            {
              int x0 = m_drag.CroppingFrame.Left;
              int x1 = e.X;
              int y0 = m_drag.CroppingFrame.Top;
              int y1 = m_drag.CroppingFrame.Bottom;

              FrameCrop = Rectangle.FromLTRB(Math.Min(x0, x1), Math.Min(y0, y1), Math.Max(x0, x1), Math.Max(y0, y1));
              ImagePanel.Invalidate();
              break;
            }

          case UXElement.CropB:
            {
              int x0 = m_drag.CroppingFrame.Left;
              int x1 = m_drag.CroppingFrame.Right;
              int y0 = m_drag.CroppingFrame.Top;
              int y1 = e.Y;

              FrameCrop = Rectangle.FromLTRB(Math.Min(x0, x1), Math.Min(y0, y1), Math.Max(x0, x1), Math.Max(y0, y1));
              ImagePanel.Invalidate();
              break;
            }

          // A corner drag takes both coordinates from the mouse while the opposite corner stays
          // fixed.
          case UXElement.CropUL:
            {
              int x0 = e.X;
              int x1 = m_drag.CroppingFrame.Right;
              int y0 = e.Y;
              int y1 = m_drag.CroppingFrame.Bottom;

              FrameCrop = Rectangle.FromLTRB(Math.Min(x0, x1), Math.Min(y0, y1), Math.Max(x0, x1), Math.Max(y0, y1));
              ImagePanel.Invalidate();
              break;
            }

          case UXElement.CropUR:
            {
              int x0 = m_drag.CroppingFrame.Left;
              int x1 = e.X;
              int y0 = e.Y;
              int y1 = m_drag.CroppingFrame.Bottom;

              FrameCrop = Rectangle.FromLTRB(Math.Min(x0, x1), Math.Min(y0, y1), Math.Max(x0, x1), Math.Max(y0, y1));
              ImagePanel.Invalidate();
              break;
            }

          case UXElement.CropLR:
            {
              int x0 = m_drag.CroppingFrame.Left;
              int x1 = e.X;
              int y0 = m_drag.CroppingFrame.Top;
              int y1 = e.Y;

              FrameCrop = Rectangle.FromLTRB(Math.Min(x0, x1), Math.Min(y0, y1), Math.Max(x0, x1), Math.Max(y0, y1));
              ImagePanel.Invalidate();
              break;
            }

          case UXElement.CropLL:
            {
              int x0 = e.X;
              int x1 = m_drag.CroppingFrame.Right;
              int y0 = m_drag.CroppingFrame.Top;
              int y1 = e.Y;

              FrameCrop = Rectangle.FromLTRB(Math.Min(x0, x1), Math.Min(y0, y1), Math.Max(x0, x1), Math.Max(y0, y1));
              ImagePanel.Invalidate();
              break;
            }

          case UXElement.FocusContent:
          case UXElement.ViewportContent:
            {
              if (m_drag.Constrain)
              {
                DragConstrain(new Point3d(e.X, e.Y, 0));
              }
              else
              {
                DragLoose(new Point3d(e.X, e.Y, 0));
              }
              ImagePanel.Invalidate();
              break;
            }

          // Keeps the snapshot's plane, so the rotation is unchanged. The opposite corner is
          // projected onto that plane to keep its parameters, and the mouse projection becomes the
          // new low corner. Example: an unrotated frame centred at (520,260) with X -60..60 and Y
          // -30..30, dragged to (450,220), becomes X -70..60 and Y -40..30.
          case UXElement.ViewportGrip0:
            {
              var recta = m_drag.ViewportFrame;

              double lx = 0, ly = 0, hx = 0, hy = 0;

              var pl0 = recta.Plane;
              pl0.ClosestParameter(FrameViewport.PointAt(0, 0), out lx, out ly);

              var pl1 = recta.Plane;
              pl1.ClosestParameter(FrameViewport.PointAt(1, 1), out hx, out hy);

              recta.Plane.ClosestParameter(new Point3d(e.X, e.Y, 0), out lx, out ly);

              recta.X = new Interval(lx, hx);
              recta.Y = new Interval(ly, hy);

              FrameViewport = recta;
              ImagePanel.Invalidate();
              break;
            }

          // Mirror of ViewportGrip0. The low corner stays fixed and the mouse projection becomes
          // the new high corner.
          case UXElement.ViewportGrip1:
            {
              var recta = m_drag.ViewportFrame;

              double lx = 0, ly = 0, hx = 0, hy = 0;

              var pl0 = recta.Plane;
              pl0.ClosestParameter(FrameViewport.PointAt(0, 0), out lx, out ly);

              var pl1 = recta.Plane;
              pl1.ClosestParameter(FrameViewport.PointAt(1, 1), out hx, out hy);

              recta.Plane.ClosestParameter(new Point3d(e.X, e.Y, 0), out hx, out hy);

              recta.X = new Interval(lx, hx);
              recta.Y = new Interval(ly, hy);

              FrameViewport = recta;
              ImagePanel.Invalidate();
              break;
            }

          // Same corner logic as the viewport grips, applied to the focus frame.
          case UXElement.FocusGrip0:
            {
              var recta = m_drag.FocusFrame;

              double lx = 0, ly = 0, hx = 0, hy = 0;

              var pl0 = recta.Plane;
              pl0.ClosestParameter(FrameFocus.PointAt(0, 0), out lx, out ly);

              var pl1 = recta.Plane;
              pl1.ClosestParameter(FrameFocus.PointAt(1, 1), out hx, out hy);

              recta.Plane.ClosestParameter(new Point3d(e.X, e.Y, 0), out lx, out ly);

              recta.X = new Interval(lx, hx);
              recta.Y = new Interval(ly, hy);

              FrameFocus = recta;
              ImagePanel.Invalidate();
              break;
            }

          case UXElement.FocusGrip1:
            {
              var recta = m_drag.FocusFrame;

              double lx = 0, ly = 0, hx = 0, hy = 0;

              var pl0 = recta.Plane;
              pl0.ClosestParameter(FrameFocus.PointAt(0, 0), out lx, out ly);

              var pl1 = recta.Plane;
              pl1.ClosestParameter(FrameFocus.PointAt(1, 1), out hx, out hy);

              recta.Plane.ClosestParameter(new Point3d(e.X, e.Y, 0), out hx, out hy);

              recta.X = new Interval(lx, hx);
              recta.Y = new Interval(ly, hy);

              FrameFocus = recta;
              ImagePanel.Invalidate();
              break;
            }
        }
      }
    }

    /// <summary>
    /// The viewport is recaptured once when a viewport move or resize ends, rather than on every
    /// move, so the preview image matches the final frame size. Both panels are repainted to clear
    /// drag feedback.
    /// </summary>
    void ImagePanel_MouseUp(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        if (m_drag != null)
        {
          switch (m_drag.Element)
          {
            case UXElement.ViewportGrip0:
            case UXElement.ViewportGrip1:
            case UXElement.ViewportContent:
              UpdateViewportImage();
              break;
          }
        }

        m_drag = null;
        ImagePanel.Invalidate();
        ToolPanel.Invalidate();
      }
    }

    /// <summary>
    /// Menu items carry the viewport name as their text. Senders that are not menu items are
    /// ignored.
    /// </summary>
    void Menu_ViewportNameDown(object sender, EventArgs e)
    {
      var item = sender as ToolStripMenuItem;
      if (item == null) return;

      ViewportName = item.Text;
      UpdateViewportImage();
    }

    /// <summary>
    /// Pure translation of the snapshot by the total offset from the press point, so rotation is
    /// preserved. Example: press at (500,250) and mouse now at (530,240) moves the snapshot by
    /// (30,-10).
    /// </summary>
    void DragConstrain(Point3d location)
    {
      switch (m_drag.Element)
      {
        case UXElement.FocusContent:
          {
            var trans = Transform.Translation(location - m_drag.Point3d);
            var pln = m_drag.FocusFrame;
            pln.Transform(trans);
            FrameFocus = pln;
            break;
          }

        case UXElement.ViewportContent:
          {
            var trans = Transform.Translation(location - m_drag.Point3d);
            var pln = m_drag.ViewportFrame;
            pln.Transform(trans);
            FrameViewport = pln;
            break;
          }
      }
    }

    /// <summary>
    /// Moves the frame by the mouse delta since the last move, then rotates it about the mouse by
    /// the angle the mouse swept around the frame centre. That angle is weighted by the squared
    /// ratio of grab distance to half the diagonal. Example: for a 120x60 frame the half diagonal
    /// is about 67.1. Grabbing 40 pixels from the centre gives a factor of about 0.355, so a swept
    /// 10 degrees rotates about 3.6 degrees, while grabbing at a corner rotates by nearly the full
    /// angle.
    /// </summary>
    void DragLoose(Point3d location)
    {
      Point3d orig;
      Rectangle3d plnp, plnt;
      double scal = 0;

      switch (m_drag.Element)
      {
        case UXElement.ViewportContent:
          plnt = FrameViewport;
          plnp = FrameViewport;
          orig = plnp.PointAt(0.5, 0.5);
          scal = 0.5 * FrameViewport.Corner(0).DistanceTo(FrameViewport.Corner(2));
          break;

        case UXElement.FocusContent:
          plnt = FrameFocus;
          orig = FrameFocus.PointAt(0.5, 0.5);
          scal = 0.5 * FrameFocus.Corner(0).DistanceTo(FrameFocus.Corner(2));
          break;

        default:
          return;
      }

      // Angles of the previous and current mouse positions around the frame centre, measured
      // before this step's translation.
      double an0 = Math.Atan2(m_drag.Point3d.Y - orig.Y, m_drag.Point3d.X - orig.X);
      double an1 = Math.Atan2(location.Y - orig.Y, location.X - orig.X);
      double ang = 180 * (an1 - an0) / Math.PI;

      // Wraps the difference into -180..180 so crossing the atan2 branch cut does not spin the
      // frame. Example: from 170 to -170 degrees the raw -340 becomes +20.
      if (ang > 180)
      {
        ang -= 360;
      }
      else if (ang < -180)
      {
        ang += 360;
      }

      double dx = location.X - m_drag.Point3d.X;
      double dy = location.Y - m_drag.Point3d.Y;

      double dst = orig.DistanceTo(m_drag.Point3d);
      // Grabbing within 20 pixels of the centre gives a pure translation, because the angle there
      // is unstable.
      if (dst < 20)
      {
        ang = 0;
      }
      else
      {
        // Max guards against division by zero on a degenerate frame whose diagonal is close to
        // zero.
        dst = dst * dst / Math.Max(0.1, scal * scal);
        ang = ang * dst;
      }

      var transt = Transform.Translation(dx, dy, 0);
      // Rotating about the new mouse location keeps the grabbed point under the cursor, since the
      // translation has just carried that point there.
      var transr = Transform.Rotation(RhinoMath.ToRadians(ang), location);

      plnt.Transform(transt);
      plnt.Transform(transr);

      switch (m_drag.Element)
      {
        case UXElement.ViewportContent:
          FrameViewport = plnt;
          break;

        case UXElement.FocusContent:
          FrameFocus = plnt;
          break;
      }

      // Advancing the reference point makes each move incremental, unlike the snapshot-based
      // drags.
      m_drag.Point3d = location;
    }

    #region toolbar

    /// <summary>
    /// Visibility flags, loaded and saved with the settings and toggled by the toolbar. They also
    /// decide what FrameElementAt can hit and what the export contains.
    /// </summary>
    bool ShowVersion { get; set; }

    bool ShowCropFrame { get; set; }

    bool ShowFocusFrame { get; set; }

    bool ShowViewportFrame { get; set; }

    /// <summary>
    /// Each region is derived from the one before it. With ButtonSize 28 and ButtonSpacing 8 the
    /// buttons start at x 2, 38, 74, 110 and 146.
    /// </summary>
    Rectangle RegionCropButton    { get { var r = new Rectangle( 2, 2, ButtonSize, ButtonSize); return r; } }
    Rectangle RegionFocusButton   { get { var r = RegionCropButton;    r.X = r.Right + ButtonSpacing;    r.Width = ButtonSize; return r; } }
    Rectangle RegionViewportButton { get { var r = RegionFocusButton;  r.X = r.Right + ButtonSpacing;    r.Width = ButtonSize; return r; } }
    Rectangle RegionVersionButton { get { var r = RegionViewportButton; r.X = r.Right + ButtonSpacing;   r.Width = ButtonSize; return r; } }
    Rectangle RegionResetButton   { get { var r = RegionVersionButton; r.X = r.Right + ButtonSpacing;    r.Width = ButtonSize; return r; } }

    /// <summary>
    /// Hover flags used only to highlight buttons while painting the toolbar.
    /// </summary>
    bool MouseOverCropButton { get; set; }
    bool MouseOverFocusButton { get; set; }
    bool MouseOverViewportButton { get; set; }
    bool MouseOverVersionButton { get; set; }
    bool MouseOverResetButton { get; set; }

    void ToolPanel_MouseLeave(object sender, EventArgs e)
    {
      MouseOverCropButton = false;
      MouseOverFocusButton = false;
      MouseOverViewportButton = false;
      MouseOverVersionButton = false;
      MouseOverResetButton = false;
      ToolPanel.Invalidate();
    }

    void ToolPanel_MouseMove(object sender, MouseEventArgs e)
    {
      MouseOverCropButton = RegionCropButton.Contains(e.Location);
      MouseOverFocusButton = RegionFocusButton.Contains(e.Location);
      MouseOverViewportButton = RegionViewportButton.Contains(e.Location);
      MouseOverVersionButton = RegionVersionButton.Contains(e.Location);
      MouseOverResetButton = RegionResetButton.Contains(e.Location);

      ToolPanel.Invalidate();
    }

    /// <summary>
    /// The regions do not overlap, so a click toggles at most one flag. Reset clears and writes the
    /// persistent store, then LoadSettings re-reads the built-in defaults, which hide every frame
    /// and lay them out against the current panel size.
    /// </summary>
    void ToolPanel_MouseDown(object sender, MouseEventArgs e)
    {
      if (RegionCropButton.Contains(e.Location))
      {
        ShowCropFrame = !ShowCropFrame;
        ImagePanel.Invalidate();
        ToolPanel.Invalidate();
      }

      if (RegionFocusButton.Contains(e.Location))
      {
        ShowFocusFrame = !ShowFocusFrame;
        ImagePanel.Invalidate();
        ToolPanel.Invalidate();
      }

      if (RegionViewportButton.Contains(e.Location))
      {
        ShowViewportFrame = !ShowViewportFrame;
        ImagePanel.Invalidate();
        ToolPanel.Invalidate();
      }

      if (RegionVersionButton.Contains(e.Location))
      {
        ShowVersion = !ShowVersion;
        ImagePanel.Invalidate();
        ToolPanel.Invalidate();
      }

      if (RegionResetButton.Contains(e.Location))
      {
        var settings = new GH_SettingsServer("grasshopper_quickexport");
        settings.Clear();
        settings.WritePersistentSettings();

        LoadSettings();
        ImagePanel.Invalidate();
        ToolPanel.Invalidate();
      }
    }

    void ToolPanel_Paint(object sender, PaintEventArgs e)
    {
      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
      e.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;

      // A toggle button draws as active while its flag is on and as highlighted when hovered or
      // on. The reset button has no state and lights up only on hover.
      GH_GraphicsUtil.RenderHighlightBox(e.Graphics, RegionCropButton, 2, ShowCropFrame, MouseOverCropButton || ShowCropFrame);
      GH_GraphicsUtil.RenderHighlightBox(e.Graphics, RegionFocusButton, 2, ShowFocusFrame, MouseOverFocusButton || ShowFocusFrame);
      GH_GraphicsUtil.RenderHighlightBox(e.Graphics, RegionViewportButton, 2, ShowViewportFrame, MouseOverViewportButton || ShowViewportFrame);
      GH_GraphicsUtil.RenderHighlightBox(e.Graphics, RegionVersionButton, 2, ShowVersion, MouseOverVersionButton || ShowVersion);
      GH_GraphicsUtil.RenderHighlightBox(e.Graphics, RegionResetButton, 2, MouseOverResetButton, MouseOverResetButton);

      GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, RegionCropButton, Res_GUI.CroppingFrame_24x24);
      GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, RegionFocusButton, Res_GUI.FocusFrame_24x24);
      GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, RegionViewportButton, Res_GUI.ViewportFrame_24x24);
      GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, RegionVersionButton, Res_GUI.DisplayVersion_24x24);
      GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, RegionResetButton, Res_GUI.ForgetSettings_24x24);
    }

    /// <summary>
    /// The first region containing the point fills the tooltip. Outside every region the arguments
    /// are left untouched.
    /// </summary>
    void ToolbarTooltip_PopulateTooltip(object sender, GH_TooltipDisplayEventArgs e)
    {
      if (RegionCropButton.Contains(e.Point))
      {
        e.Title = "Cropping Frame";
        e.Text = "Click to toggle the cropping frame";
        e.Description = "The exported image will be limited to the cropping frame.";
        e.Icon = Res_GUI.CroppingFrame_24x24;
        return;
      }

      if (RegionFocusButton.Contains(e.Point))
      {
        e.Title = "Focus Frame";
        e.Text = "Click to toggle the focus frame";
        e.Description = "Everything outside the focus frame will be drawn slightly subdued.";
        e.Icon = Res_GUI.FocusFrame_24x24;
        return;
      }

      if (RegionViewportButton.Contains(e.Point))
      {
        e.Title = "Viewport Frame";
        e.Text = "Click to toggle the Rhino viewport frame";
        e.Description = "The viewport frame will contain a copy of the currently active viewport.";
        e.Icon = Res_GUI.FocusFrame_24x24;
        return;
      }

      if (RegionVersionButton.Contains(e.Point))
      {
        e.Title = "Version Code";
        e.Text = "Click to toggle the Grasshopper version code";
        e.Icon = Res_GUI.FocusFrame_24x24;
        return;
      }

      if (RegionResetButton.Contains(e.Point))
      {
        e.Title = "Erase Custom Settings";
        e.Text = "Revert all frame and cropping settings to default";
        e.Icon = Res_GUI.ForgetSettings_24x24;
        return;
      }
    }
    #endregion
    #region tooltip

    /// <summary>
    /// Uses the same hit test as the mouse handlers, so the tooltip describes exactly what a drag
    /// from this point will do.
    /// </summary>
    void Tooltip_PopulateTooltip(object sender, GH_TooltipDisplayEventArgs e)
    {
      switch (FrameElementAt(e.Point))
      {
        case UXElement.None:
          e.Icon = Res_GUI.CroppingFrame_24x24;
          e.Title = "Cropping Frame";
          e.Text = "Click and drag to define a new cropping frame";
          break;

        case UXElement.CropContent:
          e.Icon = Res_GUI.CroppingFrame_24x24;
          e.Title = "Cropping Frame";
          e.Text = "Click and drag to move the cropping frame";
          break;

        case UXElement.CropL:
          e.Icon = Res_GUI.CroppingFrame_24x24;
          e.Title = "Cropping Frame";
          e.Text = "Click and drag to adjust the cropping frame left edge";
          break;

        case UXElement.CropR:
          e.Icon = Res_GUI.CroppingFrame_24x24;
          e.Title = "Cropping Frame";
          e.Text = "Click and drag to adjust the cropping frame right edge";
          break;

        case UXElement.CropT:
          e.Icon = Res_GUI.CroppingFrame_24x24;
          e.Title = "Cropping Frame";
          e.Text = "Click and drag to adjust the cropping frame top edge";
          break;

        case UXElement.CropB:
          e.Icon = Res_GUI.CroppingFrame_24x24;
          e.Title = "Cropping Frame";
          e.Text = "Click and drag to adjust the cropping frame bottom edge";
          break;

        case UXElement.CropUL:
        case UXElement.CropUR:
        case UXElement.CropLR:
        case UXElement.CropLL:
          e.Icon = Res_GUI.CroppingFrame_24x24;
          e.Title = "Cropping Frame";
          e.Text = "Click and drag to adjust the cropping frame corner";
          break;

        case UXElement.ViewportContent:
          e.Icon = Res_GUI.ViewportFrame_24x24;
          e.Title = "Viewport Frame";
          e.Text = "Click and drag to move the viewport frame";
          e.Description = "Hold Control or Shift to move the frame without rotation";
          break;

        case UXElement.ViewportGrip0:
        case UXElement.ViewportGrip1:
          e.Icon = Res_GUI.ViewportFrame_24x24;
          e.Title = "Viewport Frame";
          e.Text = "Click and drag to move the corners of the viewport frame";
          break;

        case UXElement.FocusContent:
          e.Icon = Res_GUI.FocusFrame_24x24;
          e.Title = "Focus Frame";
          e.Text = "Click and drag to move the focus frame";
          e.Description = "Hold Control or Shift to move the frame without rotation";
          break;

        case UXElement.FocusGrip0:
        case UXElement.FocusGrip1:
          e.Icon = Res_GUI.FocusFrame_24x24;
          e.Title = "Focus Frame";
          e.Text = "Click and drag to move the corners of the focus frame";
          break;
      }
    }

    #endregion

    /// <summary>
    /// Painted in the order focus, viewport, crop, version, so the crop shading covers the other
    /// frames.
    /// </summary>
    void ImagePanel_Paint(object sender, PaintEventArgs e)
    {
      if (ShowFocusFrame)
      {
        e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
        PaintFocus(e.Graphics);
        PaintGrip(e.Graphics, FrameFocus.PointAt(0, 0));
        PaintGrip(e.Graphics, FrameFocus.PointAt(1, 1));
      }

      if (ShowViewportFrame)
      {
        e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
        PaintViewport(e.Graphics);
        PaintGrip(e.Graphics, FrameViewport.PointAt(0, 0));
        PaintGrip(e.Graphics, FrameViewport.PointAt(1, 1));
      }

      if (ShowCropFrame)
      {
        PaintCrop(e.Graphics);
      }

      // The version text is placed bottom-right inside the crop frame inset by 2 pixels, or inside
      // the whole panel when the crop is hidden or empty. This mirrors its corner placement in the
      // export.
      if (ShowVersion)
      {
        Rectangle rec = FrameCrop;

        if (rec.IsEmpty || !ShowCropFrame)
        {
          rec = new Rectangle(0, 0, ImagePanel.ClientSize.Width, ImagePanel.ClientSize.Height);
        }
        rec.Inflate(-2, -2);

        var sf = new StringFormat(StringFormatFlags.NoWrap);
        sf.Trimming = StringTrimming.None;
        sf.Alignment = StringAlignment.Far;
        sf.LineAlignment = StringAlignment.Far;
        e.Graphics.DrawString(Versioning.VersionString, GH_FontServer.Large, Brushes.White, rec, sf);
        sf.Dispose();
      }
    }

    /// <summary>
    /// Greys everything outside the focus polygon, then outlines it in white.
    /// </summary>
    void PaintFocus(Graphics graphics)
    {
      var pts = FocusFramePoints;

      var pth = new GraphicsPath();
      pth.AddPolygon(pts);

      var reg = new GraphicsPath();
      // The outer rectangle overshoots the panel on every side. Combined with the polygon under
      // the path's default alternate fill mode, the polygon becomes a hole and only the
      // surroundings are filled.
      reg.AddRectangle(new Rectangle(-10, -10, ImagePanel.ClientSize.Width + 50, ImagePanel.ClientSize.Height + 50));
      reg.AddPolygon(pts);

      var bkg = new SolidBrush(Color.FromArgb(100, Color.Gray));
      graphics.FillPath(bkg, reg);
      bkg.Dispose();
      reg.Dispose();

      var pen = new Pen(Color.White, FrameWidth);
      pen.LineJoin = LineJoin.Round;
      graphics.DrawPath(pen, pth);
    }

    /// <summary>
    /// Shows the stored capture inside the rotated frame, or a solid placeholder fill before any
    /// capture exists.
    /// </summary>
    void PaintViewport(Graphics graphics)
    {
      var pts = ViewportFramePoints;

      var pth = new GraphicsPath();
      pth.AddPolygon(pts);

      if (ViewportImage == null)
      {
        graphics.FillPath(Brushes.HotPink, pth);
      }
      else
      {
        // The three points are the destinations of the image's upper-left, upper-right and
        // lower-left corners, and the fourth corner is implied. This is why ViewportFramePoints
        // orders the corners clockwise from the top-left.
        graphics.DrawImage(ViewportImage, new PointF[] { pts[0], pts[1], pts[3] });
      }

      var pen = new Pen(Color.White, FrameWidth);
      pen.LineJoin = LineJoin.Round;
      graphics.DrawPath(pen, pth);
    }

    /// <summary>
    /// Draws a faint wide halo, a white disc and a black ring, sized to twice GripRadius to match
    /// the hit test.
    /// </summary>
    void PaintGrip(Graphics graphics, Point3d point)
    {
      var pt = GH_Convert.ToPointF(point);
      var rc = new RectangleF(pt.X - GripRadius, pt.Y - GripRadius, GripRadius * 2, GripRadius * 2);

      var pen = new Pen(Color.FromArgb(30, Color.Black), 4);
      graphics.DrawEllipse(pen, rc);
      pen.Dispose();

      graphics.FillEllipse(Brushes.White, rc);

      pen = new Pen(Color.Black, 2);
      graphics.DrawEllipse(pen, rc);
      pen.Dispose();
    }

    void PaintCrop(Graphics graphics)
    {
      if (FrameCrop.IsEmpty) return;

      // Antialiasing is turned off so the axis-aligned shading and dashed outline stay
      // pixel-crisp.
      graphics.SmoothingMode = SmoothingMode.None;

      var pth = new GraphicsPath();
      // Same alternate-fill hole trick as PaintFocus, shading only the area outside the crop
      // frame.
      pth.AddRectangle(ImagePanel.ClientRectangle);
      pth.AddRectangle(FrameCrop);

      var bkg = new SolidBrush(Color.FromArgb(80, 80, 80, 220));
      graphics.FillPath(bkg, pth);
      bkg.Dispose();
      pth.Dispose();

      var pen = new Pen(Color.FromArgb(0, 0, 150), 1);
      pen.DashPattern = new float[] { 3, 1 };
      graphics.DrawRectangle(pen, FrameCrop);
      pen.Dispose();
    }

    #region export

    /// <summary>
    /// The file is written only if the user confirms the dialog. Settings are saved and the dialog
    /// closes with true either way. The default name uses semicolons between the time parts because
    /// Windows file names cannot contain colons.
    /// </summary>
    void ButtonSave_Click(object sender, EventArgs e)
    {
      Bitmap bmp = CreateImageForExport();
      if (bmp != null)
      {
        var sfd = new SaveFileDialog();
        sfd.Title = "Grasshopper Canvas Image";
        sfd.FileName = string.Format("Canvas at {0:HH};{0:mm};{0:ss}", DateTime.Now);
        sfd.Filter = "Images|*.png";
        var rst = sfd.ShowDialog(this.ToSwf());
        if (rst != DialogResult.OK) { }
        else
        {
          bmp.Save(sfd.FileName, ImageFormat.Png);
        }
        bmp.Dispose();
        bmp = null;
      }
      SaveSettings();
      Close(true);
    }

    /// <summary>
    /// Puts the export on the clipboard through Eto, then saves settings and closes with true.
    /// </summary>
    void CopyButton_Click(object sender, EventArgs e)
    {
      Bitmap bmp = CreateImageForExport();
      if (bmp != null)
      {
        var cb = new Eto.Forms.Clipboard() { Image = bmp.ToEto() };
        bmp.Dispose();
        bmp = null;
      }
      SaveSettings();
      Close(true);
    }

    /// <summary>
    /// Returns null when there is no canvas image. Otherwise the output is either the whole canvas
    /// or the crop frame intersected with the panel. The canvas is drawn at minus the crop's
    /// top-left, and every frame point is shifted by the same offset. Example: a crop spanning
    /// 80..720 by 40..360 gives a 640x320 bitmap with dx=-80 and dy=-40, so a frame corner at
    /// (460,230) lands at (380,190).
    /// </summary>
    Bitmap CreateImageForExport()
    {
      if (CanvasImage == null) return null;

      Bitmap bmp = null;
      int dx = 0;
      int dy = 0;

      Rectangle rec = FrameCrop;
      if (ShowCropFrame == false || rec.IsEmpty)
      {
        rec = new Rectangle(0, 0, CanvasImage.Width, CanvasImage.Height);
        bmp = new Bitmap(CanvasImage.Width, CanvasImage.Height, PixelFormat.Format32bppArgb);
      }
      else
      {
        rec = Rectangle.Intersect(rec, ImagePanel.ClientRectangle);
        // A crop lying entirely outside the panel falls back to the full image. The offsets then
        // come out as zero because the fallback rectangle starts at the origin.
        if (rec.Width <= 0 || rec.Height <= 0) rec = new Rectangle(0, 0, CanvasImage.Width, CanvasImage.Height);
        bmp = new Bitmap(rec.Width, rec.Height, PixelFormat.Format32bppArgb);
        dx = -rec.X;
        dy = -rec.Y;
      }

      var gfx = Graphics.FromImage(bmp);
      gfx.DrawImage(CanvasImage, dx, dy, CanvasImage.Width, CanvasImage.Height);

      // The whole bitmap is blurred, greyed and contrast-adjusted first. The shadow is drawn next,
      // then the untouched canvas is redrawn clipped to the focus polygon. Only the area outside
      // the frame stays subdued, and the white outline goes on last.
      if (ShowFocusFrame)
      {
        var pth = new GraphicsPath();
        var pts = FocusFramePoints;
        for (int i = 0; i <= pts.Length - 1; i++)
          pts[i] = new PointF(pts[i].X + dx, pts[i].Y + dy);
        pth.AddPolygon(pts);

        var gmb = new GH_MemoryBitmap(bmp);
        gmb.Filter_Blur(FocusBlurring, FocusBlurWeight0, FocusBlurWeight1);
        gmb.Filter_GreyScale(FocusGreyscale);
        gmb.Filter_Contrast(GH_BitmapChannel.RGB, FocusContrast);
        gmb.Release(true);

        DrawFrameBackground(gfx, bmp, pth);

        gfx.SetClip(pth);
        gfx.DrawImage(CanvasImage, dx, dy, CanvasImage.Width, CanvasImage.Height);
        gfx.ResetClip();

        DrawFrameForeground(gfx, pth);
      }

      // Takes a fresh capture at twice the frame's pixel size and scales it down with bicubic
      // interpolation. Example: a 120x60 frame captures 240x120. If the capture fails, neither
      // shadow nor outline is drawn for this frame.
      if (ShowViewportFrame)
      {
        var pth = new GraphicsPath();
        var pts = ViewportFramePoints;
        for (int i = 0; i <= pts.Length - 1; i++)
          pts[i] = new PointF(pts[i].X + dx, pts[i].Y + dy);
        pth.AddPolygon(pts);

        RhinoView view = null;

        if (!string.IsNullOrEmpty(ViewportName))
        {
          foreach (var v in Instances.ActiveRhinoDoc.Views)
          {
            if (v.MainViewport.Name.Equals(ViewportName, StringComparison.OrdinalIgnoreCase))
            {
              view = v;
              break;
            }
          }
        }

        if (view == null) view = Instances.ActiveRhinoDoc.Views.ActiveView;

        var w = Convert.ToInt32(GH_GraphicsUtil.Distance(pts[0], pts[1]));
        var h = Convert.ToInt32(GH_GraphicsUtil.Distance(pts[0], pts[3]));

        var bitmap = view.CaptureToBitmap(new System.Drawing.Size(2*w, 2*h));
        if (bitmap != null)
        {
          DrawFrameBackground(gfx, bmp, pth);
          gfx.InterpolationMode = InterpolationMode.HighQualityBicubic;
          gfx.DrawImage(bitmap, new PointF[] { pts[0], pts[1], pts[3] });
          bitmap.Dispose();

          DrawFrameForeground(gfx, pth);
        }
      }

      // The version text is rendered into its own transparent bitmap padded by 10 pixels. It is
      // drawn in translucent black and blurred into a soft halo, then drawn again in white on top.
      // The bitmap overhangs the bottom-right corner by 5 pixels, clipping part of the padding.
      // Example: 100x20 text gives a 110x30 image placed at (width-105, height-25).
      if (ShowVersion)
      {
        string str = Versioning.VersionString;
        Font fnt = GH_FontServer.Large;
        Size sze = GH_FontServer.MeasureString(str, fnt);
        Rectangle rc = new Rectangle(0, 0, sze.Width + 10, sze.Height + 10);
        Bitmap img = new Bitmap(rc.Width, rc.Height, PixelFormat.Format32bppArgb);

        Graphics gx = Graphics.FromImage(img);
        gx.Clear(Color.Transparent);
        gx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

        SolidBrush sb = new SolidBrush(Color.FromArgb(200, Color.Black));
        gx.DrawString(str, fnt, sb, rc, GH_TextRenderingConstants.CenterCenter);

        GH_MemoryBitmap gmb = new GH_MemoryBitmap(img);
        gmb.Filter_Blur(6);
        gmb.Release(true);

        gx.DrawString(str, fnt, Brushes.White, rc, GH_TextRenderingConstants.CenterCenter);

        gfx.DrawImage(img, bmp.Width - img.Width + 5, bmp.Height - img.Height + 5, img.Width, img.Height);

        sb.Dispose();
        gx.Dispose();
        img.Dispose();
      }
      
      gfx.Dispose();
      gfx = null;
      return bmp;
    }

    /// <summary>
    /// Builds a drop shadow on a transparent layer the size of the export. The path is shifted 2
    /// pixels down-right, filled and stroked in black at ShadowStrength alpha, blurred, and
    /// composited at the origin. Content drawn afterwards therefore sits on top of it. Example: a
    /// ShadowStrength of 300 is clamped to 255.
    /// </summary>
    void DrawFrameBackground(Graphics graphics, Bitmap image, GraphicsPath path)
    {
      var bkg = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
      var scol = Color.FromArgb(Math.Min(Math.Max(0, ShadowStrength), 255), Color.Black);
      var gfx = Graphics.FromImage(bkg);
      var spen = new Pen(scol, FrameWidth - 2);
      var sbru = new SolidBrush(scol);
      var mtx = new System.Drawing.Drawing2D.Matrix();
      var spth = (GraphicsPath)path.Clone();

      mtx.Translate(2, 2);
      spth.Transform(mtx);

      gfx.Clear(Color.Transparent);
      gfx.FillPath(sbru, spth);
      gfx.DrawPath(spen, spth);

      mtx.Dispose();
      spth.Dispose();
      spen.Dispose();
      sbru.Dispose();
      gfx.Dispose();

      // Blur the shadow...

      var mb = new GH_MemoryBitmap(bkg);

      mb.Filter_Blur(ShadowBlurring);
      mb.Release(true);

      // Draw the shadow and release the shadow data.

      graphics.DrawImage(bkg, 0, 0, bkg.Width, bkg.Height);
      bkg.Dispose();
    }

    /// <summary>
    /// White outline with round joins, matching the preview outline drawn in PaintFocus and
    /// PaintViewport.
    /// </summary>
    void DrawFrameForeground(Graphics graphics, GraphicsPath path)
    {
      graphics.SmoothingMode = SmoothingMode.HighQuality;
      var pen = new Pen(Color.White, FrameWidth);
      pen.LineJoin = LineJoin.Round;
      graphics.DrawPath(pen, path);
      pen.Dispose();
    }

    #endregion

    #region layout

    /// <summary>
    /// Creates the WinForms panels and tooltips, wires every handler, and embeds the panels in an
    /// Eto stack with the toolbar on top, the image panel below it and the button row last. In the
    /// button row the leading null cell takes the spare width, pushing Copy and Save to the right.
    /// </summary>
    void InitializeComponent()
    {
      ImagePanel = new GH_DoubleBufferedPanel();
      CopyButton = new Eto.Forms.Button();
      ButtonSave = new Eto.Forms.Button();
      ImagePanelTooltip = new GH_TooltipComponent();
      ToolPanel = new GH_DoubleBufferedPanel();
      ToolPanelTooltip = new GH_TooltipComponent();

      ImagePanel.MouseDown += ImagePanel_MouseDown;
      ImagePanel.MouseMove += ImagePanel_MouseMove;
      ImagePanel.MouseUp += ImagePanel_MouseUp;
      ImagePanel.Paint += ImagePanel_Paint;
      CopyButton.Click += CopyButton_Click;
      ButtonSave.Click += ButtonSave_Click;
      ImagePanelTooltip.PopulateTooltip += Tooltip_PopulateTooltip;
      ToolPanel.MouseLeave += ToolPanel_MouseLeave;
      ToolPanel.MouseMove += ToolPanel_MouseMove;
      ToolPanel.MouseDown += ToolPanel_MouseDown;
      ToolPanel.Paint += ToolPanel_Paint;
      ToolPanelTooltip.PopulateTooltip += ToolbarTooltip_PopulateTooltip;

      ImagePanel.BorderStyle = BorderStyle.Fixed3D;
      ImagePanel.Dock = DockStyle.Fill;
      ImagePanel.Location = new Point(4, 36);
      ImagePanel.Name = "ImagePanel";
      ImagePanel.Size = new System.Drawing.Size(822, 438);
      ImagePanel.TabIndex = 0;

      CopyButton.Text = "Copy";
      CopyButton.ToolTip = "Copy image to clipboard";

      ButtonSave.Text = "Save...";
      ButtonSave.ToolTip = "Save image to disk";

      ImagePanelTooltip.Tag = null;
      ImagePanelTooltip.Target = ImagePanel;

      ToolPanel.Dock = DockStyle.Top;
      ToolPanel.Location = new Point(4, 4);
      ToolPanel.Name = "ToolPanel";
      ToolPanel.Size = new System.Drawing.Size(822, 32);
      ToolPanel.TabIndex = 2;

      ToolPanelTooltip.Tag = null;
      ToolPanelTooltip.Target = ToolPanel;

      Padding = new Eto.Drawing.Padding(4);
      Title = "Quick Image Editor";

      var buttons = Eto.Forms.TableLayout.Horizontal(new Eto.Forms.TableCell[] { null, CopyButton, ButtonSave });
      buttons.Spacing = new Eto.Drawing.Size(2, 2);

      Content = new Eto.Forms.StackLayout
      {
        HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
        Spacing = 2,
        Items =
        {
          ToolPanel.ToEto(),
          ImagePanel.ToEto(),
          buttons
        }
      };
    }

    #endregion
  }
}
