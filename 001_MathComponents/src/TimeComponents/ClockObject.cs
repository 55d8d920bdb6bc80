/*
 * Exposes a single time-of-day value as a Grasshopper parameter with no input, drawn as a 24 hour
 * clock by ClockObjectAttributes. The value lives in m_time. The LocalTime setter folds it to a
 * time on the first day of year 1 in whole seconds, so LocalSpan reads it as the span since
 * midnight. On each solution the parameter publishes that value as one pure GH_Time, and the
 * attributes change it by dragging hands and then expire the solution. ShowSecondHand affects
 * drawing and hit testing, and turning it off also zeroes the seconds.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;

namespace MathComponents.TimeComponents
{
  public class ClockObject : GH_Param<GH_Time>, IGH_InitCodeAware
  {
    #region --- constructors ---

    private DateTime m_time;

    public ClockObject()
      : base(new GH_InstanceDescription("Clock", string.Empty, "Represents a 24 hour clock", "Params", "Input"))
    {
      // Starts at the current local time, cut to whole seconds before it passes through the
      // LocalTime setter.
      DateTime dt = DateTime.Now;
      this.LocalTime = GH_Convert.CreatePureTime(new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second));
      this.ShowSecondHand = true;
    }

    #endregion

    #region --- properties ---

    /// <summary>
    /// Try and extract a valid time from this value.
    /// </summary>
    public void SetInitCode(string code)
    {
      // A string that does not parse, or that throws, leaves the time unchanged. A parsed value is
      // stored straight into m_time, so it skips the day folding done by the LocalTime setter.
      try
      {
        DateTime dt = new DateTime();
        if (GH_Convert.StringToTime(code, ref dt))
          this.m_time = dt;
      }
      catch(Exception)
      { }
    }

    /// <summary>
    /// Time value represented by the clock.
    /// </summary>
    public DateTime LocalTime
    {
      get { return this.m_time; }
      set
      {
        long dt = value.Ticks;

        const long thousandDays = TimeSpan.TicksPerDay * 1000;
        const long hundredDays = TimeSpan.TicksPerDay * 100;
        const long tenDays = TimeSpan.TicksPerDay * 10;
        const long oneDay = TimeSpan.TicksPerDay;

        // Removes whole days by subtracting in steps of 1000, 100, 10 and then 1 day, which keeps
        // the loops short for dates far from year 1. Example: 2 days and 6 hours of ticks loses
        // one day twice, leaving 6 hours. A remainder of exactly one day is kept, but it still
        // reads as hour 0.
        while (dt > thousandDays)
          dt -= thousandDays;
        while (dt > hundredDays)
          dt -= hundredDays;
        while (dt > tenDays)
          dt -= tenDays;
        while (dt > oneDay)
          dt -= oneDay;

        value = new DateTime(dt);
        // Rebuilds the value on 1 January of year 1, so its ticks equal the time of day;
        // milliseconds and smaller are dropped.
        this.m_time = new DateTime(1, 1, 1, value.Hour, value.Minute, value.Second);
      }
    }

    /// <summary>
    /// Time value represented by this clock, encapsulated as a TimeSpan.
    /// </summary>
    public TimeSpan LocalSpan
    {
      // Once LocalTime sits on the first day of year 1, its ticks are the span since midnight,
      // e.g. 13:30 gives 13.5 hours.
      get { return new TimeSpan(this.m_time.Ticks); }
    }

    /// <summary>
    /// Determine if the second hand should be shown.
    /// </summary>
    public bool ShowSecondHand
    {
      get;
      set;
    }

    #endregion

    #region --- overrides ---

    protected override void CollectVolatileData_Custom()
    {
      // The output holds exactly one item, and that item is replaced on every solution.
      this.m_data.Clear();
      this.m_data.Append(new GH_Time(GH_Convert.CreatePureTime(this.LocalTime)));
    }

    #endregion

    public override void CreateAttributes()
    {
      m_attributes = new ClockObjectAttributes(this);
    }

    public override bool AppendMenuItems(ToolStripDropDown menu)
    {
      this.Menu_AppendObjectName(menu);
      Menu_AppendSeparator(menu);
      Menu_AppendItem(menu, "Include Second Hand", Menu_ShowSecondHandClicked, true, this.ShowSecondHand);
      return true;
    }

    private void Menu_ShowSecondHandClicked(object sender, EventArgs e)
    {
      if (this.ShowSecondHand)
      {
        this.RecordUndoEvent("Hide Second Hand");

        this.ShowSecondHand = false;
        // Hiding the hand sets the seconds to zero so the output matches what is drawn, and that
        // changed value needs a new solution. Showing the hand again keeps the value, so a canvas
        // redraw is enough.
        this.LocalTime = new DateTime(1, 1, 1, this.LocalTime.Hour, this.LocalTime.Minute, 0);
        this.ExpireSolution(true);
      }
      else
      {
        this.RecordUndoEvent("Show Second Hand");

        this.ShowSecondHand = true;
        Grasshopper.Instances.InvalidateCanvas();
      }
    }

    #region --- icon and guid ---

    protected override Bitmap Icon
    {
      get
      {
        return Properties.Resources.Clock_24x24;
      }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{F8A94819-1E2B-4D67-9100-9E983AC493CC}"); }
    }

    #endregion

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetDate("LocalTime", this.LocalTime);
      writer.SetBoolean("SecondHand", this.ShowSecondHand);
      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Reading goes through the LocalTime setter, so a stored date is folded back to a time of
      // day.
      this.LocalTime = reader.GetDate("LocalTime");
      this.ShowSecondHand = reader.GetBoolean("SecondHand");
      return base.Read(reader);
    }
  }
}
