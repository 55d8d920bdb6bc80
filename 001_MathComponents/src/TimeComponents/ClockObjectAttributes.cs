/*
 * Draws the ClockObject as a round clock face with hour, minute and optional second hands, an
 * AM/PM box and the nickname. It also lets the user set the time by dragging a hand around the
 * pivot. Layout fixes the pivot, the square Bounds and the ClockFace circle, and the hand geometry
 * is recomputed from the owner's LocalTime on every read, so drawing, hit testing and tooltips
 * agree with the current value. A left press on a hand starts a drag held in m_tuningData and
 * m_currentHand. Each move turns the rotation into ticks, writes LocalTime and expires the
 * solution, and a double click resets the clock to the current time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace MathComponents.TimeComponents
{
  public class ClockObjectAttributes : GH_Attributes<ClockObject>
  {
    /// <summary>
    /// Non-null only while a drag is active; holds the ticks at the press and the rotation made
    /// since then.
    /// </summary>
    private GH_RotationalTuningData<long> m_tuningData = null;
    /// <summary>
    /// The hand being dragged: set on mouse down and reset to None on mouse up.
    /// </summary>
    private ClockHand m_currentHand = ClockHand.None;

    public ClockObjectAttributes(ClockObject owner)
      : base(owner)
    {
    }

    public override bool AllowMessageBalloon
    {
      get { return false; }
    }

    public override bool HasInputGrip
    {
      get { return false; }
    }

    public override bool HasOutputGrip
    {
      get { return true; }
    }

    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Left & m_tuningData != null)
      {
        // The pivot is refreshed on every frame, so the rotation is measured around the clock's
        // current centre.
        m_tuningData.Pivot = Pivot;
        m_tuningData.AddFrame(e.CanvasLocation);

        long t0 = m_tuningData.InitialValue;
        long t = 0;

        // One full turn of a hand is worth 12 hours for the hour hand, 60 minutes for the minute
        // hand and 60 seconds for the second hand. Example: a quarter turn of the minute hand
        // gives 15 minutes, so 10:00:30 becomes 10:15:30.
        double amount_max = m_tuningData.TotalTurns();

        switch (m_currentHand)
        {
          case ClockHand.Hour:
            t = Convert.ToInt64(amount_max * 12 * TimeSpan.TicksPerHour);
            break;
          case ClockHand.Minute:
            t = Convert.ToInt64(amount_max * 60 * TimeSpan.TicksPerMinute);
            break;
          case ClockHand.Second:
            t = Convert.ToInt64(amount_max * 60 * TimeSpan.TicksPerSecond);
            break;

        }
        // The offset is added to the ticks at the press, not to the previous frame, so the result
        // depends only on the total rotation. It is clamped at zero, so dragging back past
        // midnight stops at 00:00 instead of building a DateTime from negative ticks, which would
        // throw.
        t = Math.Max(0, t 
          + t0);

        DateTime i_dt = new DateTime(t0);
        DateTime n_dt = new DateTime(t);

        switch (m_currentHand)
        {
          case ClockHand.Hour:
          case ClockHand.Minute:
            // Hour and minute drags keep the second from the press, so they never change the
            // seconds; a second-hand drag takes all three fields from the new value. Going forward
            // past midnight wraps round, because the LocalTime setter drops whole days.
            n_dt = new DateTime(1, 1, 1, n_dt.Hour, n_dt.Minute, i_dt.Second);
            break;
          case ClockHand.Second:
            n_dt = new DateTime(1, 1, 1, n_dt.Hour, n_dt.Minute, n_dt.Second);
            break;
        }

        base.Owner.LocalTime = n_dt;
        Owner.ExpireSolution(true);

        return GH_ObjectResponse.Handled;
      }

      return base.RespondToMouseMove(sender, e);
    }

    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Left)
      {
        ClockHand target = GetRelevantClockHand(e.CanvasLocation);
        if (target != ClockHand.None)
        {
          Owner.RecordUndoEvent("Drag clock hand");

          // Undo is recorded before any change, so one undo step restores the time from before the
          // drag. Returning Capture routes the following moves and the release to this object.
          m_tuningData = new GH_RotationalTuningData<long>(base.Owner.LocalTime.Ticks, Pivot, e.CanvasLocation);
          m_currentHand = target;
          return GH_ObjectResponse.Capture;
        }
      }

      return base.RespondToMouseDown(sender, e);
    }

    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Left & m_tuningData != null)
      {
        // Clearing the tuning data is what stops RespondToMouseMove from changing the time.
        m_tuningData = null;
        m_currentHand = ClockHand.None;
        return GH_ObjectResponse.Release;
      }

      return base.RespondToMouseUp(sender, e);
    }

    public override GH_ObjectResponse RespondToKeyDown(GH_Canvas sender, System.Windows.Forms.KeyEventArgs e)
    {
      if (e.KeyCode == System.Windows.Forms.Keys.Escape && m_tuningData != null)
      {
        // Escape during a drag puts back the time from the press and releases the mouse.
        base.Owner.LocalTime = new DateTime(m_tuningData.InitialValue);
        Owner.ExpireSolution(true);
        return GH_ObjectResponse.Release;
      }

      return base.RespondToKeyDown(sender, e);
    }

    public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Left)
      {
        // Resets the clock to now; the LocalTime setter drops the date part.
        base.Owner.LocalTime = GH_Convert.CreatePureTime(System.DateTime.Now);
        Owner.ExpireSolution(true);
        return GH_ObjectResponse.Handled;
      }

      return base.RespondToMouseDoubleClick(sender, e);
    }

    public override void SetupTooltip(PointF point, GH_TooltipDisplayEventArgs e)
    {
      base.SetupTooltip(point, e);

      // The tooltip names the hand under the cursor and is cleared when no hand is in reach.
      ClockHand hand = GetRelevantClockHand(point);

      switch (hand)
      {
        case ClockHand.Hour:
          e.Description = "Click and drag to change the hour";
          break;

        case ClockHand.Minute:
          e.Description = "Click and drag to change the minute";
          break;

        case ClockHand.Second:
          e.Description = "Click and drag to change the second";
          break;
        default:
          e.Description = null;
          break;
      }
    }
    #region --- position and shape ---

    /// <summary> The radius of the clock face. </summary>
    public const int ClockFaceRadius = 80;
    /// <summary> The length of the hour hand. </summary>
    public const int HourHandRadius = 40;
    /// <summary> The length of the minute hand. </summary>
    public const int MinuteHandRadius = 60;
    /// <summary> The length of the second hand. </summary>
    public const int SecondHandRadius = 65;

    /// <summary> The clock face in world coordinates. </summary>
    public Circle ClockFace
    {
      get;
      set;
    }

    /// <summary>
    /// Picks the hand whose segment is nearest the point, within 10 units. Hands are tested hour,
    /// then minute, then second, and a later hand wins only when it is strictly closer, so on a tie
    /// the earlier one is kept. A hidden second hand is not tested, so it can't be grabbed.
    /// </summary>
    private ClockHand GetRelevantClockHand(PointF position)
    {
      Point3d canvas = new Point3d(position.X, position.Y, 0);
      double current_distance = 10; // in world units
      ClockHand response = ClockHand.None;

      // Passing true measures to the finite segment from the pivot to the tip, not to the infinite
      // line.
      double hour_dist = HourHand.DistanceTo(canvas, true);
      if (hour_dist < current_distance)
      {
        current_distance = hour_dist;
        response = ClockHand.Hour;
      }

      double min_dist = MinuteHand.DistanceTo(canvas, true);
      if (min_dist < current_distance)
      {
        current_distance = min_dist;
        response = ClockHand.Minute;
      }

      if (Owner.ShowSecondHand)
      {
        double sec_dist = SecondHand.DistanceTo(canvas, true);
        if (sec_dist < current_distance)
        {
          current_distance = sec_dist;
          response = ClockHand.Second;
        }
      }

      return response;
    }

    /// <summary>
    /// One full turn is 12 hours, so 3:00 gives π/2; times after noon add a whole turn and land on
    /// the same point.
    /// </summary>
    public double HourToAngle(long time)
    {
      double hours = new TimeSpan(time).TotalHours;
      return hours * Math.PI / 6;
    }

    /// <summary>
    /// One full turn is 60 minutes, and the hours in the value add whole turns. Example: 2:15 is
    /// 135 minutes, giving 4.5π, the same point as π/2.
    /// </summary>
    public double MinuteToAngle(long time)
    {
      double mins = new TimeSpan(time).TotalMinutes;
      return mins * Math.PI / 30;
    }

    /// <summary>
    /// One full turn is 60 seconds, and whole minutes add whole turns.
    /// </summary>
    public double SecondToAngle(long time)
    {
      double secs = new TimeSpan(time).TotalSeconds;
      return secs * Math.PI / 30;
    }

    public Point3d HourTip
    {
      get
      {
        // Circle is a struct, so setting the radius changes only this local copy and leaves
        // ClockFace as it is.
        Circle crv = ClockFace;
        crv.Radius = HourHandRadius;
        return crv.PointAt(this.HourToAngle(Owner.LocalTime.Ticks));
      }
    }

    public Point3d MinuteTip
    {
      get
      {
        Circle crv = ClockFace;
        crv.Radius = MinuteHandRadius;
        return crv.PointAt(this.MinuteToAngle(Owner.LocalTime.Ticks));
      }
    }

    public Point3d SecondTip
    {
      get
      {
        Circle crv = ClockFace;
        crv.Radius = SecondHandRadius;
        return crv.PointAt(this.SecondToAngle(Owner.LocalTime.Ticks));
      }
    }

    public Line HourHand
    {
      get
      {
        // Each hand runs from the pivot to its tip on the z = 0 plane, the same plane the hit test
        // uses.
        return new Line(new Point3d(Pivot.X, Pivot.Y, 0), HourTip);
      }
    }

    public Line MinuteHand
    {
      get
      {
        return new Line(new Point3d(Pivot.X, Pivot.Y, 0), MinuteTip);
      }
    }

    public Line SecondHand
    {
      get
      {
        return new Line(new Point3d(Pivot.X, Pivot.Y, 0), SecondTip);
      }
    }

    public Rectangle AMPMBounds
    {
      get
      {
        // A 24 by 16 box centred one hour-hand length to the right of the pivot, at the 3 o'clock
        // position.
        RectangleF r = new RectangleF(Pivot.X + HourHandRadius * 1 - 12, Pivot.Y - 8, 24, 16);
        return GH_Convert.ToRectangle(r);
      }
    }

    public Rectangle NameBounds
    {
      get
      {
        // A 120 by 16 strip centred horizontally on the pivot, with its top 20 units below it.
        RectangleF r = RectangleF.FromLTRB(Pivot.X - 60, Pivot.Y + 20, Pivot.X + 60, Pivot.Y + 20 + 16);
        return GH_Convert.ToRectangle(r);
      }
    }

    public GraphicsPath ShinePath
    {
      get
      {
        // The path joins an arc of the clock's Bounds to an arc of a much larger ellipse above the
        // pivot and closes the figure between them.
        RectangleF top = RectangleF.FromLTRB(Pivot.X - 295, Pivot.Y - 595, Pivot.X + 295, Pivot.Y - 5);

        GraphicsPath path = new GraphicsPath();
        path.AddArc(Bounds, 191.26f, 157.48f);
        path.AddArc(top, 74.58f, 30.85f);

        path.CloseAllFigures();
        return path;
      }
    }

    public override bool IsPickRegion(PointF point)
    {
      // The bounds test is a cheap reject before the exact circular test; the 2 unit margin widens
      // the face slightly.
      if (!Bounds.Contains(point))
        return false;

      double d = ClockFace.Center.DistanceTo(new Point3d(point.X, point.Y, 0));
      return d < ClockFaceRadius + 2;
    }

    public override bool IsPickRegion(RectangleF box, GH_PickBox method)
    {
      switch (method)
      {
        case GH_PickBox.Window:
          // Window selection uses the base rule on Bounds. Crossing selection takes the point of
          // the box nearest the pivot, so a box touching the face counts. Other pick methods never
          // select.
          return base.IsPickRegion(box, method);
        case GH_PickBox.Crossing:
          {
            PointF p = GH_GraphicsUtil.BoxClosestPoint(Pivot, box);
            return GH_GraphicsUtil.Distance(Pivot, p) < ClockFaceRadius + 2;
          }
      }

      return false;
    }

    protected override void Layout()
    {
      // Rounds the pivot to integer coordinates; Bounds is then the 160 by 160 square centred on
      // it.
      Pivot = (PointF)GH_Convert.ToPoint(this.Pivot);
      Bounds = new RectangleF(Pivot.X - ClockFaceRadius, Pivot.Y - ClockFaceRadius, 2 * ClockFaceRadius, 2 * ClockFaceRadius);

      //using a clockwise direction circle
      Vector3d yaxis = -Vector3d.YAxis;
      Vector3d xaxis = Vector3d.XAxis;
      // The plane's x axis is -Y, which points up on a canvas whose Y grows downward, and its y
      // axis is +X. So angle 0 on ClockFace is 12 o'clock, π/2 is 3 o'clock, and angles grow
      // clockwise.
      Plane circplane = new Plane(new Point3d(Pivot.X, Pivot.Y, 0), yaxis, xaxis);
      ClockFace = new Circle(circplane, ClockFaceRadius);
    }
    #endregion

    #region --- rendering ---

    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      if (channel != GH_CanvasChannel.Objects)
        return;

      RectangleF bnds = this.Bounds;
      // Off-screen clocks skip all drawing, and the bounds are written back after the visibility
      // test in both branches.
      if (!canvas.Viewport.IsVisible(ref bnds, 5))
      {
        Bounds = bnds;
        return;
      }
      Bounds = bnds;

      // Draw the output grip
      GH_CapsuleRenderEngine.RenderOutputGrip(graphics, canvas.Viewport.Zoom, OutputGrip, true);

      // The order sets the layering: face first, then the name and the AM/PM box, and the hands
      // last so they sit on top.
      RenderClockFace(canvas, graphics);
      RenderClockName(canvas, graphics);
      RenderClockAMPM(canvas, graphics);
      RenderClockHands(canvas, graphics);
    }

    /// <summary>
    /// None means no hand is near the pointer or being dragged.
    /// </summary>
    enum ClockHand
    {
      None = 0,
      Hour = 1,
      Minute = 2,
      Second = 3
    }

    private void RenderClockFace(GH_Canvas canvas, Graphics graphics)
    {
      GH_PaletteStyle style = null;
      if (Selected)
        style = GH_Skin.palette_normal_selected;
      else
        style = GH_Skin.palette_normal_standard;

      Brush brush = style.CreateBrush(Bounds, canvas.Viewport.Zoom);
      graphics.FillEllipse(brush, Bounds);
      brush.Dispose();


      // The shadow ring is a faint pen that grows wider as the view zooms out, drawn under the 1
      // unit edge.
      Pen shadow = new Pen(Color.FromArgb(50, style.Edge), (1 + 2 * canvas.Viewport.ZoomInverse));
      Pen edge = new Pen(style.Edge, 1);
      graphics.DrawEllipse(shadow, Bounds);
      graphics.DrawEllipse(edge, Bounds);

      shadow.Dispose();
      edge.Dispose();

      // The ticks follow the zoom fade at half strength and are skipped when the fade is zero.
      int fade = GH_Canvas.ZoomFadeLow;
      fade /= 2;

      if (fade > 0)
      {
        Pen minorTick = new Pen(Color.FromArgb(fade, style.Edge), 1.5f);
        double tickR2 = 75;  // outer radius
        double tickR1 = tickR2 - 4;  // inner radius
        // Steps every 6 degrees but skips multiples of 30, leaving 48 minor ticks, each 4 units
        // long and ending at radius 75.
        for (int deg = 0; deg <= 359; deg += 6)
        {
          if (deg % 30 == 0) continue;

          double angle = (Math.PI * deg) / 180;

          double x2 = Pivot.X + tickR2 * Math.Sin(angle);
          double x1 = Pivot.X + tickR1 * Math.Sin(angle);

          double y2 = Pivot.Y + tickR2 * Math.Cos(angle);
          double y1 = Pivot.Y + tickR1 * Math.Cos(angle);

          graphics.DrawLine(minorTick,
              Convert.ToSingle(x2), Convert.ToSingle(y2),
              Convert.ToSingle(x1), Convert.ToSingle(y1));
        }
        minorTick.Dispose();
      }

      if (fade > 0)
      {
        Pen majorTick = new Pen(Color.FromArgb(fade, style.Edge), 2.5f);
        double tickR2 = 75;  // outer radius
        double tickR1 = tickR2 - 10;  // inner radius
        // 12 major ticks every 30 degrees, each 10 units long, filling the gaps left by the minor
        // loop.
        for (int deg = 0; deg <= 359; deg += 30)
        {
          double angle = (Math.PI * deg) / 180;

          double x2 = Pivot.X + tickR2 * Math.Sin(angle);
          double x1 = Pivot.X + tickR1 * Math.Sin(angle);

          double y2 = Pivot.Y + tickR2 * Math.Cos(angle);
          double y1 = Pivot.Y + tickR1 * Math.Cos(angle);

          graphics.DrawLine(majorTick,
              Convert.ToSingle(x2), Convert.ToSingle(y2),
              Convert.ToSingle(x1), Convert.ToSingle(y1));
        }
        majorTick.Dispose();
      }
    }

    private void RenderClockName(GH_Canvas canvas, Graphics graphics)
    {
      // Nothing is drawn when the nickname is empty or blank.
      if (string.IsNullOrWhiteSpace(this.Owner.NickName))
        return;

      canvas.SetSmartTextRenderingHint();

      GH_PaletteStyle style = null;
      if (Selected)
        style = GH_Skin.palette_normal_selected;
      else
        style = GH_Skin.palette_normal_standard;

      SolidBrush brush = new SolidBrush(Color.FromArgb(GH_Canvas.ZoomFadeLow / 2, style.Text));
      graphics.DrawString(this.Owner.NickName, GH_FontServer.StandardItalic, brush, NameBounds, GH_TextRenderingConstants.CenterCenter);
      brush.Dispose();
    }

    private void RenderClockAMPM(GH_Canvas canvas, Graphics graphics)
    {
      int fade = GH_Canvas.ZoomFadeLow;
      if (fade == 0)
        return;

      GH_PaletteStyle style = null;
      if (Selected)
        style = GH_Skin.palette_normal_selected;
      else
        style = GH_Skin.palette_normal_standard;

      Rectangle box = AMPMBounds;
      SolidBrush fill = new SolidBrush(Color.FromArgb(fade / 6, style.Edge));
      graphics.FillRectangle(fill, box);
      fill.Dispose();

      GH_GraphicsUtil.ShadowRectangle(graphics, box, 4, Color.FromArgb(fade / 4, style.Edge));

      Pen edge = new Pen(Color.FromArgb(fade, style.Edge));
      graphics.DrawRectangle(edge, box);
      edge.Dispose();

      var text = Color.FromArgb(fade, style.Text);
      var centre = new PointF(box.X + 0.5f * box.Width, box.Y + 0.5f * box.Height);
      graphics.TextRenderingHint = GH_TextRenderingConstants.GH_SmoothText;

      // Uses the time since midnight: up to and including 12:00:00 reads AM, and anything later
      // reads PM.
      if (Owner.LocalSpan.Ticks <= 12 * TimeSpan.TicksPerHour)
      {
        GH_GraphicsUtil.RenderCenteredText(graphics, "AM", GH_FontServer.Console, text, centre);
      }
      else
      {
        GH_GraphicsUtil.RenderCenteredText(graphics, "PM", GH_FontServer.Console, text, centre);
      }
    }

    private void RenderClockHands(GH_Canvas canvas, Graphics graphics)
    {
      GH_PaletteStyle style = null;
      if (Selected)
        style = GH_Skin.palette_normal_selected;
      else
        style = GH_Skin.palette_normal_standard;

      Color second_col = Color.FromArgb(200, 0, 0);

      Point3d hour_tip = HourTip;
      Point3d minute_tip = MinuteTip;
      Point3d second_tip = SecondTip;

      // The hour hand is 6 wide and the minute hand 4, with the centre dot drawn over both. The
      // red second hand and its smaller dot are drawn last, only when shown.
      this.RenderHand(graphics, Pivot, GH_Convert.ToPointF(hour_tip), style.Edge, 6);
      this.RenderHand(graphics, Pivot, GH_Convert.ToPointF(minute_tip), style.Edge, 4);
      this.RenderDot(graphics, style.Edge, Pivot.X, Pivot.Y, 6);
      if (Owner.ShowSecondHand)
      {
        this.RenderHand(graphics, Pivot, GH_Convert.ToPointF(second_tip), second_col, 2);
        this.RenderDot(graphics, second_col, Pivot.X, Pivot.Y, 3);
      }
    }

    private void RenderHand(Graphics graphics, PointF A, PointF B, Color color, int width)
    {
      // Create pens
      List<Pen> pens = new List<Pen>();
      // The first pen is the hand itself, and two shadow pens follow, each 2 units wider and
      // fainter per step. For width 6 they are 8 wide at alpha 20 and 10 wide at alpha 10.
      pens.Add(new Pen(color, width));

      var shadowThickness = new int[] { 20, 10 };
      for (int i = 0; i <= shadowThickness.Length - 1; i++)
        pens.Add(new Pen(Color.FromArgb(shadowThickness[i], Color.Black), (width + 2 * (i + 1))));

      foreach (Pen p in pens)
      {
        p.StartCap = System.Drawing.Drawing2D.LineCap.Round;
        p.EndCap = System.Drawing.Drawing2D.LineCap.Round;
      }

      // Draw in inverse order
      pens.Reverse();
      // After the reverse, the widest and faintest pen draws first and the solid hand last, so the
      // shadow shows as a halo around it. Each pen is disposed right after it is used.
      foreach (Pen pen in pens)
      {
        graphics.DrawLine(pen, A, B);
        pen.Dispose();
      }
    }

    private void RenderClockShine(GH_Canvas canvas, Graphics graphics)
    {
      int fade = GH_Canvas.ZoomFadeLow;
      if (fade == 0)
        return;

      var bbox = this.Bounds;
      bbox.Height = bbox.Height * 0.5f;

      var path = ShinePath;

      // The gradient spans the top half of Bounds and tiles flipped outside it, so it covers all
      // of the path.
      LinearGradientBrush brush = new LinearGradientBrush(bbox, Color.FromArgb(fade / 3, Color.White), Color.FromArgb(fade / 8, Color.White), LinearGradientMode.Vertical);
      brush.WrapMode = WrapMode.TileFlipXY;
      graphics.FillPath(brush, path);

      brush.Dispose();
      path.Dispose();
    }

    private void RenderDot(Graphics graphics, Color colour, double x, double y, float radius)
    {
      SolidBrush brush = new SolidBrush(colour);
      // x and y are the centre; the square passed to FillEllipse extends one radius on each side
      // of it.
      graphics.FillEllipse(brush, Convert.ToSingle(x - radius), Convert.ToSingle(y - radius), 2 * radius, 2 * radius);
      brush.Dispose();
    }

    #endregion
  }
}
