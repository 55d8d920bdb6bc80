/*
 * Grasshopper component that makes a time value from whole hours, minutes and seconds, with an
 * added menu item that fills its unconnected inputs with the current clock time. SolveInstance
 * first adds the three values as ticks only to reject a negative total. It then passes the raw
 * components, not the tick sum, to GH_Convert.CreatePureTime. The menu handler rewrites the
 * persistent data of all three inputs and then triggers a single new solve.
 */
using System;
using System.Linq;

using Grasshopper.Kernel;

namespace MathComponents.TimeComponents
{
  public class Component_CreateTime : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_CreateTime class.
    /// </summary>
    public Component_CreateTime()
      : base("Construct Time", "Time", "Construct a time instance", "Maths", "Time")
    {
    }

    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.ComposeTime_24x24;
      }
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.primary;
      }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{595ADED2-8916-402D-87A3-A825244BBE3D}"); }
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      // DateTime.Now is read when the inputs are registered, so these defaults hold the clock time
      // at which the component was built. They do not follow the current time later.
      pManager.AddIntegerParameter("Hour", "H", "Number of hours", GH_ParamAccess.item, DateTime.Now.Hour);
      pManager.AddIntegerParameter("Minute", "M", "Number of minutes", GH_ParamAccess.item, DateTime.Now.Minute);
      pManager.AddIntegerParameter("Second", "S", "Number of seconds", GH_ParamAccess.item, 0);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddTimeParameter("Time", "T", "Time construct", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      int hours = -1;
      int minutes = -1;
      int seconds = -1;

      if (!DA.GetData(0, ref hours)) return;
      if (!DA.GetData(1, ref minutes)) return;
      if (!DA.GetData(2, ref seconds)) return;

      // Time is composed from ticks, each 100 nanoseconds, so from
      // 10000000 ticks in a second
      const long T_IN_MIN = 600000000;
      const long T_IN_HR = 36000000000;

      // Hours is an int, but multiplying it by the long constants makes the whole sum long, so
      // large hour counts do not overflow int. For example, 1 hour and -30 minutes gives 3.6e10 -
      // 1.8e10 = 1.8e10 ticks, which passes. By contrast, 0 hours and -5 minutes is negative and
      // is rejected.
      long ticks = hours * T_IN_HR + minutes * T_IN_MIN + seconds * 10000000L;
      if (ticks < 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The total number of hours, minutes and seconds must add up to a positive time");
        return;
      }

      // The tick sum is only used for the check above. Inputs that pass are handed over unchanged,
      // so values such as -30 minutes or 75 seconds reach CreatePureTime as they are.
      DateTime value = GH_Convert.CreatePureTime(hours, minutes, seconds);
      DA.SetData(0, value);
    }

    protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
    {
      base.AppendAdditionalComponentMenuItems(menu);

      // Becomes false as soon as any input has a wire, because the menu item changes the stored
      // values and wired inputs take their data from their sources instead.
      bool inputsEmpty = true;
      foreach (IGH_Param param in Params.Input)
      {
        if (param.SourceCount > 0)
        {
          inputsEmpty = false;
          break;
        }
      }

      // The item is always added but is disabled when an input is wired, and its tooltip then
      // explains why.
      System.Windows.Forms.ToolStripMenuItem item = GH_DocumentObject.Menu_AppendItem(menu, "Set Current Time", Menu_NowClicked, inputsEmpty);
      if (inputsEmpty)
      {
        item.ToolTipText = "Set the input values to reflect the current time";
      }
      else
      {
        item.ToolTipText = "This feature only works if the inputs are not connected to anything else";
      }
    }

    /// <summary>
    /// The undo event is recorded before any data changes, and DateTime.Now is read once so that
    /// the hour, minute and second all come from the same moment. Each input's old persistent value
    /// is cleared before the new one is appended, so each input holds a single value.
    /// </summary>
    void Menu_NowClicked(object sender, EventArgs e)
    {
      RecordUndoEvent("Set Current Time");

      DateTime now = DateTime.Now;
      (Params.Input[0] as Grasshopper.Kernel.Parameters.Param_Integer).PersistentData.Clear();
      (Params.Input[1] as Grasshopper.Kernel.Parameters.Param_Integer).PersistentData.Clear();
      (Params.Input[2] as Grasshopper.Kernel.Parameters.Param_Integer).PersistentData.Clear();

      (Params.Input[0] as Grasshopper.Kernel.Parameters.Param_Integer).PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(now.Hour));
      (Params.Input[1] as Grasshopper.Kernel.Parameters.Param_Integer).PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(now.Minute));
      (Params.Input[2] as Grasshopper.Kernel.Parameters.Param_Integer).PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(now.Second));

      // ExpireSolution(false) marks each parameter as outdated without starting a solve. This
      // avoids three solves, one per input.
      Params.Input[0].ExpireSolution(false);
      Params.Input[1].ExpireSolution(false);
      Params.Input[2].ExpireSolution(false);

      // A single ExpireSolution(true) then expires the component and starts one solve that reads
      // all three new values.
      ExpireSolution(true);
    }
  }
}
