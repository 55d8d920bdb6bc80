/*
 * Grasshopper component that splits one date-time value into integer year, month, day, hour,
 * minute and second outputs. The input defaults to the clock time when the component was built.
 * SolveInstance sends nothing when the input is missing or equals the sentinel it starts from.
 */
using System;

using Grasshopper.Kernel;

namespace MathComponents.TimeComponents
{
  public class Component_DeconstructDate : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_DeconstructDate class.
    /// </summary>
    public Component_DeconstructDate()
      : base("Deconstruct Date", "DDate", "Deconstruct a date into years, months, days, hours, minutes and seconds", "Maths", "Time")
    {
    }

    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.DecomposeDate_24x24;
      }
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.primary | GH_Exposure.obscure;
      }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{D5E28DF8-495B-4892-BCA8-60748743D955}"); }
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      // This default is read once, when the component is built, so the component does not follow
      // the current time later.
      pManager.AddTimeParameter("Date", "D", "Date and Time data", GH_ParamAccess.item, DateTime.Now);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddIntegerParameter("Year", "Y", "Year number", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Month", "M", "Month number", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Day", "D", "Day of month", GH_ParamAccess.item);

      pManager.AddIntegerParameter("Hour", "h", "Hour of day", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Minute", "m", "Minute of the hour", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Second", "s", "Second of the minute", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // DateTime.MaxValue is used as a sentinel. If the input is missing or comes back equal to
      // it, no output is set.
      DateTime date = DateTime.MaxValue;

      if (!DA.GetData(0, ref date)) return;
      // A real input equal to DateTime.MaxValue is also skipped, since it cannot be told apart
      // from the sentinel. Sub-second parts are not output.
      if (date == DateTime.MaxValue) return;

      DA.SetData(0, date.Year);
      DA.SetData(1, date.Month);
      DA.SetData(2, date.Day);
      DA.SetData(3, date.Hour);
      DA.SetData(4, date.Minute);
      DA.SetData(5, date.Second);
    }
  }
}
