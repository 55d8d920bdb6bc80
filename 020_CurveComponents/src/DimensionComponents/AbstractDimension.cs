/*
 * Base for the dimension objects. A subclass constructor fills three lists through the protected
 * Add helpers: lines, arcs, and nested IDimension parts such as arrows and text. The public
 * members then act on all three lists together. Draw renders them in one color, Remap moves them
 * between planes, and BoundingBox unions their extents. Baking and the native annotation are off
 * by default, and subclasses override them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace DimensionComponents
{
  public abstract class AbstractDimension : IDimension, IGH_BakeAwareData
  {
    /// <summary>
    /// Arcs and lines are stored as values, while nested parts are objects that draw, remap and
    /// bound themselves.
    /// </summary>
    protected readonly List<Arc> _arcs = new List<Arc>();
    protected readonly List<Line> _lines = new List<Line>();
    protected readonly List<IDimension> _parts = new List<IDimension>();

    protected AbstractDimension()
    {
    }

    public BoundingBox BoundingBox
    {
      get
      {
        // Starts empty, so with no lines, arcs or parts the empty box is what is returned.
        BoundingBox bbox = BoundingBox.Empty;
        foreach (IDimension part in _parts)
          bbox.Union(part.BoundingBox);
        foreach (Line line in _lines)
          bbox.Union(line.BoundingBox);
        foreach (Arc arc in _arcs)
          bbox.Union(arc.BoundingBox());
        return bbox;
      }
    }
    /// <summary>
    /// Some subclasses store the raw format string here before filling it with measured values.
    /// </summary>
    public string Format { get; set; }

    protected void AddArc(Arc arc)
    {
      _arcs.Add(arc);
    }
    public virtual AnnotationBase RhinoDimension
    {
      get { return null; }
    }
    protected void AddLine(Line line)
    {
      _lines.Add(line);
    }
    /// <summary>
    /// Passes the line and both amounts to DimensionUtility.Extend and stores the result; the
    /// dimension classes use 0 and 0.5*size for extension lines.
    /// </summary>
    protected void AddLine(Line line, double extendStart, double extendEnd)
    {
      line = DimensionUtility.Extend(line, extendStart, extendEnd);
      _lines.Add(line);
    }

    protected void AddLine(Point3d from, Vector3d span)
    {
      AddLine(new Line(from, span));
    }
    protected void AddLine(Point3d from, Vector3d direction, double length)
    {
      AddLine(new Line(from, direction, length));
    }
    /// <summary>
    /// Null parts are ignored, so callers can pass a possibly null object without checking.
    /// </summary>
    protected void AddPart(IDimension part)
    {
      if (null == part)
        return;
      _parts.Add(part);
    }
    /// <summary>
    /// Text goes into the same parts list as arrows, so it is drawn, remapped and bounded with
    /// them; null text is skipped.
    /// </summary>
    protected void AddText(RotatingText3D text)
    {
      if (null == text)
        return;
      _parts.Add(text);
    }
    /// <summary>
    /// The arrow is built from a line that starts at point and spans direction, so the length of
    /// the direction vector sets the length of that line.
    /// </summary>
    protected void AddArrow(Point3d point, Vector3d direction, double size, bool drawTick)
    {
      var arrow = new RotatingArrow(new Line(point, direction), size, drawTick);
      AddPart(arrow);
    }

    public void Remap(Plane fromPlane, Plane toPlane)
    {
      // Line and Arc are structures, so each element is copied out, transformed and written back;
      // transforming only the copy would leave the list unchanged.
      var xform = Transform.PlaneToPlane(fromPlane, toPlane);
      for (int i = 0; i < _lines.Count; i++)
      {
        Line line = _lines[i];
        line.Transform(xform);
        _lines[i] = line;
      }
      for (int i = 0; i < _arcs.Count; i++)
      {
        Arc arc = _arcs[i];
        arc.Transform(xform);
        _arcs[i] = arc;
      }
      foreach (IDimension part in _parts)
      {
        part.Remap(fromPlane, toPlane);
      }
    }

    /// <summary>
    /// The viewport is handed on to the parts so they can orient themselves to the view.
    /// </summary>
    public void Draw(DisplayPipeline display, RhinoViewport viewport, Color color)
    {
      foreach (var arc in _arcs)
        display.DrawArc(arc, color);
      foreach (var line in _lines)
        display.DrawLine(line, color);
      foreach (var part in _parts)
        part.Draw(display, viewport, color);
    }
    protected static string FormatToFormula(string format)
    {
      return format;
    }
    /// <summary>
    /// Default for composite dimensions that have no native Rhino object: nothing is added,
    /// Guid.Empty is returned and the result is false.
    /// </summary>
    public virtual bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
    {
      obj_guid = Guid.Empty;
      return false;
    }
  }
}
