// Plain stand-in of the host's API (RhinoCommon), written from its callers: a bitmap for drawing in viewports.
using System;
using System.Drawing;

namespace Rhino.Display
{
  public class DisplayBitmap : IDisposable
  {
    public DisplayBitmap(Bitmap bitmap) { }
    public void Dispose() { }
  }
}
