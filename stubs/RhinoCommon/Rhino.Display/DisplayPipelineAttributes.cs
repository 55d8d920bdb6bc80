// Plain stand-in of the host's API (RhinoCommon), written from its callers: the display settings of a pipeline.
using System.Drawing;

namespace Rhino.Display
{
  public class DisplayPipelineAttributes
  {
    public Color ObjectColor { get; } = Color.Black;
  }
}
