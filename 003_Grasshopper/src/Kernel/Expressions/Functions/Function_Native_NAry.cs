/*
 * Provides the variadic aggregate functions Sum, Prod, Mean, HMean and GMean. Each Run rejects an
 * empty argument list, then picks a helper from the type of the first argument alone. The helper
 * walks every argument and throws as soon as one falls outside that category, so the first
 * argument decides what the rest must be. Numeric results are always doubles, because each number
 * is read through its double view even when all inputs are ints.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

namespace Grasshopper.Kernel.Expressions.Functions
{
  #region Arithmetic Combinators
  class Function_NAry_Summation : GH_ParserFunction
  {
    public Function_NAry_Summation() : base("Sum", "∑(x[, y, z, …])", "Returns the sum of a set of numbers or vectors")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      if (args.Count == 0)
        throw new GH_SolverException(string.Format("Function {0} requires at least one parameter", this.FriendlyName));

      if (args[0].IsNumeric)
        return Sum_Numbers(args);
      else if (args[0].Type == GH_VariantType.point)
        return Sum_Vectors(args);
      else
        throw new GH_SolverException(string.Format("Function {0} not defined for data of type {1}", this.FriendlyName, args[0].Type));
    }

    protected GH_Variant Sum_Numbers(List<GH_Variant> args)
    {
      // Ints and doubles mix freely here: Sum(1, 2) returns the double 3.0.
      double sum = 0.0;

      foreach (GH_Variant arg in args)
      {
        if (!arg.IsNumeric)
          throw new GH_SolverException(string.Format("Function {0} not defined for mixed data types", this.FriendlyName));

        sum += arg._Double;
      }

      return new GH_Variant(sum);
    }
    protected GH_Variant Sum_Vectors(List<GH_Variant> args)
    {
      // Points are summed coordinate by coordinate into a new point.
      double sum_x = 0.0;
      double sum_y = 0.0;
      double sum_z = 0.0;

      foreach (GH_Variant arg in args)
      {
        if (arg.Type != GH_VariantType.point)
          throw new GH_SolverException(string.Format("Function {0} not defined for mixed data types", this.FriendlyName));

        Rhino.Geometry.Point3d v = arg._Point;
        sum_x += v.X;
        sum_y += v.Y;
        sum_z += v.Z;
      }

      return new GH_Variant(new Rhino.Geometry.Point3d(sum_x, sum_y, sum_z));
    }
  }

  class Function_NAry_Product : GH_ParserFunction
  {
    public Function_NAry_Product() : base("Prod", "∏(x[, y, z, …])", "Returns the product of a set of numbers")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      if (args.Count == 0)
        throw new GH_SolverException(string.Format("Function {0} requires at least one parameter", this.FriendlyName));

      if (args[0].IsNumeric)
        return Prod_Numbers(args);
      else
        throw new GH_SolverException(string.Format("Function {0} not defined for data of type {1}", this.FriendlyName, args[0].Type));
    }

    protected GH_Variant Prod_Numbers(List<GH_Variant> args)
    {
      // The running product starts at 1, the identity for multiplication, so a single argument
      // comes back as its own double value.
      double prod = 1.0;

      foreach (GH_Variant arg in args)
      {
        if (!arg.IsNumeric)
          throw new GH_SolverException(string.Format("Function {0} not defined for mixed data types", this.FriendlyName));

        prod *= arg._Double;
      }

      return new GH_Variant(prod);
    }
  }
  #endregion

  #region Statistic Combinators

  class Function_NAry_Mean : GH_ParserFunction
  {
    public Function_NAry_Mean() : base("Mean", "Ā(x[, y, z, …])", "Returns the mean (average) of a set of numbers, vectors or planes")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      if (args.Count == 0)
        throw new GH_SolverException(string.Format("Function {0} requires at least one parameter", this.FriendlyName));

      if (args[0].IsNumeric)
        return Mean_Numbers(args);
      else if (args[0].Type == GH_VariantType.point)
        return Mean_Vectors(args);
      else if (args[0].Type == GH_VariantType.plane)
        return Mean_Planes(args);
      else
        throw new GH_SolverException(string.Format("Function {0} not defined for data of type {1}", this.FriendlyName, args[0].Type));
    }

    protected GH_Variant Mean_Numbers(List<GH_Variant> args)
    {
      double mean = 0.0;

      foreach (GH_Variant arg in args)
      {
        if (!arg.IsNumeric)
          throw new GH_SolverException(string.Format("Function {0} not defined for mixed data types", this.FriendlyName));

        mean += arg._Double;
      }

      // Divides the sum by the argument count, which Run keeps above zero: Mean(1, 2, 6) gives
      // 3.0.
      return new GH_Variant(mean / args.Count);
    }
    protected GH_Variant Mean_Vectors(List<GH_Variant> args)
    {
      double sum_x = 0.0;
      double sum_y = 0.0;
      double sum_z = 0.0;

      foreach (GH_Variant arg in args)
      {
        if (arg.Type != GH_VariantType.point)
          throw new GH_SolverException(string.Format("Function {0} not defined for mixed data types", this.FriendlyName));

        Rhino.Geometry.Point3d v = arg._Point;
        sum_x += v.X;
        sum_y += v.Y;
        sum_z += v.Z;
      }

      return new GH_Variant(new Rhino.Geometry.Point3d(sum_x / args.Count, sum_y / args.Count, sum_z / args.Count));
    }
    protected GH_Variant Mean_Planes(List<GH_Variant> args)
    {
      // Origins and axis vectors are summed separately, then each component is divided by the
      // count. The averaged axes need not be unit length or perpendicular, and planes whose axes
      // point in opposite directions can average to a zero vector.
      Rhino.Geometry.Point3d sum_o = new Rhino.Geometry.Point3d(0.0, 0.0, 0.0);
      Rhino.Geometry.Vector3d sum_x = new Rhino.Geometry.Vector3d(0.0, 0.0, 0.0);
      Rhino.Geometry.Vector3d sum_y = new Rhino.Geometry.Vector3d(0.0, 0.0, 0.0);

      foreach (GH_Variant arg in args)
      {
        if (arg.Type != GH_VariantType.plane)
          throw new GH_SolverException(string.Format("Function {0} not defined for mixed data types", this.FriendlyName));

        Rhino.Geometry.Plane v = arg._Plane;
        sum_o += v.Origin;
        sum_x += v.XAxis;
        sum_y += v.YAxis;
      }

      sum_o.X /= args.Count;
      sum_o.Y /= args.Count;
      sum_o.Z /= args.Count;
      sum_x.X /= args.Count;
      sum_x.Y /= args.Count;
      sum_x.Z /= args.Count;
      sum_y.X /= args.Count;
      sum_y.Y /= args.Count;
      sum_y.Z /= args.Count;

      // The Plane constructor builds its frame from these two directions, and the y direction only
      // needs to be not parallel to the x direction.
      Rhino.Geometry.Plane avg = new Rhino.Geometry.Plane(sum_o, sum_x, sum_y);
      return new GH_Variant(avg);
    }
  }

  class Function_NAry_HarmonicMean : GH_ParserFunction
  {
    public Function_NAry_HarmonicMean() : base("HMean", "Ū(x[, y, z, …])", "Returns the harmonic mean of a set of numbers")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      if (args.Count == 0)
        throw new GH_SolverException(string.Format("Function {0} requires at least one parameter", this.FriendlyName));

      if (args[0].IsNumeric)
        return HMean_Numbers(args);

      throw new GH_SolverException(string.Format("Function {0} only defined for numeric parameter", this.FriendlyName));
    }

    protected GH_Variant HMean_Numbers(List<GH_Variant> args)
    {
      // Sums the reciprocals, then divides the count by that sum: HMean(1, 2, 4) gives 3 / (1 +
      // 0.5 + 0.25) ≈ 1.714.
      double recps = 0;
      foreach (GH_Variant arg in args)
      {
        if (!arg.IsNumeric)
          throw new GH_SolverException(string.Format("Function {0} only defined for numeric parameters", this.FriendlyName));

        // Double division by zero gives infinity instead of throwing, so one zero among finite
        // values makes the sum infinite and the result 0.
        recps += 1.0 / arg._Double;
      }

      // Only an exactly zero sum is caught, as in HMean(2, -2), where 0.5 and -0.5 cancel.
      if(recps == 0)
        throw new GH_SolverException("Harmonic Mean equation is invalid because the sum of the reciprocals equals zero");

      return new GH_Variant(args.Count / recps);
    }
  }

  class Function_NAry_GeometricMean : GH_ParserFunction
  {
    public Function_NAry_GeometricMean() : base("GMean", "Ġ(x[, y, z, …])", "Returns the geometric mean of a set of numbers")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      if (args.Count == 0)
        throw new GH_SolverException(string.Format("Function {0} requires at least one parameter", this.FriendlyName));

      if (args[0].IsNumeric)
        return GMean_Numbers(args);
      
      throw new GH_SolverException(string.Format("Function {0} only defined for numeric parameter", this.FriendlyName));
    }

    protected GH_Variant GMean_Numbers(List<GH_Variant> args)
    {
      double product = 1;
      foreach (GH_Variant arg in args)
      {
        if (!arg.IsNumeric)
          throw new GH_SolverException(string.Format("Function {0} only defined for numeric parameters", this.FriendlyName));

        product *= arg._Double;
      }

      // Takes the n-th root of the product: GMean(2, 8) gives sqrt(16) = 4. With more than one
      // argument 1/n is not a whole number, so Math.Pow returns NaN when the product is negative,
      // as in GMean(-2, 8).
      return new GH_Variant(Math.Pow(product, 1.0 / args.Count));
    }
  }
  #endregion
}
