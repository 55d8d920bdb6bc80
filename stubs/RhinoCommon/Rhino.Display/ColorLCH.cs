// Plain stand-in of the host's API type Rhino.Display.ColorLCH (luminance, chroma, hue and alpha, each 0..1), written from the callers.
using System;
using System.Drawing;

namespace Rhino.Display;

[Serializable]
public struct ColorLCH
{
  private double m_a, m_l, m_c, m_h;

  /// <summary>The polar form of ColorLAB: chroma 0..1 is the distance from neutral, hue 0..1 the turn.</summary>
  public ColorLCH(double alpha, double lightness, double chroma, double hue)
  {
    m_a = alpha; m_l = lightness; m_c = chroma; m_h = hue;
  }

  public static implicit operator Color(ColorLCH c)
  {
    double r = 0.5 * ColorMath.LabSpan * c.m_c;
    double t = 2.0 * Math.PI * c.m_h;
    return ColorMath.FromLab(c.m_a, 100.0 * c.m_l, r * Math.Cos(t), r * Math.Sin(t));
  }
}
