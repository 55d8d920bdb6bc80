/*
 * Builds a DateTime from six integer inputs and, when that fails, works out a specific error
 * message. Year, month and day default to the date at the moment the inputs are registered, and
 * the time defaults to 12:00:00. Two context-menu items overwrite the stored date or time inputs
 * with the current clock. Each item is enabled only while none of its three inputs is wired, since
 * persistent data is not used once a source is connected.
 */
using System;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using MathComponents.Properties;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;

namespace MathComponents.TimeComponents
{
  public class Component_CreateDate : GH_Component
  {
    public Component_CreateDate()
      : base("Construct Date", "Date", "Construct a date and time instance.", "Maths", "Time")
    { }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.ComposeDate_24x24; }
    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{0C2F0932-5DDC-4ECE-BD84-A3A059D3DF7A}"); }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // DateTime.Now is read when the parameters are registered, so the defaults are the date the
      // component was created, not the date of each solve.
      pManager.AddIntegerParameter("Year", "Y", "Year number (must be between 1 and 9999)", GH_ParamAccess.item, DateTime.Now.Year);
      pManager.AddIntegerParameter("Month", "M", "Month number (must be between 1 and 12)", GH_ParamAccess.item, DateTime.Now.Month);
      pManager.AddIntegerParameter("Day", "D", "Day of month (must be between 1 and 31)", GH_ParamAccess.item, DateTime.Now.Day);
      pManager.AddIntegerParameter("Hour", "h", "Hour of day (must be between 0 and 23)", GH_ParamAccess.item, 12);
      pManager.AddIntegerParameter("Minute", "m", "Minute of the hour (must be between 0 and 59)", GH_ParamAccess.item, 0);
      pManager.AddIntegerParameter("Second", "s", "Second of the minute (must be between 0 and 59)", GH_ParamAccess.item, 0);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddTimeParameter("Date", "D", "Date and Time data", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // The -1 placeholders never reach the constructor: each failed read returns first.
      int year = -1, month = -1, day = -1, hour = -1, minute = -1, second = -1;
      if (!DA.GetData(0, ref year)) { return; }
      if (!DA.GetData(1, ref month)) { return; }
      if (!DA.GetData(2, ref day)) { return; }
      if (!DA.GetData(3, ref hour)) { return; }
      if (!DA.GetData(4, ref minute)) { return; }
      if (!DA.GetData(5, ref second)) { return; }

      // Construction is tried first. The checks in the catch block only run to turn the exception
      // into a specific message.
      try
      {
        var time = new DateTime(year, month, day, hour, minute, second);
        DA.SetData(0, time);
      }
      catch (Exception ex)
      {
        // Checks run from the broad ranges down to the calendar rules and stop at the first hit.
        // Example: 2023, 2, 29 passes every range check and is not day 31 or 30, but 2023 is not a
        // leap year, so the message is "2023 is not a leap year."
        if (year < 1) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Year number must be equal to or higher than one"); return; }
        if (year > 9999) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Year number must be equal to or less than 9999"); return; }

        if (month < 1 || month > 12) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Month numbers must range from 1 to 12"); return; }
        if (day < 1 || day > 31) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Day numbers must range from 1 to 31"); return; }

        if (hour < 0 || hour > 23) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Hour numbers must range from 0 to 23"); return; }
        if (minute < 0 || minute > 59) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Minute numbers must range from 0 to 59"); return; }
        if (second < 0 || second > 59) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Second numbers must range from 0 to 59"); return; }

        // Day 31 passes the 1 to 31 range check, so each month without a 31st is named here.
        if (day == 31)
        {
          if (month == 2) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "February does not have 31 days"); return; }
          if (month == 4) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "April does not have 31 days"); return; }
          if (month == 6) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "June does not have 31 days"); return; }
          if (month == 9) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "September does not have 31 days"); return; }
          if (month == 11) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "November does not have 31 days"); return; }
        }

        if (month == 2 && day == 30) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "February does not have 30 days"); return; }
        if (month == 2 && day == 29 && DateTime.IsLeapYear(year) == false) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("{0} is not a leap year.", year)); return; }

        // Any failure that none of the checks above names falls back to the exception's own text.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
      }
    }

    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      // Base menu items are kept, and the date and time items are added after them.
      base.AppendAdditionalComponentMenuItems(menu);

      bool inputDateEmpty = true;
      bool inputTimeEmpty = true;

      // Inputs 0 to 2 hold the date and inputs 3 to 5 the time. A group counts as empty only if
      // none of its three inputs has a wired source.
      for (int i = 0; i <= 2; i++)
        if (Params.Input[i].SourceCount > 0) { inputDateEmpty = false; break; }
      for (int i = 3; i <= 5; i++)
        if (Params.Input[i].SourceCount > 0) { inputTimeEmpty = false; break; }

      // The last argument enables the item, so it is greyed out whenever any input in its group is
      // wired.
      var mnuDate = Menu_AppendItem(menu, "Set Current Date", Menu_DateClicked, inputDateEmpty);
      var mnuTime = Menu_AppendItem(menu, "Set Current Time", Menu_TimeClicked, inputTimeEmpty);

      // The tooltip tells the user why a disabled item cannot be used.
      if (inputTimeEmpty) mnuTime.ToolTipText = "Set the input values to reflect the current time (hours, minutes, seconds)";
      else mnuTime.ToolTipText = "This feature only works if the inputs are not connected to anything else";
      if (inputDateEmpty) mnuDate.ToolTipText = "Set the input values to reflect the current date (years, months, days)";
      else mnuDate.ToolTipText = "This feature only works if the inputs are not connected to anything else";
    }
    private void Menu_TimeClicked(object sender, EventArgs e)
    {
      // Recorded before the inputs change, so undo restores the previous persistent values.
      RecordUndoEvent("Set Current Time");

      // One snapshot feeds all three inputs, so hour, minute and second come from the same
      // instant; each input's stored values are cleared and replaced by a single integer.
      var time = DateTime.Now;

      ((Param_Integer)Params.Input[3]).PersistentData.Clear();
      ((Param_Integer)Params.Input[4]).PersistentData.Clear();
      ((Param_Integer)Params.Input[5]).PersistentData.Clear();

      ((Param_Integer)Params.Input[3]).PersistentData.Append(new GH_Integer(time.Hour));
      ((Param_Integer)Params.Input[4]).PersistentData.Append(new GH_Integer(time.Minute));
      ((Param_Integer)Params.Input[5]).PersistentData.Append(new GH_Integer(time.Second));

      // The inputs are expired without starting a solution; the single ExpireSolution(true) below
      // then recomputes once with the new persistent data.
      Params.Input[3].ExpireSolution(false);
      Params.Input[4].ExpireSolution(false);
      Params.Input[5].ExpireSolution(false);

      ExpireSolution(true);
    }
    private void Menu_DateClicked(object sender, EventArgs e)
    {
      RecordUndoEvent("Set Current Date");

      // Year, month and day come from one snapshot, so the date cannot straddle midnight between
      // reads.
      var time = DateTime.Now;

      ((Param_Integer)Params.Input[0]).PersistentData.Clear();
      ((Param_Integer)Params.Input[1]).PersistentData.Clear();
      ((Param_Integer)Params.Input[2]).PersistentData.Clear();

      ((Param_Integer)Params.Input[0]).PersistentData.Append(new GH_Integer(time.Year));
      ((Param_Integer)Params.Input[1]).PersistentData.Append(new GH_Integer(time.Month));
      ((Param_Integer)Params.Input[2]).PersistentData.Append(new GH_Integer(time.Day));

      // The inputs are expired quietly, and the component's ExpireSolution(true) below starts one
      // new solution.
      Params.Input[0].ExpireSolution(false);
      Params.Input[1].ExpireSolution(false);
      Params.Input[2].ExpireSolution(false);

      ExpireSolution(true);
    }
  }
}
