// Plain stand-in of the host's API (RhinoCommon), written from its callers: a construction plane of a viewport.
using Rhino.Geometry;

namespace Rhino.DocObjects
{
  public class ConstructionPlane
  {
    public Plane Plane { get; set; } = Plane.WorldXY;
    public double GridSpacing { get; set; } = 1.0;
    public int GridLineCount { get; set; } = 70;
    public int ThickLineFrequency { get; set; } = 5;
    public bool ShowGrid { get; set; } = true;
    public bool ShowAxes { get; set; } = true;
    public System.Drawing.Color ThinLineColor { get; set; } = System.Drawing.Color.Gray;
    public System.Drawing.Color ThickLineColor { get; set; } = System.Drawing.Color.DimGray;
    public System.Drawing.Color GridXColor { get; set; } = System.Drawing.Color.DarkRed;
    public System.Drawing.Color GridYColor { get; set; } = System.Drawing.Color.DarkGreen;
  }
}
