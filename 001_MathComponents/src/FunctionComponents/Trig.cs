using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;

namespace MathComponents.FunctionComponents
{
    public class FuncASin : AbstractGenericFunction
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public FuncASin()
            : base("ArcSine", "ASin", "Compute the angle whose sine is the specified value.", "Maths", "Trig")
        { }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The single input is marked as an angle parameter, so the user can switch the
            // component's angle unit. All results below are computed in radians.
            base.RegisterInputParams(pManager);
            ((Param_GenericObject)pManager[0]).AngleParameter = true;
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }
        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>        
        public override Guid ComponentGuid
        {
            get { return new Guid("{CC15BA56-FAE7-4f05-B599-CB7C43B60E11}"); }
        }
        /// <summary>
        /// Specifies the Icon for the Component
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.ArcSine_24x24;
            }
        }
        /// <summary>
        /// This function should compute the result for int x.
        /// </summary>
        protected override object Func_Int(int x)
        {
            return Func_Num(x);
        }
        /// <summary>
        /// This function should compute the result for double x.
        /// </summary>
        protected override object Func_Num(double x)
        {
            // Inputs just below -1 by less than 0.001, such as -1.0005 from rounding, are snapped
            // to -1 so they give -π/2 rather than NaN. Anything further out, such as -1.01, falls
            // through to Math.Asin and yields NaN.
            if (x < -1 && Math.Abs(-1.0 - x) < 0.001)
                return Math.Asin(-1.0); //Clamp the domain to [-1, 1]
            // Inputs just above 1 by less than 0.001 are snapped to 1, so 1.0004 gives π/2. Values
            // of 1.001 and above are passed on unchanged and give NaN.
            if (x > 1 && Math.Abs(x - 1.0) < 0.001)
                return Math.Asin(1.0);  //Clamp the domain to [-1, 1]
            // Inside [-1, 1] the result lies in [-π/2, π/2] radians.
            return Math.Asin(x);
        }

        /// <summary>
        /// This function should compute the result for Complex x.
        /// </summary>
        protected override object Func_Cpx(Complex x)
        {
            return x.ASin();
        }
        /// <summary>
        /// This function should compute the result for Point3d p.
        /// </summary>
        protected override object Func_Pt(Point3d p)
        {
            // Each coordinate is processed on its own through Func_Num, so the same tolerance rule
            // applies per axis. The cast to double holds because Func_Num always returns a double.
            var x = (double)Func_Num(p.X);
            var y = (double)Func_Num(p.Y);
            var z = (double)Func_Num(p.Z);
            return new Point3d(x, y, z);
        }
        /// <summary>
        /// This function should compute the result for Vector3d p.
        /// </summary>
        protected override object Func_Vec(Vector3d p)
        {
            var x = (double)Func_Num(p.X);
            var y = (double)Func_Num(p.Y);
            var z = (double)Func_Num(p.Z);
            return new Vector3d(x, y, z);
        }
        /// <summary>
        /// This function should compute the result for Interval d.
        /// </summary>
        protected override object Func_Dom(Interval x)
        {
            // Each end of the interval is mapped separately. Because arcsine is increasing, the
            // order of T0 and T1 is kept.
            var x0 = (double)Func_Num(x.T0);
            var x1 = (double)Func_Num(x.T1);
            return new Interval(x0, x1);
        }
    }

    public class FuncACos : AbstractGenericFunction
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public FuncACos()
            : base("ArcCosine", "ACos", "Compute the angle whose cosine is the specified value.", "Maths", "Trig")
        { }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The input is an angle parameter, so the user can choose the unit it reports in. The
            // maths itself works in radians.
            base.RegisterInputParams(pManager);
            ((Param_GenericObject)pManager[0]).AngleParameter = true;
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }
        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>        
        public override Guid ComponentGuid
        {
            get { return new Guid("{49584390-D541-41f7-B5F6-1F9515AC0F73}"); }
        }
        /// <summary>
        /// Specifies the Icon for the Component
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.ArcCosine_24x24;
            }
        }
        /// <summary>
        /// This function should compute the result for int x.
        /// </summary>
        protected override object Func_Int(int x)
        {
            return Func_Num(x);
        }
        /// <summary>
        /// This function should compute the result for double x.
        /// </summary>
        protected override object Func_Num(double x)
        {
            // The same 0.001 tolerance as ArcSine: -1.0005 is treated as -1 and gives π, while
            // -1.01 still gives NaN.
            if (x < -1 && Math.Abs(-1.0 - x) < 0.001)
                return Math.Acos(-1.0); //Clamp the domain to [-1, 1]
            // Snapping 1.0004 to 1 gives 0. Inputs beyond the tolerance are left to Math.Acos,
            // which returns NaN for them.
            if (x > 1 && Math.Abs(x - 1.0) < 0.001)
                return Math.Acos(1.0);  //Clamp the domain to [-1, 1]
            // Inside [-1, 1] the result lies in [0, π] radians.
            return Math.Acos(x);
        }

        /// <summary>
        /// This function should compute the result for Complex x.
        /// </summary>
        protected override object Func_Cpx(Complex x)
        {
            return x.ACos();
        }
        /// <summary>
        /// This function should compute the result for Point3d p.
        /// </summary>
        protected override object Func_Pt(Point3d p)
        {
            var x = (double)Func_Num(p.X);
            var y = (double)Func_Num(p.Y);
            var z = (double)Func_Num(p.Z);
            return new Point3d(x, y, z);
        }
        /// <summary>
        /// This function should compute the result for Vector3d p.
        /// </summary>
        protected override object Func_Vec(Vector3d p)
        {
            var x = (double)Func_Num(p.X);
            var y = (double)Func_Num(p.Y);
            var z = (double)Func_Num(p.Z);
            return new Vector3d(x, y, z);
        }
        /// <summary>
        /// This function should compute the result for Interval d.
        /// </summary>
        protected override object Func_Dom(Interval x)
        {
            // Each end is mapped separately. Arccosine is decreasing, so an increasing interval
            // such as [0, 1] comes out reversed as [π/2, 0].
            var x0 = (double)Func_Num(x.T0);
            var x1 = (double)Func_Num(x.T1);
            return new Interval(x0, x1);
        }
    }

    public class FuncATan : AbstractGenericFunction
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public FuncATan()
            : base("ArcTangent", "ATan", "Compute the angle whose tangent is the specified value.", "Maths", "Trig")
        { }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The input is an angle parameter, as in the other inverse trig components.
            base.RegisterInputParams(pManager);
            ((Param_GenericObject)pManager[0]).AngleParameter = true;
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }
        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>        
        public override Guid ComponentGuid
        {
            get { return new Guid("{B4647919-D041-419e-99F5-FA0DC0DDB8B6}"); }
        }
        /// <summary>
        /// Specifies the Icon for the Component
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.ArcTangent_24x24;
            }
        }
        /// <summary>
        /// This function should compute the result for int x.
        /// </summary>
        protected override object Func_Int(int x)
        {
            return Func_Num(x);
        }
        /// <summary>
        /// This function should compute the result for double x.
        /// </summary>
        protected override object Func_Num(double x)
        {
            // Math.Atan accepts any real number and returns a value in (-π/2, π/2), so no clamping
            // is needed. Infinite inputs give ±π/2.
            return Math.Atan(x);
        }

        /// <summary>
        /// This function should compute the result for Complex x.
        /// </summary>
        protected override object Func_Cpx(Complex x)
        {
            return x.ATan();
        }
        /// <summary>
        /// This function should compute the result for Point3d p.
        /// </summary>
        protected override object Func_Pt(Point3d p)
        {
            var x = (double)Func_Num(p.X);
            var y = (double)Func_Num(p.Y);
            var z = (double)Func_Num(p.Z);
            return new Point3d(x, y, z);
        }
        /// <summary>
        /// This function should compute the result for Vector3d p.
        /// </summary>
        protected override object Func_Vec(Vector3d p)
        {
            var x = (double)Func_Num(p.X);
            var y = (double)Func_Num(p.Y);
            var z = (double)Func_Num(p.Z);
            return new Vector3d(x, y, z);
        }
        /// <summary>
        /// This function should compute the result for Interval d.
        /// </summary>
        protected override object Func_Dom(Interval x)
        {
            var x0 = (double)Func_Num(x.T0);
            var x1 = (double)Func_Num(x.T1);
            return new Interval(x0, x1);
        }
    }

    public class FuncSecant : AbstractGenericFunction
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public FuncSecant()
            : base("Secant", "Sec", "Compute the secant (reciprocal of the Cosine) of an angle.", "Maths", "Trig")
        { }
        /// <summary>
        /// The input is an angle parameter, so the user can set its unit.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            base.RegisterInputParams(pManager);
            ((Param_GenericObject)pManager[0]).AngleParameter = true;
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }
        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>        
        public override Guid ComponentGuid
        {
            get { return new Guid("{60103DEF-1BB7-4700-B294-3A89100525C4}"); }
        }
        /// <summary>
        /// Specifies the Icon for the Component
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.Secant_24x24;
            }
        }
        /// <summary>
        /// This function should compute the result for int x.
        /// </summary>
        protected override object Func_Int(int x)
        {
            return Func_Num(x);
        }
        /// <summary>
        /// This function should compute the result for double x.
        /// </summary>
        protected override object Func_Num(double x)
        {
            var cos = Math.Cos(x);
            // When the cosine is almost exactly zero, the result is replaced by ±Double.MaxValue,
            // with the sign taken from the cosine. Math.Cos(π/2) is about 6e-17, which is far
            // above 1e-128, so in practice it still takes the division path and gives roughly
            // 1.6e16.
            if (Math.Abs(cos) < 1e-128)
                return cos < 0.0 ? Double.MinValue : Double.MaxValue;
            // Secant is defined as one over the cosine of the angle in radians.
            return 1.0 / cos;
        }

        /// <summary>
        /// This function should compute the result for Complex x.
        /// </summary>
        protected override object Func_Cpx(Complex x)
        {
            return x.Secant();
        }
    }

    public class FuncCosecant : AbstractGenericFunction
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public FuncCosecant()
            : base("CoSecant", "Csc", "Compute the co-secant (reciprocal of the Sine) of an angle.", "Maths", "Trig")
        { }
        /// <summary>
        /// The input is an angle parameter, so the user can set its unit.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            base.RegisterInputParams(pManager);
            ((Param_GenericObject)pManager[0]).AngleParameter = true;
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }
        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>        
        public override Guid ComponentGuid
        {
            get { return new Guid("{D222500B-DFD5-45e0-933E-EABEFD07CBFA}"); }
        }
        /// <summary>
        /// Specifies the Icon for the Component
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.CoSecant_24x24;
            }
        }
        /// <summary>
        /// This function should compute the result for int x.
        /// </summary>
        protected override object Func_Int(int x)
        {
            return Func_Num(x);
        }
        /// <summary>
        /// This function should compute the result for double x.
        /// </summary>
        protected override object Func_Num(double x)
        {
            var sin = Math.Sin(x);
            // Near-zero sines are replaced by ±Double.MaxValue. An exact 0, as from Math.Sin(0),
            // is not less than 0, so it gives +Double.MaxValue.
            if (Math.Abs(sin) < 1e-128)
                return sin < 0.0 ? Double.MinValue : Double.MaxValue;
            // Cosecant is defined as one over the sine.
            return 1.0 / sin;
        }

        /// <summary>
        /// This function should compute the result for Complex x.
        /// </summary>
        protected override object Func_Cpx(Complex x)
        {
            return x.Cosecant();
        }
    }

    public class FuncCoTangent : AbstractGenericFunction
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public FuncCoTangent()
            : base("CoTangent", "Cot", "Compute the co-tangent (reciprocal of the Tangent) of an angle.", "Maths", "Trig")
        { }
        /// <summary>
        /// The input is an angle parameter, so the user can set its unit.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            base.RegisterInputParams(pManager);
            ((Param_GenericObject)pManager[0]).AngleParameter = true;
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }
        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>        
        public override Guid ComponentGuid
        {
            get { return new Guid("{1F602C33-F38E-4f47-898B-359F0A4DE3C2}"); }
        }
        /// <summary>
        /// Specifies the Icon for the Component
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.CoTangent_24x24;
            }
        }
        /// <summary>
        /// This function should compute the result for int x.
        /// </summary>
        protected override object Func_Int(int x)
        {
            return Func_Num(x);
        }
        /// <summary>
        /// This function should compute the result for double x.
        /// </summary>
        protected override object Func_Num(double x)
        {
            var tan = Math.Tan(x);
            // Near-zero tangents are replaced by ±Double.MaxValue. A tangent of 0, as at x = 0,
            // gives +Double.MaxValue.
            if (Math.Abs(tan) < 1e-128)
                return tan < 0.0 ? Double.MinValue : Double.MaxValue;
            // Cotangent is computed as one over Math.Tan(x), not as cos/sin. Where the tangent is
            // huge, for example near π/2, this yields a value close to 0.
            return 1.0 / tan;
        }

        /// <summary>
        /// This function should compute the result for Complex x.
        /// </summary>
        protected override object Func_Cpx(Complex x)
        {
            return x.CoTan();
        }
    }

    /// <summary>
    /// This is a plain component rather than a generic function, so it accepts only numbers. A
    /// single number goes in and a single number comes out.
    /// </summary>
    public class FuncToDegrees : GH_Component, IGH_InitCodeAware
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public FuncToDegrees()
            : base("Degrees", "Deg", "Convert an angle specified in radians to degrees", "Maths", "Trig")
        { }

        #region IGH_InitCodeAware implementation

        public void SetInitCode(string code)
        {
            // Init code typed when the component is placed becomes the value of the Radians input.
            this.AssignInitCodeToInputParameter(0, code);
        }

        #endregion

        /// <summary>
        /// Specifies the Icon for the Component
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.RadiansToDegrees_24x24;
            }
        }
        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>        
        public override Guid ComponentGuid
        {
            get { return new Guid("{0D77C51E-584F-44e8-AED2-C2DDF4803888}"); }
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary; }
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Radians", "R", "Angle in radians", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Degrees", "D", "Angle in degrees", GH_ParamAccess.item);
        }
        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double radian = 0;
            // If there is no usable input, nothing is output for this iteration.
            if (!DA.GetData(0, ref radian)) { return; }
            // The conversion multiplies by 180/π, so π becomes 180.
            DA.SetData(0, Rhino.RhinoMath.ToDegrees(radian));
        }
    }

    public class FuncToRadians : GH_Component, IGH_InitCodeAware
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public FuncToRadians()
            : base("Radians", "Rad", "Convert an angle specified in degrees to radians", "Maths", "Trig")
        { }

        #region IGH_InitCodeAware implementation

        public void SetInitCode(string code)
        {
            // Init code typed when the component is placed becomes the value of the Degrees input.
            this.AssignInitCodeToInputParameter(0, code);
        }

        #endregion

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.DegreesToRadians_24x24;
            }
        }
        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>        
        public override Guid ComponentGuid
        {
            get { return new Guid("{A4CD2751-414D-42ec-8916-476EBF62D7FE}"); }
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary; }
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Degrees", "D", "Angle in degrees", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Radians", "R", "Angle in radians", GH_ParamAccess.item);
        }
        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double degree = 0;
            // If there is no usable input, nothing is output for this iteration.
            if (!DA.GetData(0, ref degree)) { return; }
            // The conversion multiplies by π/180, so 180 becomes π.
            DA.SetData(0, Rhino.RhinoMath.ToRadians(degree));
        }
    }
}
