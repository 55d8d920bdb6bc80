/*
 * Models a straight segment carrying a charge as a field element. Force works out an
 * inverse-square field from the whole segment on a unit test charge in closed form, through
 * ElectricForce, DefiniteVectorIntegralHelper and the two scalar helpers. Any case that a helper
 * rejects yields a zero vector. Write and Read store both end points and the charge under matching
 * keys. DrawViewportWires draws the segment with small screen-sized circles at its ends.
 */
using System;
using Rhino.Display;
using Rhino.Geometry;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// LineCharge volumetric charge type.
  /// </summary>
  public class GH_LineCharge : GH_FieldElement
  {
    #region Fields
    Line m_segment;
    double m_charge = 1.0;
    #endregion

    /// <summary>
    /// Creates a new instance of a line charge.
    /// </summary>
    public GH_LineCharge()
      : base()
    { }

    /// <summary>
    /// Creates an exact copy of this line charge.
    /// </summary>
    /// <returns>A duplicate of this charge.</returns>
    public override IGH_FieldElement Duplicate()
    {
      GH_LineCharge dup = new GH_LineCharge();
      dup.IsLimited = IsLimited;
      dup.Limits = Limits;
      dup.Segment = Segment;
      dup.Charge = Charge;
      return dup;
    }

    /// <summary>
    /// Gets or sets the line segment of the charge.
    /// </summary>
    public Line Segment
    {
      get { return m_segment; }
      set { m_segment = value; }
    }

    /// <summary>
    /// Gets or sets the charge value.
    /// </summary>
    public double Charge
    {
      get { return m_charge; }
      set { m_charge = value; }
    }

    /// <summary>
    /// Unique line charge identifier.
    /// </summary>
    public override Guid ElementGuid
    {
      get { return new Guid("{0C3CF56B-71B7-491c-A1D1-01ED31DA325A}"); }
    }

    /// <summary>
    /// Return a bounding box for the charge.
    /// </summary>
    public override BoundingBox BoundingBox
    {
      get
      {
        return Segment.BoundingBox;
      }
    }

    /// <summary>
    /// See if a point is in any way coincident with the charge, given a tolerance.
    /// </summary>
    /// <param name="point">Point to compare.</param>
    /// <param name="tolerance">Distance to allow.</param>
    /// <returns>True if coincidence is established.</returns>
    public override bool IsCoincident(Point3d point, double tolerance)
    {
      // Passing true limits the distance to the finite segment, so points beyond either end are
      // measured to the nearest end point.
      return Segment.DistanceTo(point, true) <= tolerance;
    }

    /// <summary>
    /// Perform a force calculation.
    /// </summary>
    /// <param name="location">Location in space where the force needs to be calculated.</param>
    /// <returns>Force in Newton's from this charge at this location.</returns>
    public override Vector3d Force(Point3d location)
    {
      Vector3d result = new Vector3d();
      // The test charge is fixed at 1.0. If the integration fails, result stays zero, so a
      // zero-length segment or a point on the segment's line gives no force.
      ElectricForce(Segment, Charge, location, 1.0, ref result);
      return result;
    }

    /// <summary>
    /// Evaluates the integral of (t + c) / (t² + a·t + b)^(3/2) from t0 to t1 using the
    /// antiderivative (2at − 4ct − 2ac + 4b) / ((a² − 4b)·√(t² + at + b)). Returns false, with
    /// result 0, when a radicand is negative or a denominator is nearly zero.
    /// </summary>
    static bool DefiniteIntegralHelper(double a, double b, double c, double t0, double t1, ref double result)
    {
      result = 0;

      double d0 = t0 * (t0 + a) + b;
      if (d0 < 0) return false;

      double d1 = t1 * (t1 + a) + b;
      if (d1 < 0) return false;

      double num0 = 2 * t0 * a - 4 * t0 * c - 2 * a * c + 4 * b;
      double num1 = 2 * t1 * a - 4 * t1 * c - 2 * a * c + 4 * b;

      double den = a * a - 4 * b;

      double den0 = den * Math.Sqrt(d0);
      if (Math.Abs(den0) < 1e-20) return false;

      double den1 = den * Math.Sqrt(d1);
      if (Math.Abs(den1) < 1e-20) return false;

      result = num1 / den1 - num0 / den0;

      return true;
    }

    /// <summary>
    /// Same as DefiniteIntegralHelper but with a constant numerator: the integral of c / (t² + a·t
    /// + b)^(3/2) from t0 to t1, from the antiderivative −c(4t + 2a) / ((a² − 4b)·√(t² + at + b)).
    /// </summary>
    static bool DefiniteIntegralHelper2(double a, double b, double c, double t0, double t1, ref double result)
    {
      result = 0;

      double d0 = t0 * (t0 + a) + b;
      if (d0 < 0) return false;

      double d1 = t1 * (t1 + a) + b;
      if (d1 < 0) return false;

      double den = a * a - 4 * b;

      double den0 = den * Math.Sqrt(d0);
      if (Math.Abs(den0) < 1e-20) return false;

      double den1 = den * Math.Sqrt(d1);
      if (Math.Abs(den1) < 1e-20) return false;

      double num0 = 2 * a + 4 * t0;
      double num1 = 2 * a + 4 * t1;

      result = -c * (num1 / den1 - num0 / den0);

      return true;
    }

    /// <summary>
    /// Integrates k·(ptB + t·ptA) / |ptB + t·ptA|³ from t0 to t1, one axis at a time. The squared
    /// length factors as qa·(t² + q0·t + q1), so each component becomes a scalar integral, and all
    /// are scaled by k / qa^(3/2) at the end.
    /// </summary>
    static bool DefiniteVectorIntegralHelper(Vector3d ptA, Vector3d ptB, double k, double t0, double t1, ref Vector3d ptResult)
    {
      ptResult = new Vector3d();

      double qa = ptA * ptA;     //  |ptA|^2
      double qb = ptA * ptB;     //  ptA * ptB
      double qc = ptB * ptB;     //  |ptB|^2

      // A zero-length direction, where both segment ends coincide, cannot be factored this way, so
      // the integral fails.
      if (qa < 1e-20)
        return false;

      double q0 = 2.0 * qb / qa;
      double q1 = qc / qa;

      // With no ptA share on this axis, the numerator is just the constant ptB.X. Otherwise ptA.X
      // is factored out, which makes the numerator t + ptB.X / ptA.X.
      if (Math.Abs(ptA.X) < 1e-20)
      {
        double value = 0;
        if (!DefiniteIntegralHelper2(q0, q1, ptB.X, t0, t1, ref value))
          return false;

        ptResult.X = value;
      }
      else
      {
        const double fac = 1;

        double cf = ptB.X / ptA.X;
        double value = 0;

        if (!DefiniteIntegralHelper(q0, q1, cf, t0, t1, ref value))
          return false;

        ptResult.X = value;
        ptResult.X *= ptA.X * fac;
      }

      if (Math.Abs(ptA.Y) < 1e-20)
      {
        double value = 0;
        if (!DefiniteIntegralHelper2(q0, q1, ptB.Y, t0, t1, ref value))
          return false;

        ptResult.Y = value;
      }
      else
      {
        const double fac = 1;

        double cf = ptB.Y / ptA.Y;
        double value = 0;

        if (!DefiniteIntegralHelper(q0, q1, cf, t0, t1, ref value))
          return false;

        ptResult.Y = value;
        ptResult.Y *= ptA.Y * fac;
      }

      if (Math.Abs(ptA.Z) < 1e-20)
      {
        double value = 0;
        if (!DefiniteIntegralHelper2(q0, q1, ptB.Z, t0, t1, ref value))
          return false;

        ptResult.Z = value;
      }
      else
      {
        const double fac = 1;

        double cf = ptB.Z / ptA.Z;
        double value = 0;

        if (!DefiniteIntegralHelper(q0, q1, cf, t0, t1, ref value))
          return false;

        ptResult.Z = value;
        ptResult.Z *= ptA.Z * fac;
      }

      ptResult *= (k / (Math.Sqrt(qa) * qa));
      return true;
    }

    /// <summary>
    /// Example: segment (0,0,0)–(1,0,0) and point (0.5,1,0) give ptA = (1,0,0), ptB = (−0.5,−1,0),
    /// qa = 1, q0 = −1 and q1 = 1.25. X cancels to 0, Y comes out at 0.894 after scaling by k = −1,
    /// and Z is 0, so a positive line charge pushes a positive test charge away from the segment.
    /// </summary>
    static bool ElectricForce(Line line, double lineCharge, Point3d point, double pointCharge, ref Vector3d result)
    {
      result = new Vector3d();

      // ptB + t·ptA runs from the queried point to the segment point at parameter t, with t going
      // from 0 to 1.
      Vector3d ptA = line.To - line.From;
      Vector3d ptB = line.From - (point);
      // The minus sign turns the point-to-segment integral into a force pointing away from the
      // segment when both charges have the same sign.
      double k = -lineCharge * pointCharge;

      Vector3d v = new Vector3d();
      if (!DefiniteVectorIntegralHelper(ptA, ptB, k, 0, 1, ref v))
      {
        return false;
      }

      result = v;
      return true;
    }

    /// <summary>
    /// Define the serialisation functions.
    /// </summary>
    /// <param name="writer"></param>
    /// <returns></returns>
    public override bool Write(GH_IWriter writer)
    {
      writer.SetDouble("X0", Segment.FromX);
      writer.SetDouble("Y0", Segment.FromY);
      writer.SetDouble("Z0", Segment.FromZ);
      writer.SetDouble("X1", Segment.ToX);
      writer.SetDouble("Y1", Segment.ToY);
      writer.SetDouble("Z1", Segment.ToZ);
      writer.SetDouble("Charge", Charge);

      return base.Write(writer);
    }
    /// <summary>
    /// Define the deserialisation functions.
    /// </summary>
    /// <param name="reader"></param>
    /// <returns></returns>
    public override bool Read(GH_IReader reader)
    {
      Charge = 1.0;

      double x0 = 0;
      double y0 = 0;
      double z0 = 0;
      double x1 = 0;
      double y1 = 0;
      double z1 = 0;
      reader.TryGetDouble("X0", ref x0);
      reader.TryGetDouble("Y0", ref y0);
      reader.TryGetDouble("Z0", ref z0);
      reader.TryGetDouble("X1", ref x1);
      reader.TryGetDouble("Y1", ref y1);
      reader.TryGetDouble("Z1", ref z1);
      Segment = new Line(x0, y0, z0, x1, y1, z1);

      // When the key is absent, TryGetDouble leaves m_charge at the 1.0 set above, and missing
      // coordinates stay at zero.
      reader.TryGetDouble("Charge", ref m_charge);

      return base.Read(reader);
    }

    /// <summary>
    /// Define line charge geometry.
    /// </summary>
    /// <param name="args"></param>
    public override void DrawViewportWires(GH_PreviewWireArgs args)
    {
      double scale0 = 0;
      double scale1 = 0;

      // The end circles need a positive pixel scale at each end and the near frustum plane;
      // without any of these, only the plain line is drawn.
      if (!args.Viewport.GetWorldToScreenScale(Segment.From, out scale0) || scale0 <= 0)
      {
        args.Pipeline.DrawLine(Segment, args.Color, 2);
        return;
      }
      if (!args.Viewport.GetWorldToScreenScale(Segment.To, out scale1) || scale1 <= 0)
      {
        args.Pipeline.DrawLine(Segment, args.Color, 2);
        return;
      }

      Plane m_wcp = new Plane();
      if (!args.Viewport.GetFrustumNearPlane(out m_wcp))
      {
        args.Pipeline.DrawLine(Segment, args.Color, 2);
        return;
      }

      // Each circle lies in the near-plane orientation so that it faces the viewer, and its radius
      // of 3 / scale comes to about 3 pixels on screen at that end.
      m_wcp.Origin = Segment.From;
      double r0 = 3.00 / scale0;
      args.Pipeline.DrawCircle(new Circle(m_wcp, r0), args.Color, 2);

      m_wcp.Origin = Segment.To;
      double r1 = 3.00 / scale1;
      args.Pipeline.DrawCircle(new Circle(m_wcp, r1), args.Color, 2);

      args.Pipeline.DrawLine(Segment, args.Color, 2);
    }
  }
}
