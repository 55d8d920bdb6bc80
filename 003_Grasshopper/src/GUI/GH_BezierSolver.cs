using System;
using System.Drawing;

namespace Grasshopper.GUI
{
    /// <summary>
    /// Evaluates a cubic Bezier by repeated linear interpolation: three points, then two, then one.
    /// </summary>
    public class GH_BezierSolver
    {
      /// <summary>
      /// Evaluates a bezier curve and returns the X/Y point for that 
      /// given value.
      /// </summary>
      public static PointF PointAt(ref PointF P0, ref PointF P1, ref PointF P2, ref PointF P3, float t)
      {
          PointF A0 = Interpolate(P0, P1, t);
          PointF A1 = Interpolate(P1, P2, t);
          PointF A2 = Interpolate(P2, P3, t);

          PointF B0 = Interpolate(A0, A1, t);
          PointF B1 = Interpolate(A1, A2, t);

          return Interpolate(B0, B1, t);
      }

      /// <summary>
      /// Evaluates a bezier curve at a given parameter and returns
      /// the unit tangent at that point, as an X/Y pair.
      /// </summary>
      public static SizeF TangentAt(ref PointF P0, ref PointF P1, ref PointF P2, ref PointF P3, float t)
      {
        PointF A0 = Interpolate(P0, P1, t);
        PointF A1 = Interpolate(P1, P2, t);
        PointF A2 = Interpolate(P2, P3, t);

        PointF B0 = Interpolate(A0, A1, t);
        PointF B1 = Interpolate(A1, A2, t);

        // The segment B0 to B1 is tangent to the curve at t, so its direction gives the tangent.
        float dx = B1.X - B0.X;
        float dy = B1.Y - B0.Y;
        float sz2 = dx * dx + dy * dy;
        // When B0 and B1 coincide the length is zero and dividing by it yields NaN components.
        float rc = Convert.ToSingle(Math.Sqrt((double) sz2));
        float rs = 1.0f / rc;
        dx *= rs;
        dy *= rs;

        return new SizeF(dx, dy);
      }

      /// <summary>
      /// Evaluates a bezier curve at a given parameter and returns
      /// the angle at that point.
      /// </summary>
      public static float AngleAt(ref PointF P0, ref PointF P1, ref PointF P2, ref PointF P3, float t)
      {
        PointF A0 = Interpolate(P0, P1, t);
        PointF A1 = Interpolate(P1, P2, t);
        PointF A2 = Interpolate(P2, P3, t);

        PointF B0 = Interpolate(A0, A1, t);
        PointF B1 = Interpolate(A1, A2, t);

        float dx = B1.X - B0.X;
        float dy = B1.Y - B0.Y;

        // Angle is in radians, measured from the positive X axis; Atan2 returns 0 for a zero
        // length segment.
        return Convert.ToSingle(Math.Atan2(dy, dx));
      }

      private static PointF Interpolate(PointF A, PointF B, float t)
      {
        return new PointF(Interpolate(A.X, B.X, t), Interpolate(A.Y, B.Y, t));
      }

      private static float Interpolate(float A, float B, float t)
      {
        // Linear blend: t of 0 gives A, 1 gives B, 0.25 between 0 and 8 gives 2. t outside 0 to 1
        // extrapolates.
        return A + (t * (B - A));
      }

    }
}
