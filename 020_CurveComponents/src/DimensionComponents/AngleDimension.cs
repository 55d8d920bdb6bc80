/*
 * Builds an angular dimension in Rhino in one of three ways: from a vertex and two arm points,
 * from a circle and two points projected onto it, or from an arc pushed out by an offset. Each
 * constructor fills the label pattern with the angle, keeps a Rhino AngularDimension for baking,
 * and builds separate preview geometry through the base class's Add methods. Layouts are tried in
 * order: text along the arc inside it, then text turned across the arc, then text outside past the
 * arc's midpoint, then arrows and text outside with extension lines.
 */
using System;
using System.Linq;
using Rhino;
using Rhino.Geometry;
using Rhino.Collections;
using Rhino.DocObjects;

namespace DimensionComponents
{
  public class AngleDimension : AbstractDimension
  {
    /// <summary>
    /// Stays null when a constructor returns before creating it, and BakeGeometry checks for that.
    /// </summary>
    Rhino.Geometry.AngularDimension _dim;

    /// <summary>
    /// M is the vertex and A and B lie on the arms. The arms are drawn at full length, but the
    /// guide arc's radius is 85% of the shorter arm: arms of 10 and 4 give a radius of 3.4.
    /// </summary>
    public AngleDimension(Rhino.Geometry.Point3d M, Rhino.Geometry.Point3d A, Rhino.Geometry.Point3d B, string text, double size, bool reflex)
    {
      // Format keeps the raw pattern; the local text is replaced below by the formatted label,
      // where {0} receives degrees and {1} radians.
      Format = text;
      size = Math.Abs(size);
      AddLine(new Line(M, A));
      AddLine(new Line(M, B));
      var length = 0.85 * Math.Min(M.DistanceTo(A), M.DistanceTo(B));

      // Coincident points leave only the arm lines, with no dimension created.
      if (length < 1e-12)
        return;

      var a = A - M;
      var b = B - M;

      // A result of 1 means the arms point the same way within 0.01 degrees, so there is no angle
      // to measure.
      if (a.IsParallelTo(b, RhinoMath.ToRadians(0.01)) == 1)
        return;

      a.Unitize();
      b.Unitize();
      a *= length;
      b *= length;
      // A and B are moved onto the guide radius so that both arc ends sit the same distance from
      // M.
      A = M + a;
      B = M + b;

      var plane = new Plane(M, a, b);
      // A result of -1 means the arms are opposite, so a and b cannot define a plane; a
      // perpendicular to a stands in as the plane's second axis.
      if (a.IsParallelTo(b, RhinoMath.ToRadians(0.01)) == -1)
      {
        var perp = a;
        perp.PerpendicularTo(a);
        plane = new Plane(M, a, perp);
      }
      // Measuring in the plane gives the angle going from a toward b, and the reflex option takes
      // the remainder of a full turn.
      var angle = Vector3d.VectorAngle(a, b, plane);
      if (reflex)
        angle = Rhino.RhinoMath.TwoPI - angle;

      var dir = a;
      // Turning a by 90 degrees about the normal gives the arc's tangent at A, heading toward b.
      // Reversing it sends the arc around the long side for a reflex angle.
      dir.Rotate(Rhino.RhinoMath.HalfPI, plane.ZAxis);
      if (reflex)
        dir.Reverse();

      var guide = new Arc(A, dir, B);

      var arcpoint = guide.PointAt(guide.AngleDomain.ParameterAt(0.5));
      var arctangent = guide.TangentAt(guide.AngleDomain.ParameterAt(0.5));
      text = String.Format(text, Rhino.RhinoMath.ToDegrees(angle), angle);

      // Only this object is baked; the preview parts below are built separately from guide.
      _dim = new Rhino.Geometry.AngularDimension(guide, 0.01);
      _dim.TextHeight = size;
      _dim.Text = text;

      var tw = DimensionUtility.TextWidth(text, size);
      var tt = DimensionUtility.TotalWidth(tw, size, 2, size);
      // The layout is chosen by comparing against 85% of the chord: with a chord of 10, text and
      // arrows must total less than 8.5 to sit inside.
      if (tt < 0.85 * A.DistanceTo(B))
      {
        Point3d p0, p1, p2, p3;
        // p1 to p2 carries the text, and the two arc pieces run from each end of the guide to p0
        // and to p3, leaving a gap for the label.
        DimensionUtility.InteriorText(guide, tw, size, out p0, out p1, out p2, out p3);

        AddText(new RotatingText3D(new Line(p1, p2), text, size));
        AddArc(new Arc(guide.StartPoint, guide.TangentAt(guide.StartAngle), p0));
        // The reversed end tangent makes this piece start at the end point and run back along the
        // guide toward p3.
        AddArc(new Arc(guide.EndPoint, -guide.TangentAt(guide.EndAngle), p3));
        AddPart(new RotatingArrow(new Line(A, guide.TangentAt(guide.StartAngle)), size, false));
        AddPart(new RotatingArrow(new Line(B, -guide.TangentAt(guide.EndAngle)), size, false));
      }
      else
      {
        Point3d p0, p1, p2, p3;
        // In the exterior layout, p0 and p1 lie beyond the ends, the arrows point outward toward
        // them, and the text sits on p2 to p3.
        DimensionUtility.ExteriorText(guide, tw, size, out p0, out p1, out p2, out p3);
        AddArc(guide);
        AddLine(new Line(p0, guide.StartPoint));
        AddLine(new Line(p1, guide.EndPoint));
        AddArrow(guide.StartPoint, p0 - guide.StartPoint, size, false);
        AddArrow(guide.EndPoint, p1 - guide.EndPoint, size, false);

        AddText(new RotatingText3D(new Line(p2, p3), text, size));
      }
    }

    /// <summary>
    /// A and B are projected onto the circle. The arc runs from p in the circle's tangent direction
    /// at p round to q.
    /// </summary>
    public AngleDimension(Rhino.Geometry.Circle guide, Rhino.Geometry.Point3d A, Rhino.Geometry.Point3d B, string text, double size)
    {
      Format = text;
      size = Math.Abs(size);
      // A zero-radius circle yields nothing, and _dim stays null.
      if (guide.Radius <= 1e-12)
        return;

      var O = guide.Center;
      var p = guide.ClosestPoint(A);
      var q = guide.ClosestPoint(B);

      AddLine(new Line(A, p), 0.0, 0.5 * size);
      AddLine(new Line(B, q), 0.0, 0.5 * size);
      var u = A - O;
      var v = B - O;

      // If both points project to the same spot, only the extension lines remain.
      if (p.DistanceTo(q) < 1e-12)
        return;

      double t;
      guide.ClosestParameter(p, out t);
      var n = guide.TangentAt(t);

      var arc = new Arc(p, n, q);

      text = String.Format(text, Rhino.RhinoMath.ToDegrees(arc.Angle), arc.Angle);

      _dim = new Rhino.Geometry.AngularDimension(arc, 0.01);
      _dim.TextHeight = size;
      _dim.Text = text;

      var tw = DimensionUtility.TextWidth(text, size);
      var tt = DimensionUtility.TotalWidth(tw, size, 2, size);

      if (tt < 0.9 * arc.Length)
      {
        Point3d p0, p1, p2, p3;
        DimensionUtility.InteriorText(arc, tw, size, out p0, out p1, out p2, out p3);
        AddText(new RotatingText3D(new Line(p1, p2), text, size));
        AddArc(new Arc(arc.StartPoint, arc.TangentAt(arc.StartAngle), p0));
        AddArc(new Arc(arc.EndPoint, -arc.TangentAt(arc.EndAngle), p3));
        AddPart(new RotatingArrow(new Line(arc.StartPoint, arc.TangentAt(arc.StartAngle)), size, false));
        AddPart(new RotatingArrow(new Line(arc.EndPoint, -arc.TangentAt(arc.EndAngle)), size, false));
      }
      else
      {
        // Second try: only the text height is reserved along the arc, because the label will stand
        // across it.
        var th = DimensionUtility.TextHeight(text, size);
        tt = DimensionUtility.TotalWidth(th, size, 2, size);
        if (tt < 0.9 * arc.Length)
        {
          Point3d p0, p1, p2, p3;
          DimensionUtility.InteriorText(arc, th, size, out p0, out p1, out p2, out p3);
          var line = new Line(p1, p2);
          // The line is stretched by half the width-minus-height at each end, so its length equals
          // the text width: height 2 and width 6 extend each end by 2. It is then turned 90
          // degrees about its midpoint.
          line.Extend(0.5 * (tw - th), 0.5 * (tw - th));
          line.Transform(Transform.Rotation(Rhino.RhinoMath.HalfPI, guide.Normal, line.PointAt(0.5)));
          AddText(new RotatingText3D(line, text, size));
          AddArc(new Arc(arc.StartPoint, arc.TangentAt(arc.StartAngle), p0));
          AddArc(new Arc(arc.EndPoint, -arc.TangentAt(arc.EndAngle), p3));
          AddPart(new RotatingArrow(new Line(arc.StartPoint, arc.TangentAt(arc.StartAngle)), size, false));
          AddPart(new RotatingArrow(new Line(arc.EndPoint, -arc.TangentAt(arc.EndAngle)), size, false));
        }
        else
        {
          // Third try: if the arrows alone fit within 105% of the arc length, the label goes
          // outside, one size beyond the arc midpoint and pointing away from the center.
          tt = DimensionUtility.TotalWidth(0, size, 2, size);
          if (tt < 1.05 * arc.Length)
          {
            var n1 = arc.MidPoint - guide.Center;
            n1.Unitize();
            // This line starts at the offset point and runs one unit along the outward direction.
            var line = new Line(arc.MidPoint + size * n1, n1);
            AddText(new RotatingText3D(line, text, size));
            AddArc(arc);
            AddPart(new RotatingArrow(new Line(arc.StartPoint, arc.TangentAt(arc.StartAngle)), size, false));
            AddPart(new RotatingArrow(new Line(arc.EndPoint, -arc.TangentAt(arc.EndAngle)), size, false));
          }
          else
          {
            // Last resort: the arrows point outward with extension lines, and the text sits off
            // the arc.
            Point3d p0, p1, p2, p3;
            DimensionUtility.ExteriorText(arc, tw, size, out p0, out p1, out p2, out p3);

            AddArc(arc);
            AddLine(new Line(p0, arc.StartPoint));
            AddLine(new Line(p1, arc.EndPoint));
            AddArrow(arc.StartPoint, p0 - arc.StartPoint, size, false);
            AddArrow(arc.EndPoint, p1 - arc.EndPoint, size, false);

            AddText(new RotatingText3D(new Line(p2, p3), text, size));
          }
        }
      }
    }

    /// <summary>
    /// The dimension to bake is built from the unshifted guide before the radius check, so it
    /// exists even when no preview is drawn.
    /// </summary>
    public AngleDimension(Rhino.Geometry.Arc guide, double offset, string text, double size)
    {
      Format = text;
      text = String.Format(text, Rhino.RhinoMath.ToDegrees(guide.Angle), guide.Angle);
      size = Math.Abs(size);

      _dim = new Rhino.Geometry.AngularDimension(guide, offset);
      _dim.TextHeight = size;
      _dim.Text = text;

      var arc = guide;
      // arc is a separate struct value, so guide keeps its radius. A negative offset shrinks the
      // arc: a radius of 5 with an offset of -6 gives -1 and returns early.
      arc.Radius += offset;
      if (arc.Radius <= 1e-12)
        return;

      AddLine(new Line(guide.StartPoint, arc.StartPoint), 0.0, 0.5 * size);
      AddLine(new Line(guide.EndPoint, arc.EndPoint), 0.0, 0.5 * size);
      var u = guide.StartPoint - guide.Center;
      var v = guide.EndPoint - guide.Center;

      u.Rotate(Rhino.RhinoMath.HalfPI, guide.Plane.ZAxis);
      v.Rotate(Rhino.RhinoMath.HalfPI, guide.Plane.ZAxis);

      var tw = DimensionUtility.TextWidth(text, size);
      var tt = DimensionUtility.TotalWidth(tw, size, 2, size);
      if (tt < 0.9 * arc.Length)
      {
        Point3d p0, p1, p2, p3;
        DimensionUtility.InteriorText(arc, tw, size, out p0, out p1, out p2, out p3);
        AddText(new RotatingText3D(new Line(p1, p2), text, size));
        AddArc(new Arc(arc.StartPoint, arc.TangentAt(arc.StartAngle), p0));
        AddArc(new Arc(arc.EndPoint, -arc.TangentAt(arc.EndAngle), p3));
        AddPart(new RotatingArrow(new Line(arc.StartPoint, arc.TangentAt(arc.StartAngle)), size, false));
        AddPart(new RotatingArrow(new Line(arc.EndPoint, -arc.TangentAt(arc.EndAngle)), size, false));
      }
      else
      {
        var th = DimensionUtility.TextHeight(text, size);
        tt = DimensionUtility.TotalWidth(th, size, 2, size);
        if (tt < 0.9 * arc.Length)
        {
          Point3d p0, p1, p2, p3;
          DimensionUtility.InteriorText(arc, th, size, out p0, out p1, out p2, out p3);
          var line = new Line(p1, p2);
          line.Extend(0.5 * (tw - th), 0.5 * (tw - th));
          line.Transform(Transform.Rotation(Rhino.RhinoMath.HalfPI, guide.Plane.ZAxis, line.PointAt(0.5)));
          AddText(new RotatingText3D(line, text, size));
          AddArc(new Arc(arc.StartPoint, arc.TangentAt(arc.StartAngle), p0));
          AddArc(new Arc(arc.EndPoint, -arc.TangentAt(arc.EndAngle), p3));
          AddPart(new RotatingArrow(new Line(arc.StartPoint, arc.TangentAt(arc.StartAngle)), size, false));
          AddPart(new RotatingArrow(new Line(arc.EndPoint, -arc.TangentAt(arc.EndAngle)), size, false));
        }
        else
        {
          tt = DimensionUtility.TotalWidth(0, size, 2, size);
          if (tt < 1.05 * arc.Length)
          {
            var n4 = arc.MidPoint - guide.Center;
            n4.Unitize();
            var line = new Line(arc.MidPoint + size * n4, n4);
            AddText(new RotatingText3D(line, text, size));
            AddArc(arc);
            AddPart(new RotatingArrow(new Line(arc.StartPoint, arc.TangentAt(arc.StartAngle)), size, false));
            AddPart(new RotatingArrow(new Line(arc.EndPoint, -arc.TangentAt(arc.EndAngle)), size, false));
          }
          else
          {
            Point3d p0, p1, p2, p3;
            DimensionUtility.ExteriorText(arc, tw, size, out p0, out p1, out p2, out p3);

            AddArc(arc);
            AddLine(new Line(p0, arc.StartPoint));
            AddLine(new Line(p1, arc.EndPoint));
            AddArrow(arc.StartPoint, p0 - arc.StartPoint, size, false);
            AddArrow(arc.EndPoint, p1 - arc.EndPoint, size, false);

            AddText(new RotatingText3D(new Line(p2, p3), text, size));
          }
        }
      }
    }

    /// <summary>
    /// Null when construction ended before a dimension was created.
    /// </summary>
    public override Rhino.Geometry.AnnotationBase RhinoDimension
    {
      get { return _dim; }
    }

    /// <summary>
    /// Adds the stored dimension to the document with the given attributes and returns its id. It
    /// returns false with an empty Guid when there is no dimension.
    /// </summary>
    public override bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
    {
      if (_dim == null)
      {
        obj_guid = Guid.Empty;
        return false;
      }
      else
      {
        obj_guid = doc.Objects.AddAngularDimension(_dim, att);
        return true;
      }
    }
  }
}
