using System;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Contains useful math functions on object types not exposed in the
  /// Rhino SDK.
  /// </summary>
  public sealed class GH_MathUtil
  {
    private GH_MathUtil() { }

    /// <summary>
    /// Wraps a number between zero and an upper bound. This works nicely for
    /// modular rings or count cyclic data trees.
    /// </summary>
    /// <param name="X">An integer to wrap</param>
    /// <param name="upper">Exclusive upper bound</param>
    /// <returns>X when 0 ≤ X &lt; upper or a version of X that has been reduced/amplified to fit within the bounds.</returns>
    public static int WrapInteger(int X, int upper)
    {
      return WrapInteger(X, 0, upper);
    }

    /// <summary>
    /// Wraps a number between an upper and lower bound. This works nicely for
    /// modular rings or count cyclic data trees.
    /// </summary>
    /// <param name="number">An integer to wrap</param>
    /// <param name="lower">Inclusive lower bound</param>
    /// <param name="upper">Exclusive upper bound</param>
    /// <returns>X when lower ≤ X &lt; upper or a version of X that has been reduced/amplified to fit within the lower and upper bounds.</returns>
    public static int WrapInteger(int number, int lower, int upper)
    {
      if ((number >= lower) && (number < upper))
        return number;
      
      // An empty range (lower equal to upper) always yields lower.
      int c = upper - lower;
      if (c == 0) return lower;

      // The wrap uses the fractional part of the offset divided by the range. With 7 in 0..5,
      // d=1.4 and e=0.4, giving 0+5*0.4=2. With -1, d=-0.2 and e=0.2, giving 5-1=4. With -5, d=-1
      // and e=0, giving 0.
      double d = (number - lower) / (double)c;
      double e = Math.Abs(d - (int)d);
      if (d < 0.0)
      {
        if (e == 0)
          return lower;

        // Convert.ToInt32 rounds to the nearest integer, which absorbs floating-point error in
        // c*e.
        return Convert.ToInt32(upper - (c * e));
      }

      return Convert.ToInt32(lower + (c * e));
    }
  }
}
