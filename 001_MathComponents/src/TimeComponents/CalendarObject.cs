/*
 * Provides a Grasshopper parameter that holds a single date, plus canvas attributes that draw it
 * as an interactive calendar. The attributes keep fractional year and month values. Dragging
 * across the year or month strip moves these values continuously. Releasing the mouse starts an
 * animator that eases each value to its nearest whole number, and Render applies each animator
 * step and schedules redraws until it finishes. The day grid is rebuilt on every use from the
 * rounded year and month, and clicking a day of the shown month writes it to the owner's
 * LocalDate, records an undo step and expires the solution, after which the parameter outputs that
 * date as one GH_Time item.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using System.Drawing.Drawing2D;

using MathComponents.Properties;

namespace MathComponents.TimeComponents {
  /// <summary>
  /// Canvas attributes for CalendarObject. Every layout rectangle is derived from Bounds on demand,
  /// so Layout only has to set Bounds and all other areas follow from Pivot.
  /// </summary>
  public class CalendarObjectAttributes : GH_Attributes<CalendarObject> {
    /// <summary>
    /// Clamp limits enforced by the YearParameter and MonthParameter setters; they bound both
    /// dragging and values read from a file.
    /// </summary>
    const int MinimumYear = 1;
    const int MaximumYear = 6000; // :-P
    const int MinimumMonth = 1;
    const int MaximumMonth = 12;

    /// <summary>
    /// Continuous year and month shown by the strips. They are fractional while dragging or
    /// animating, and only CurrentYear and CurrentMonth round them to whole values.
    /// </summary>
    decimal m_yearOffset;
    decimal m_monthOffset;
    /// <summary>
    /// Year and month captured on mouse down. A drag computes the new value from these plus the
    /// total cursor travel rather than step by step, so repeated moves do not accumulate error.
    /// </summary>
    decimal m_dragYear0;
    decimal m_dragMonth0;

    // Current cursor drag state.
    enum DragMode { None, Year, Month }
    DragMode m_dragMode;

    /// <summary>
    /// Canvas location where the drag started and the latest location seen during it.
    /// </summary>
    PointF m_dragPoint0;
    PointF m_dragPoint1;

    /// <summary>
    /// Snap animators created on mouse up and advanced by Render; null means no animation runs, and
    /// mouse down clears the matching one so it cannot overwrite a new drag.
    /// </summary>
    GH_Animator<decimal> m_yearAnimator;
    GH_Animator<decimal> m_monthAnimator;

    // Containers.
    Color SliderBackground = Color.FromArgb(220, 220, 220);
    Color CalendarBackground = Color.FromArgb(230, 230, 230);

#region Properties
    const int DayWidth = 28;
    const int DayHeight = 28;
    const int DayPadding = 3;

    const int ReticleWidth = 40;
    const int ReticleHeight = 24;

    static GH_Animator<decimal>.Interpolate f, h;
    /// <summary>
    /// Index 0 is a filler so the month numbers 1 to 12 index the array directly.
    /// </summary>
    string[] MonthNames = new string[13] { "???", "Jan", "Feb", "Mar", "Apr", "May", "June", "July", "Aug", "Sept", "Oct", "Nov", "Dec" };
#endregion

    decimal YearParameter {
      get {
        return m_yearOffset;
      }
      set {
        // Clamping happens here, so every assignment, including drags, animator steps and file
        // reads, stays within 1 to 6000; for example, dragging down to 0.4 stores 1.
        if (value < MinimumYear) value = MinimumYear;
        if (value > MaximumYear) value = MaximumYear;
        m_yearOffset = value;
      }
    }

    decimal MonthParameter {
      get {
        return m_monthOffset;
      }
      set {
        // Same clamp for months, so the month strip stops at January and December instead of
        // wrapping into another year.
        if (value < MinimumMonth) value = MinimumMonth;
        if (value > MaximumMonth) value = MaximumMonth;
        m_monthOffset = value;
      }
    }

    int CurrentYear {
      get {
        // Math.Round on decimal rounds halves to the even neighbour, so 2018.5 shows 2018 while
        // 2019.5 shows 2020.
        return Convert.ToInt32(Math.Round(YearParameter));
      }
    }

    int CurrentMonth {
      get {
        return Convert.ToInt32(Math.Round(MonthParameter));
      }
    }

    /// <summary>
    /// Places a year's label by its distance from the fractional YearParameter. With YearParameter
    /// at 2019.25, the 2020 frame lies 0.75 * 40 = 30 px right of the reticle and the 2019 frame 10
    /// px left of it.
    /// </summary>
    RectangleF YearFrame(int year) {
      var unitFrame = YearReticle;
      unitFrame.X += year * ReticleWidth;
      unitFrame.X -= (float)(YearParameter * ReticleWidth);
      return unitFrame;
    }

    /// <summary>
    /// Same placement for month labels, measured from MonthParameter.
    /// </summary>
    RectangleF MonthFrame(int month) {
      var unitFrame = MonthReticle;
      unitFrame.X += month * ReticleWidth;
      unitFrame.X -= (float)(MonthParameter * ReticleWidth);
      return unitFrame;
    }

#region GH_Attributes Impelementation
    public CalendarObjectAttributes(CalendarObject owner) : base(owner) {
      this.YearParameter = owner.LocalDate.Year;
      this.MonthParameter = owner.LocalDate.Month;
    }

    /// <summary>
    /// Snaps Pivot to whole pixels and sets a fixed size of 214 by 262 (202 and 250, each grown by
    /// 12); every other rectangle is derived from Bounds.
    /// </summary>
    protected override void Layout() {
      Pivot = (PointF)GH_Convert.ToPoint(Pivot);
      var w = 202;
      var h = 250;
      w += MaximumMonth; // Allow space for the dates so they can be selected.
      h += MaximumMonth;

      Bounds = new RectangleF(Pivot, new SizeF(w, h));
    }

    /// <summary>
    /// Bounds inset by 6 px on every side; the strips occupy its top 48 px and the day grid the
    /// rest.
    /// </summary>
    RectangleF CalendarBounds {
      get {
        var rec = Bounds;
        rec.Inflate(-6f, -6f);
        return rec;
      }
    }

    /// <summary>
    /// Top 24 px of the calendar area, where the year strip is drawn and where a left press starts
    /// a year drag.
    /// </summary>
    RectangleF YearBounds {
      get {
        var rec = CalendarBounds;
        rec.Height = 24;
        return rec;
      }
    }

    /// <summary>
    /// The 24 px row directly below the year strip, used for the month strip.
    /// </summary>
    RectangleF MonthBounds {
      get {
        var rec = CalendarBounds;
        rec.Y += 24;
        rec.Height = 24;
        return rec;
      }
    }

    /// <summary>
    /// Both strips together; hovering here shows the horizontal resize cursor.
    /// </summary>
    RectangleF SliderBounds {
      get {
        return RectangleF.Union(YearBounds, MonthBounds);
      }
    }

    /// <summary>
    /// Retrieves the unit bounds for the Year Reticle.
    /// </summary>
    RectangleF YearReticle {
      // The reticle is 40 px wide, centred horizontally in YearBounds, as tall as YearBounds, and
      // rounded to whole pixels.
      get {
        var bounds = YearBounds;
        var xm = bounds.X + 0.5f * bounds.Width;

        var reticle = RectangleF.FromLTRB(xm - ReticleWidth * 0.5f, bounds.Y, xm + ReticleWidth * 0.5f, bounds.Bottom);
        return GH_Convert.ToRectangle(reticle);
      }
    }

    /// <summary>
    /// Retrieves the unit bounds for the Month Reticle.
    /// </summary>
    RectangleF MonthReticle {
      get {
        // Reuses the year reticle moved down by its own height, which lands it in the month row
        // because both rows are 24 px tall.
        var rec = YearReticle;
        rec.Y = rec.Bottom;
        return rec;
      }
    }

    /// <summary>
    /// Area under the two 24 px strips, inset another 3 px. DayGrid splits it into seven equal
    /// rows, and the first row holds the weekday letters.
    /// </summary>
    RectangleF DayGridBounds {
      get {
        var rec = CalendarBounds;
        rec.Y += 48;
        rec.Height -= 48;
        rec.Inflate(-3, -3);
        return rec;
      }
    }

    /// <summary>
    /// Pairs a screen rectangle with the date it represents. The strips and the grid are lists of
    /// these, and CompareTo orders boxes by date alone.
    /// </summary>
    struct DateBox : IComparable<DateBox> {
      public RectangleF Bounds { get; set; }
      public DateTime Date { get; set; }

      public int CompareTo(DateBox other) {
        return Date.CompareTo(other.Date);
      }
    }

    List<DateBox> DayGrid() {
      return DayGrid(CurrentYear, CurrentMonth, DayGridBounds);
    }

    /// <summary>
    /// Returns 42 boxes: six weeks of seven days in row-major order, starting on the Sunday on or
    /// before the 1st, with row 0 of the seven rows left for the weekday header. For a month whose
    /// 1st is a Wednesday, day0 starts at -3, so the first three cells are the last days of the
    /// previous month.
    /// </summary>
    List<DateBox> DayGrid(int year, int month, RectangleF bounds) {
      var dates = new List<DateBox>();
      int top = Convert.ToInt32(bounds.Top);
      int left = Convert.ToInt32(bounds.Left);
      float unitBoxWidth = bounds.Width / 7.0f;
      float unitBoxHeight = bounds.Height / 7.0f;

      DayOfWeek dow = new DateTime(year, month, 1).DayOfWeek;
      int day0 = -(int)dow;
      long start = new DateTime(year, month, 1).Ticks;
      for (int y = 1; y <= 6; y++)
        for (int x = 0; x <= 6; x++) {
          float x0 = bounds.X + x * unitBoxWidth;
          float y0 = bounds.Y + y * unitBoxHeight;

          long ticks = start + day0 * TimeSpan.TicksPerDay;
          // Days before 1 January of year 1 cannot be represented; the matching December days of
          // year 1 fill those cells, so they still fall outside the displayed month.
          if (ticks < 0) ticks += 365 * TimeSpan.TicksPerDay;
          var date = new DateTime(ticks);
          // Passed through the same normalisation as LocalDate, so the equality test in
          // RespondToMouseDown can match a clicked cell.
          date = GH_Convert.CreatePureDate(date);

          DateBox box = default(DateBox);
          box.Bounds = new RectangleF(x0, y0, unitBoxWidth, unitBoxHeight);
          box.Date = date;
          dates.Add(box);

          day0++;
        }

      return dates;
    }

    /// <summary>
    /// Collects the year labels whose frames overlap the year strip. It starts 10 years before the
    /// rounded year (never before year 1) and stops at the first frame past the right edge or at
    /// year 6000, with at most 101 candidates.
    /// </summary>
    List<DateBox> YearStrip() {
      var sliderBounds = YearBounds;
      var reticle = YearReticle;
      int year0 = Convert.ToInt32(Math.Round(YearParameter));
      year0 -= 10;
      year0 = Math.Max(year0, MinimumYear);
      var years = new List<DateBox>();
      for (int year = year0; year <= year0 + 100; year++) {
        if (year < MinimumYear) continue;
        if (year > MaximumYear) break;

        var frame = YearFrame(year);
        // Frames entirely left of the strip are skipped rather than ending the loop, because
        // frames move rightward as the year grows and later years may still be visible.
        if (frame.Right < sliderBounds.Left)
          continue;
        if (frame.Left > sliderBounds.Right)
          break;

        DateBox box = default(DateBox);
        box.Bounds = frame;
        box.Date = GH_Convert.CreatePureDate(new DateTime(year, 1, 1));
        years.Add(box);
      }
      
      return years;
    }

    /// <summary>
    /// Collects the month labels visible in the month strip. Only months 1 to 12 are considered, so
    /// no month of a neighbouring year appears at either end; each box uses year 1, and only its
    /// Month is read when drawing.
    /// </summary>
    List<DateBox> MonthStrip() {
      var sliderBounds = MonthBounds;
      var reticle = MonthReticle;
      var dates = new List<DateBox>();
      for (int month = 1; month <= MaximumMonth; month++) {
        var frame = MonthFrame(month);
        if (frame.Right < sliderBounds.Left)
          continue;
        if (frame.Left > sliderBounds.Right)
          break;

        DateBox box = default(DateBox);
        box.Bounds = frame;
        box.Date = GH_Convert.CreatePureDate(new DateTime(1, month, 1));
        dates.Add(box);

      }
      return dates;
    }

    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e) {
      // Snapshots the current values and cursor first, so a drag that starts here measures from
      // this point.
      m_dragMode = DragMode.None;
      m_dragYear0 = YearParameter;
      m_dragMonth0 = MonthParameter;
      m_dragPoint0 = e.CanvasLocation;
      m_dragPoint1 = m_dragPoint0;

      if (e.Button == System.Windows.Forms.MouseButtons.Left) {
        // A press in the year strip starts a year drag and cancels any snap animation still
        // running, so Render does not overwrite the dragged value.
        if (YearBounds.Contains(e.CanvasLocation)) {
          m_dragMode = DragMode.Year;
          m_yearAnimator = null;
          return GH_ObjectResponse.Capture;
        }
        if (MonthBounds.Contains(e.CanvasLocation)) {
          m_dragMode = DragMode.Month;
          m_monthAnimator = null;
          return GH_ObjectResponse.Capture;
        }

        // Check for a day selection.
        if (DayGridBounds.Contains(e.CanvasLocation)) {
          // Only cells of the shown month respond; hatched days of neighbouring months are
          // ignored, and clicking the date already selected returns without recording an undo step
          // or recomputing.
          var days = DayGrid();
          foreach (var date in days) {
            if (date.Date.Month != CurrentMonth) continue;
            if (date.Bounds.Contains(e.CanvasLocation)) {
              if (Owner.LocalDate == date.Date)
                return GH_ObjectResponse.Handled;

              // The undo record is taken before LocalDate changes, and ExpireSolution(true) then
              // recomputes so the new date flows downstream.
              Owner.RecordUndoEvent("Change Date");
              Owner.LocalDate = date.Date;
              Owner.ExpireSolution(true);
              return GH_ObjectResponse.Handled;
            }
          }
        }
      }

      // A right press while this object is active hands the mouse to a canvas pan interaction and
      // releases capture.
      if (e.Button == System.Windows.Forms.MouseButtons.Right && ReferenceEquals(sender.ActiveObject, Owner)) {
        sender.ActiveObject = null;
        sender.ActiveInteraction = new Grasshopper.GUI.Canvas.Interaction.GH_PanInteraction(sender, e);
        return GH_ObjectResponse.Release;
      }

      return base.RespondToMouseDown(sender, e);
    }

    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e) {
      // With no button held, the object captures the mouse while the cursor is over the strips so
      // it can show the resize cursor. Once the cursor leaves while the object is still active, it
      // restores the default cursor and releases the mouse.
      if (e.Button == System.Windows.Forms.MouseButtons.None) {
        // Cursor Management.
        if (SliderBounds.Contains(e.CanvasLocation)) {
          sender.Cursor = System.Windows.Forms.Cursors.SizeWE;
          return GH_ObjectResponse.Capture;
        }
        if (ReferenceEquals(sender.ActiveObject, Owner)) {
          sender.Cursor = System.Windows.Forms.Cursors.Default;
          return GH_ObjectResponse.Release;
        }
      }

      if (e.Button == System.Windows.Forms.MouseButtons.Left) {
        switch (m_dragMode) {
          // The new value is the drag-start value minus the cursor travel in reticle widths, so
          // the strip follows the cursor. For example, starting at month 6 and dragging 60 px
          // right gives 6 - 1.5 = 4.5, which is then clamped to 1 to 12.
          case DragMode.Month: {
            m_dragPoint1 = e.CanvasLocation;
            float delta = (m_dragPoint1.X - m_dragPoint0.X);

            var deltaMonth = Convert.ToDecimal(delta / ReticleWidth);
            MonthParameter = m_dragMonth0 - deltaMonth;

            sender.Invalidate();
            return GH_ObjectResponse.Handled;

          }
          // A year drag uses the same mapping, one year per 40 px of travel.
          case DragMode.Year: {
            m_dragPoint1 = e.CanvasLocation;
            float delta = (m_dragPoint1.X - m_dragPoint0.X);

            var deltaMonth = Convert.ToDecimal(delta / ReticleWidth);
            YearParameter = m_dragYear0 - deltaMonth;

            sender.Invalidate();
            return GH_ObjectResponse.Handled;
          }
        }
      }

      return base.RespondToMouseMove(sender, e);
    }

    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e) {
      if (e.Button == System.Windows.Forms.MouseButtons.Left) {
        // Releasing a drag starts a 0.35 s animator (3,500,000 ticks of 100 ns) from the
        // fractional value to its rounded value. This rounding matches CurrentYear and
        // CurrentMonth, so the reticle label does not change as the value settles.
        switch (m_dragMode) {
          case DragMode.Month:
            m_dragMode = DragMode.None;
            this.m_monthAnimator = new GH_Animator<decimal>(MonthParameter, Math.Round(MonthParameter), new TimeSpan(3500000), GH_Animator.InterpolateDecimal);
            sender.Invalidate();
            return GH_ObjectResponse.Release;
          case DragMode.Year:
            m_dragMode = DragMode.None;
            this.m_yearAnimator = new GH_Animator<decimal>(YearParameter, Math.Round(YearParameter), new TimeSpan(3500000), GH_Animator.InterpolateDecimal);
            sender.Invalidate();
            return GH_ObjectResponse.Release;
        }
      }

      return base.RespondToMouseUp(sender, e);
    }

    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel) {
      // Draws only on the Objects channel and skips all work when the object lies outside the
      // viewport plus a 20 px margin.
      if (channel != GH_CanvasChannel.Objects) return;

      var visible = Bounds;
      if (canvas.Viewport.IsVisible(ref visible, 20.0f) == false) {
        this.Bounds = visible; // Preserve real layout.
        return;
      }
      this.Bounds = this.Bounds; //Preserve real layout.

      // Each frame applies the animator's current value. Once the animator reaches its After phase
      // it is dropped; otherwise another redraw is scheduled so the motion continues without
      // further input.
      if (this.m_yearAnimator != null) {
        this.YearParameter = this.m_yearAnimator.CurrentValue();
        if (this.m_yearAnimator.Phase == GH_AnimationPhase.After) {
          this.m_yearAnimator = null;
        } else {
          canvas.ScheduleRegen(5);
        }
      }
      if (this.m_monthAnimator != null) {
        this.MonthParameter = this.m_monthAnimator.CurrentValue();
        if (this.m_monthAnimator.Phase == GH_AnimationPhase.After) {
          this.m_monthAnimator = null;
        } else {
          canvas.ScheduleRegen(5);
        }
      }

      // Render capsule.
      var capsule = GH_Capsule.CreateCapsule(Bounds, GH_Palette.Normal);
      // The capsule carries the output grip, and the selected date is drawn as its message text.
      capsule.AddOutputGrip(OutputGrip);
      capsule.Render(graphics, Selected, false, false);
      capsule.RenderEngine.RenderMessage(graphics, GH_Format.FormatDate(Owner.LocalDate), GH_Skin.palette_normal_standard);
      capsule.Dispose();

      // Order matters: the grey slider background covers the whole calendar area, RenderSliders
      // then paints the lighter calendar colour below the strips, and the outline is drawn last on
      // top.
      var containerBrush = new SolidBrush(SliderBackground);
      graphics.FillRectangle(containerBrush, CalendarBounds);
      containerBrush.Dispose();

      RenderSliders(canvas, graphics);
      RenderDayGrid(canvas, graphics);

      graphics.DrawRectangle(Pens.Black, GH_Convert.ToRectangle(CalendarBounds));
    }

    /// <summary>
    /// Draws the strips in layers: faded labels clipped to each strip, shadows at the reticle
    /// edges, then fills and outlines. The reticle fill hides the strip labels behind it, and the
    /// rounded year and month are written over it, so during a drag the strips slide fractionally
    /// while the reticle shows whole values.
    /// </summary>
    void RenderSliders(GH_Canvas canvas, Graphics graphics) {
      var sliders = RectangleF.Union(YearBounds, MonthBounds);
      var slice = RectangleF.Union(YearReticle, MonthReticle);
      var dateBrush = new SolidBrush(Color.FromArgb(100, Color.Black));

      var years = YearStrip();
      var months = MonthStrip();

      if (years != null) {
        // Clipping keeps partly visible frames at the strip ends from drawing outside their strip.
        graphics.SetClip(YearBounds);
        foreach (var date in years)
          graphics.DrawString(date.Date.Year.ToString(), GH_FontServer.StandardBold, dateBrush, date.Bounds, GH_TextRenderingConstants.CenterCenter);
        graphics.ResetClip();
      }

      if (months != null) {
        graphics.SetClip(MonthBounds);
        foreach (var date in months)
          graphics.DrawString(MonthNames[date.Date.Month], GH_FontServer.StandardBold, dateBrush, date.Bounds, GH_TextRenderingConstants.CenterCenter);
        graphics.ResetClip();
      }

      dateBrush.Dispose();

      GH_GraphicsUtil.ShadowVertical(graphics, slice.Left, slice.Top, slice.Bottom, 50, false);
      GH_GraphicsUtil.ShadowVertical(graphics, slice.Right, slice.Top, slice.Bottom, 50, true);
      GH_GraphicsUtil.ShadowHorizontal(graphics, sliders.Left, slice.Left, sliders.Bottom, 15, false, 30);
      GH_GraphicsUtil.ShadowHorizontal(graphics, slice.Right, sliders.Right, sliders.Bottom, 15, false, 30);

      var calendarBrush = new SolidBrush(CalendarBackground);
      var sliceRectangle = slice;
      var calendarRectangle = CalendarBounds;

      // Grows the slice 2 px downward, so its fill overlaps the boundary between the strips and
      // the grid area.
      sliceRectangle.Height += 2;
      calendarRectangle.Y = sliders.Bottom;
      calendarRectangle.Height = CalendarBounds.Bottom - sliders.Bottom;

      graphics.FillRectangle(calendarBrush, sliceRectangle);
      graphics.FillRectangle(calendarBrush, calendarRectangle);

      calendarBrush.Dispose();

      // The outline runs along the bottom of the strips up to the reticle, up both of its sides
      // and on to the right edge, leaving the reticle's bottom open onto the calendar.
      graphics.DrawLine(Pens.Black, sliders.X, slice.Bottom, slice.X, slice.Bottom);
      graphics.DrawLine(Pens.Black, slice.X, slice.Bottom, slice.X, slice.Top);
      graphics.DrawLine(Pens.Black, slice.Right, slice.Bottom, slice.Right, slice.Top);
      graphics.DrawLine(Pens.Black, slice.Right, slice.Bottom, sliders.Right, slice.Bottom);
      
      canvas.SetSmartTextRenderingHint();
      graphics.DrawString(CurrentYear.ToString(), GH_FontServer.StandardBold, Brushes.Black, YearReticle, GH_TextRenderingConstants.CenterCenter);
      graphics.DrawString(MonthNames[CurrentMonth], GH_FontServer.StandardBold, Brushes.Black, MonthReticle, GH_TextRenderingConstants.CenterCenter);
    }

    void RenderDayGrid(GH_Canvas canvas, Graphics graphics) {
      // Every drag mode draws the grid of the rounded year and month, so during a drag the grid
      // already shows the month that the reticle names.
      switch (m_dragMode) {
        case DragMode.None: {
          RenderDayGrid(canvas, graphics, DayGridBounds, CurrentYear, CurrentMonth);
          break;
        }
        case DragMode.Month: {
          RenderDayGrid(canvas, graphics, DayGridBounds, CurrentYear, CurrentMonth);
          break;
        }
        case DragMode.Year: {
          RenderDayGrid(canvas, graphics, DayGridBounds, CurrentYear, CurrentMonth);
          break;
        }
      }
    }

    void RenderDayGrid(GH_Canvas canvas, Graphics graphics, RectangleF gridBounds, int year, int month) {
      // Draws the weekday letters, the per-cell fills and day numbers, the grid lines, and finally
      // the outlines for the selected date and today.
      var rec = GH_Convert.ToRectangle(gridBounds);
      var dates = DayGrid(year, month, gridBounds);

      canvas.SetSmartTextRenderingHint();
      string[] daynames = new string[7] { "S", "M", "T", "W", "T", "F", "S" };
      {
        // The first seven boxes run Sunday to Saturday because DayGrid starts each grid on a
        // Sunday. Each letter is drawn one row higher, in the header row that DayGrid leaves
        // empty.
        int i = -1;
        var brush = new SolidBrush(Color.FromArgb(150, Color.Black));
        foreach (var date in dates) {
          i++;
          if (i >= 7) break; // We're only interested in the first week.
          var rect = date.Bounds;
          rect.Y -= rect.Height;
          graphics.DrawString(daynames[i], GH_FontServer.StandardBold, brush, rect, GH_TextRenderingConstants.CenterCenter);
        }
        brush.Dispose();
      }

      var todayBounds = new List<Rectangle>();
      foreach (var date in dates) {
        // Days of neighbouring months get only a faint hatch and no number.
        if (date.Date.Month != month) {
          var diag = new HatchBrush(HatchStyle.DarkUpwardDiagonal, Color.Transparent, Color.FromArgb(10, Color.Black));
          graphics.FillRectangle(diag, date.Bounds);
          diag.Dispose();
          continue;
        }

        // Dates match by year and day of year. The selected date gets a blue gradient and white
        // text, while today gets a light grey fill and a shadow, and both get an outline later;
        // when the two coincide, the gradient is used but today's shadow is still drawn.
        bool sameDay = date.Date.Year == Owner.LocalDate.Year && date.Date.DayOfYear == Owner.LocalDate.DayOfYear;
        bool isToday = date.Date.Year == System.DateTime.Now.Year && date.Date.DayOfYear == System.DateTime.Now.DayOfYear;
        if (sameDay) {
          todayBounds.Add(GH_Convert.ToRectangle(date.Bounds));
          var init = Color.FromArgb(0x2d, 0x4b, 0x87);
          var end = Color.FromArgb(0x50, 0x91, 0xcd);
          var grad = new LinearGradientBrush(date.Bounds, end, init, LinearGradientMode.Vertical);
          graphics.FillRectangle(grad, date.Bounds);
          grad.Dispose();
        } else if (isToday) {
          todayBounds.Add(GH_Convert.ToRectangle(date.Bounds));
          var brush = new SolidBrush(Color.FromArgb(20, Color.Black));
          graphics.FillRectangle(brush, date.Bounds);
          brush.Dispose();
        }

        if (isToday) {
          GH_GraphicsUtil.ShadowRectangle(graphics, GH_Convert.ToRectangle(date.Bounds), 6, 50);
        }

        if (sameDay) {
          graphics.DrawString(date.Date.Day.ToString(), GH_FontServer.StandardBold, Brushes.White, date.Bounds, GH_TextRenderingConstants.CenterCenter);
        } else {
          graphics.DrawString(date.Date.Day.ToString(), GH_FontServer.StandardBold, Brushes.Black, date.Bounds, GH_TextRenderingConstants.CenterCenter);
        }
      }

      // Grid lines come from the boxes themselves: eight column edges from the first row, and
      // seven row edges from the first cell of each of the six rows plus the bottom of the last
      // row. This relies on DayGrid returning 42 boxes.
      if (dates != null) {
        var xPatch = new List<float>(8);
        var yPatch = new List<float>(7);
        xPatch.Add(dates[0].Bounds.X);
        xPatch.Add(dates[1].Bounds.X);
        xPatch.Add(dates[2].Bounds.X);
        xPatch.Add(dates[3].Bounds.X);
        xPatch.Add(dates[4].Bounds.X);
        xPatch.Add(dates[5].Bounds.X);
        xPatch.Add(dates[6].Bounds.X);
        xPatch.Add(dates[6].Bounds.Right);
        yPatch.Add(dates[0].Bounds.Y);
        yPatch.Add(dates[7].Bounds.Y);
        yPatch.Add(dates[14].Bounds.Y);
        yPatch.Add(dates[21].Bounds.Y);
        yPatch.Add(dates[28].Bounds.Y);
        yPatch.Add(dates[35].Bounds.Y);
        yPatch.Add(dates[35].Bounds.Bottom);

        var shadow = new Pen(Color.FromArgb(30, Color.Black));
        var light = new Pen(Color.FromArgb(40, Color.White));

        for (int i = 0; i <= yPatch.Count - 2; i++) {
          graphics.DrawLine(light, xPatch[0], yPatch[i] + 1, xPatch[7], yPatch[i] + 1);
        }
        for (int i = 0; i <= xPatch.Count - 2; i++) {
          graphics.DrawLine(light, xPatch[i] + 1, yPatch[0], xPatch[i] + 1, yPatch[6]);
        }

        for (int i = 0; i <= yPatch.Count - 1; i++) {
          graphics.DrawLine(shadow, xPatch[0], yPatch[i], xPatch[7], yPatch[i]);
        }
        for (int i = 0; i <= xPatch.Count - 1; i++) {
          graphics.DrawLine(shadow, xPatch[i], yPatch[0], xPatch[i], yPatch[6]);
        }

        shadow.Dispose();
        light.Dispose();
      }

      // The outlines collected above are drawn last, so the wide translucent pen and the black
      // line sit over the grid lines.
      if (todayBounds.Count > 0) {
        var shadowPen = new Pen(Color.FromArgb(30, Color.Black), 3);
        var pen = new Pen(Color.Black);
        foreach (var unit in todayBounds) {
          graphics.DrawRectangle(shadowPen, unit);
          graphics.DrawRectangle(pen, unit);
        }
        shadowPen.Dispose();
        pen.Dispose();
      }
    }
    #endregion

    /// <summary>
    /// Persists the fractional display position, not just the whole values, so a reopened file
    /// shows the strips where they were left.
    /// </summary>
    public override bool Write(GH_IO.Serialization.GH_IWriter writer) {
      writer.SetDecimal("DisplayYear", YearParameter);
      writer.SetDecimal("DisplayMonth", MonthParameter);
      return base.Write(writer);
    }

    /// <summary>
    /// Values read back pass through the clamping setters and replace those the constructor took
    /// from the owner's date.
    /// </summary>
    public override bool Read(GH_IO.Serialization.GH_IReader reader) {
      YearParameter = reader.GetDecimal("DisplayYear");
      MonthParameter = reader.GetDecimal("DisplayMonth");
      return base.Read(reader);
    }
  }

  /// <summary>
  /// A parameter that holds one date and supplies it as output; its value is set through the
  /// calendar attributes, init code or a file.
  /// </summary>
  public class CalendarObject : GH_Param<GH_Time>, IGH_InitCodeAware {
    DateTime m_date;
    public CalendarObject()
      : base(new GH_InstanceDescription("Calendar", string.Empty, "Represents a calendar", "Params", "Input")) {
      // Defaults to today's date, normalised the same way as every later assignment.
      m_date = GH_Convert.CreatePureDate(DateTime.Now);
    }

    /// <summary>
    /// Applies the date only when the string converts; a failed conversion or any exception leaves
    /// the current date unchanged.
    /// </summary>
    public void SetInitCode(string code) {
      try {
        DateTime datetime = default(DateTime);
        if (GH_Convert.StringToDate(code, ref datetime)) {
          m_date = GH_Convert.CreatePureDate(datetime);
        }
      }
      catch (Exception) { }
    }

    public override void CreateAttributes() {
      m_attributes = new CalendarObjectAttributes(this);
    }

    protected override System.Drawing.Bitmap Icon {
      get {
        return Resources.Calendar_24x24;
      }
    }

    public override GH_Exposure Exposure {
      get {
        return GH_Exposure.tertiary | GH_Exposure.obscure;
      }
    }

    public override System.Guid ComponentGuid {
      get {
        return new Guid("{AB898D46-B8B3-4ED5-B28F-4F8047920262}");
      }
    }

    /// <summary>
    /// Every assignment is normalised, which the equality check in the attributes' mouse handling
    /// relies on.
    /// </summary>
    public DateTime LocalDate {
      get {
        return m_date;
      }
      set {
        m_date = GH_Convert.CreatePureDate(value);
      }
    }

    /// <summary>
    /// Replaces all volatile data with a single GH_Time of LocalDate on path {0}, so the output
    /// always holds exactly one item.
    /// </summary>
    protected override void CollectVolatileData_Custom() {
      m_data.Clear();
      m_data.Append(new GH_Time(LocalDate), new Grasshopper.Kernel.Data.GH_Path(0));
    }

    public override bool AppendMenuItems(System.Windows.Forms.ToolStripDropDown menu) {
      return false;
    }
    
    public override bool Write(GH_IO.Serialization.GH_IWriter writer) {
      writer.SetDate("LocalDate", m_date);
      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader) {
      // Reading goes through the LocalDate setter, so the loaded date is normalised like any other
      // assignment.
      LocalDate = reader.GetDate("LocalDate");
      return base.Read(reader);
    }
  }
}
