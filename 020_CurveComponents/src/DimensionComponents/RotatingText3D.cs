/*
 * A text label anchored on an axis line that re-orients itself on every draw to face the camera
 * and read left to right on screen. Its size comes from the text's extents when laid on WorldXY.
 * Remap moves only the axis. It draws but does not bake and has no native annotation.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace DimensionComponents
{
  public class RotatingText3D : IDimension, IGH_BakeAwareData
  {
    double _width;
    double _height;
    readonly Text3d _text;
    AnnotationBase IDimension.RhinoDimension
    {
      get { return null; }
    }
    public double Width
    {
      get { return _width; }
    }
    public double Height
    {
      get { return _height; }
    }
    public string Text
    {
      get { return _text.Text; }
    }
    public BoundingBox BoundingBox
    {
      get
      {
        // The box spans Width from the axis start along the axis and is then inflated by Height in
        // every direction.
        var line = new Line(_axis.From, _axis.UnitTangent*Width);
        BoundingBox box = line.BoundingBox;
        box.Inflate(Height);
        return box;
      }
    }

    Line _axis;
    public RotatingText3D(Line axis, string text, double size)
    {
      // Blank text leaves _text null and the axis at its default, and Draw then returns without
      // drawing.
      if (string.IsNullOrWhiteSpace(text))
        return;
      _axis = axis;
      _text = new Text3d(text, Plane.WorldXY, size);

      BoundingBox box = _text.BoundingBox;
      // Width and height are the X and Y extents of the text laid on WorldXY at the given size.
      _width = box.Diagonal.X;
      _height = box.Diagonal.Y;
    }

    public void Remap(Plane fromPlane, Plane toPlane)
    {
      var xform = Transform.PlaneToPlane(fromPlane, toPlane);
      _axis.Transform(xform);
    }

    bool IGH_BakeAwareData.BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
    {
      obj_guid = Guid.Empty;
      return false;
    }

    public void Draw(DisplayPipeline display, RhinoViewport viewport, Color color)
    {
      if (_text == null)
        return;

      var xAxis = new Line(_axis.From, _axis.UnitTangent*Width);
      Point2d p0 = viewport.WorldToClient(xAxis.From);
      Point2d p1 = viewport.WorldToClient(xAxis.To);
      // If the axis end appears left of its start on screen, the axis is reversed so the text
      // reads left to right.
      if (p0.X > p1.X)
        xAxis.Flip();

      Vector3d xDir = xAxis.Direction;
      Vector3d camToPoint = DimensionUtility.ViewVector(viewport, xAxis.From);
      // Drawing is skipped when the axis is within 0.5° of the view direction, because the cross
      // product below would give no usable Y axis.
      if (xDir.IsParallelTo(camToPoint, RhinoMath.ToRadians(0.5)) != 0)
        return;
      Vector3d yDir = Vector3d.CrossProduct(xDir, camToPoint);
      if (!yDir.IsValid)
        return;
      var plane = new Plane(xAxis.From, xDir, yDir);
      // Moves the baseline down by half the height and back up by a tenth of the text height,
      // placing the text roughly centered on the axis.
      plane.Origin = plane.PointAt(0, -0.5*Height + 0.1*_text.Height);
      _text.TextPlane = plane;
      display.Draw3dText(_text, color);
    }
  }
}
