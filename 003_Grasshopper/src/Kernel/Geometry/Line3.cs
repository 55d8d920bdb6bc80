/*
 * Stores a 3D segment as two endpoint triples A and B and answers length, position,
 * closest-parameter, distance and intersection queries on it. Parameters are linear: t = 0 is A, t
 * = 1 is B, and values outside that range lie on the extended line. ClosestPoint yields such a
 * parameter, which PointAt turns back into a Node3 for the distance methods. The static Intersect
 * overloads read only x and y, so they solve the crossing of the lines' projections onto the XY
 * plane.
 */
using System;

namespace Grasshopper.Kernel.Geometry
{
  public class Line3
  {
    /// <summary>
    /// Absolute threshold on the unscaled cross products in Intersect, so it does not grow or
    /// shrink with segment length.
    /// </summary>
    private static double tolerance = 1.0e-14;
    public double Ax, Ay, Az;
    public double Bx, By, Bz;

    #region constructors

    public Line3()
    { }

    public Line3(double nAx, double nAy, double nAz,
                  double nBx, double nBy, double nBz)
    {
      Ax = nAx;
      Ay = nAy;
      Az = nAz;
      Bx = nBx;
      By = nBy;
      Bz = nBz;
    }

    public Line3(Node3 nA, Node3 nB)
    {
      Ax = nA.x;
      Ay = nA.y;
      Az = nA.z;
      Bx = nB.x;
      By = nB.y;
      Bz = nB.z;
    }

    public Line3(Line3 other)
    {
      Set(other);
    }

    #endregion

    #region duplicate

    public Line3 Duplicate()
    { return new Line3(this); }

    public void Set(Line3 other)
    {
      Ax = other.Ax;
      Ay = other.Ay;
      Az = other.Az;
      Bx = other.Bx;
      By = other.By;
      Bz = other.Bz;
    }

    public void Set(Node3 A, Node3 B)
    {
      Ax = A.x;
      Ay = A.y;
      Az = A.z;
      Bx = B.x;
      By = B.y;
      Bz = B.z;
    }

    #endregion

    #region metrics

    public double Length()
    {
      return Math.Sqrt(LengthSquared());
    }

    public double LengthSquared()
    {
      return (Ax - Bx) * (Ax - Bx) + (Ay - By) * (Ay - By) + (Az - Bz) * (Az - Bz);
    }

    #endregion

    #region position

    /// <summary>
    /// Unclamped linear interpolation, e.g. A = (0,0,0), B = (2,4,0), t = 0.25 gives (0.5,1,0); the
    /// fourth Node3 argument is passed as -1.
    /// </summary>
    public Node3 PointAt(double t)
    {
      double x, y, z;
      x = Ax + t * (Bx - Ax);
      y = Ay + t * (By - Ay);
      z = Az + t * (Bz - Az);
      return new Node3(x, y, z, -1);
    }

    #endregion

    #region closest node

    public double ClosestPoint(Node3 pt)
    {
      return ClosestPoint(pt.x, pt.y, pt.z);
    }

    /// <summary>
    /// Returns (P − A)·(B − A) / |B − A|², the parameter of the perpendicular foot on the infinite
    /// line, not clamped to [0,1]; e.g. A = (0,0,0), B = (2,0,0), P = (1,5,0) gives 2 / 4 = 0.5. A
    /// near-zero-length segment returns its midpoint 0.5 instead of dividing by almost zero.
    /// </summary>
    public double ClosestPoint(double x, double y, double z)
    {
      double length_squared = LengthSquared();
      if (length_squared < 1.0e-32) { return 0.5; }
      return ((Ay - y) * (Ay - By) - (Ax - x) * (Bx - Ax) + (z - Az) * (Bz - Az)) / length_squared;
    }

    #endregion

    #region distances

    public double DistanceTo(Node3 pt)
    {
      return DistanceTo(pt.x, pt.y, pt.z);
    }

    public double DistanceTo(double x, double y, double z)
    {
      return Math.Sqrt(DistanceToSquared(x, y, z));
    }

    public double DistanceToSquared(Node3 pt)
    {
      return DistanceToSquared(pt.x, pt.y, pt.z);
    }

    /// <summary>
    /// Because the parameter from ClosestPoint is not clamped, this measures distance to the
    /// infinite line, not to the nearer segment end.
    /// </summary>
    public double DistanceToSquared(double x, double y, double z)
    {
      double t = ClosestPoint(x, y, z);
      return PointAt(t).DistanceSquared(x, y, z);
    }

    #endregion

    #region intersection

    public static LineX Intersect(Line3 A, Line3 B, ref double t)
    {
      return Intersect(A.Ax, A.Ay, A.Az,
                        A.Bx, A.By, A.Bz,
                        B.Ax, B.Ay, B.Az,
                        B.Bx, B.By, B.Bz,
                        ref t);
    }

    public static LineX Intersect(
      double Ax, double Ay, double Az,
      double Bx, double By, double Bz,
      double Cx, double Cy, double Cz,
      double Dx, double Dy, double Dz,
      ref double t)
    {
      // 2D cross product of the two direction vectors; near zero means the XY projections are
      // parallel, and t is then left unchanged.
      double denominator = (Dy - Cy) * (Bx - Ax) - (Dx - Cx) * (By - Ay);
      double numerator = (Dx - Cx) * (Ay - Cy) - (Dy - Cy) * (Ax - Cx);
      if (Math.Abs(denominator) < tolerance)
      {
        // Cross product of AB's direction with (A − C); together with the numerator being near
        // zero it means C lies on line AB, so the lines are coincident rather than merely
        // parallel.
        double mu = (Bx - Ax) * (Ay - Cy) - (By - Ay) * (Ax - Cx);
        if (Math.Abs(numerator) < tolerance && Math.Abs(mu) < tolerance)
        { return LineX.Coincident; }
        else { return LineX.Parallel; }
      }
      else
      {
        // t is the parameter along A→B; e.g. A = (0,0), B = (2,0), C = (1,−1), D = (1,1) gives
        // denominator 4, numerator 2, t = 0.5.
        t = numerator / denominator;
        return LineX.Point;
      }
    }

    public static LineX Intersect(Line3 A, Line3 B, ref double t0, ref double t1)
    {
      return Intersect(A.Ax, A.Ay, A.Az,
                        A.Bx, A.By, A.Bz,
                        B.Ax, B.Ay, B.Az,
                        B.Bx, B.By, B.Bz,
                        ref t0, ref t1);
    }

    public static LineX Intersect(
      double Ax, double Ay, double Az,
      double Bx, double By, double Bz,
      double Cx, double Cy, double Cz,
      double Dx, double Dy, double Dz,
      ref double t0, ref double t1)
    {
      double denominator = (Dy - Cy) * (Bx - Ax) - (Dx - Cx) * (By - Ay);
      double numerator_0 = (Dx - Cx) * (Ay - Cy) - (Dy - Cy) * (Ax - Cx);
      // Dividing this by the same denominator gives the parameter along C→D, so in the example
      // above t1 = 2 / 4 = 0.5 as well.
      double numerator_1 = (Bx - Ax) * (Ay - Cy) - (By - Ay) * (Ax - Cx);
      if (Math.Abs(denominator) < tolerance)
      {
        if (Math.Abs(numerator_0) < tolerance &&
             Math.Abs(numerator_1) < tolerance)
        { return LineX.Coincident; }
        else { return LineX.Parallel; }
      }
      else
      {
        t0 = numerator_0 / denominator;
        t1 = numerator_1 / denominator;
        return LineX.Point;
      }
    }

    #endregion
  }
}
