// Plain stand-in of the host's API type Rhino.Display.ColorLAB (CIE L*a*b* with every channel as a fraction 0..1), written from the callers.
using System;
using System.Drawing;

namespace Rhino.Display;

[Serializable]
public struct ColorLAB
{
  private double m_alpha, m_l, m_a, m_b;

  /// <summary>Luminance 0..1 maps to L* 0..100; A and B 0..1 map to a*, b* with 0.5 neutral.</summary>
  public ColorLAB(double alpha, double lightness, double a, double b)
  {
    m_alpha = alpha; m_l = lightness; m_a = a; m_b = b;
  }

  public static implicit operator Color(ColorLAB c)
  {
    return ColorMath.FromLab(c.m_alpha, 100.0 * c.m_l, ColorMath.LabSpan * (c.m_a - 0.5), ColorMath.LabSpan * (c.m_b - 0.5));
  }
}
