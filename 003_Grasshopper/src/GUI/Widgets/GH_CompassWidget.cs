/*
 * Draws a small round compass on the canvas that shows, with black dots on its rim, the directions
 * of the document's objects and turns a needle toward the viewport target. Its placement is a
 * ratio of the viewport size, and a left-button drag changes it. The ratio, visibility and two
 * drawing-mode flags are static, so every instance shares them. Each of these is read from the
 * settings when the type loads and written back whenever it changes. Rendering resets the graphics
 * transform and then draws in this order: object markers, disc background, needle, disc border.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Point = System.Drawing.Point;
using Matrix = System.Drawing.Drawing2D.Matrix;

namespace Grasshopper.GUI.Widgets
{
  public class GH_CompassWidget : GH_CanvasWidget_FixedObject
  {
    /// <summary>
    /// Loaded once per process from the settings, with 1.0 for both axes when no value is stored;
    /// the Ratio setter later keeps both components within 0 to 1.
    /// </summary>
    private static SizeF m_ratio = new SizeF(Convert.ToSingle(Instances.Settings.GetValue("Widget.Compass.Ratio.X", 1.0)),
                                             Convert.ToSingle(Instances.Settings.GetValue("Widget.Compass.Ratio.Y", 1.0)));
    private static bool m_showWidget = Instances.Settings.GetValue("Widget.Compass.Show", true);
    private static bool m_drawObjects = Instances.Settings.GetValue("Widget.Compass.DrawObjects", true);
    private static bool m_drawSelectionOnly = Instances.Settings.GetValue("Widget.Compass.DrawSelectionOnly", false);

    public delegate void WidgetDrawModeChangedEventHandler();
    public delegate void WidgetVisibleChangedEventHandler();

    #region construction
    /// <summary>
    /// GH_CompassWidget public constructor.
    /// </summary>
    public GH_CompassWidget() { }
    #endregion

    #region implementation
    public override string Name
    {
      get { return "Compass"; }
    }
    public override string Description
    {
      get { return "Find your way home"; }
    }
    public override Bitmap Icon_24x24
    {
      get { return Resources.Res_ObjectIcons.Widget_Compass_24x24; }
    }
    public int Radius
    {
      get { return 20; }
    }
    public override Size Size
    {
      get { return new Size(40, 40); }
    }
    public override int Padding
    {
      get { return 10; }
    }
    /// <summary>
    /// Hit test in canvas space: the 20 pixel radius is scaled by ZoomInverse, so at zoom 2
    /// (ZoomInverse 0.5) a point must lie within 10 canvas units of the anchor.
    /// </summary>
    public override bool Contains(Point pt_control, PointF pt_canvas)
    {
      if (Owner.Document == null) return false;

      var anchor = CanvasLocation(Owner.Viewport);
      // The squared distance is compared against the squared radius, so no square root is needed.
      var rsq = Math.Pow(pt_canvas.X - anchor.X, 2.0) + Math.Pow(pt_canvas.Y - anchor.Y, 2.0);
      return (rsq < Math.Pow(Radius * Owner.Viewport.ZoomInverse, 2.0));
    }
    public override SizeF Ratio
    {
      get { return m_ratio; }
      // Components are clamped to 0..1, so (1.3, -0.2) is stored as (1, 0); settings are written
      // only when the clamped value differs from the current one.
      set
      {
        value.Width = Math.Max(value.Width, 0.0f);
        value.Width = Math.Min(value.Width, 1.0f);
        value.Height = Math.Max(value.Height, 0.0f);
        value.Height = Math.Min(value.Height, 1.0f);

        if (m_ratio == value) return;

        m_ratio = value;
        Instances.Settings.SetValue("Widget.Compass.Ratio.X", (double)value.Width);
        Instances.Settings.SetValue("Widget.Compass.Ratio.Y", (double)value.Height);
      }
    }
    /// <summary>
    /// Converts the canvas point to control pixels and divides by the viewport size; on an 800
    /// pixel wide viewport a point that projects to x = 200 gives rx = 0.25.
    /// </summary>
    private void SetNewRatio(GH_Viewport viewport, PointF canvasPoint)
    {
      var unprojected = Owner.Viewport.ProjectPoint(canvasPoint);

      float rx = unprojected.X / viewport.Width;
      float ry = unprojected.Y / viewport.Height;

      Ratio = new SizeF(rx, ry);
    }
    public override void AppendToMenu(ToolStripDropDownMenu menu)
    {
      base.AppendToMenu(menu);

      GH_DocumentObject.Menu_AppendSeparator(menu);
      GH_DocumentObject.Menu_AppendItem(menu, "Draw object bubbles", MenuDrawObjectsClicked, true, DrawObjects);
      GH_DocumentObject.Menu_AppendItem(menu, "Only draw selected objects", MenuDrawSelectedClicked, true, DrawSelectionOnly);
    }
    /// <summary>
    /// The toggle goes through the static property, which saves the setting and raises
    /// WidgetDrawModeChanged; Invalidate then asks for a repaint with the new mode.
    /// </summary>
    private void MenuDrawObjectsClicked(object sender, EventArgs e)
    {
      DrawObjects = !DrawObjects;
      Owner.Invalidate();
    }
    private void MenuDrawSelectedClicked(object sender, EventArgs e)
    {
      DrawSelectionOnly = !DrawSelectionOnly;
      Owner.Invalidate();
    }
    /// <summary>
    /// Escape ends a drag in progress by releasing mouse capture; all other keys fall through to
    /// the canvas.
    /// </summary>
    public override GH_ObjectResponse RespondToKeyDown(GH_Canvas sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Escape:
          return GH_ObjectResponse.Release;
      }
      return GH_ObjectResponse.Ignore;
    }
    /// <summary>
    /// A left press inside the disc captures the mouse, so later move and up events come here and
    /// drive the drag in RespondToMouseMove.
    /// </summary>
    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (sender.Document == null) return GH_ObjectResponse.Ignore;
      if (!Contains(e.ControlLocation, e.CanvasLocation)) return GH_ObjectResponse.Ignore;

      switch (e.Button)
      {
        case MouseButtons.Left:
          Instances.CursorServer.AttachCursor(sender, "GH_HandClosed");
          return GH_ObjectResponse.Capture;

        case MouseButtons.Right:
          return base.RespondToMouseDown(sender, e);

        default:
          return base.RespondToMouseDown(sender, e);
      }
    }
    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (sender.Document == null) return GH_ObjectResponse.Ignore;

      switch (e.Button)
      {
        // While the left button is held, each move sets a new ratio and repaints at once, so the
        // widget follows the cursor.
        case MouseButtons.Left:
          SetNewRatio(sender.Viewport, e.CanvasLocation);
          sender.Refresh();
          return GH_ObjectResponse.Ignore;

        // A move with no button pressed shows the open-hand cursor over the widget and reports the
        // event as handled.
        case MouseButtons.None:
          Instances.CursorServer.AttachCursor(sender, "GH_HandOpen");
          return GH_ObjectResponse.Handled;

        default:
          return GH_ObjectResponse.Ignore;
      }
    }
    /// <summary>
    /// Any button release ends the capture started in RespondToMouseDown.
    /// </summary>
    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      return GH_ObjectResponse.Release;
    }

    /// <summary>
    /// Raised only when SharedVisible actually changes, so a listener is never called for repeated
    /// assignments of the same value.
    /// </summary>
    public static event WidgetVisibleChangedEventHandler WidgetVisibleChanged;
    public static bool SharedVisible
    {
      get { return m_showWidget; }
      set
      {
        if (m_showWidget == value) return;

        m_showWidget = value;
        Instances.Settings.SetValue("Widget.Compass.Show", value);

        if (WidgetVisibleChanged != null)
          WidgetVisibleChanged();
      }
    }
    /// <summary>
    /// Instance visibility maps to the shared static flag, so hiding one compass hides all of them.
    /// </summary>
    public override bool Visible
    {
      get { return SharedVisible; }
      set { SharedVisible = value; }
    }

    /// <summary>
    /// Both DrawObjects and DrawSelectionOnly raise this one event, and only when their value
    /// changes.
    /// </summary>
    public static event WidgetDrawModeChangedEventHandler WidgetDrawModeChanged;
    public static bool DrawObjects
    {
      get { return m_drawObjects; }
      set
      {
        if (m_drawObjects == value) return;

        m_drawObjects = value;
        Instances.Settings.SetValue("Widget.Compass.DrawObjects", value);

        if (WidgetDrawModeChanged != null)
          WidgetDrawModeChanged();
      }
    }
    public static bool DrawSelectionOnly
    {
      get { return m_drawSelectionOnly; }
      set
      {
        if (m_drawSelectionOnly == value) return;

        m_drawSelectionOnly = value;
        Instances.Settings.SetValue("Widget.Compass.DrawSelectionOnly", value);

        if (WidgetDrawModeChanged != null)
          WidgetDrawModeChanged();
      }
    }


    #region drawing
    protected override void Render_Internal(GH_Canvas canvas, Point controlAnchor, PointF canvasAnchor, Rectangle controlFrame, RectangleF canvasFrame)
    {
      if (canvas.Document == null) return;

      // The transform is cleared so all the drawing below works in control pixels taken from
      // controlFrame, then restored so later canvas drawing is unaffected.
      Graphics g = canvas.Graphics;
      g.SmoothingMode = SmoothingMode.HighQuality;
      Matrix xform = g.Transform;
      g.ResetTransform();

      // Markers are drawn before the disc, so the disc covers the inner half of each rim dot.
      DrawObjectMarkers(g, controlFrame);
      DrawCompassDiscBackground(g, controlFrame);
      DrawCompassDiscNeedle(g, controlFrame, canvas.Viewport.Target);
      DrawCompassDiscBorder(g, controlFrame);

      g.Transform = xform;
    }
    // Helper class to store fill status of directions around the compass
    class CircleFill
    {
      // Bool array to store fill status of each angular division
      bool[] m_occupancy;

      // Array to store the angle of each division
      double[] m_angles;

      // constructor
      public CircleFill(int divisions)
      {
        //Restrict the number of divisions that are allowed
        divisions = Math.Max(divisions, 4);
        // Division counts are kept between 4 and 1000, so a request for 2 gives 4 slots.
        divisions = Math.Min(divisions, 1000);
        // Make the arrays this long
        m_occupancy = new bool[divisions];
        m_angles = new double[divisions];

        // Calculate interval between successive angles
        double interval = 2.0 * Math.PI / divisions;
        // Slot i starts at angle i times the interval; with 90 divisions each slot spans 4
        // degrees.
        for (int i = 0; i <= divisions - 1; i++)
        {
          // assign angle to corresponding bearing in m_angles
          m_angles[i] = i * interval;

          // no object corresponding to current angle
          m_occupancy[i] = false;
        }

      }
      // Marks the division corresponding to the angle as occupied
      public void AddAngle(double angle)
      {
        // Atan2 returns angles from -pi to pi; negative ones are moved into 0..2pi before they are
        // binned.
        while (angle < 0.0)
          angle += 2.0 * Math.PI;
        double bearing = angle / (2.0 * Math.PI);
        // Rounds to the nearest slot: -pi/2 becomes 3pi/2, bearing 0.75, 0.75 * 90 = 67.5, and
        // Convert.ToInt32 rounds half to even, giving slot 68; results are then clamped to the
        // array range.
        int index = Convert.ToInt32(bearing * m_occupancy.Length);
        if (index < 0)
          index = 0;
        else if (index >= m_occupancy.Length)
          index = m_occupancy.Length - 1;

        m_occupancy[index] = true;
      }
      // Provides readonly Public Access to angles set in m_angles
      public double[] Angles
      {
        get { return m_angles; }
      }
      // Provides readonly Public Access to the bool array with object fill status
      public bool[] Occupancy
      {
        get { return m_occupancy; }
      }
    }
    /// <summary>
    /// Directions are measured in canvas coordinates from the point under the compass centre, while
    /// the dots are placed in control pixels around the disc centre.
    /// </summary>
    private void DrawObjectMarkers(Graphics graphics, Rectangle frame)
    {
      // Markers are disabled if we don't want to draw objects.
      if (!DrawObjects) return;

      // First you should get the document from Owner
      var doc = Owner.Document;
      
      //if document is absent return
      if (doc == null) return;

      // Co-ordinates of the center of the current frame
      float x_center = frame.X + 0.5f * frame.Width;  
      // Centre of the disc in control pixels, the origin for drawing the dots.
      float y_center = frame.Y + 0.5f * frame.Height;

      // unproject the location of current frame center
      float x_unproj_center = Owner.Viewport.UnprojectX(x_center);   
      // The same centre converted to canvas units, so it can be compared with object bounds, which
      // are in canvas space.
      float y_unproj_center = Owner.Viewport.UnprojectY(y_center);

      // 90 divisions along a Circle is a good count
      CircleFill slots = new CircleFill(90);

      // collect angles for all IGH_DocumentObjects in doc.Objects
      foreach (IGH_DocumentObject obj in doc.Objects)
      {
        // Skip this object if we want to show only selected objects.
        if (m_drawSelectionOnly && !obj.Attributes.Selected) continue;

        // bounds of this object
        RectangleF bounds = obj.Attributes.Bounds;

        // Co-ordinates of the center of the current object
        float x_obj = bounds.X + 0.5f * bounds.Width; 
        // Each object counts once, at the centre of its attribute bounds; objects that fall into
        // the same slot share one dot.
        float y_obj = bounds.Y + 0.5f * bounds.Height;

        // Calculate angle from x_unproj_center,y_unproj_center --> x_obj,y_obj
        double angle = Math.Atan2(y_obj - y_unproj_center, x_obj - x_unproj_center);

        // Set the angle to corresponding angle-bin/fill (None to begin)
        slots.AddAngle(angle);
      }

      double[] angles = slots.Angles;
      bool[] fill = slots.Occupancy;

      for (int i = 0; i <= fill.Length - 1; i++)
      {
        if (fill[i])
        {
          // Dots sit 20 pixels from the centre, which equals Radius and half the 40 pixel Size, so
          // each dot is centred on the rim.
          float x_filled = Convert.ToSingle(x_center + 20.0 * Math.Cos(angles[i]));
          float y_filled = Convert.ToSingle(y_center + 20.0 * Math.Sin(angles[i])); 

          // A 6 pixel dot offset by 3 so that it is centred on the computed point.
          graphics.FillEllipse(Brushes.Black, x_filled - 3.0f, y_filled - 3.0f, 6.0f, 6.0f);
        }
      }
    }
    /// <summary>
    /// The faint 3 pixel shadow ring is drawn before the fill, so the fill covers its inner half.
    /// </summary>
    private void DrawCompassDiscBackground(Graphics graphics, Rectangle frame)
    {
      // Define the compass graphic path (circle in this case)
      var path = new GraphicsPath();
      path.AddEllipse(frame);

      // Draw a dark shadow (just inside the circle, so it remains hidden by the border highlight colour).
      var shadowPen = new Pen(Color.FromArgb(20, Color.Black), 3.0f);
      graphics.DrawEllipse(shadowPen, frame);
      shadowPen.Dispose();

      // Render a radial gradient brush within the compass path to act as background.
      var fillBrush = new PathGradientBrush(path);
      fillBrush.CenterPoint = new PointF(frame.X + 0.5f * frame.Width, frame.Y + 0.5f * frame.Height);
      fillBrush.CenterColor = Color.FromArgb(240, 240, 240);
      fillBrush.SurroundColors = new Color[] { Color.FromArgb(120, 120, 120) };

      // The blend sets how far the colour has moved from the 240 grey centre toward the 120 grey
      // rim at each fraction of the path; a quarter of the way out it is already 60 percent of the
      // way.
      var blend = new Blend(5);
      blend.Positions = new float[] { 0.0f, 0.25f, 0.5f, 0.75f, 1.0f };
      blend.Factors = new float[] { 0.0f, 0.60f, 0.80f, 0.95f, 1.0f };
      fillBrush.Blend = blend;

      graphics.FillEllipse(fillBrush, frame);
      fillBrush.Dispose();
    }
    private void DrawCompassDiscBorder(Graphics graphics, Rectangle frame)
    {
      // Draw a highlight border inside the compass path.
      var highlightPen = new Pen(Color.White, 2.0f);
      // Shrinking the rectangle by one pixel on every side keeps the 2 pixel white ring inside the
      // dark outer border drawn next.
      Rectangle highlightFrame = frame;
      highlightFrame.Inflate(-1, -1);
      graphics.DrawEllipse(highlightPen, highlightFrame);
      highlightPen.Dispose();

      // Draw a border outside the compass path.
      var borderPen = new Pen(Color.FromArgb(200, Color.Black), 1.0f);
      graphics.DrawEllipse(borderPen, frame);
      borderPen.Dispose();
    }
    private void DrawCompassDiscHighlight(Graphics graphics, Rectangle frame)
    {
      frame.Inflate(-6, -3);
      frame.Height -= 14;

      var gradientBrush = new LinearGradientBrush(frame, Color.FromArgb(240, Color.White), Color.FromArgb(50, Color.White), LinearGradientMode.Vertical);
      gradientBrush.WrapMode = WrapMode.TileFlipXY;
      graphics.FillEllipse(gradientBrush, frame);
      gradientBrush.Dispose();
    }
    private void DrawCompassDiscNeedle(Graphics graphics, Rectangle frame, Point origin)
    {
      int px = Convert.ToInt32(frame.X + 0.5 * frame.Width);
      int py = Convert.ToInt32(frame.Y + 0.5 * frame.Height);

      // Both shapes are built around the top edge of the frame: path1 is a needle reaching 12
      // pixels above the disc, and path2 is a triangle pointing into the disc from that edge.
      int ax = frame.Y;
      int tri = 4;
      var path1 = new GraphicsPath();
      var path2 = new GraphicsPath();
      path1.AddLines(new Point[] { new Point(px - 1, ax), new Point(px - 1, ax - 3), new Point(px - 4, ax - 6),
                                   new Point(px, ax - 12), new Point(px + 4, ax - 6), new Point(px + 1, ax - 3),
                                   new Point(px + 1, ax), new Point(px - 1, ax) });
      path2.AddLines(new Point[] { new Point(px - tri, ax), new Point(px, ax + tri + 3), new Point(px + tri, ax) });
      path1.CloseFigure();
      path2.CloseFigure();

      // Direction from the disc centre to origin, in degrees, with y pointing down as on the
      // screen.
      double angle = Math.Atan2(origin.Y - py, origin.X - px);
      angle = Rhino.RhinoMath.ToDegrees(angle);

      var xform1 = new Matrix();
      // The shapes point up, which is -90 degrees, so adding 90 turns them onto the computed
      // direction.
      xform1.RotateAt(Convert.ToSingle(angle) + 90.0f, new PointF(px, py));

      var xform2 = new Matrix();
      // A quarter turn about the centre, used to copy the inner triangle to the other three
      // quarters.
      xform2.RotateAt(90.0f, new PointF(px, py));

      path1.Transform(xform1);
      path2.Transform(xform1);
      graphics.FillPath(Brushes.Black, path1);
      graphics.FillPath(Brushes.White, path2);

      // Each further quarter turn moves the same triangle on by 90 degrees, giving four white
      // ticks in all, one of them under the needle.
      path2.Transform(xform2);
      graphics.FillPath(Brushes.White, path2);

      path2.Transform(xform2);
      graphics.FillPath(Brushes.White, path2);

      path2.Transform(xform2);
      graphics.FillPath(Brushes.White, path2);

      path1.Dispose();
      path2.Dispose();
      xform1.Dispose();
      xform2.Dispose();
    }
    #endregion
    protected bool ScaleSegment(ref PointF A, ref PointF B, double d0, double d1)
    {
      double dist = (A.X - B.X) * (A.X - B.X) + (A.Y - B.Y) * (A.Y - B.Y);
      dist = Math.Sqrt(dist);

      PointF Ac = A;
      PointF Bc = B;

      A.X = Convert.ToSingle((d0 / dist) * (Bc.X - Ac.X));
      A.Y = Convert.ToSingle((d0 / dist) * (Bc.Y - Ac.Y));

      B.X = Convert.ToSingle((d1 / dist) * (Bc.X - Ac.X));
      B.Y = Convert.ToSingle((d1 / dist) * (Bc.Y - Ac.Y));
      return true;
    }
    #endregion
  }
}
