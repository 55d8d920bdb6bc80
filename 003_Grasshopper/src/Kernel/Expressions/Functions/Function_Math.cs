/*
 * Supplies the numeric expression functions: rounding and integer conversion, absolute value,
 * hypotenuse, max and min, lengths, distances and unit vectors. Each Run first checks the argument
 * count, and usually the numeric type, through the GH_ParserFunction test helpers. It then
 * branches on GH_VariantType, so the result type depends on the branch taken. Complex numbers and
 * points are handled component by component, and a type with no branch ends in an exception.
 * Vectors travel as Point3d values, except that Unitize hands back a Vector3d.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Expressions.Functions
{
  class Function_Hypotenuse : GH_ParserFunction
  {
    public Function_Hypotenuse() : base("Hypot", "Hypot(x, y)", "Returns the length of the hypotenuse of a right triangle")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      Test_ParamCount(args, 2);
      Test_NumericParam(args[0]);
      Test_NumericParam(args[1]);

      // Squares both legs with Math.Pow and takes the root, always giving a double: Hypot(3, 4)
      // gives sqrt(9 + 16) = 5.
      return new GH_Variant(Math.Sqrt(Math.Pow(args[0]._Double, 2) + Math.Pow(args[1]._Double, 2)));
    }
  }
  class Function_Absolute : GH_ParserFunction
  {
    public Function_Absolute() : base("Abs", "Abs(x)", "Returns the absolute value of a specified number or vector")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      Test_ParamCount(args, 1);

      if (args[0].Type == GH_VariantType.@double)
        return new GH_Variant(Math.Abs(args[0]._Double));

      if (args[0].Type == GH_VariantType.@int)
        return new GH_Variant(Math.Abs(args[0]._Int));

      // The real and imaginary parts are made positive separately rather than taking the modulus,
      // so (-3, 4) becomes (3, 4), not 5.
      if (args[0].Type == GH_VariantType.complex)
        return new GH_Variant(new Complex(Math.Abs(args[0]._Complex.Real), Math.Abs(args[0]._Complex.Imaginary)));

      // Points are treated the same way, coordinate by coordinate, and stay points.
      if (args[0].Type == GH_VariantType.point)
        return new GH_Variant(new Point3d(Math.Abs(args[0]._Point.X), Math.Abs(args[0]._Point.Y), Math.Abs(args[0]._Point.Z)));

      throw new GH_SignatureException(args, this.FriendlyName);
    }
  }

  class Function_Floor : GH_ParserFunction
  {
    public Function_Floor() : base("Floor", "Floor(x)", "Returns the largest integer less than or equal to the specified number")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      Test_ParamCount(args, 1);
      Test_NumericParam(args[0], true);

      // Floored doubles come back as ints, so Floor(-2.5) gives the int -3. Convert.ToInt32 throws
      // OverflowException if the floored value is outside the int range. Complex parts are floored
      // but stay doubles.
      if (args[0].Type == GH_VariantType.@double)
        return new GH_Variant(Convert.ToInt32(Math.Floor(args[0]._Double)));

      // An int is already whole and is passed back unchanged.
      if (args[0].Type == GH_VariantType.@int)
        return new GH_Variant(args[0]._Int);

      if (args[0].Type == GH_VariantType.complex)
        return new GH_Variant(new Complex(Math.Floor(args[0]._Complex.Real), Math.Floor(args[0]._Complex.Imaginary)));

      throw new GH_SignatureException(args, this.FriendlyName);
    }
  }
  class Function_Ceiling : GH_ParserFunction
  {
    public Function_Ceiling() : base("Ceiling", "Ceiling(x)", "Returns the smallest integer greater than or equal to the specified number")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      Test_ParamCount(args, 1);
      Test_NumericParam(args[0], true);

      // Mirrors Floor but rounds up: Ceiling(-2.1) gives the int -2 and Ceiling(2.1) gives 3.
      if (args[0].Type == GH_VariantType.@double)
        return new GH_Variant(Convert.ToInt32(Math.Ceiling(args[0]._Double)));

      if (args[0].Type == GH_VariantType.@int)
        return new GH_Variant(args[0]._Int);

      if (args[0].Type == GH_VariantType.complex)
        return new GH_Variant(new Complex(Math.Ceiling(args[0]._Complex.Real), Math.Ceiling(args[0]._Complex.Imaginary)));

      throw new GH_SignatureException(args, this.FriendlyName);
    }
  }
  class Function_Round : GH_ParserFunction
  {
    public Function_Round() : base("Round", "Round(x[, d])", "Rounds a floating point number to the specific decimal places")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      Test_ParamCount(args, 1, 2);

      // With no second argument the value is rounded to a whole number, still returned as a
      // double.
      int dp = 0;
      if (args.Count == 2)
      {
        if (!args[1].IsNumeric)
          throw new GH_SolverException(string.Format("You must supply a numeric decimal rounding value for the {0} function.", this.FriendlyName));

        // The decimal count is taken from the second argument's int view and clamped into 0..16,
        // so Round(x, -3) behaves like Round(x).
        dp = args[1]._Int;
        dp = Math.Max(dp, 0);
        dp = Math.Min(dp, 16);
      }

      // Math.Round uses banker's rounding by default, so Round(2.5) gives 2.0, Round(3.5) gives
      // 4.0 and Round(1.23456, 2) gives 1.23.
      if (args[0].Type == GH_VariantType.@double)
        return new GH_Variant(Math.Round(args[0]._Double, dp));

      // An int ignores the decimal count and comes back unchanged.
      if (args[0].Type == GH_VariantType.@int)
        return new GH_Variant(args[0]._Int);

      if (args[0].Type == GH_VariantType.complex)
        return new GH_Variant(new Complex(Math.Round(args[0]._Complex.Real, dp), Math.Round(args[0]._Complex.Imaginary, dp)));

      // Points are rounded per coordinate with the same decimal count.
      if (args[0].Type == GH_VariantType.point)
        return new GH_Variant(new Point3d(Math.Round(args[0]._Point.X, dp), Math.Round(args[0]._Point.Y, dp), Math.Round(args[0]._Point.Z, dp)));

      throw new GH_SignatureException(args, this.FriendlyName);
    }
  }

  class Function_CInt : GH_ParserFunction
  {
    public Function_CInt() : base("CInt", "CInt(x)", "Converts a number or string to the nearest integer")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      Test_ParamCount(args, 1);
      Test_NumericParam(args[0]);

      // Convert.ToInt32 rounds to the nearest integer, and a tie goes to the even one, so
      // CInt(2.5) is 2 and CInt(3.5) is 4. Int and Fix instead drop the fraction.
      if (args[0].Type == GH_VariantType.@double)
        return new GH_Variant(Convert.ToInt32(args[0]._Double));

      if (args[0].Type == GH_VariantType.@int)
        return new GH_Variant(args[0]._Int);

      // Any value that passed the numeric test but is neither double nor int ends here.
      throw new GH_SyntaxException(string.Format("Function {0} can only be called with a parameter that evaluates to a number", this.FriendlyName));

    }
  }
  class Function_Int : GH_ParserFunction
  {
    public Function_Int() : base("Int", "Int(x)", "Returns the integer portion of a number")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      Test_ParamCount(args, 1);
      Test_NumericParam(args[0]);

      // Int floors before converting, so negative values move away from zero: Int(-2.7) gives -3,
      // whereas Fix(-2.7) gives -2.
      if (args[0].Type == GH_VariantType.@double)
        return new GH_Variant(Convert.ToInt32(Math.Floor(args[0]._Double)));

      if (args[0].Type == GH_VariantType.@int)
        return new GH_Variant(args[0]._Int);

      throw new GH_SyntaxException(string.Format("Function {0} can only be called with a parameter that evaluates to a number", this.FriendlyName));
    }
  }

  class Function_Fix : GH_ParserFunction
  {
    public Function_Fix() : base("Fix", "Fix(x)", "Returns the integer portion of a number")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      Test_ParamCount(args, 1);
      Test_NumericParam(args[0]);

      // The cast truncates toward zero, so Fix(2.7) is 2 and Fix(-2.7) is -2.
      if (args[0].Type == GH_VariantType.@double)
        return new GH_Variant((int)args[0]._Double);

      if (args[0].Type == GH_VariantType.@int)
        return new GH_Variant(args[0]._Int);

      return null;
    }
  }
  class Function_CDbl : GH_ParserFunction
  {
    public Function_CDbl() : base("CDbl", "CDbl(x)", "Creates a floating point number")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      Test_ParamCount(args, 1);
      Test_NumericParam(args[0], true);

      if (args[0].Type == GH_VariantType.@double)
        return new GH_Variant(args[0]._Double);

      if (args[0].Type == GH_VariantType.@int)
        return new GH_Variant(Convert.ToDouble(args[0]._Int));

      // A complex number keeps only its real part, and the imaginary part is dropped.
      if (args[0].Type == GH_VariantType.complex)
        return new GH_Variant(args[0]._Complex.Real);

      throw new GH_SyntaxException(string.Format("Function {0} can only be called with a parameter that evaluates to a number", this.FriendlyName));
    }
  }

  class Function_Max : GH_ParserFunction
  {
    public Function_Max() : base("Max", "Max(x[, y, z, …])", "Returns the maximum value in a set of numbers")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      if (args.Count == 0)
        throw new GH_SolverException(string.Format("Function {0} requires at least one parameter", this.FriendlyName));

      // Doubles and ints keep separate running maxima, each seeded with its type's smallest value,
      // and the two flags record which kinds appeared. Any argument of another type throws,
      // complex included.
      double db_max = double.MinValue;
      int i_max = int.MinValue;
      bool db = false;
      bool i = false;

      foreach (GH_Variant arg in args)
      {
        if (arg.Type == GH_VariantType.@double)
        {
          db_max = Math.Max(db_max, arg._Double);
          db = true;
        }
        else if (arg.Type == GH_VariantType.@int)
        {
          i_max = Math.Max(i_max, arg._Int);
          i = true;
        }
        else
          throw new GH_SolverException(string.Format("Function {0} only defined for numeric parameters", this.FriendlyName));

      }

      // When both kinds appear, the larger value wins and keeps its own type, and a tie goes to
      // the double. So Max(3, 2.5) returns the int 3 and Max(3, 3.0) returns the double 3.0.
      if (db & i)
      {
        if (i_max > db_max)
          return new GH_Variant(i_max);
        else
          return new GH_Variant(db_max);
      }
      else if (i)
        return new GH_Variant(i_max);
      else if (db)
        return new GH_Variant(db_max);
      else
        return null;
    }
  }

  class Function_Min : GH_ParserFunction
  {
    public Function_Min() : base("Min", "Min(x[, y, z, …])", "Returns the minimum value in a set of numbers")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      if (args.Count == 0)
        throw new GH_SolverException(string.Format("Function {0} requires at least one parameter", this.FriendlyName));

      // Works like Max with the comparisons reversed, and both running minima are seeded with
      // their type's largest value.
      double db_min = double.MaxValue;
      int i_min = int.MaxValue;
      bool db = false;
      bool i = false;

      foreach (GH_Variant arg in args)
      {
        if (arg.Type == GH_VariantType.@double)
        {
          db_min = Math.Min(db_min, arg._Double);
          db = true;
        }
        else if (arg.Type == GH_VariantType.@int)
        {
          i_min = Math.Min(i_min, arg._Int);
          i = true;
        }
        else
          throw new GH_SolverException(string.Format("Function {0} only defined for numeric parameters", this.FriendlyName));
      }

      // A tie between the int and double minima returns the double: Min(2, 2.0) gives 2.0, while
      // Min(1, 1.5) gives the int 1.
      if (db & i)
      {
        if (i_min < db_min)
          return new GH_Variant(i_min);
        else
          return new GH_Variant(db_min);
      }
      else if (i)
        return new GH_Variant(i_min);
      else if (db)
        return new GH_Variant(db_min);
      else
        return null;
    }
  }

  #region Distance/ Length
  class Function_Length : GH_ParserFunction
  {
    public Function_Length() : base("Length", "Length(x)", "Returns the magnitude of a vector or the number of characters in a string")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      Test_ParamCount(args, 1);

      // A string yields its character count as an int.
      if (args[0].Type == GH_VariantType.@string)
        return new GH_Variant(args[0]._String.Length);

      // A point is read as a vector, and its distance to the origin is its magnitude: (3, 4, 0)
      // gives 5.
      if (args[0].Type == GH_VariantType.point)
        return new GH_Variant(args[0]._Point.DistanceTo(Point3d.Origin));
     
      throw new GH_SignatureException(args, this.FriendlyName);
    }
  }

  class Function_Distance : GH_ParserFunction
  {
    public Function_Distance() : base("Distance", "Distance(x, y)", "Returns the distance (Pythagorean) between two numbers or vectors")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      Test_ParamCount(args, 2);

      // The branches run from most to least specific, so two doubles or two ints keep their own
      // type: Distance(2, 7) returns the int 5.
      if (args[0].Type == GH_VariantType.@double && args[1].Type == GH_VariantType.@double)
        return new GH_Variant(Math.Abs(args[0]._Double - args[1]._Double));

      if (args[0].Type == GH_VariantType.@int && args[1].Type == GH_VariantType.@int)
        return new GH_Variant(Math.Abs(args[0]._Int - args[1]._Int));

      // Mixed numeric pairs fall through to here and are compared as doubles: Distance(2, 7.5)
      // gives 5.5.
      if (args[0].IsNumeric && args[1].IsNumeric)
        return new GH_Variant(Math.Abs(args[0]._Double - args[1]._Double));

      // Two points give the Euclidean distance between them.
      if (args[0].Type == GH_VariantType.point && args[1].Type == GH_VariantType.point)
        return new GH_Variant(args[0]._Point.DistanceTo(args[1]._Point));

      throw new GH_SignatureException(args, this.FriendlyName);
    }
  }

  class Function_Distance_Minkowski : GH_ParserFunction
  {
    public Function_Distance_Minkowski() : base("MinkowskiDistance", "MinkowskiDistance(x, y, p)", "Returns the p-order Minkowski distance between two numbers or vectors")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      Test_ParamCount(args, 2, 3);

      // Without a third argument the order is 2, which is the ordinary Euclidean distance.
      int order = 2;
      if (args.Count == 3)
      {
        if (!args[2].IsNumeric)
          throw new GH_SolverException(string.Format("Function {0} requires a numeric order parameter", this.Name));

        // The order is read through the third argument's int view and must be at least 1.
        order = args[2]._Int;
        if (order < 1)
          throw new GH_SolverException("Minkowski order must be larger than zero");
      }

      // For two numbers every order gives the same result, because raising |a - b| to p and then
      // taking the p-th root gives back |a - b|.
      if (args[0].IsNumeric && args[1].IsNumeric)
      {
        double sum = Math.Pow(Math.Abs(args[0]._Double - args[1]._Double), order);
        return new GH_Variant(Math.Pow(sum, 1.0 / order));
      }

      else if (args[0].Type == GH_VariantType.point && args[1].Type == GH_VariantType.point)
      {
        Point3d A = args[0]._Point;
        Point3d B = args[1]._Point;

        // Each coordinate difference is raised to the order, then the three are summed and rooted.
        // Between (0, 0, 0) and (1, 2, 2), order 1 gives 1 + 2 + 2 = 5 and order 2 gives sqrt(1 +
        // 4 + 4) = 3.
        double ax = Math.Pow(Math.Abs(A.X - B.X), order);
        double ay = Math.Pow(Math.Abs(A.Y - B.Y), order);
        double az = Math.Pow(Math.Abs(A.Z - B.Z), order);
        return new GH_Variant(Math.Pow(ax + ay + az, 1.0 / order));
      }

      throw new GH_SignatureException(args, this.FriendlyName);
    }
  }
  #endregion

  class Function_Unitize : GH_ParserFunction
  {
    public Function_Unitize() : base("Unitize", "[v]", "Returns a unit length vector")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      Test_ParamCount(args, 1);
      Test_ParamType(args[0], GH_VariantType.point);

      Point3d p3d = args[0]._Point;
      // The point is copied into a Vector3d so it can be scaled to length 1 in place. (3, 0, 4)
      // becomes (0.6, 0, 0.8) and is returned as a vector, not a point.
      Vector3d v3d = new Vector3d(p3d.X, p3d.Y, p3d.Z);

      v3d.Unitize();
      return new GH_Variant(v3d);
    }
  }
}
