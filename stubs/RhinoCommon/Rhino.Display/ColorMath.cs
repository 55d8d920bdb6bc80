// Plain stand-in helper of the host's API, written from the callers: the channel arithmetic
// shared by the Rhino.Display colour space types (every channel is a fraction 0..1).
using System;
using System.Drawing;

namespace Rhino.Display;

internal static class ColorMath
{
  public static double Clamp01(double v)
  {
    if (double.IsNaN(v)) return 0.0;
    return v < 0.0 ? 0.0 : (v > 1.0 ? 1.0 : v);
  }

  public static int ToByte(double unit)
  {
    return (int)Math.Round(255.0 * Clamp01(unit));
  }

  public static Color FromUnit(double a, double r, double g, double b)
  {
    return Color.FromArgb(ToByte(a), ToByte(r), ToByte(g), ToByte(b));
  }

  /// <summary>CIE XYZ (D65, Y of white = 1) to a colour through linear sRGB and the sRGB curve.</summary>
  public static Color FromXYZ(double alpha, double x, double y, double z)
  {
    double r = 3.2404542 * x - 1.5371385 * y - 0.4985314 * z;
    double g = -0.9692660 * x + 1.8760108 * y + 0.0415560 * z;
    double b = 0.0556434 * x - 0.2040259 * y + 1.0572252 * z;
    return FromUnit(alpha, Compand(r), Compand(g), Compand(b));
  }

  private static double Compand(double v)
  {
    v = Clamp01(v);
    return v <= 0.0031308 ? 12.92 * v : 1.055 * Math.Pow(v, 1.0 / 2.4) - 0.055;
  }

  /// <summary>CIE L*a*b* (L* 0..100) to a colour, white point D65.</summary>
  public static Color FromLab(double alpha, double lStar, double aStar, double bStar)
  {
    double fy = (lStar + 16.0) / 116.0;
    double fx = fy + aStar / 500.0;
    double fz = fy - bStar / 200.0;
    return FromXYZ(alpha, 0.95047 * InvF(fx), 1.0 * InvF(fy), 1.08883 * InvF(fz));
  }

  private static double InvF(double t)
  {
    const double d = 6.0 / 29.0;
    return t > d ? t * t * t : 3.0 * d * d * (t - 4.0 / 29.0);
  }

  /// <summary>The a*/b* span the 0..1 channels of ColorLAB map onto (0.5 is neutral).</summary>
  public const double LabSpan = 256.0;
}
