// Plain stand-in of the host's API (RhinoCommon), written from its callers: a view of the document. Nothing is
// shown: the view holds its viewport; Redraw runs one frame through the drawing hooks.
using System;
using System.Drawing;

namespace Rhino.Display
{
  public class RhinoView
  {
    internal RhinoView(RhinoDoc doc, string name)
    {
      Document = doc;
      MainViewport = new RhinoViewport(this, name);
      ActiveViewport = MainViewport;
    }
    public static event EventHandler<ViewEventArgs> SetActive;
    /// <summary>A picture of the view: blank, as nothing is drawn here.</summary>
    public Bitmap CaptureToBitmap(Size size) { return new Bitmap(size.Width, size.Height); }
    public static bool EnableDrawing { get; set; } = true;
    /// <summary>Draws one frame of the active viewport.</summary>
    public void Redraw() { if (EnableDrawing) DisplayPipeline.DrawFrame(ActiveViewport); }
    public RhinoDoc Document { get; }
    public RhinoViewport MainViewport { get; }
    public RhinoViewport ActiveViewport { get; }
    public Rectangle ScreenRectangle { get { return new Rectangle(0, 0, MainViewport.Size.Width, MainViewport.Size.Height); } }
  }
}
