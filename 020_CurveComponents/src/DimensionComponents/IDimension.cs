/*
 * Contract for bakeable dimension data that reports its bounds, moves between planes, draws itself
 * and exposes a Rhino annotation.
 */
using Rhino.Geometry;
using Rhino.Display;
using Grasshopper.Kernel;
using Rhino.Render;
using System.Drawing;

namespace DimensionComponents
{
  public interface IDimension : IGH_BakeAwareData
  {
    BoundingBox BoundingBox { get; }
    void Remap(Plane fromPlane, Plane toPlane);
    void Draw(DisplayPipeline display, RhinoViewport viewport, Color color);
    AnnotationBase RhinoDimension { get; }

  }
}
