// Plain stand-in of the host's API type Rhino.Display.ColorXYZ (CIE 1931 X, Y, Z stimuli and alpha, each 0..1), written from the callers.
using System;
using System.Drawing;

namespace Rhino.Display;

[Serializable]
public struct ColorXYZ
{
  private double m_a, m_x, m_y, m_z;

  public ColorXYZ(double alpha, double x, double y, double z)
  {
    m_a = alpha; m_x = x; m_y = y; m_z = z;
  }

  public static implicit operator Color(ColorXYZ c) { return ColorMath.FromXYZ(c.m_a, c.m_x, c.m_y, c.m_z); }
}
