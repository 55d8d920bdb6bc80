/*
 * Measures two points along a given line. Both points are projected onto the line, taken as
 * infinite. The projected span is drawn with arrows and a label, and extension lines join any
 * point off the line to its projection. The format string is given both the projected distance and
 * the direct distance. A native LinearDimension built on a plane through all four points is kept
 * for baking. Invalid input, a zero-length line or coincident points leave it without a native
 * dimension.
 */
using System;
using Grasshopper.Kernel;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace DimensionComponents
{
  public class LinearDimension : AbstractDimension
  {
    Rhino.Geometry.LinearDimension _dim;

    public LinearDimension(Point3d A, Point3d B, Line line, string text, double size)
    {
      Format = text;

      if (!line.IsValid || line.Length == 0)
        return;

      if (!A.IsValid || !B.IsValid)
        return;

      // Orient the dimension.
      if (size < 0)
      {
        DimensionUtility.Flip(ref A, ref B);
        // A negative size flips the points and is then used as a positive text size.
        size = Math.Abs(size);
      }

      // Project the points onto the line before measurement.
      Point3d A2 = line.ClosestPoint(A, false);
      // The false argument lets a projection fall outside the segment, so points beyond the line's
      // ends still land on its extension.
      Point3d B2 = line.ClosestPoint(B, false);

      double dist1 = A.DistanceTo(B);
      // {0} gets dist2, the span along the line, and {1} gets dist1, the direct distance. With the
      // line on the X axis, A=(0,0,0) and B=(3,4,0) project to (0,0,0) and (3,0,0), giving 3 and
      // 5.
      double dist2 = A2.DistanceTo(B2);

      if (dist1 < 1e-12)
        return;

      // Format the text dimension according to the default provided or overriden value.
      text = string.Format(text, dist2, dist1);

      // Extension lines are added only for points that lie off the line.
      if (A.DistanceTo(A2) > 1e-12)
        AddLine(new Line(A, A2), 0, 0.5*size);
      if (B.DistanceTo(B2) > 1e-12)
        AddLine(new Line(B, B2), 0, 0.5*size);

      // The line is replaced by the projected span, so the label and arrows cover only that part.
      line.From = A2;
      line.To = B2;

      double length = line.Length;
      // When the projections coincide the constructor stops here, keeping any extension lines but
      // adding no label, arrows or native dimension.
      if (length < 1e-12)
        return;

      double text_width = DimensionUtility.TextWidth(text, size);
      double total_width = DimensionUtility.TotalWidth(text_width, size, 2, size);
      // If the label and its margins exceed the span, the text goes outside and the arrows face
      // outward; otherwise the line is split around the text.
      if (total_width > length)
      {
        Point3d ptDot10, ptDot11, ptDot12, ptDot20;
        DimensionUtility.ExteriorText(line, text_width, size, out ptDot10, out ptDot11, out ptDot12, out ptDot20);
        AddText(new RotatingText3D(new Line(ptDot12, ptDot20), text, size));

        AddLine(new Line(ptDot10, ptDot11));
        AddPart(new RotatingArrow(new Line(A2, -line.Direction), size, false));
        AddPart(new RotatingArrow(new Line(B2, line.Direction), size, false));
      }
      else
      {
        Point3d ptDot10, ptDot11, ptDot12, ptDot20;
        DimensionUtility.InteriorText(line, text_width, size, out ptDot10, out ptDot11, out ptDot12, out ptDot20);
        AddText(new RotatingText3D(new Line(ptDot11, ptDot12), text, size));

        AddLine(new Line(A2, ptDot10));
        AddLine(new Line(B2, ptDot20));
        AddPart(new RotatingArrow(new Line(A2, line.Direction), size, false));
        AddPart(new RotatingArrow(new Line(B2, -line.Direction), size, false));
      }

      Plane plane;
      // The plane is fitted to both projections and both original points, then rotated about A2 so
      // X follows B2−A2. The native dimension uses the original A and B as its points and the
      // midpoint of the projected span as its text anchor.
      Plane.FitPlaneToPoints(new[] {A2, B2, A, B}, out plane);
      plane.Origin = A2;
      Transform xf2 = Transform.Rotation(plane.XAxis, B2 - A2, plane.Origin);
      plane.Transform(xf2);

      double u, v;
      plane.ClosestParameter(A, out u, out v);
      var pt10 = new Point2d(u, v);
      plane.ClosestParameter(B, out u, out v);
      var pt20 = new Point2d(u, v);
      plane.ClosestParameter(0.5*(A2 + B2), out u, out v);
      var ptText = new Point2d(u, v);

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
