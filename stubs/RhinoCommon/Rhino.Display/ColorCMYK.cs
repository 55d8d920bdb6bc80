// Plain stand-in of the host's API type Rhino.Display.ColorCMYK (cyan, magenta, yellow, key, each 0..1), written from the callers.
using System;
using System.Drawing;

namespace Rhino.Display;

[Serializable]
public struct ColorCMYK
{
  private double m_c, m_m, m_y, m_k;

  public ColorCMYK(double cyan, double magenta, double yellow, double key)
  {
    m_c = cyan; m_m = magenta; m_y = yellow; m_k = key;
  }

  public static implicit operator Color(ColorCMYK c)
  {
    double k = 1.0 - ColorMath.Clamp01(c.m_k);
    return ColorMath.FromUnit(1.0, (1.0 - ColorMath.Clamp01(c.m_c)) * k, (1.0 - ColorMath.Clamp01(c.m_m)) * k, (1.0 - ColorMath.Clamp01(c.m_y)) * k);
  }
}
