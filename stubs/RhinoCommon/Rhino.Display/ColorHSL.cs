// Plain stand-in of the host's API type Rhino.Display.ColorHSL (hue, saturation, luminance and alpha, each 0..1), written from the callers.
using System;
using System.Drawing;

namespace Rhino.Display;

[Serializable]
public struct ColorHSL
{
  private double m_a, m_h, m_s, m_l;

  public ColorHSL(double hue, double saturation, double luminance) : this(1.0, hue, saturation, luminance) { }

  public ColorHSL(double alpha, double hue, double saturation, double luminance)
  {
    m_a = alpha; m_h = hue; m_s = saturation; m_l = luminance;
  }

  public Color ToArgbColor()
  {
    double h = m_h - Math.Floor(m_h);
    double s = ColorMath.Clamp01(m_s), l = ColorMath.Clamp01(m_l);
    double r, g, b;
    if (s == 0.0)
    {
      r = g = b = l;
    }
    else
    {
      double q = l < 0.5 ? l * (1.0 + s) : l + s - l * s;
      double p = 2.0 * l - q;
      r = HueToChannel(p, q, h + 1.0 / 3.0);
      g = HueToChannel(p, q, h);
      b = HueToChannel(p, q, h - 1.0 / 3.0);
    }
    return ColorMath.FromUnit(m_a, r, g, b);
  }

  private static double HueToChannel(double p, double q, double t)
  {
    if (t < 0.0) t += 1.0;
    if (t > 1.0) t -= 1.0;
    if (t < 1.0 / 6.0) return p + (q - p) * 6.0 * t;
    if (t < 0.5) return q;
    if (t < 2.0 / 3.0) return p + (q - p) * (2.0 / 3.0 - t) * 6.0;
    return p;
  }

  public static implicit operator Color(ColorHSL c) { return c.ToArgbColor(); }
}
