/*
 * Grasshopper component that builds one DateTime from the calendar day of its first time input and
 * the clock time of its second. SolveInstance reads both inputs, stops with no output if either
 * one is missing, and writes the combined value to the single output.
 */
using System;
using Grasshopper.Kernel;

namespace MathComponents.TimeComponents
{
    public class Component_CombineDateTime : GH_Component
    {
        public Component_CombineDateTime()
            : base("Combine Date & Time", "CDate", "Combine a pure date and a pure time into a single date", "Maths", "Time")
        { }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.CombineDateTime_24x24;
            }
        }

        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.secondary | GH_Exposure.obscure;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{31534405-6573-4BE6-8BF8-262E55847A3A}"); }
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTimeParameter("Date", "D", "Date portion", GH_ParamAccess.item);
            pManager.AddTimeParameter("Time", "T", "Time portion", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTimeParameter("Result", "R", "Resulting combination of date and time.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            DateTime date = new DateTime();
            DateTime time = new DateTime();

            if (!DA.GetData(0, ref date)) return;
            if (!DA.GetData(1, ref time)) return;

            // The fields are copied only down to milliseconds, so ticks finer than a millisecond
            // in the time input are lost, and the new value has Kind Unspecified. For example, a
            // time input of 14:30:15.250 gives the date input's year, month and day at
            // 14:30:15.250, whatever clock time the date input held.
            DateTime result = new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second, time.Millisecond);
            DA.SetData(0, result);
        }
    }
}
