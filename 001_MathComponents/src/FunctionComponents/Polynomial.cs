using System;
using System.Linq;

using Grasshopper.Kernel;

using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;

namespace MathComponents.FunctionComponents
{
    public class OperatorSign : AbstractGenericFunction
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public OperatorSign()
            : base("Negative", "Neg", "Compute the negative of a value.", "Maths", "Operators")
        { }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary | GH_Exposure.obscure; }
        }
        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>        
        public override Guid ComponentGuid
        {
            get { return new Guid("{A3371040-E552-4bc8-B0FF-10A840258E88}"); }
        }
        /// <summary>
        /// Specifies the Icon for the Component
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.Negative_24x24;
            }
        }
        /// <summary>
        /// This function should compute the result for int x.
        /// </summary>
        protected override object Func_Int(int x)
        {
            // int.MinValue has no positive counterpart. In an unchecked context, negating it
            // returns int.MinValue unchanged.
            return -x;
        }
        /// <summary>
        /// This function should compute the result for double x.
        /// </summary>
        protected override object Func_Num(double x)
        {
            return -x;
        }

        /// <summary>
        /// This function should compute the result for Complex x.
        /// </summary>
        protected override object Func_Cpx(Complex x)
        {
            return new Complex(-x.Real, -x.Imaginary);
        }
        /// <summary>
        /// This function should compute the result for Point3d p.
        /// </summary>
        protected override object Func_Pt(Point3d p)
        {
            return new Point3d(-p.X, -p.Y, -p.Z);
        }
        /// <summary>
        /// This function should compute the result for Vector3d p.
        /// </summary>
        protected override object Func_Vec(Vector3d p)
        {
            return new Vector3d(-p.X, -p.Y, -p.Z);
        }
        /// <summary>
        /// This function should compute the result for Interval d.
        /// </summary>
        protected override object Func_Dom(Interval x)
        {
            // Negating [a, b] gives [-b, -a]. Interval.Reverse swaps the two ends and negates
            // them, so [1, 3] becomes [-3, -1]. Interval is a struct, so only this local copy is
            // changed.
            x.Reverse();
            return x;
        }
    }

    public class OperatorAbsolute : AbstractGenericFunction
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public OperatorAbsolute()
            : base("Absolute", "Abs", "Compute the absolute of a value.", "Maths", "Operators")
        { }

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
            get { return new Guid("{28124995-CF99-4298-B6F4-C75A8E379F18}"); }
        }
        /// <summary>
        /// Specifies the Icon for the Component
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.Absolute_24x24;
            }
        }
        /// <summary>
        /// This function should compute the result for int x.
        /// </summary>
        protected override object Func_Int(int x)
        {
            // Math.Abs(int) throws OverflowException when given int.MinValue.
            return Math.Abs(x);
        }
        /// <summary>
        /// This function should compute the result for double x.
        /// </summary>
        protected override object Func_Num(double x)
        {
            return Math.Abs(x);
        }

        /// <summary>
        /// This function should compute the result for Complex x.
        /// </summary>
        protected override object Func_Cpx(Complex x)
        {
            // Each part is made positive separately, so -3-4i becomes 3+4i. The result is not the
            // modulus.
            return new Complex(Math.Abs(x.Real), Math.Abs(x.Imaginary));
        }
        /// <summary>
        /// This function should compute the result for Point3d p.
        /// </summary>
        protected override object Func_Pt(Point3d p)
        {
            return new Point3d(Math.Abs(p.X), Math.Abs(p.Y), Math.Abs(p.Z));
        }
        /// <summary>
        /// This function should compute the result for Vector3d p.
        /// </summary>
        protected override object Func_Vec(Vector3d p)
        {
            return new Vector3d(Math.Abs(p.X), Math.Abs(p.Y), Math.Abs(p.Z));
        }
        /// <summary>
        /// This function should compute the result for Interval d.
        /// </summary>
        protected override object Func_Dom(Interval x)
        {
            // Each end is made positive on its own, so [-5, 2] becomes [5, 2]. The interval is not
            // rebuilt in increasing order.
            x.T0 = Math.Abs(x.T0);
            x.T1 = Math.Abs(x.T1);
            return x;
        }
    }

    public class FuncOneOverX : AbstractGenericFunction
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public FuncOneOverX()
            : base("One Over X", "1/x", "Compute one over x.", "Maths", "Polynomials")
        { }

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
            get { return new Guid("{797D922F-3A1D-46fe-9155-358B009B5997}"); }
        }
        /// <summary>
        /// Specifies the Icon for the Component
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.OneOverX_24x24;
            }
        }
        /// <summary>
        /// This function should compute the result for int x.
        /// </summary>
        protected override object Func_Int(int x)
        {
            // When x is 0, a warning is raised and int.MaxValue is returned. Every other integer
            // gives a double, for example 4 gives 0.25, so this method does not always return the
            // same type.
            if (x == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Division by zero");
                return int.MaxValue;
            }
            // Dividing 1.0 by x forces floating-point division. Integer division would give 0 for
            // every |x| > 1.
            return 1.0 / x;
        }
        /// <summary>
        /// This function should compute the result for double x.
        /// </summary>
        protected override object Func_Num(double x)
        {
            // Only an exact 0 or -0 is caught here, and both give +Infinity. Tiny non-zero values
            // still divide through normally.
            if (x == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Division by zero");
                return double.PositiveInfinity;
            }
            return 1.0 / x;
        }
        /// <summary>
        /// This function should compute the result for Complex x.
        /// </summary>
        protected override object Func_Cpx(Complex x)
        {
            // Division by a zero complex number is not guarded here. Its result depends on
            // Complex's division operator.
            return new Complex(1, 0) / x;
        }
        /// <summary>
        /// This function should compute the result for Point3d p.
        /// </summary>
        protected override object Func_Pt(Point3d p)
        {
            // Each coordinate goes through Func_Num, so a zero coordinate raises the warning and
            // becomes +Infinity.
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
            // Each end is inverted separately. [2, 4] becomes [0.5, 0.25], so the direction flips.
            // An interval that includes 0 at an end gets an infinite end.
            var x0 = (double)Func_Num(x.T0);
            var x1 = (double)Func_Num(x.T1);
            return new Interval(x0, x1);
        }
    }
}
