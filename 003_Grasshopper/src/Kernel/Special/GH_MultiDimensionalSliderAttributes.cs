/*
 * Lays out, draws and handles mouse input for the multidimensional slider on the canvas. Layout
 * turns Bounds and the owner's normalized Value into a cached 2D layout of the plane rectangle and
 * grip points, and PrepareForRender builds the capsule that Render draws. A left press on a grip
 * box enters DragStart, and the first move settles which grip is dragged and records undo. Each
 * later move turns the pixel offset from the press into a clamped 0..1 value, stores it on the
 * owner and expires the solution. Only 2D mode has layout, drawing and dragging, so in 3D m_2d
 * stays null.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;
using System.Windows.Forms;

using GH_IO.Serialization;
using Rhino.Geometry;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.GUI.Canvas;

using Grasshopper.GUI;
using GH_IO.Types;
using Grasshopper.Kernel;

namespace Grasshopper.Kernel.Special
{
  /// <summary>
  /// Represents the Multi Dimensional Slider attributes class.
  /// </summary>
  public class GH_MultiDimensionalSliderAttributes : GH_ResizableAttributes<GH_MultiDimensionalSlider>
  {
    /// <summary>
    /// DragStart marks a press on some grip before the first move decides which grip it is.
    /// </summary>
    private enum DragMode { None, DragStart, Grip, GripX, GripY, GripZ, };

    private DragMode m_drag = DragMode.None;
    /// <summary>
    /// The press location and the owner's Value at the press are both kept, so each move computes
    /// the total offset from the press rather than adding up small steps.
    /// </summary>
    private PointF m_drag_point = new PointF();
    private Point3d m_drag_start = Point3d.Unset;
    /// <summary>
    /// Pixel half-size of the grip hit boxes and triangles; it is also passed to the capsule.
    /// </summary>
    private const int grip_size = 5;

    /// <summary>
    /// Caches that are null until Layout runs and are cleared again by ExpireLayout.
    /// </summary>
    private GH_2DLayout m_2d = null;
    private GH_3DLayout m_3d = null;
    private GH_Capsule m_ui_box = null;

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the GH_MultiDimensionalSliderAttributes class.
    /// </summary>
    /// <param name="owner">Owner object</param>
    public GH_MultiDimensionalSliderAttributes(GH_MultiDimensionalSlider owner)
      : base(owner)
    {
      Bounds = new Rectangle(0, 0, 200, 200);
    }

    #endregion

    #region Interaction

    /// <summary>
    /// Respond to mouse down events on this object.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    /// <returns></returns>
    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (e.Button == MouseButtons.Left)
      {
        m_drag_point = e.CanvasLocation;
        m_drag_start = Owner.Value;

        if (m_2d != null)
        {
          // All three grip hits set the same DragStart state; which axis is dragged is worked out
          // later from m_drag_point in RespondToMouseMove.
          if (m_2d.XY_Grip_Box.Contains(e.CanvasLocation))
          {
            m_drag = DragMode.DragStart;
            return GH_ObjectResponse.Capture;
          }

          if (m_2d.X_Grip_Box.Contains(e.CanvasLocation))
          {
            m_drag = DragMode.DragStart;
            return GH_ObjectResponse.Capture;
          }

          if (m_2d.Y_Grip_Box.Contains(e.CanvasLocation))
          {
            m_drag = DragMode.DragStart;
            return GH_ObjectResponse.Capture;
          }
        }
      }

      // Right clicks, presses that miss every grip, and any press in 3D mode go to the base class.
      return base.RespondToMouseDown(sender, e);
    }

    /// <summary>
    /// Respond to mouse move events on this object.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    /// <returns></returns>
    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      #region Start drag or continune

      if (m_drag == DragMode.DragStart)
      {
        // The layout can be cleared between the press and the move, and then the capture is
        // released.
        if (m_2d == null) return GH_ObjectResponse.Release;

        // These ifs are not chained with else, so when the press lies in several boxes the last
        // match wins (Y over X over XY). Undo is recorded here, before the value changes.
        if (m_2d.XY_Grip_Box.Contains(m_drag_point))
        {
          m_drag = DragMode.Grip;

          Owner.TriggerAutoSave(GH_AutoSaveTrigger.object_generic);
          Owner.RecordUndoEvent("2D Grip drag");
        }
        
        if (m_2d.X_Grip_Box.Contains(m_drag_point))
        {
          m_drag = DragMode.GripX;

          Owner.TriggerAutoSave(GH_AutoSaveTrigger.object_generic);
          Owner.RecordUndoEvent("2D Grip drag");
        }

        if (m_2d.Y_Grip_Box.Contains(m_drag_point))
        {
          m_drag = DragMode.GripY;

          Owner.TriggerAutoSave(GH_AutoSaveTrigger.object_generic);
          Owner.RecordUndoEvent("2D Grip drag");
        }
      }

      #endregion

      switch (m_drag)
      {
        case DragMode.Grip:
        case DragMode.GripX:
        case DragMode.GripY:
        case DragMode.GripZ:
          {
            // Example: with 200x200 bounds the plane is 164 px wide, so a move of 41 px right
            // gives dx = 0.25, and a start X of 0.5 becomes 0.75.
            double dx = e.CanvasX - m_drag_point.X;
            double dy = e.CanvasY - m_drag_point.Y;
            // Canvas Y grows downward, but slider Y grows upward.
            dy *= -1.0;

            if (Owner.SliderMode == GH_MDSliderMode._2d)
            {
              double W = m_2d.m_xy_plane.Width;
              double H = m_2d.m_xy_plane.Height;

              dx /= W;
              dy /= H;

              double X = m_drag_start.X + dx;
              double Y = m_drag_start.Y + dy;

              // The axis grips hold the other coordinate at its value from the press.
              if (m_drag == DragMode.GripX) Y = m_drag_start.Y;
              if (m_drag == DragMode.GripY) X = m_drag_start.X;

              #region Clamp
              // Keeps the normalized value inside 0..1; the owner maps it onto its own intervals.
              if (X < 0.0)
                X = 0.0;
              if (X > 1.0)
                X = 1.0;

              if (Y < 0.0)
                Y = 0.0;
              if (Y > 1.0)
                Y = 1.0;
              #endregion
              // When the value is unchanged, for example while the mouse is past a clamped edge,
              // the solution is not expired again.
              if (Owner.Value.X == X && Owner.Value.Y == Y)
                return GH_ObjectResponse.Handled;

              // Z is carried over unchanged in 2D mode.
              Owner.Value = new Point3d(X, Y, Owner.Value.Z);
              Owner.ExpireSolution(true);
              return GH_ObjectResponse.Handled;
            }

            // In 3D mode nothing is handled here and the event goes on to the base class.
            break;
          }
      }

      return base.RespondToMouseMove(sender, e);
    }

    /// <summary>
    /// Respond to mouse up events on this object.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    /// <returns></returns>
    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      // This also ends a press that never moved and is still in DragStart.
      if (m_drag != DragMode.None)
      {
        m_drag = DragMode.None;
        return GH_ObjectResponse.Release;
      }

      return base.RespondToMouseUp(sender, e);
    }

    /// <summary>
    /// Respond to mouse double click events on this object.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    /// <returns></returns>
    public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (e.Button == MouseButtons.Left)
      {
        Owner.DisplaySliderSettings();
        return GH_ObjectResponse.Handled;
      }

      return base.RespondToMouseDoubleClick(sender, e);
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Gets a value indicating whether this object should be rendered with
    /// an input grip.
    /// </summary>
    public override bool HasInputGrip
    {
      get
      {
        // The slider only outputs data, so it has no input grip.
        return false;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this object should be rendered with
    /// an output grip.
    /// </summary>
    public override bool HasOutputGrip
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Gets the minimum size of this object.
    /// </summary>
    protected override System.Drawing.Size MinimumSize
    {
      get
      {
        return new Size(100, 100);
      }
    }

    /// <summary>
    /// Gets the border that defines the sizing areas.
    /// </summary>
    protected override Padding SizingBorders
    {
      get
      {
        // The 6 px sizing border matches the inset SliderBounds uses, so resize zones sit outside
        // the slider area.
        return new Padding(6);
      }
    }

    /// <summary>
    /// Expire layout for this object and all its children. This forces the
    /// Layout method to be called the next time the Bounds, Pivot or Layout
    /// properties are accessed.
    /// </summary>
    public override void ExpireLayout()
    {
      base.ExpireLayout();

      // The capsule was built from the old Bounds, so it is disposed here and rebuilt by
      // PrepareForRender.
      if (m_ui_box != null)
      {
        m_ui_box.Dispose();
        m_ui_box = null;
      }

      m_2d = null;
      m_3d = null;
    }

    /// <summary>
    /// Update the Attribute geometry layout.
    /// </summary>
    protected override void Layout()
    {
      RectangleF bounds = Bounds;
      // Moves the bounds to Pivot and enlarges them to at least the 100x100 minimum.
      bounds.Location = Pivot;
      bounds.Width = Math.Max(bounds.Width, MinimumSize.Width);
      bounds.Height = Math.Max(bounds.Height, MinimumSize.Height);
      Bounds = GH_Convert.ToRectangle(bounds);

      // Layout3D sets nothing, so m_2d remains null in 3D mode.
      if (Owner.SliderMode == GH_MDSliderMode._2d)
        Layout2D();
      else
        Layout3D();
    }

    private RectangleF SliderBounds
    {
      get
      {
        RectangleF b = Bounds;
        b.Inflate(-6, -6);
        return b;
      }
    }
    private void Layout2D()
    {
      m_2d = new GH_2DLayout();

      m_2d.m_xy_plane = SliderBounds;
      // The extra 12 px margin leaves room for the axis triangles, which are drawn 10 px (2 *
      // grip_size) outside the plane edge.
      m_2d.m_xy_plane.Inflate(-12, -12);

      float kx = 0.0f;
      float ky = 0.0f;

      EvaluateBox(m_2d.m_xy_plane, Owner.Value.X, Owner.Value.Y, ref kx, ref ky);

      m_2d.m_xy_grip = new PointF(kx, ky);

      // The X grip sits on the plane's bottom edge at the value's x, and the Y grip sits on the
      // left edge at the value's y.
      m_2d.m_x_grip = new PointF(kx, m_2d.m_xy_plane.Bottom);
      m_2d.m_y_grip = new PointF(m_2d.m_xy_plane.Left, ky);
    }
    private void Layout3D()
    {
    }

    /// <summary>
    /// Maps a normalized (x, y) to a pixel position with y flipped. Example: for a plane at (18,
    /// 18, 164, 164), the value (0.5, 0.25) gives px = 18 + 82 = 100 and py = 182 - 41 = 141.
    /// </summary>
    void EvaluateBox(RectangleF box, double x, double y, ref float px, ref float py)
    {
      x = (box.X + (x * box.Width));
      y = (box.Bottom - (y * box.Height));
      px = Convert.ToSingle(x);
      py = Convert.ToSingle(y);

    }

    /// <summary>
    /// Prepare for rendering. Update internal state and perform time-consuming,
    /// render-time related tasks here. No rendering is performed in this step,
    /// but you need to prepare all slider components here.
    /// </summary>
    /// <param name="canvas"></param>
    protected override void PrepareForRender(GH_Canvas canvas)
    {
      // Built lazily and kept until ExpireLayout clears it.
      if (m_ui_box == null)
      {
        m_ui_box = GH_Capsule.CreateCapsule(Bounds, GH_Palette.Hidden, grip_size, 30);
        m_ui_box.AddOutputGrip(OutputGrip.Y);
      }
    }
    /// <summary>
    /// Render this instance on a given canvas.
    /// </summary>
    /// <param name="canvas"></param>
    /// <param name="graphics"></param>
    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      switch (channel)
      {
        case GH_CanvasChannel.Wires:
          break;

        case GH_CanvasChannel.Objects:
          {
            RectangleF viewport = Bounds;

            // Skips drawing when the bounds, grown by 10 px, are off screen.
            if (!canvas.Viewport.IsVisible(ref viewport, 10.0f))
              return;

            m_ui_box.Render(graphics, Selected, Owner.Locked, true);

            Rectangle slider = GH_Convert.ToRectangle(SliderBounds);
            graphics.FillRectangle(new SolidBrush(Color.FromArgb(100, Color.White)), slider);

            if (Owner.SliderMode == GH_MDSliderMode._2d)
              Render2D(graphics);
            else
              Render3D(graphics);

            GH_GraphicsUtil.ShadowRectangle(graphics, slider, 10, 50);
            graphics.DrawRectangle(Pens.Black, slider);

            break;
          }
      }
    }

    private void Render2D(Graphics G)
    {
      GH_GraphicsUtil.Grid(G, m_2d.m_xy_plane, 10);

      Pen dash = new Pen(Color.Black, 1.0f);
      dash.DashPattern = new float[] { 2, 2 };
      G.DrawRectangle(dash, GH_Convert.ToRectangle(m_2d.m_xy_plane));
      dash.Dispose();

      float px = 0;
      float py = 0;
      EvaluateBox(m_2d.m_xy_plane, Owner.Value.X, Owner.Value.Y, ref px, ref py);

      // Spans from the plane's bottom-left corner to the value point. It is skipped when under
      // half a pixel wide or tall, for example when a coordinate is 0.
      RectangleF box_x = RectangleF.FromLTRB(m_2d.m_xy_plane.X, py, px, m_2d.m_xy_plane.Bottom);
      if (box_x.Width > 0.5f && box_x.Height > 0.5f)
      {
        var lb = default(System.Drawing.Drawing2D.LinearGradientBrush);
        // A horizontal and a vertical white gradient are layered to shade the swept area.
        lb = new System.Drawing.Drawing2D.LinearGradientBrush(box_x, Color.FromArgb(1, Color.White), Color.FromArgb(200, Color.White), System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
        lb.WrapMode = System.Drawing.Drawing2D.WrapMode.TileFlipXY;
        G.FillRectangle(lb, box_x);
        lb.Dispose();
        lb = new System.Drawing.Drawing2D.LinearGradientBrush(box_x, Color.FromArgb(200, Color.White), Color.FromArgb(1, Color.White), System.Drawing.Drawing2D.LinearGradientMode.Vertical);
        lb.WrapMode = System.Drawing.Drawing2D.WrapMode.TileFlipXY;
        G.FillRectangle(lb, box_x);
        lb.Dispose();
        G.DrawRectangle(Pens.Black, GH_Convert.ToRectangle(box_x));
      }

      // Triangle markers on the bottom and left edges, at the value's fraction along each axis.
      System.Drawing.Drawing2D.GraphicsPath trix = TriangleGrip
        (
        new PointF(m_2d.m_xy_plane.Left, m_2d.m_xy_plane.Bottom),
        new PointF(m_2d.m_xy_plane.Right, m_2d.m_xy_plane.Bottom),
        Owner.Value.X, grip_size
        );
      
      System.Drawing.Drawing2D.GraphicsPath triy = TriangleGrip
        (
        new PointF(m_2d.m_xy_plane.X, m_2d.m_xy_plane.Bottom),
        new PointF(m_2d.m_xy_plane.X, m_2d.m_xy_plane.Top),
        Owner.Value.Y, grip_size
        );

      G.FillPath(Brushes.Black, trix);
      G.FillPath(Brushes.Black, triy);
      
      // A black disc with a white inner disc inset by 2 px marks the XY grip.
      G.FillEllipse(Brushes.Black, m_2d.XY_Grip_Box);
      G.FillEllipse(Brushes.White, RectangleF.Inflate(m_2d.XY_Grip_Box, -2, -2));

      // The label shows the owner's interval-mapped X and Y, not the normalized value.
      string msg = String.Format("{0:0.0#} ; {1:0.0#}", Owner.X, Owner.Y);
      GH_GraphicsUtil.RenderBalloonTag(G, msg, new PointF(px, py), m_2d.m_xy_plane);
    }
    private void Render3D(Graphics G)
    {

    }

    /// <summary>
    /// Puts tip P at fraction t from pA to pB, then offsets the base 2 * size along the swapped
    /// unit direction (dy, dx). This lands below a left-to-right edge and left of a bottom-to-top
    /// edge. pA and pB must differ, because L is a divisor.
    /// </summary>
    System.Drawing.Drawing2D.GraphicsPath TriangleGrip(PointF pA, PointF pB, double t, float size)
    {
      float dx = pB.X - pA.X;
      float dy = pB.Y - pA.Y;
      float L = Convert.ToSingle(Math.Sqrt((dx * dx) + (dy * dy)));

      PointF P = new PointF(Convert.ToSingle(pA.X + (t * dx)), Convert.ToSingle(pA.Y + (t * dy)));
      dx /= L;
      dy /= L;

      PointF A = new PointF(P.X + (dy * 2.0f * size), P.Y + (dx * 2.0f * size));
  	  PointF B = new PointF(A.X + (size * dx),A.Y + (size * dy));
  	  PointF C = new PointF(A.X - (size * dx),A.Y - (size * dy));

      System.Drawing.Drawing2D.GraphicsPath rec = new System.Drawing.Drawing2D.GraphicsPath();
      rec.AddLines(new PointF[] { P, B, C, P });
      return rec;
    }
    #endregion

    class GH_2DLayout
    {
      public RectangleF m_xy_plane;
      public PointF m_xy_grip;
      public PointF m_x_grip;
      public PointF m_y_grip;

      public RectangleF XY_Grip_Box
      {
        // A 10x10 box centred on the XY grip point.
        get { return new RectangleF(m_xy_grip.X - grip_size, m_xy_grip.Y - grip_size, grip_size * 2, grip_size * 2); }
      }
      public RectangleF X_Grip_Box
      {
        // This box hangs below the X grip point, covering the triangle drawn under the bottom
        // edge.
        get { return new RectangleF(m_x_grip.X - grip_size, m_x_grip.Y, grip_size * 2, grip_size * 2); }
      }
      public RectangleF Y_Grip_Box
      {
        // This box lies left of the Y grip point, covering the triangle drawn outside the left
        // edge.
        get { return new RectangleF(m_y_grip.X - grip_size * 2, m_y_grip.Y - grip_size, grip_size * 2, grip_size * 2); }
      }
    }
    class GH_3DLayout
    {

    }
  }
}
