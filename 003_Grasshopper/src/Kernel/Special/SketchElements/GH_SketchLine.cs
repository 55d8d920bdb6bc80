/*
 * Declares GH_SketchLine with no members, so it carries no state or behaviour.
 */
using System.Drawing.Drawing2D;
using GH_IO;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Special.SketchElements
{
  public class GH_SketchLine
  {
  }
}
