/*
 * Hidden two-number operator components built on Component_AbstractOperator, plus a visible N-base
 * logarithm. Each class supplies only PerformOperation, exposure, icon and GUID. Some also replace
 * the inputs to rename them or make them integers, keeping them at positions 0 and 1 because the
 * base reads those. Division returns fixed values for a zero divisor, and the two modulus classes
 * differ in integer versus floating remainder. The rest call the matching Math method directly.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using MathComponents.Properties;

namespace MathComponents.OperatorComponents
{
  public class Component_Summation_OBSOLETE : Component_AbstractOperator
  {
    public Component_Summation_OBSOLETE() : base("Addition", "Add", "Add two numbers.", "Scalar", "Operators") { }

    /// <summary>
    /// Called only after the base has checked that both inputs are valid.
    /// </summary>
    protected override double PerformOperation(double A, double B)
    {
      return A + B;
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }
    protected override Bitmap Icon
    {
      get
      {
        return MathComponents.Properties.Resources.Addition_24x24;
      }
    }
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{CAE37D1C-8146-4e0b-9CF1-14CB3E337B94}");
      }
    }
  }

  public class Component_Subtraction_OBSOLETE : Component_AbstractOperator
  {
    public Component_Subtraction_OBSOLETE()
      : base("Subtraction", "Minus", "Subtract two numbers.", "Scalar", "Operators")
    { }

    /// <summary>
    /// Order matters: A=5 and B=3 give 2, not -2.
    /// </summary>
    protected override double PerformOperation(double A, double B)
    {
      return A - B;
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }
    protected override Bitmap Icon
    {
      get
      {
        return MathComponents.Properties.Resources.Subtraction_24x24;
      }
    }
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{F4A20A34-97E6-4ff5-9B26-7F7ED7A1E333}");
      }
    }
  }

  public class Component_Multiplication_OBSOLETE : Component_AbstractOperator
  {
    public Component_Multiplication_OBSOLETE()
      : base("Multiplication", "Mult", "Multiply two numbers.", "Scalar", "Operators")
    { }

    protected override double PerformOperation(double A, double B)
    {
      return A * B;
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }
    protected override Bitmap Icon
    {
      get
      {
        return MathComponents.Properties.Resources.Multiplication_24x24;
      }
    }
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{3E6383E9-AF39-427b-801A-19CA916160FA}");
      }
    }
  }

  public class Component_Division_OBSOLETE : Component_AbstractOperator
  {
    public Component_Division_OBSOLETE() : base("Division", "Div", "Divide two numbers.", "Scalar", "Operators") { }

    protected override double PerformOperation(double A, double B)
    {
      // A zero divisor returns a fixed value instead of infinity or NaN: 0/0 gives 0, -3/0 gives
      // double.MinValue (the most negative finite double) and 3/0 gives double.MaxValue. A
      // negative-zero B equals 0.0 and takes the same paths; any other B divides normally, e.g.
      // 7/2 gives 3.5.
      if (A == 0.0 & B == 0.0)
        return 0.0;
      if (A < 0.0 & B == 0.0)
        return double.MinValue;
      if (A > 0.0 & B == 0.0)
        return double.MaxValue;
      return A / B;
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }
    protected override Bitmap Icon
    {
      get
      {
        return MathComponents.Properties.Resources.Division_24x24;
      }
    }
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{EC875825-61E4-4c1c-A343-0E0CEE0B321B}");
      }
    }
  }

  public class Component_Max_OBSOLETE : Component_AbstractOperator
  {
    /// <summary>
    /// Max and Min sit in subcategory Util rather than Operators.
    /// </summary>
    public Component_Max_OBSOLETE() : base("Maximum", "Max", "Find the larger of two numbers.", "Scalar", "Util") { }

    protected override double PerformOperation(double A, double B)
    {
      return Math.Max(A, B);
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }
    protected override Bitmap Icon
    {
      get
      {
        return MathComponents.Properties.Resources.Maximum_24x24;
      }
    }
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{E9B807A3-DD48-4c2c-BADA-E4F8E0EDBBDB}");
      }
    }
  }

  public class Component_Min_OBSOLETE : Component_AbstractOperator
  {
    public Component_Min_OBSOLETE() : base("Minimum", "Min", "Find the lower of two numbers", "Scalar", "Util") { }

    protected override double PerformOperation(double A, double B)
    {
      return Math.Min(A, B);
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }
    protected override Bitmap Icon
    {
      get
      {
        return MathComponents.Properties.Resources.Minimum_24x24;
      }
    }
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{532B722D-9368-42ee-B99D-64A4732EE99A}");
      }
    }
  }

  /// <summary>
  /// Integer remainder; this is the one modulus component here whose icon is null.
  /// </summary>
  public class Component_Modulus_OBSOLETE : Component_AbstractOperator
  {
    public Component_Modulus_OBSOLETE() : base("Modulus", "Mod", "Divide two numbers and return only the remainder.", "Scalar", "Operators") { }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }

    /// <summary>
    /// The inputs become integers but stay at indices 0 and 1 with nicknames A and B, so the base
    /// still reads them in order.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddIntegerParameter("Base number", "A", "The base number", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Modulus", "B", "The modulus", GH_ParamAccess.item);
    }

    protected override double PerformOperation(double A, double B)
    {
      // Convert.ToInt32 rounds half to even, e.g. 2.5 becomes 2 and 3.5 becomes 4. The remainder
      // takes the sign of A, so -7 and 3 give -1. A B of 0 makes the integer % throw
      // DivideByZeroException out of PerformOperation.
      return Convert.ToInt32(A) % Convert.ToInt32(B);
    }

    protected override Bitmap Icon
    {
      get
      {
        return null;
      }
    }
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{481E1F0D-A945-4662-809D-F49D1A8F40BD}");
      }
    }
  }

  /// <summary>
  /// Floating-point remainder with number inputs; it has the same name and text as the integer form
  /// and differs by GUID.
  /// </summary>
  public class Component_Modulus_OBSOLETE_AS_WELL : Component_AbstractOperator
  {
    public Component_Modulus_OBSOLETE_AS_WELL()
      : base("Modulus", "Mod", "Divide two numbers and return only the remainder.", "Scalar", "Operators")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddNumberParameter("Base number", "A", "The base number", GH_ParamAccess.item);
      pManager.AddNumberParameter("Modulus", "B", "The modulus", GH_ParamAccess.item);
    }

    protected override double PerformOperation(double A, double B)
    {
      // Keeps the fraction: 7.5 % 2 gives 1.5 and -7.5 % 2 gives -1.5; a B of 0 gives NaN rather
      // than an exception.
      return A % B;
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }
    protected override Bitmap Icon
    {
      get
      {
        return MathComponents.Properties.Resources.Modulus_24x24;
      }
    }
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{9EBCCBB4-F3E3-4ee1-AF31-2F301F2516F0}");
      }
    }
  }

  public class Component_Power_OBSOLETE : Component_AbstractOperator
  {
    public Component_Power_OBSOLETE()
      : base("Power", "Pow", "Raise a number to a power.", "Scalar", "Polynomials")
    { }

    /// <summary>
    /// Only renames the two inputs; their type and positions match the base.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddNumberParameter("Base number", "A", "The base number to raise to a power", GH_ParamAccess.item);
      pManager.AddNumberParameter("Exponent", "B", "The exponent of the operation", GH_ParamAccess.item);
    }

    protected override double PerformOperation(double A, double B)
    {
      // A negative base with a fractional exponent gives NaN, e.g. Math.Pow(-8, 0.5), while 2 and
      // 10 give 1024.
      return Math.Pow(A, B);
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }
    protected override Bitmap Icon
    {
      get
      {
        return MathComponents.Properties.Resources.Power_24x24;
      }
    }
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{96C8C5F2-5F8E-4bb3-B19F-EB61D9CEFA46}");
      }
    }
  }

  /// <summary>
  /// Placed under Maths rather than Scalar, unlike the other classes here.
  /// </summary>
  public class Component_NBaseLogarithm : Component_AbstractOperator
  {
    public Component_NBaseLogarithm()
      : base("Log N", "LogN", "Return the N-base logarithm of a number.", "Maths", "Polynomials")
    { }

    /// <summary>
    /// The number comes first and the base second, matching Math.Log(A, B): V=8 and B=2 give 3.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddNumberParameter("Number", "V", "Value", GH_ParamAccess.item);
      pManager.AddNumberParameter("Base", "B", "Logarithm base", GH_ParamAccess.item);
    }

    protected override double PerformOperation(double A, double B)
    {
      // Math.Log gives NaN for a base of 1, a negative base or a negative number; a number of 0
      // with base 2 gives negative infinity.
      return Math.Log(A, B);
    }

    public override GH_Exposure Exposure
    {
      get
      {
        // Unlike the other classes here, it is not hidden; the flags combine tertiary placement
        // with the obscure flag.
        return GH_Exposure.tertiary | GH_Exposure.obscure;
      }
    }
    protected override Bitmap Icon
    {
      get
      {
        return MathComponents.Properties.Resources.LogarithmNBase_24x24;
      }
    }
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{7AB8D289-26A2-4dd4-B4AD-DF5B477999D8}");
      }
    }
  }
}
