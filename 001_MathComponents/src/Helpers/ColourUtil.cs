using System;
using Grasshopper.GUI;
using Grasshopper.Kernel.Types;

namespace MathComponents.Helpers
{
  /// <summary>
  /// Builds colours from channel values that the colour operators compute outside the byte range.
  /// </summary>
  public static class ColourUtil
  {
    /// <summary>
    /// Channels in the byte range 0..255; sums above 255 and differences below 0 are clamped, e.g.
    /// R 300 gives 255 and R -50 gives 0.
    /// </summary>
    public static GH_Colour ColourFromARGB(int a, int r, int g, int b)
    {
      return new GH_Colour(GH_GraphicsUtil.ColourARGB(a, r, g, b));
    }

    /// <summary>
    /// Channels in the unit range 0..1, scaled to 0..255 and clamped, e.g. 0.5 gives 128 and 1.2
    /// gives 255.
    /// </summary>
    public static GH_Colour ColourFromARGB(double a, double r, double g, double b)
    {
      return ColourFromARGB(ToByte(a), ToByte(r), ToByte(g), ToByte(b));
    }

    private static int ToByte(double unit)
    {
      return (int)Math.Round(Math.Max(0.0, Math.Min(1.0, unit)) * 255.0);
    }
  }
}
