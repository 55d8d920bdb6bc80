/*
 * Built-in math functions for the expression parser. Each class passes its name, call signature
 * and description to the GH_ParserFunction base constructor and overrides Run. Run first checks
 * the argument count and numeric type through the base class's Test_ParamCount and
 * Test_NumericParam. It then picks a Math call for double or int input, or a complex method for
 * complex input, and wraps the result in a new GH_Variant. Only functions that have a complex
 * branch pass true as the second argument of Test_NumericParam.
 */
using System;
using System.Collections.Generic;


namespace Grasshopper.Kernel.Expressions.Functions
{
  #region Hyperbolics

  #region Sine

  internal class Function_Sine : GH_ParserFunction
  {
    public Function_Sine()
      : base("Sin", "Sin(x)", "Returns the sine of an angle", null)
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      this.Test_ParamCount(args, 1);
      this.Test_NumericParam(args[0], true);

      // An int argument widens to double before Math.Sin, so Sin(0) gives 0.0 whether the variant
      // held an int or a double.
      switch (args[0].Type)
      {
        case GH_VariantType.@double:
          return new GH_Variant(Math.Sin(args[0]._Double));

        case GH_VariantType.@int:
          return new GH_Variant(Math.Sin(args[0]._Int));

        case GH_VariantType.complex:
          return new GH_Variant(args[0]._Complex.Sin());
      }

      // Null is the result for any variant type the switch does not list.
      return null;
    }
  }

  internal class Function_ArcSine : GH_ParserFunction
  {
    public Function_ArcSine()
      : base("Asin", "Asin(x)", "Returns the angle whose sine is the specified number", null)
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      this.Test_ParamCount(args, 1);
      this.Test_NumericParam(args[0], true);

      switch (args[0].Type)
      {
        case GH_VariantType.@double:
          // Math.Asin returns NaN for real input outside -1 to 1, so Asin(2) on a double yields
          // NaN rather than an error.
          return new GH_Variant(Math.Asin(args[0]._Double));

        case GH_VariantType.@int:
          return new GH_Variant(Math.Asin(args[0]._Int));

        case GH_VariantType.complex:
          return new GH_Variant(args[0]._Complex.ASin());
      }

      return null;
    }
  }

  internal class Function_HyperbolicSine : GH_ParserFunction
  {
    public Function_HyperbolicSine()
      : base("Sinh", "Sinh(x)", "Returns the hyperbolic sine of an angle", null)
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      this.Test_ParamCount(args, 1);
      // Test_NumericParam is called here without the true flag, and the switch has no complex
      // case, unlike Sin and Asin.
      this.Test_NumericParam(args[0]);

      switch (args[0].Type)
      {
        case GH_VariantType.@double:
          return new GH_Variant(Math.Sinh(args[0]._Double));

        case GH_VariantType.@int:
          return new GH_Variant(Math.Sinh(args[0]._Int));
      }

      return null;
    }
  }

  #endregion

  #region Cosine

  internal class Function_Cosine : GH_ParserFunction
  {
    public Function_Cosine()
      : base("Cos", "Cos(x)", "Returns the cosine of an angle", null)
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      this.Test_ParamCount(args, 1);
      this.Test_NumericParam(args[0], true);

      switch (args[0].Type)
      {
        case GH_VariantType.@double:
          return new GH_Variant(Math.Cos(args[0]._Double));

        case GH_VariantType.@int:
          return new GH_Variant(Math.Cos(args[0]._Int));

        case GH_VariantType.complex:
          return new GH_Variant(args[0]._Complex.Cos());
      }

      return null;
    }
  }

  internal class Function_ArcCosine : GH_ParserFunction
  {
    public Function_ArcCosine()
      : base("Acos", "Acos(x)", "Returns the angle whose cosine is the specified number", null)
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      this.Test_ParamCount(args, 1);
      this.Test_NumericParam(args[0], true);

      switch (args[0].Type)
      {
        case GH_VariantType.@double:
          // The result is in radians: Acos(1) gives 0 and Acos(-1) gives π.
          return new GH_Variant(Math.Acos(args[0]._Double));

        case GH_VariantType.@int:
          return new GH_Variant(Math.Acos(args[0]._Int));

        case GH_VariantType.complex:
          return new GH_Variant(args[0]._Complex.ACos());
      }

      return null;
    }
  }

  internal class Function_HyperbolicCosine : GH_ParserFunction
  {
    public Function_HyperbolicCosine()
      : base("Cosh", "Cosh(x)", "Returns the hyperbolic cosine of an angle", null)
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      this.Test_ParamCount(args, 1);
      this.Test_NumericParam(args[0]);

      switch (args[0].Type)
      {
        case GH_VariantType.@double:
          return new GH_Variant(Math.Cosh(args[0]._Double));

        case GH_VariantType.@int:
          return new GH_Variant(Math.Cosh(args[0]._Int));
      }

      return null;
    }
  }

  #endregion

  #region Tangent

  internal class Function_Tangent : GH_ParserFunction
  {
    public Function_Tangent()
      : base("Tan", "Tan(x)", "Returns the tangent of an angle", null)
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      this.Test_ParamCount(args, 1);
      this.Test_NumericParam(args[0], true);

      switch (args[0].Type)
      {
        case GH_VariantType.@double:
          // Math.Tan takes radians, so Tan(Rad(45)) gives about 1, apart from floating-point
          // rounding.
          return new GH_Variant(Math.Tan(args[0]._Double));

        case GH_VariantType.@int:
          return new GH_Variant(Math.Tan(args[0]._Int));

        case GH_VariantType.complex:
          return new GH_Variant(args[0]._Complex.Tan());
      }

      return null;
    }
  }

  internal class Function_ArcTangent : GH_ParserFunction
  {
    public Function_ArcTangent()
      : base("Atan", "Atan(x)", "Returns the angle whose tangent is the specified number", null)
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      this.Test_ParamCount(args, 1);
      this.Test_NumericParam(args[0], true);

      switch (args[0].Type)
      {
        case GH_VariantType.@double:
          // Real results lie between -π/2 and π/2 radians; Atan(1) gives π/4.
          return new GH_Variant(Math.Atan(args[0]._Double));

        case GH_VariantType.@int:
          return new GH_Variant(Math.Atan(args[0]._Int));

        case GH_VariantType.complex:
          return new GH_Variant(args[0]._Complex.ATan());
      }

      return null;
    }
  }

  internal class Function_ArcTangent2 : GH_ParserFunction
  {
    public Function_ArcTangent2()
      : base("Atan2", "Atan2(x, y)", "Returns the angle whose tangent is the quotient of two specified numbers", null)
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      // Exactly two arguments are required, and both are checked as numeric. No type switch
      // follows; both values are read through _Double.
      this.Test_ParamCount(args, 2);
      this.Test_NumericParam(args[0]);
      this.Test_NumericParam(args[1]);
      
      // Atan2(x, y) passes y as the first argument of Math.Atan2, which .NET treats as the y
      // coordinate; Atan2(1, 0) gives 0.
      return new GH_Variant(Math.Atan2(args[1]._Double, args[0]._Double));
    }
  }

  internal class Function_HyperbolicTangent : GH_ParserFunction
  {
    public Function_HyperbolicTangent()
      : base("Tanh", "Tanh(x)", "Returns the hyperbolic tangent of an angle", null)
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      this.Test_ParamCount(args, 1);
      this.Test_NumericParam(args[0]);

      switch (args[0].Type)
      {
        // Tanh(0) gives 0, and results for real input approach but never pass -1 and 1.
        case GH_VariantType.@double:
          return new GH_Variant(Math.Tanh(args[0]._Double));

        case GH_VariantType.@int:
          return new GH_Variant(Math.Tanh(args[0]._Int));
      }

      return null;
    }
  }

  #endregion

  #region Conversions

  internal class Function_Rad : GH_ParserFunction
  {
    public Function_Rad()
      : base("Rad", "Rad(x)", "Converts an angle in degrees to radians", null)
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      this.Test_ParamCount(args, 1);
      this.Test_NumericParam(args[0]);

      // There is no type switch; the checked value is read through _Double. For example, Rad(180)
      // = π·180/180 = π.
      return new GH_Variant(Math.PI * args[0]._Double / 180.0);
    }
  }

  internal class Function_Deg : GH_ParserFunction
  {
    public Function_Deg()
      : base("Deg", "Deg(x)", "Converts an angle in radians to degrees", null)
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      this.Test_ParamCount(args, 1);
      this.Test_NumericParam(args[0]);

      // Worked case: Deg(π) = 180·π/π = 180.
      return new GH_Variant(180.0 * args[0]._Double / Math.PI);
    }
  }

  #endregion

  #region Logarithms

  internal class Function_NaturalLogarithm : GH_ParserFunction
  {
    public Function_NaturalLogarithm()
      : base("Ln", "Ln(x)", "Returns the natural (base e) logarithm of a specified number", null)
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      this.Test_ParamCount(args, 1);
      this.Test_NumericParam(args[0], true);

      if (args[0].Type == GH_VariantType.@double)
      {
        // Math.Log(0) returns negative infinity, and Math.Log of a negative real returns NaN.
        return new GH_Variant(Math.Log(args[0]._Double));
      }
      else if (args[0].Type == GH_VariantType.@int)
      {
        return new GH_Variant(Math.Log(args[0]._Int));
      }
      else if (args[0].Type == GH_VariantType.complex)
      {
        return new GH_Variant(args[0]._Complex.Log());
      }

      return null;
    }
  }

  internal class Function_Base10Logarithm : GH_ParserFunction
  {
    public Function_Base10Logarithm()
      : base("Log10", "Log10(x)", "Returns the base 10 logarithm of a specified number", null)
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      this.Test_ParamCount(args, 1);
      this.Test_NumericParam(args[0]);

      if (args[0].Type == GH_VariantType.@double)
      {
        // Log10(1000) gives 3. Like Sinh, this function has no complex case.
        return new GH_Variant(Math.Log10(args[0]._Double));
      }
      else if (args[0].Type == GH_VariantType.@int)
      {
        return new GH_Variant(Math.Log10(args[0]._Int));
      }
      
      return null;
    }
  }

  internal class Function_Logarithm : GH_ParserFunction
  {
    public Function_Logarithm()
      : base("Log", "Log(x[,b])", "Returns the base [b] logarithm of a specified number", null)
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      // One or two arguments are accepted. Only the first goes through Test_NumericParam, but both
      // are later read through _Double.
      this.Test_ParamCount(args, 1, 2);
      this.Test_NumericParam(args[0]);

      double val = args[0]._Double;

      if (args.Count == 1)
      {
        // With one argument, Log matches Ln. With two, Math.Log(val, bse) is used, so Log(8, 2)
        // gives 3.
        return new GH_Variant(Math.Log(val));
      }
      else if (args.Count == 2)
      {
        double bse = args[1]._Double;
        return new GH_Variant(Math.Log(val, bse));
      }

      return null;
    }
  }

  #endregion

  #region Exponentials

  internal class Function_Exponent : GH_ParserFunction
  {
    public Function_Exponent()
      : base("Exp", "Exp(x)", "Returns e raised to the specified power", null)
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      this.Test_ParamCount(args, 1);
      this.Test_NumericParam(args[0], true);

      if (args[0].Type == GH_VariantType.@double)
      {
        // Exp(1) gives e, about 2.718, and Exp(0) gives 1.
        return new GH_Variant(Math.Exp(args[0]._Double));
      }
      else if (args[0].Type == GH_VariantType.@int)
      {
        return new GH_Variant(Math.Exp(args[0]._Int));
      }
      else if (args[0].Type == GH_VariantType.complex)
      {
        return new GH_Variant(args[0]._Complex.Exponential());
      }

      return null;
    }
  }

  internal class Function_RaiseToPower : GH_ParserFunction
  {
    public Function_RaiseToPower()
      : base("Pow", "Pow(x, y)", "Returns a specified number or vector raised to the specified power", null)
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      this.Test_ParamCount(args, 2);
      
      // Two numeric values go through Math.Pow, so Pow(2, 10) gives 1024. Two complex values use
      // the complex power. A numeric value paired with a complex one passes neither test and
      // reaches the throw.
      if (args[0].IsNumeric && args[1].IsNumeric)
      {
        return new GH_Variant(Math.Pow(args[0]._Double, args[1]._Double));
      }
      else if (args[0].Type == GH_VariantType.complex && args[1].Type == GH_VariantType.complex)
      {
        return new GH_Variant(args[0]._Complex.Power(args[1]._Complex));
      }

      // Unlike the single-argument functions, an unmatched type here raises GH_SignatureException
      // instead of returning null.
      throw new GH_SignatureException(args, FriendlyName);
    }
  }

  internal class Function_SquareRoot : GH_ParserFunction
  {
    public Function_SquareRoot()
      : base("Sqrt", "Sqrt(x)", "Returns the square root of a specified number", null)
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      this.Test_ParamCount(args, 1);
      this.Test_NumericParam(args[0], true);

      if (args[0].Type == GH_VariantType.@double)
      {
        // Sqrt(16) gives 4. Math.Sqrt of a negative real returns NaN, so Sqrt(-4) on a double or
        // int gives NaN; only the complex branch handles such roots differently.
        return new GH_Variant(Math.Sqrt(args[0]._Double));
      }
      else if (args[0].Type == GH_VariantType.@int)
      {
        return new GH_Variant(Math.Sqrt(args[0]._Int));
      }
      else if (args[0].Type == GH_VariantType.complex)
      {
        return new GH_Variant(args[0]._Complex.SquareRoot());
      }

      return null;
    }
  }

  #endregion
}

#endregion
