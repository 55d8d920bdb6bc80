/*
 * Declares GH_SketchEllipse with no members, so it carries no state or behaviour.
 */
using GH_IO;
using GH_IO.Serialization;
using System.Drawing.Drawing2D;

namespace Grasshopper.Kernel.Special.SketchElements
{
  public class GH_SketchEllipse
  {
  }
}
