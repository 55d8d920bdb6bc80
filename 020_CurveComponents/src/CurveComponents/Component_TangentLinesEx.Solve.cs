using System;

using Rhino.Geometry;

namespace CurveComponents
{
  public partial class Component_TangentLinesEx
  {
    /// <summary> Find external tangents between circles. </summary>
    public static bool SolveExteriorTangents(Circle circle0, Circle circle1, out Line tan0, out Line tan1, out string failure)
    {
      tan0 = Line.Unset; tan1 = Line.Unset;
      failure = null;

      double r0 = circle0.Radius;
      double r1 = circle1.Radius;
      double distance = circle0.Center.DistanceTo(circle1.Center);
      // Exterior tangents exist unless one circle lies inside the other (touching inside
      // included): the radius difference must be strictly less than the centre distance.
      if (Math.Abs(r0 - r1) >= distance)
      {
        if (r0 >= r1)
          failure = "Circle B is contained in circle A, no external tangents are possible";
        else
          failure = "Circle A is contained in circle B, no external tangents are possible";
        return false;
      }

      // Solving in a canonical frame: circle 0 at the world origin, circle 1 on +X at the real
      // centre distance.
      var c0 = new Circle(Plane.WorldXY, r0);
      var c1 = new Circle(Plane.WorldXY, r1); c1.Center = new Point3d(distance, 0.0, 0.0);
      // Both tangent points lie on the same side, along the same direction from their centres;
      // that direction makes an angle with +X whose cosine is (r0 - r1) / distance. Equal radii
      // give 90 degrees.
      double cos_angle_t = (r0 - r1) / distance;
      if (cos_angle_t <= -1.0) { cos_angle_t = -1.0; }
      else if (cos_angle_t >= 1.0) { cos_angle_t = +1.0; }
      double angle_t_01 = Math.Acos(cos_angle_t);

      tan0.From = c0.PointAt(angle_t_01);
      tan0.To = c1.PointAt(angle_t_01);

      tan1.From = c0.PointAt(-angle_t_01);
      tan1.To = c1.PointAt(-angle_t_01);

      // Maps the canonical result into circle 0's plane.
      if (circle0.Plane != Plane.WorldXY)
      {  // Transform back.
        var world2circle0 = Transform.ChangeBasis(circle0.Plane, Plane.WorldXY);
        tan0.Transform(world2circle0);
        tan1.Transform(world2circle0);
      }

      double t0, t1;
      // Plane coordinates of circle 1's centre give the direction of the centre line within circle
      // 0's plane.
      circle0.Plane.ClosestParameter(circle1.Center, out t0, out t1);
      if (t0 == 0.0 && t1 == 0.0)
      { // Nothing to rotate.
        return true;
      }
      var angle_t = Math.Atan2(t1, t0);
      var rotate = Transform.Rotation(angle_t, circle0.Normal, circle0.Center);

      tan0.Transform(rotate);
      tan1.Transform(rotate);
      return true;
    }
  }
}
