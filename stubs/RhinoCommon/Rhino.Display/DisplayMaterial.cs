// Plain stand-in of the host's API (RhinoCommon), written from its callers: a shading material of the display.
using System.Drawing;

namespace Rhino.Display
{
  public class DisplayMaterial
  {
    public DisplayMaterial() { }
    public DisplayMaterial(DisplayMaterial other)
      : this(other.Diffuse, other.Specular, other.Ambient, other.Emission, other.Shine, other.Transparency) { }
    public DisplayMaterial(Color diffuse, double transparency) { Diffuse = diffuse; Transparency = transparency; }
    public DisplayMaterial(Color diffuse, Color specular, Color ambient, Color emission, double shine, double transparency)
    {
      Diffuse = diffuse; Specular = specular; Ambient = ambient; Emission = emission; Shine = shine; Transparency = transparency;
    }
    public Color Diffuse { get; set; } = Color.White;
    public Color Specular { get; set; } = Color.White;
    public Color Ambient { get; set; } = Color.Black;
    public Color Emission { get; set; } = Color.Black;
    public double Shine { get; set; }
    public double Transparency { get; set; }
  }
}
