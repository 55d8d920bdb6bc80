// Plain stand-in of the host's API type Rhino.RhinoMath, written from the callers.
using System;

namespace Rhino;

public static class RhinoMath
{
  public const double UnsetValue = -1.23432101234321e+308;
  public const double ZeroTolerance = 2.3283064365386963e-10;
  public const double SqrtEpsilon = 1.490116119385000000e-8;
  public const double HalfPI = Math.PI / 2.0;
  public const double TwoPI = 2.0 * Math.PI;

  public static bool IsValidDouble(double x)
  {
    return x != UnsetValue && !double.IsInfinity(x) && !double.IsNaN(x);
  }

  public static double ToRadians(double degrees) { return degrees * (Math.PI / 180.0); }
  public static double ToDegrees(double radians) { return radians * (180.0 / Math.PI); }
  public static double DegreesToRadians(double degrees) { return ToRadians(degrees); }
}
