/*
 * Draws a leader-style marker: a line with an arrow and, when text is given, a label just past the
 * line's end showing the start point's coordinates. Baking rebuilds it as a Rhino leader from the
 * stored first line and the label text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace DimensionComponents
{
  public class MarkerDimension : AbstractDimension
  {
    public MarkerDimension(Line line, string text, double size)
    {
      Format = text;
      // Make sure line is space enough to drawn on.
      double dist = line.Length;
      // A line shorter than size is lengthened to exactly size along its direction, keeping the
      // start point.
      if (dist < size)
        line = new Line(line.From, line.UnitTangent*size);
      AddLine(line);

      // The arrow is added first, so it is _parts[0] and any text becomes _parts[1], which
      // BakeGeometry relies on.
      AddPart(new RotatingArrow(line, size, false));

      if (!string.IsNullOrWhiteSpace(text))
      {
        Vector3d xDir = line.UnitTangent;
        // {0}, {1} and {2} receive the X, Y and Z of the line's start; for example "({0}, {1},
        // {2})" with a start at (1,2,3) gives "(1, 2, 3)".
        text = string.Format(text, line.FromX, line.FromY, line.FromZ);

        AddText(new RotatingText3D(new Line(line.To + xDir*DimensionUtility.GapSize(size), xDir), text, size));
      }
    }

    public override bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
    {
      // Missing attributes are replaced by the document's defaults.
      if (null == att)
        att = doc.CreateDefaultAttributes();

      // _parts[1] is the text when present; with blank text there is no second part.
      var textPart = _parts.Skip(1).FirstOrDefault() as RotatingText3D;
      string text = textPart != null ? textPart.Text : string.Empty;

      // The leader plane is WorldXY rotated so X follows the line, then moved to the line start,
      // so the leader points come out as (0,0) and (length,0).
      Plane p = Plane.WorldXY;
      Vector3d q1 = p.XAxis;
      Vector3d q2 = _lines[0].Direction;
      Transform xf = Transform.Rotation(q1, q2, p.Origin);
      p.Transform(xf);
      p.Origin = _lines[0].From;
      var points_2d = new List<Point2d>();
      double u, v;
      p.ClosestParameter(_lines[0].From, out u, out v);
      points_2d.Add(new Point2d(u, v));
      p.ClosestParameter(_lines[0].To, out u, out v);
      points_2d.Add(new Point2d(u, v));

      obj_guid = doc.Objects.AddLeader(text, p, points_2d, att);
      return true;
    }

  }
}
