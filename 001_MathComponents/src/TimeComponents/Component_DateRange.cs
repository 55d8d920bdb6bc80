/*
 * Builds a list of evenly spaced DateTime values from A to B inclusive, with Count giving the
 * number of values. Both ends are set exactly and the values between come from linear
 * interpolation of ticks, so an A later than B gives a descending list. Inputs whose time kinds
 * differ, as reported by GH_Convert, are rejected with an error.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Grasshopper.Kernel;

namespace MathComponents.TimeComponents
{
  public class Component_DateRange : GH_Component
  {
    #region --- constructor ---

    public Component_DateRange()
      : base("Date Range", "RDate", "Create a range of successive dates or times",
             "Maths", "Time")
    {
    }

    #endregion

    #region --- icon and guid ---

    protected override Bitmap Icon
    {
      get
      {
        return Properties.Resources.DateRange_24x24;
      }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{38A4E722-AD5A-4229-A170-E27AE1345538}"); }
    }

    #endregion

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddTimeParameter("Time A", "A", "First time", GH_ParamAccess.item);
      pManager.AddTimeParameter("Time B", "B", "Second time", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Count", "N", "Number of times to create between A and B", GH_ParamAccess.item, 10);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddTimeParameter("Range", "R", "Range of varying times between A and B.", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      DateTime a = new DateTime();
      DateTime b = new DateTime();
      int n = 0;

      if (!DA.GetData(0, ref a))
        return;
      if (!DA.GetData(1, ref b))
        return;
      if (!DA.GetData(2, ref n))
        return;

      // A count below 2 is reported as an error, but the solve goes on with 2 and returns just A
      // and B.
      if (n < 2)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Count must be at least 2");
        n = 2;
      }

      // From here n counts intervals, so the loop yields n + 1 values. Example: Count 5 from 00:00
      // to 04:00 gives 4 intervals and the values 00:00, 01:00, 02:00, 03:00 and 04:00.
      n -= 1;

      long ta = a.Ticks;
      long tb = b.Ticks;
      var kind = GH_Convert.GetTimeKind(a, b);

      switch (kind)
      {
        case GH_TimeKind.Mixed:
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Interpolation requires both A and B to represent pure times");
          return;
        case GH_TimeKind.PureTime:
          // Pure times lose 2 ticks and pure dates lose 1 tick at both ends before interpolating;
          // other kinds are used as they are.
          ta -= 2;
          tb -= 2;
          break;
        case GH_TimeKind.PureDate:
          ta -= 1;
          tb -= 1;
          break;
      }

      List<DateTime> times = new List<DateTime>();
      for (int i = 0; i <= n; i++)
      {
        if (i == 0)
        {
          times.Add(new DateTime(ta));
        }
        else if (i == n)
        {
          times.Add(new DateTime(tb));
        }
        else
        {
          double par = i / (double)n;
          // Interior values round the interpolated offset to whole ticks. The endpoints are
          // copied, not computed, so they carry no rounding.
          long t = ta + Convert.ToInt64(par * (tb - ta));
          times.Add(new DateTime(t));
        }
      }

      // For pure-time inputs, each result is passed through CreatePureTime again before output.
      if (kind == GH_TimeKind.PureTime || kind == GH_TimeKind.Mixed)
      {
        for (int i = 0; i <= times.Count - 1; i++)
          times[i] = GH_Convert.CreatePureTime(times[i]);
      }

      DA.SetDataList(0, times);
    }
  }
}
