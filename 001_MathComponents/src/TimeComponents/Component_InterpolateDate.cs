/*
 * Grasshopper component that finds a date-time a fraction t of the way from one date-time to
 * another. SolveInstance turns both inputs into tick counts. It then asks GH_Convert.GetTimeKind
 * about the pair and refuses a Mixed pair. For pure times and pure dates it shifts both tick
 * counts before interpolating on a straight line. The rounded tick count becomes the output, and
 * pure times pass through CreatePureTime before they are sent.
 */
using System;
using Grasshopper.Kernel;

namespace MathComponents.TimeComponents
{
    public class Component_InterpolateDate : GH_Component
    {
        public Component_InterpolateDate()
            : base("Interpolate Date", "IntDate", "Interpolate between two dates or times.", "Maths", "Time")
        { }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.InterpolateTime_24x24;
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
            get { return new Guid("{4083802B-3DD9-4B13-9756-BF5441213E70}"); }
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTimeParameter("Date A", "A", "First date", GH_ParamAccess.item);
            pManager.AddTimeParameter("Date B", "B", "Second date", GH_ParamAccess.item);
            pManager.AddNumberParameter("Interpolation", "t", "Interpolation factor", GH_ParamAccess.item, 0.0);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTimeParameter("Date", "D", "Interpolated Date & Time", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            DateTime dateA = new DateTime();
            DateTime dateB = new DateTime();
            double t = 0.0;

            if (!DA.GetData(0, ref dateA)) return;
            if (!DA.GetData(1, ref dateB)) return;
            if (!DA.GetData(2, ref t)) return;

            long ticksA = dateA.Ticks;
            long ticksB = dateB.Ticks;

            // Depending on the kind of the pair, the Mixed kind stops with an error. The PureTime
            // kind shifts both tick counts down by 2, and the PureDate kind by 1, before
            // interpolating.
            GH_TimeKind timeKind = GH_Convert.GetTimeKind(dateA, dateB);
            switch (timeKind)
            {
                // Any kind not listed in this switch, including Mixed once it has returned, leaves
                // the tick counts unchanged.
                case GH_TimeKind.Mixed:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Interpolation requires both A and B to represent pure times");
                    return;

                case GH_TimeKind.PureTime:
                    ticksA -= 2;
                    ticksB -= 2;
                    break;

                case GH_TimeKind.PureDate:
                    ticksA -= 1;
                    ticksB -= 1;
                    break;
            }

            // The interpolation is linear and t is not limited, so values outside 0 to 1
            // extrapolate past A or B. For example, shifted ticks of 100 and 300 with t = 0.5 give
            // 200, and with t = 1.5 give 400. Convert.ToInt64 rounds halves to the even number.
            long interpTicks = Convert.ToInt64(ticksA + t * (ticksB - ticksA));
            // The shift applied above is not added back, so the interpolated tick count is used
            // directly.
            DateTime tInterp = new DateTime(interpTicks);

            // For the PureTime kind, the result is passed through CreatePureTime.
            if (timeKind == GH_TimeKind.PureTime)
            {
                // Only the PureTime branch post-processes the value. PureDate and other kinds are
                // sent as the raw interpolated DateTime.
                DA.SetData(0, GH_Convert.CreatePureTime(tInterp));
            }
            else
            {
                DA.SetData(0, tInterp);
            }
        }
    }
}
