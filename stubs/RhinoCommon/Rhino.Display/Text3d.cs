// Plain stand-in of the host's API (RhinoCommon), written from its callers: a text placed on a plane in 3D, to
// be drawn in viewports. Its box is the plain estimate of 0.6 height per character.
using System;
using Rhino.Geometry;

namespace Rhino.Display
{
  public class Text3d : IDisposable
  {
    public Text3d(string text) : this(text, Plane.WorldXY, 1.0) { }
    public Text3d(string text, Plane plane, double height) { Text = text; TextPlane = plane; Height = height; }
    public string Text { get; set; }
    public Plane TextPlane { get; set; }
    public double Height { get; set; }
    public BoundingBox BoundingBox
    {
      get
      {
        var lines = (Text ?? "").Split('\n');
        double width = 0;
        foreach (var l in lines) width = Math.Max(width, 0.6 * Height * l.Length);
        var p = TextPlane;
        return new BoundingBox(new[] { p.Origin, p.PointAt(width, -Height * (lines.Length - 1)), p.PointAt(width, Height) });
      }
    }
    public void Dispose() { }
  }
}
