using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Grasshopper.GUI.Canvas
{
  /// <summary>
  /// GH_Viewport provides all the infrastructure needed for Control/Image communication and transformation.
  /// </summary>
  public sealed class GH_Viewport
  {
    #region Fields
    /// <summary>
    /// Only DollyZoom clamps to ZoomMinimum and ZoomMaximum; the Zoom setter and SetZoom accept any
    /// value.
    /// </summary>
    public const float ZoomMinimum = 0.05f;
    public const float ZoomMaximum = 50f;
    /// <summary>
    /// Both matrices stay null until ComputeProjection runs, and they are rebuilt only there.
    /// </summary>
    private Matrix m_project;
    private Matrix m_unproject;
    /// <summary>
    /// Visible canvas rectangle as of the last ComputeProjection; it is empty until then.
    /// </summary>
    private RectangleF m_clip;
    private Point m_target = new Point(10, 10);
    private float m_zoom = 1.0f;
    private float m_zoomInv = 1.0f;
    #endregion

    #region Constructor
    private Size m_size = new Size(500, 500);
    public GH_Viewport()
    {
    }
    public GH_Viewport(Point target)
    {
      m_target = target;
    }
    public GH_Viewport(Point target, float zoom)
    {
      m_target = target;
      // Goes through the property so the cached inverse is set along with the zoom.
      Zoom = zoom;
    }
    public GH_Viewport(GH_Viewport viewport)
    {
      Set(viewport);
    }
    #endregion

    public void Set(GH_Viewport other)
    {
      if (other == null) { return; }
      m_target = other.m_target;
      m_zoom = other.m_zoom;
      m_zoomInv = other.m_zoomInv;
      m_size = other.m_size;
      m_clip = other.m_clip;
      // Matrices are cloned so the two viewports never share a mutable Matrix. If the other has
      // none yet, this viewport keeps its own.
      if (other.m_project != null)
      {
        m_project = other.m_project.Clone();
      }
      if (other.m_unproject != null)
      {
        m_unproject = other.m_unproject.Clone();
      }
    }
    public GH_Viewport Duplicate()
    {
      return new GH_Viewport(this);
    }

    #region Viewport parameters
    public enum GH_DisplayMatrix
    {
      CanvasToControl = 0,
      ControlToCanvas = 1
    }

    /// <summary>
    /// Width is the width of the viewport in pixels. 
    /// Width can only be set to 5px or above.
    /// </summary>
    public int Width
    {
      get
      {
        return m_size.Width;
      }
      set
      {
        m_size.Width = Math.Max(value, 5);
      }
    }
    /// <summary>
    /// Height is the height of the viewport in pixels.
    /// Height can only be set to 5px or above.
    /// </summary>
    public int Height
    {
      get
      {
        return m_size.Height;
      }
      set
      {
        m_size.Height = Math.Max(value, 5);
      }
    }
    /// <summary>
    /// Size is the overall width and height of the viewport in pixels.
    /// </summary>
    public Size Size
    {
      get
      {
        return m_size;
      }
      set
      {
        m_size.Width = Math.Max(value.Width, 5);
        m_size.Height = Math.Max(value.Height, 5);
      }
    }
    /// <summary>
    /// Measured in canvas units from the cached clip, so it reflects the last ComputeProjection.
    /// </summary>
    public float Diagonal
    {
      get
      {
        return Convert.ToSingle(Math.Sqrt((m_clip.Width * m_clip.Width) + (m_clip.Height * m_clip.Height)));
      }
    }
    /// <summary>
    /// Tx is the horizontal distance of the upper left hand corner of the viewport from the upper left
    /// hand corner of the canvas. [pixels]
    /// </summary>
    public int Tx
    {
      get
      {
        return m_target.X;
      }
      set
      {
        m_target.X = value;
      }
    }
    /// <summary>
    /// Ty is the vertical distance of the upper left hand corner of the viewport from the upper left
    /// hand corner of the canvas. [pixels]
    /// </summary>
    public int Ty
    {
      get
      {
        return m_target.Y;
      }
      set
      {
        m_target.Y = value;
      }
    }
    /// <summary>
    /// Target is the [Tx,Ty] 2d coordinate vector of the viewport.
    /// </summary>
    public Point Target
    {
      get
      {
        return m_target;
      }
      set
      {
        m_target = value;
      }
    }
    public SizeF TargetRatio
    {
      get
      {
        // Width and Height are at least 5, so this never divides by zero. Tx 250 with Width 500
        // gives 0.5.
        return new SizeF(Convert.ToSingle(Tx) / Width, Convert.ToSingle(Ty) / Height);
      }
      set
      {
        Target = new Point(Convert.ToInt32(value.Width * Width), Convert.ToInt32(value.Height * Height));
      }
    }
    /// <summary>
    /// Screenport is the rectangular region of the viewport.
    /// </summary>
    public Rectangle ScreenPort
    {
      get
      {
        return new Rectangle(0, 0, Width, Height);
      }
    }
    /// <summary>
    /// ControlMidPoint is the middle of the rectangle in projected base_control units.
    /// </summary>
    public PointF ControlMidPoint
    {
      get
      {
        return new PointF(0.5f * Width, 0.5f * Height);
      }
    }
    public PointF MidPoint
    {
      get
      {
        // Based on the cached clip, so it lags behind Target or Zoom changes until
        // ComputeProjection runs.
        RectangleF vis = VisibleRegion;
        return new PointF(vis.X + (0.5f * vis.Width), vis.Y + (0.5f * vis.Height));
      }
      set
      {
        PointF mid = ControlMidPoint;
        // Shifts the target by whole pixels so the given canvas point lands at the control centre.
        // At Zoom 2 and Tx 0, value.X 100 projects to 200; with Width 500, Tx becomes 50.
        PointF pt = ProjectPoint(value);
        m_target.X += Convert.ToInt32((mid.X - pt.X));
        m_target.Y += Convert.ToInt32((mid.Y - pt.Y));
      }
    }
    /// <summary>
    /// Set the Zoom property.
    /// </summary>
    /// <param name="value"></param>
    public float Zoom
    {
      get
      {
        return m_zoom;
      }
      set
      {
        m_zoom = value;
        // The inverse is cached for the Unproject methods. A value of 0 makes it infinite.
        m_zoomInv = 1.0f / value;
      }
    }
    public float ZoomInverse
    {
      get
      {
        return m_zoomInv;
      }
    }
    #endregion

    #region Projection Methods
    public void SetZoom(bool adjustTarget, float value)
    {
      // Exact float comparison; an equal value leaves the target untouched too.
      if (value == Zoom) { return; }
      if (adjustTarget)
      {
        PointF mid = ControlMidPoint;
        Rhino.Geometry.Vector3d vec = new Rhino.Geometry.Vector3d(Tx - mid.X, Ty - mid.Y, 0.0);
        // Uses the old m_zoom, so Zoom must be assigned only after the target has moved.
        vec *= value / m_zoom;
        Target = new Point(Convert.ToInt32(mid.X + vec.X), Convert.ToInt32(mid.Y + vec.Y));
      }
      Zoom = value;
    }
    public void Focus(Point pt)
    {
      // Integer halves, so odd sizes round down. Width and Height 500 with pt (100,40) give Target
      // (150,210), which centres pt only while Zoom is 1.
      m_target = new Point((Width / 2) - pt.X, (Height / 2) - pt.Y);
    }
    public void Focus(PointF pt)
    {
      Focus(new Point(Convert.ToInt32(pt.X), Convert.ToInt32(pt.Y)));
    }

    /// <summary>
    /// Returns the stored instance, not a copy, and null before ComputeProjection.
    /// </summary>
    public Matrix XFormMatrix(GH_DisplayMatrix projection)
    {
      if (projection == GH_DisplayMatrix.CanvasToControl)
      {
        return m_project;
      }
      else
      {
        return m_unproject;
      }
    }
    public void ApplyProjection(Graphics G)
    {
      G.Transform = m_project;
      // RenderingOrigin sets where dither and hatch brush patterns start, so they follow the
      // canvas pan.
      G.RenderingOrigin = new Point(Convert.ToInt32(Target.X), Convert.ToInt32(Target.Y));
    }
    public void ComputeProjection()
    {
      m_project = new Matrix();
      // With the default MatrixOrder.Prepend, points are scaled first and then translated: x' = Tx
      // + Zoom * x, the same as ProjectX.
      m_project.Translate(m_target.X, m_target.Y);
      m_project.Scale(m_zoom, m_zoom);

      // Invert works in place, hence the clone.
      m_unproject = m_project.Clone();
      m_unproject.Invert();

      // Canvas rectangle under the control. Target (100,50), zoom 2 and size 500x400 give
      // (-50,-25,250,200).
      float lx = (-m_target.X) * ZoomInverse;
      float ly = (-m_target.Y) * ZoomInverse;
      float lwidth = m_size.Width * ZoomInverse;
      float lheight = m_size.Height * ZoomInverse;
      m_clip = new RectangleF(lx, ly, lwidth, lheight);
    }

    public RectangleF VisibleRegion
    {
      get
      {
        return m_clip;
      }
    }

    /// <summary>
    /// ProjectX translates a horizontal canvas 'world' coordinate to a horizontal base_control screen coordinate.
    /// 
    /// Here's the formula being used here:
    /// 
    ///      | x_out |   | 1   0   Tx |   | Zoom    0    0   |   | x_in |
    ///      | y_out | = | 0   1   Ty | * |  0    Zoom   0   | * | y_in |
    ///      |   1   |   | 0   0   1  |   |  0      0    1   |   |   1  |
    /// </summary>
    /// <param name="x">X-coordinate in canvas units.</param>
    /// <returns>X-coordinate in projected pixels, relative to the upper left hand corner of the viewport.</returns>
    public float ProjectX(float x)
    {
      // Reads Tx and Zoom directly, so it is current even when the matrices and clip are stale.
      return Tx + (Zoom * x);
    }
    /// <summary>
    /// ProjectY translates a vertical canvas 'world' coordinate to a vertical base_control screen coordinate.
    /// 
    /// Here's the formula being used here:
    /// 
    ///      | x_out |   | 1   0   Tx |   | Zoom    0    0   |   | x_in |
    ///      | y_out | = | 0   1   Ty | * |  0    Zoom   0   | * | y_in |
    ///      |   1   |   | 0   0   1  |   |  0      0    1   |   |   1  |
    /// </summary>
    /// <param name="y">Y-coordinate in canvas units.</param>
    /// <returns>Y-coordinate in projected pixels, relative to the upper left hand corner of the viewport.</returns>
    public float ProjectY(float y)
    {
      return Ty + (Zoom * y);
    }

    /// <summary>
    /// UnprojectX performs the inverse of ProjectX.
    /// 
    /// Here's the formula being used here:
    /// 
    ///      | x_out |   | Zoom    0    0   |^-1   | 1   0   Tx |^-1   | x_in |
    ///      | y_out | = |  0    Zoom   0   |    * | 0   1   Ty |     * | y_in |
    ///      |   1   |   |  0      0    1   |      | 0   0   1  |     |   1  |
    /// </summary>
    /// <param name="x">X-coordinate in projected pixels, relative to the upper left hand corner of the viewport.</param>
    /// <returns>X-coordinate in canvas units.</returns>
    public float UnprojectX(float x)
    {
      return (x - Tx) * ZoomInverse;
    }
    /// <summary>
    /// UnprojectY performs the inverse of ProjectY.
    /// 
    /// Here's the formula being used here:
    /// 
    ///      | x_out |   | Zoom    0    0   |^-1   | 1   0   Tx |^-1   | x_in |
    ///      | y_out | = |  0    Zoom   0   |    * | 0   1   Ty |     * | y_in |
    ///      |   1   |   |  0      0    1   |      | 0   0   1  |     |   1  |
    /// </summary>
    /// <param name="y">Y-coordinate in projected pixels, relative to the upper left hand corner of the viewport.</param>
    /// <returns>Y-coordinate in canvas units.</returns>
    public float UnprojectY(float y)
    {
      return (y - Ty) * ZoomInverse;
    }

    public PointF ProjectPoint(PointF pt)
    {
      return new PointF(ProjectX(pt.X), ProjectY(pt.Y));
    }
    public PointF UnprojectPoint(PointF pt)
    {
      return new PointF(UnprojectX(pt.X), UnprojectY(pt.Y));
    }
    public RectangleF ProjectRectangle(RectangleF rec)
    {
      return new RectangleF(ProjectX(rec.X), ProjectY(rec.Y), rec.Width * Zoom, rec.Height * Zoom);
    }
    public RectangleF UnprojectRectangle(RectangleF rec)
    {
      return new RectangleF(UnprojectX(rec.X), UnprojectY(rec.Y), rec.Width * ZoomInverse, rec.Height * ZoomInverse);
    }

    public void Project(ref PointF pt)
    {
      pt.X = ProjectX(pt.X);
      pt.Y = ProjectY(pt.Y);
    }
    public void Unproject(ref PointF pt)
    {
      pt.X = UnprojectX(pt.X);
      pt.Y = UnprojectY(pt.Y);
    }
    #endregion

    #region Visibility
    /// <summary>
    /// Point in canvas units. The margin widens the clip on all sides, and points on an edge count
    /// as visible.
    /// </summary>
    public bool IsVisible(ref PointF pt, float margin = 0.0f)
    {
      if (pt.X - margin > m_clip.Right) { return false; }
      if (pt.X + margin < m_clip.Left) { return false; }
      if (pt.Y - margin > m_clip.Bottom) { return false; }
      if (pt.Y + margin < m_clip.Top) { return false; }
      return true;
    }
    public bool IsVisible(ref RectangleF rec, float margin = 0.0f)
    {
      if (rec.Left - margin > m_clip.Right) { return false; }
      if (rec.Right + margin < m_clip.Left) { return false; }
      if (rec.Top - margin > m_clip.Bottom) { return false; }
      if (rec.Bottom + margin < m_clip.Top) { return false; }
      return true;
    }
    #endregion

    #region Mouse Handling
    public bool DollyZoom(GH_CanvasMouseEvent e)
    {
      // One wheel notch (Delta 120) gives 0.8, which zooms by 1.25; Delta -120 gives 1.25, which
      // zooms by 0.8. The factor only drops below 1e-6 at more than about 61 notches at once.
      float factor = Convert.ToSingle(Math.Pow(0.8f, e.Delta / 120.0));
      if (factor < 0.000001f) { return false; }

      float zoom = Zoom / factor;

      zoom = Math.Max(zoom, ZoomMinimum);
      zoom = Math.Min(zoom, ZoomMaximum);

      // Zooms within 5% of 1 snap to 1.
      if (zoom > 0.95f && zoom < 1.05f) { zoom = 1.0f; }
      // Crossing 1 in either direction stops at 1 first. For example, 0.9 zoomed in by one notch
      // gives 1.125, which becomes 1.
      if (zoom > 1.0f && Zoom < 1.0f) { zoom = 1.0f; }
      if (zoom < 1.0f && Zoom > 1.0f) { zoom = 1.0f; }

      // Returns false when the zoom does not change, such as at ZoomMaximum.
      if (Math.Abs(zoom - Zoom) < 0.000001f) { return false; }
      // Keeps the canvas point under the cursor fixed. With the cursor at 200, Tx 100 and zoom
      // going 1 to 1.25, Tx becomes 75, and canvas x 100 still projects to 200.
      Rhino.Geometry.Vector3d vec = new Rhino.Geometry.Vector3d(Tx - e.ControlX, Ty - e.ControlY, 0.0);
      vec *= zoom / Zoom;

      Target = new Point(Convert.ToInt32(e.ControlX + vec.X), Convert.ToInt32(e.ControlY + vec.Y));
      // Assigned last, because the lines above use the old Zoom.
      Zoom = zoom;
      return true;
    }
    #endregion

    #region Zoom Methods
    /// <summary>
    /// This routine ensures that the size guide_value falls in a reasonable range.
    /// Effectively, if the guide_value is too small or too big, then this routine
    /// will return the smallest or biggest acceptable value in the given context.
    /// 
    /// Minimum accepted value: [-3.4028235E+38, +3.4028235E+38]
    /// </summary>
    /// <param name="guide_value">The size guide_value in base_canvas units.</param>
    /// <param name="no_less_than">Minimum allowed base_control size.</param>
    /// <param name="no_more_than">Maximum allowed base_control size.</param>
    /// <returns>The acceptable base_canvas size.</returns>
    public float LimitUnit(float guide_value, float no_less_than = float.MinValue, float no_more_than = float.MaxValue)
    {
      //First make sure the projection is in range.  Remember that the projection
      //is done by scaling by the zoom value, so we will check with the zoom value.
      float px = guide_value * m_zoom;
      // guide_value is in canvas units and the limits are in pixels. At zoom 0.5 with guide 10, px
      // is 5; a no_less_than of 8 returns 16.
      if (px < no_less_than) { return no_less_than * m_zoomInv; }
      if (px > no_more_than) { return no_more_than * m_zoomInv; }
      return guide_value;
    }
    /// <summary>
    /// Adapts a desired world-coordinate unit to the current mode's limits.
    /// </summary>
    /// <param name="desired">The size guide_value in base_canvas units.</param>
    /// <param name="no_less_than">Minimum allowed base_control size.</param>
    /// <param name="no_more_than">Maximum allowed base_control size.</param>
    /// <returns></returns>
    public float SolveUnit(float desired, float no_less_than, float no_more_than)
    {
      // desired is in pixels. The limits are compared with, and returned as, the canvas-unit value
      // without zoom conversion. 20 px at zoom 2 gives 10, which limits of 2..8 turn into 8.
      float uw = (desired * m_zoomInv);
      if (uw < no_less_than) { return no_less_than; }
      if (uw > no_more_than) { return no_more_than; }
      return uw;
    }
    #endregion
  }
}
