// Plain stand-in of the host's API (RhinoCommon), written from its callers: a render material
// of the document.
using System.Drawing;

namespace Rhino.DocObjects
{
  public class Material
  {
    public Color DiffuseColor { get; set; } = Color.White;
    public Color AmbientColor { get; set; } = Color.Black;
    public Color SpecularColor { get; set; } = Color.White;
    public Color EmissionColor { get; set; } = Color.Black;
    public double Shine { get; set; }
    public double Transparency { get; set; }
  }
}
