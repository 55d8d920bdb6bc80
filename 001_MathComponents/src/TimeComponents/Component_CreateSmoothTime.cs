/*
 * Grasshopper component that turns four fractional amounts (days, hours, minutes and seconds) into
 * a single time value. Each input defaults to zero and may be fractional or negative. The amounts
 * are added up as a tick count, and only a negative total is rejected before the result goes to
 * GH_Convert.CreatePureTime.
 */
using System;
using System.Linq;

using Grasshopper.Kernel;

namespace MathComponents.TimeComponents
{
  public class Component_CreateSmoothTime : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_CreateSmoothTime class.
    /// </summary>
    public Component_CreateSmoothTime()
      : base("Construct Smooth Time", "SmTime", "Construct a time instance from smooth components", "Maths", "Time")
    {
    }

    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.CreateTimeSmooth_24x24;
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
      get { return new Guid("{F151B0B9-CEF8-4809-96FC-9B14F1C3A7B9}"); }
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddNumberParameter("Days", "D", "Number of days", GH_ParamAccess.item, 0.0);
      pManager.AddNumberParameter("Hours", "H", "Number of hours", GH_ParamAccess.item, 0.0);
      pManager.AddNumberParameter("Minutes", "M", "Number of minutes", GH_ParamAccess.item, 0.0);
      pManager.AddNumberParameter("Seconds", "S", "Number of seconds", GH_ParamAccess.item, 0.0);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddTimeParameter("Time", "T", "Time construct", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      double days = 0.0;
      double hours = 0.0;
      double minutes = 0.0;
      double seconds = 0.0;

      if (!DA.GetData(0, ref days)) return;
      if (!DA.GetData(1, ref hours)) return;
      if (!DA.GetData(2, ref minutes)) return;
      if (!DA.GetData(3, ref seconds)) return;

      // Time is composed from ticks, each 100 nanoseconds, so from
      // 10,000,000 ticks in a second
      long tsum = 0;
      // Each product is rounded to a whole tick count by Convert.ToInt64, which rounds halves to
      // the even number, before it is added. For example, 1.5 hours gives 5.4e10 ticks, which is
      // 90 minutes. Because each part is scaled and rounded on its own, fractions on every input
      // carry over into the smaller units.
      tsum += Convert.ToInt64(8.64e+11 /*ticks in day*/ * days);
      tsum += Convert.ToInt64(3.6e+10 /*ticks in hr*/ * hours);
      tsum += Convert.ToInt64(6e+08 /*ticks in min*/ * minutes);
      tsum += Convert.ToInt64(1e+07 /*ticks in sec*/ * seconds);

      // Only the total is checked, so single negative inputs are accepted as long as the sum stays
      // at zero or above. For example, 2 hours and -30 minutes give 1.08e11 - 1.8e10 = 5.4e10
      // ticks, which is 1 h 30 min.
      if (tsum < 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "A time may not be negative");
        return;
      }

      DateTime dt = new DateTime(tsum);
      DA.SetData(0, GH_Convert.CreatePureTime(dt));
    }
  }
}
