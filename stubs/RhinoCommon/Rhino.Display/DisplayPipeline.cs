// Plain stand-in of the host's API (RhinoCommon), written from its callers: the drawing pipeline of a viewport.
// This host shows no viewports: every draw call is accepted and draws nothing; sprite and false-colour mesh draws
// write one line to standard output. A view's Redraw draws one frame through the drawing hooks.
using System.Collections.Generic;
using System.Drawing;
using Rhino.Geometry;

namespace Rhino.Display
{
  public class DisplayPipeline
  {
    public static event System.EventHandler<CalculateBoundingBoxEventArgs> CalculateBoundingBox;
    public static event System.EventHandler<CalculateBoundingBoxEventArgs> CalculateBoundingBoxZoomExtents;
    public static event System.EventHandler<DrawEventArgs> PostDrawObjects;

    /// <summary>A picture of the viewport: blank, as nothing is drawn here.</summary>
    public static Bitmap DrawToBitmap(RhinoViewport viewport, int width, int height) { return new Bitmap(width, height); }

    internal DisplayPipeline(RhinoViewport viewport) { Viewport = viewport; }

    /// <summary>One frame of a viewport: the hooks are asked for their bounding box, then to draw.</summary>
    internal static void DrawFrame(RhinoViewport viewport)
    {
      DisplayPipeline display = new DisplayPipeline(viewport);
      CalculateBoundingBox?.Invoke(null, new CalculateBoundingBoxEventArgs(viewport, display));
      PostDrawObjects?.Invoke(null, new DrawEventArgs(viewport, display));
    }

    public RhinoViewport Viewport { get; }
    public DisplayPipelineAttributes DisplayPipelineAttributes { get; } = new DisplayPipelineAttributes();
    /// <summary>
    /// Both values are fixed here; in Rhino they follow the pipeline and its display mode.
    /// </summary>
    public bool SupportsShading { get { return true; } }
    public int DefaultCurveThickness { get { return 1; } }

    /// <summary>
    /// Ignored here, so later draw calls are not moved. In Rhino the pushed transform applies to
    /// geometry drawn until it is popped.
    /// </summary>
    public void PushModelTransform(Transform xform) { }
    public void PopModelTransform() { }
    public void EnableDepthWriting(bool enable) { }

    public void DrawLine(Line line, Color color) { }
    public void DrawLine(Line line, Color color, int thickness) { }
    public void DrawLine(Point3d from, Point3d to, Color color) { }
    public void DrawLine(Point3d from, Point3d to, Color color, int thickness) { }
    public void DrawLines(IEnumerable<Line> lines, Color color) { }
    public void DrawLines(IEnumerable<Line> lines, Color color, int thickness) { }
    public void DrawDottedLine(Line line, Color color) { }
    public void DrawDottedLine(Point3d from, Point3d to, Color color) { }
    public void DrawLineArrow(Line line, Color color, int thickness, double size) { }
    public void DrawArrow(Line line, Color color) { }
    public void DrawArrow(Line line, Color color, double screenSize, double relativeSize) { }
    public void DrawArrows(IEnumerable<Line> lines, Color color) { }
    public void DrawMarker(Point3d tip, Vector3d direction, Color color) { }
    public void DrawMarker(Point3d tip, Vector3d direction, Color color, int thickness, double size) { }
    public void DrawMarker(Point3d tip, Vector3d direction, Color color, int thickness, double size, double rotation) { }
    public void DrawPolyline(IEnumerable<Point3d> polyline, Color color, int thickness) { }
    public void DrawPolygon(IEnumerable<Point3d> points, Color color, bool filled) { }
    public void DrawPoint(Point3d point, Color color) { }
    public void DrawPoint(Point3d point, PointStyle style, int radius, Color color) { }
    public void DrawPoints(IEnumerable<Point3d> points, PointStyle style, int radius, Color color) { }
    public void DrawPointCloud(PointCloud cloud, int size) { }
    public void DrawCircle(Circle circle, Color color, int thickness) { }
    public void DrawArc(Arc arc, Color color) { }
    public void DrawArc(Arc arc, Color color, int thickness) { }
    public void DrawBox(Box box, Color color, int thickness) { }
    public void DrawCurve(Curve curve, Color color, int thickness) { }
    public void DrawCurvatureGraph(Curve curve, Color color, int hairScale, int hairDensity, int sampleDensity) { }
    public void DrawMeshWires(Mesh mesh, Color color) { }
    public void DrawMeshWires(Mesh mesh, Color color, int thickness) { }
    public void DrawMeshShaded(Mesh mesh, DisplayMaterial material) { }
    public void DrawMeshFalseColors(Mesh mesh) { System.Console.WriteLine("DrawMeshFalseColors: {0} vertices, {1} faces", mesh.Vertices.Count, mesh.Faces.Count); }
    public void DrawConstructionPlane(Rhino.DocObjects.ConstructionPlane constructionPlane) { }
    public void DrawDot(Point3d worldPosition, string text) { }
    public void Draw2dText(string text, Color color, Point3d worldPoint, bool middleJustified, int height) { }
    public void Draw3dText(Text3d text, Color color) { }
    public void DrawSprites(DisplayBitmap bitmap, DisplayBitmapDrawList items, float size, bool sizeInWorldSpace) { System.Console.WriteLine("DrawSprites: {0} sprites, size {1}", items.Count, size.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
    public void DrawObject(Rhino.DocObjects.RhinoObject rhinoObject, Transform xform) { }
  }
}
