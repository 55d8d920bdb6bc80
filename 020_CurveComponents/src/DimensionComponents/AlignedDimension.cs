/*
 * Builds an aligned dimension between two points, measured within a plane. The points are
 * projected onto the plane, and their distance becomes the label. Lines, arrows and text are laid
 * out along a line parallel to A→B at the given offset. The same measurement is also stored as a
 * native Rhino LinearDimension, which baking adds to the document. A near-zero distance leaves the
 * object empty and unbakeable.
 */
using System;
using Grasshopper.Kernel;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace DimensionComponents
{
  public class AlignedDimension : AbstractDimension
  {
    Rhino.Geometry.LinearDimension _dim;

    public AlignedDimension(Plane plane, Point3d A, Point3d B, double offset, string text, double size)
    {
      // Orient the dimension.
      if (offset < 0)
      {
        DimensionUtility.Flip(ref A, ref B);
        // A negative offset becomes a flip of the two points, so the sign chooses the side and the
        // magnitude sets the distance.
        offset = Math.Abs(offset);
      }

      // One can specify the dimension line. The size of the text is the abolute value of this.
      size = Math.Abs(size);

      // Project the points onto the plane before measurement.
      A = plane.ClosestPoint(A);
      B = plane.ClosestPoint(B);

      // dist1 is the distance between the projected points, and the format's {0} receives it; for
      // example "{0:0.00}" with 12.345 gives "12.35".
      double dist1 = A.DistanceTo(B);

      // When the projections coincide the constructor returns early, so no geometry is added and
      // _dim stays null.
      if (dist1 < 1e-12)
        return;

      // Format the text dimension according to the default provided or overriden value.
      text = string.Format(text, dist1);

      Vector3d xDirA = B - A;

      // In this local frame X runs from A to B and Y lies in the original plane perpendicular to
      // it. On WorldXY with A=(0,0,0), B=(10,0,0) and offset 2, Y is Z×(10,0,0)=(0,10,0), so the
      // dimension line runs from (0,2,0) to (10,2,0).
      plane = new Plane(A, xDirA, Vector3d.CrossProduct(plane.ZAxis, xDirA));

      double text_width = DimensionUtility.TextWidth(text, size);
      double total_width = DimensionUtility.TotalWidth(text_width, size, 2, size);
      // If the computed total width is less than the distance, the text sits inside and the
      // dimension line is split around it; otherwise the text goes outside.
      if (total_width < dist1)
      {
        var dimline = new Line(plane.PointAt(0, offset), xDirA);
        Point3d ptDot10, ptDot11, ptDot12, ptDot20;
        DimensionUtility.InteriorText(dimline, text_width, size, out ptDot10, out ptDot11, out ptDot12, out ptDot20);
        AddText(new RotatingText3D(new Line(ptDot11, ptDot12), text, size));

        AddLine(new Line(dimline.From, ptDot10));
        AddLine(new Line(dimline.To, ptDot20));

        // Extension lines run from each measured point to the dimension line and are passed to
        // Extend with 0 and 0.5*size.
        AddLine(new Line(A, dimline.From), 0, 0.5*size);
        AddLine(new Line(B, dimline.To), 0, 0.5*size);
        AddPart(new RotatingArrow(new Line(dimline.From, dimline.To), size, false));
        AddPart(new RotatingArrow(new Line(dimline.To, dimline.From), size, false));
      }
      else
      {
        var dimline = new Line(plane.PointAt(0, offset), xDirA);
        Point3d ptDot10, ptDot11, ptDot12, ptDot20;
        DimensionUtility.ExteriorText(dimline, text_width, size, out ptDot10, out ptDot11, out ptDot12, out ptDot20);
        AddText(new RotatingText3D(new Line(ptDot12, ptDot20), text, size));

        AddLine(new Line(ptDot10, ptDot11));

        AddLine(new Line(A, dimline.From), 0, 0.5*size);
        AddLine(new Line(B, dimline.To), 0, 0.5*size);
        // The arrows start at the ends and face away from the span, the reverse of the interior
        // case.
        AddPart(new RotatingArrow(new Line(dimline.From, -dimline.Direction), size, false));
        AddPart(new RotatingArrow(new Line(dimline.To, dimline.Direction), size, false));
      }

      Plane p = plane;
      p.Origin = A;
      // Rotates the frame's X axis onto B−A about A, so the native dimension's 2D points come out
      // as (0,0) and (distance,0).
      Transform xf2 = Transform.Rotation(p.XAxis, B - A, p.Origin);
      p.Transform(xf2);

      double u, v;
      p.ClosestParameter(A, out u, out v);
      var pt10 = new Point2d(u, v);

      p.ClosestParameter(B, out u, out v);
      var pt20 = new Point2d(u, v);

      // The label anchor sits midway between the points, raised by offset along the plane's Y
      // axis.
      Point2d ptText = 0.5*(pt10 + pt20) + new Vector2d(0, offset);

      _dim = new Rhino.Geometry.LinearDimension(p, pt10, pt20, ptText);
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
