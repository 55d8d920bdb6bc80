using System;

namespace Grasshopper.Kernel.Geometry
{
  /// <summary>
  /// Planar line through A and B, parametrised so that t = 0 gives A and t = 1 gives B; the twin of
  /// Line3.
  /// </summary>
  public class Line2
  {
    /// <summary>
    /// Absolute tolerance on cross products of coordinate differences.
    /// </summary>
    private static double tolerance = 1.0e-14;
    public double Ax, Ay;
    public double Bx, By;

    #region constructors
    public Line2(double nAx, double nAy, double nBx, double nBy)
    {
      Ax = nAx; Ay = nAy;
      Bx = nBx; By = nBy;
    }
    public Line2(Node2 nA, Node2 nB)
      : this(nA.x, nA.y, nB.x, nB.y)
    {
    }
    #endregion

    #region methods
    public Node2 PointAt(double t)
    {
      return new Node2(Ax + t * (Bx - Ax), Ay + t * (By - Ay));
    }
    public double Length()
    {
      return Math.Sqrt((Bx - Ax) * (Bx - Ax) + (By - Ay) * (By - Ay));
    }
    /// <summary>
    /// The parameter of the point on the (infinite) line closest to x,y; 0 for a zero-length line.
    /// </summary>
    public double ClosestPoint(double x, double y)
    {
      double dx = Bx - Ax, dy = By - Ay;
      double l2 = dx * dx + dy * dy;
      if (l2 <= 0.0) return 0.0;
      return ((x - Ax) * dx + (y - Ay) * dy) / l2;
    }
    /// <summary>
    /// Signed area of the triangle A, B, (x,y) times two: positive when the point lies to the
    /// left of A→B.
    /// </summary>
    public double Side(double x, double y)
    {
      return (Bx - Ax) * (y - Ay) - (By - Ay) * (x - Ax);
    }
    #endregion

    #region intersection
    /// <summary>
    /// t is written only when the result is Point and is a parameter on A that may fall outside [0,1].
    /// </summary>
    public static LineX Intersect(Line2 A, Line2 B, ref double t)
    {
      double t1 = 0.0;
      return Intersect(A, B, ref t, ref t1);
    }
    /// <summary>
    /// t0 is the parameter on A and t1 the parameter on B. On Parallel or Coincident results both
    /// refs are left unchanged.
    /// </summary>
    public static LineX Intersect(Line2 A, Line2 B, ref double t0, ref double t1)
    {
      double denominator = (B.By - B.Ay) * (A.Bx - A.Ax) - (B.Bx - B.Ax) * (A.By - A.Ay);
      double numerator_0 = (B.Bx - B.Ax) * (A.Ay - B.Ay) - (B.By - B.Ay) * (A.Ax - B.Ax);
      double numerator_1 = (A.Bx - A.Ax) * (A.Ay - B.Ay) - (A.By - A.Ay) * (A.Ax - B.Ax);
      if (Math.Abs(denominator) < tolerance)
      {
        if (Math.Abs(numerator_0) < tolerance && Math.Abs(numerator_1) < tolerance)
        { return LineX.Coincident; }
        return LineX.Parallel;
      }
      t0 = numerator_0 / denominator;
      t1 = numerator_1 / denominator;
      return LineX.Point;
    }
    #endregion

  }
}
