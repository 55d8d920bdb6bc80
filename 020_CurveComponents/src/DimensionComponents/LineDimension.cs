/*
 * Dimensions the length of a single line, filling the format string with that length. The label is
 * placed inside the line when it fits, and otherwise outside with the arrows reversed. Arrows are
 * drawn with ticks. A native LinearDimension built on a plane along the line is kept for baking. A
 * line shorter than 1e-12 leaves everything empty.
 */
using System;
using Grasshopper.Kernel;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace DimensionComponents
{
  public class LineDimension : AbstractDimension
  {
    private Rhino.Geometry.LinearDimension _dim;

    public LineDimension(Line line, string text, double size)
    {
      // The raw format is stored before the early return, so a degenerate line still keeps it.
      Format = text;
      double length = line.Length;
      if (length < 1e-12)
        return;
      // {0} receives the line length.
      text = string.Format(text, length);

      Point3d ptA = line.From;
      Point3d ptB = line.To;
      Vector3d direction = line.UnitTangent;

      double text_width = DimensionUtility.TextWidth(text, size);
      double total_width = DimensionUtility.TotalWidth(text_width, size, 2, size);
      // Exterior case: the label and its margins are wider than the line, so the text goes beyond
      // the end, a line joins the outside points, and the arrows at A and B face away from each
      // other.
      if (total_width > length)
      {
        Point3d ptDot10, ptDot11, ptDot12, ptDot20;
        DimensionUtility.ExteriorText(line, text_width, size, out ptDot10, out ptDot11, out ptDot12, out ptDot20);
        AddText(new RotatingText3D(new Line(ptDot12, ptDot20), text, size));

        AddLine(new Line(ptDot10, ptDot11));
        AddArrow(ptA, -direction, size, true);
        AddArrow(ptB, direction, size, true);
      }
      else
      {
        Point3d ptDot10, ptDot11, ptDot12, ptDot20;
        DimensionUtility.InteriorText(line, text_width, size, out ptDot10, out ptDot11, out ptDot12, out ptDot20);
        AddText(new RotatingText3D(new Line(ptDot11, ptDot12), text, size));

        // Interior case: the line is split around the label, and each arrow faces along the line
        // toward the opposite end.
        AddLine(new Line(ptA, ptDot10));
        AddLine(new Line(ptB, ptDot20));
        AddArrow(ptA, direction, size, true);
        AddArrow(ptB, -direction, size, true);
      }

      Plane plane;
      Plane.FitPlaneToPoints(new[] {ptA, ptB}, out plane);
      // Rotates the fitted plane so its X axis follows the line direction; the text anchor is the
      // midpoint of the two 2D end points.
      Transform xf2 = Transform.Rotation(plane.XAxis, line.Direction, plane.Origin);
      plane.Transform(xf2);

      double u, v;
      plane.ClosestParameter(ptA, out u, out v);
      var pt10 = new Point2d(u, v);
      plane.ClosestParameter(ptB, out u, out v);
      var pt20 = new Point2d(u, v);
      Point2d ptText = 0.5*(pt10 + pt20);

      _dim = new Rhino.Geometry.LinearDimension(plane, pt10, pt20, ptText);
      _dim.Text = text;
      _dim.TextHeight = size;
    }

    public override AnnotationBase RhinoDimension
    {
      get { return _dim; }
    }

    public override bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
    {
      if (null == _dim)
      {
        obj_guid = Guid.Empty;
        return false;
      }
      obj_guid = doc.Objects.AddLinearDimension(_dim, att);
      return true;
    }
  }
}
