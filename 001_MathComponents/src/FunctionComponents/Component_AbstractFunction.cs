/*
 * Provides a one-input, one-output number component base whose subclasses each supply a single
 * scalar function. SolveInstance reads one number, passes it to the subclass's PerformOperation
 * and writes the result only when it is not NaN. In that case the output stays empty for that
 * iteration. The subclasses cover logarithms, powers and trigonometric functions. Some of them
 * adjust edge inputs so a finite or defined value comes back.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Grasshopper.Kernel.Data;
using Rhino.Collections;
using System.Drawing;

namespace MathComponents.FunctionComponents
{
    /// <summary>
    /// Subclasses provide only PerformOperation, Icon and ComponentGuid; parameters, solving and
    /// the hidden exposure all come from here.
    /// </summary>
    public abstract class Component_AbstractFunction : GH_Component
    {
        /// <summary>
        /// Returning NaN means "no result", because SolveInstance skips the output for NaN.
        /// </summary>
        protected abstract double PerformOperation(double x);

        public Component_AbstractFunction(string iName, string iAbbreviation, string iDescription, string sCategory, string sSubCategory)
            : base(iName, iAbbreviation, iDescription, sCategory, sSubCategory)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Input", "x", "Input value", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Output", "y", "Output value", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Number iInput = null;
            // Missing or invalid input leaves the output unset without a message.
            if (!DA.GetData(0, ref iInput)) return;
            if (iInput.IsValid == false) return;

            double y = PerformOperation(iInput.Value);
            // Infinities are not filtered here, only NaN. For example, Log10(0) gives negative
            // infinity and is output, while Log10(-1) gives NaN and is dropped.
            if(double.IsNaN(y) == false)
            {
                DA.SetData(0, new GH_Number(y));
            }
        }

        /// <summary>
        /// The base and each trig subclass report hidden exposure.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        /// <summary>
        /// Re-abstracted so every concrete function has to give its own icon and identifier.
        /// </summary>
        protected abstract override Bitmap Icon { get; }

        public abstract override Guid ComponentGuid { get; }
    }

    public class Component_Log_OBSOLETE : Component_AbstractFunction
    {
        public Component_Log_OBSOLETE()
            : base("Logarithm", "Log", "Compute the Base-10 logarithm of a number.", "Scalar", "Polynomials")
        {
        }

        protected override double PerformOperation(double x)
        {
            // Log10(100)=2; negative inputs give NaN and so no output.
            return Math.Log10(x);
        }

        protected override Bitmap Icon
        {
            get { return MathComponents.Properties.Resources.Logarithm_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{D0787F37-D976-48c9-A4B0-29D6C4059CF3}"); }
        }
    }

    public class Component_Ln_OBSOLETE : Component_AbstractFunction
    {
        public Component_Ln_OBSOLETE()
            : base("Natural logarithm", "Ln", "Compute the natural logarithm of a number.", "Scalar", "Polynomials")
        {
        }

        protected override double PerformOperation(double x)
        {
            // Ln(e)=1; zero gives negative infinity, which is still output.
            return Math.Log(x);
        }

        protected override Bitmap Icon
        {
            get { return MathComponents.Properties.Resources.NaturalLogarithm_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{8B62751F-6FB4-4d03-A238-11AD6DB7483E}"); }
        }
    }

    public class Component_EPower_OBSOLETE : Component_AbstractFunction
    {
        public Component_EPower_OBSOLETE()
            : base("Power of E", "Eº", "Raise e to the power of N.", "Scalar", "Polynomials")
        {
        }

        protected override double PerformOperation(double x)
        {
            // Computed as e^x through Math.Pow, e.g. x=1 gives about 2.71828.
            return Math.Pow(Math.E, x);
        }

        protected override Bitmap Icon
        {
            get { return MathComponents.Properties.Resources.ePower_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{5F212B16-82A0-4699-BE4C-11529A9810AE}"); }
        }
    }

    public class Component_2Power_OBSOLETE : Component_AbstractFunction
    {
        public Component_2Power_OBSOLETE()
            : base("Power of 2", "2º", "Raise 2 to the power of N.", "Scalar", "Polynomials")
        {
        }

        protected override double PerformOperation(double x)
        {
            // 2^x, e.g. x=3 gives 8 and x=-1 gives 0.5.
            return Math.Pow(2, x);
        }

        protected override Bitmap Icon
        {
            get { return MathComponents.Properties.Resources.TwoPower_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{A8BC9C24-1BCE-4b92-B7BA-ABCED2457C22}"); }
        }
    }

    public class Component_10Power_OBSOLETE : Component_AbstractFunction
    {
        public Component_10Power_OBSOLETE()
            : base("Power of 10", "10º", "Raise 10 to the power of N.", "Scalar", "Polynomials")
        {
        }

        protected override double PerformOperation(double x)
        {
            // 10^x, e.g. x=2 gives 100; large x overflows to positive infinity, which is still
            // output.
            return Math.Pow(10, x);
        }

        protected override Bitmap Icon
        {
            get { return MathComponents.Properties.Resources.PowerOfTen_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{ED766861-662D-4462-90F6-29F87F8529CF}"); }
        }
    }

    public class Component_Sin_OBSOLETE : Component_AbstractFunction
    {
        public Component_Sin_OBSOLETE()
            : base("Sine", "Sin", "Compute the sine of an angle.", "Scalar", "Trig")
        {
        }

        protected override double PerformOperation(double x)
        {
            // Input is taken in radians, e.g. x=π/2 gives 1.
            return Math.Sin(x);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        protected override Bitmap Icon
        {
            get { return MathComponents.Properties.Resources.Sine_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{ECEE923B-1B93-4cf2-ACD6-680835503437}"); }
        }
    }

    public class Component_Cos_OBSOLETE : Component_AbstractFunction
    {
        public Component_Cos_OBSOLETE()
            : base("Cosine", "Cos", "Compute the cosine of an angle.", "Scalar", "Trig")
        {
        }

        protected override double PerformOperation(double x)
        {
            return Math.Cos(x);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        protected override Bitmap Icon
        {
            get { return MathComponents.Properties.Resources.Cosine_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{12278A4B-C131-4735-A3EE-BCB783083856}"); }
        }
    }

    public class Component_Tan_OBSOLETE : Component_AbstractFunction
    {
        public Component_Tan_OBSOLETE()
            : base("Tangent", "Tan", "Compute the tangent of an angle.", "Scalar", "Trig")
        {
        }

        protected override double PerformOperation(double x)
        {
            // An infinite tangent is mapped to the largest finite magnitude of the same sign, and
            // any exception yields NaN so SolveInstance writes nothing.
            double tan = 0;
            try
            {
                tan = Math.Tan(x);
                if (Double.IsPositiveInfinity(tan)) return Double.MaxValue;
                if (Double.IsNegativeInfinity(tan)) return Double.MinValue;
                return tan;
            }
            catch (Exception)
            {
                return Double.NaN;
            }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        protected override Bitmap Icon
        {
            get { return MathComponents.Properties.Resources.Tangent_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{002B2FEB-5D1B-41ea-913F-9F203C615792}"); }
        }
    }

    public class Component_Sinc_OBSOLETE : Component_AbstractFunction
    {
        public Component_Sinc_OBSOLETE()
            : base("Sinc", "Sinc", "Compute the sinc (Sinus Cardinalis) of an angle.", "Scalar", "Trig")
        {
        }

        protected override double PerformOperation(double x)
        {
            // Near zero sin(x)/x would be 0/0, so the limit value 1 is returned; otherwise, e.g.
            // x=π gives about 0.
            if (Math.Abs(x) < 1e-32)
            {
                return 1.0;
            }
            return Math.Sin(x) / x;
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        protected override Bitmap Icon
        {
            get { return MathComponents.Properties.Resources.Sinc_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{DA4BE42B-BA75-4249-A685-69CE78B6EE44}"); }
        }
    }

    public class Component_ASin_OBSOLETE : Component_AbstractFunction
    {
        public Component_ASin_OBSOLETE()
            : base("ArcSine", "ASin", "Compute the angle whose sine is the specified number.", "Scalar", "Trig")
        {
        }

        protected override double PerformOperation(double x)
        {
            // Inputs up to 1e-3 outside [-1,1] are clamped. For example 1.0005 gives Asin(1)=π/2,
            // while 1.01 gives NaN and no output.
            if (x < -1.0 && Math.Abs(-1.0 - x) < 1e-3) return (Math.Asin(-1.0));
            if (x > 1.0 && Math.Abs(x - 1.0) < 1e-3) return (Math.Asin(1.0));
            return Math.Asin(x);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        protected override Bitmap Icon
        {
            get { return MathComponents.Properties.Resources.ArcSine_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{22BBA82D-32E8-448c-A59C-F054C8843EE3}"); }
        }
    }

    public class Component_ACos_OBSOLETE : Component_AbstractFunction
    {
        public Component_ACos_OBSOLETE()
            : base("ArcCosine", "ACos", "Compute the angle whose cosine is the specified number.", "Scalar", "Trig")
        {
        }

        protected override double PerformOperation(double x)
        {
            // Same clamping as ArcSine. For example -1.0002 gives Acos(-1)=π, and values further
            // out give NaN.
            if (x < -1.0 && Math.Abs(-1.0 - x) < 1e-3) return (Math.Acos(-1.0));
            if (x > 1.0 && Math.Abs(x - 1.0) < 1e-3) return (Math.Acos(1.0));
            return Math.Acos(x);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        protected override Bitmap Icon
        {
            get { return MathComponents.Properties.Resources.ArcCosine_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{CFC280BB-332A-4828-BB4E-ACA6D88859AA}"); }
        }
    }
}
