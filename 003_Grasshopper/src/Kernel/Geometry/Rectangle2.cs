/*
 * Axis-aligned 2D rectangle whose bounds start as NaN, meaning unset, until a constructor or Grow
 * fills them. Grow accumulates a bounding box point by point, PointAt and ParameterAt map between
 * normalized 0..1 and absolute coordinates, and Includes and Intersect answer point and line
 * queries against the four edges.
 */
using System;

namespace Grasshopper.Kernel.Geometry
{
  public class Rectangle2
  {
    #region members

    /// <summary>
    /// NaN marks the unset state tested by IsValid; a NaN in any one field makes the whole
    /// rectangle unset.
    /// </summary>
    public double x_min = double.NaN;
    public double y_min = double.NaN;
    public double x_max = double.NaN;
    public double y_max = double.NaN;

    #endregion

    #region constructors

    public Rectangle2()
    { }

    /// <summary>
    /// Stores the bounds as given without reordering, unlike the Node2 constructor, which calls
    /// MakeIncreasing.
    /// </summary>
    public Rectangle2(double x0, double y0, double x1, double y1)
    {
      x_min = x0;
      x_max = x1;
      y_min = y0;
      y_max = y1;
    }

    public Rectangle2(Node2 p0, Node2 p1)
    {
      x_min = p0.x;
      x_max = p1.x;
      y_min = p0.y;
      y_max = p1.y;
      MakeIncreasing();
    }

    #endregion

    #region definition

    /// <summary>
    /// Ensure that both min &lt; max, if not swap gate values.
    /// </summary>
    public void MakeIncreasing()
    {
      if (!IsValid) { return; } //This thing is not set yet.
      if (x_min > x_max)
      {
        double t = x_min;
        x_min = x_max;
        x_max = t;
      }
      if (y_min > y_max)
      {
        double t = y_min;
        y_min = y_max;
        y_max = t;
      }
    }

    /// <summary>
    /// Verifies if all components in this instance have valid double values (not Nan).
    /// </summary>
    public bool IsValid
    {
      get
      {
        if (double.IsNaN(x_min)) { return false; }
        if (double.IsNaN(x_max)) { return false; }
        if (double.IsNaN(y_min)) { return false; }
        if (double.IsNaN(y_max)) { return false; }

        return true;
      }
    }
    #endregion

    #region position

    public Node2 PointAt(double x, double y)
    {
      double x_out = x_min + x * (x_max - x_min);
      double y_out = y_min + y * (y_max - y_min);
      return new Node2(x_out, y_out);
    }

    public Node2 ParameterAt(Node2 pt)
    {
      return ParameterAt(pt.x, pt.y);
    }

    /// <summary>
    /// Inverse of PointAt: with x from 0 to 4, x = 1 maps to 0.25; a zero-width axis maps to 0
    /// instead of dividing by zero.
    /// </summary>
    public Node2 ParameterAt(double x, double y)
    {
      if (x_max == x_min) { x = 0.0; }
      else { x = (x - x_min) / (x_max - x_min); }
      if (y_max == y_min) { y = 0.0; }
      else { y = (y - y_min) / (y_max - y_min); }
      return new Node2(x, y);
    }

    #endregion

    #region enlarge rectangle

    public void Grow(Node2 pt)
    {
      Grow(pt.x, pt.y);
    }

    /// <summary>
    /// On an unset rectangle the first point collapses it to that point; later points widen it, so
    /// Grow over a set of points yields their bounding box.
    /// </summary>
    public void Grow(double x, double y)
    {
      if (IsValid)
      {
        x_min = Math.Min(x_min, x);
        x_max = Math.Max(x_max, x);
        y_min = Math.Min(y_min, y);
        y_max = Math.Max(y_max, y);
      }
      else
      {
        x_min = x;
        x_max = x;
        y_min = y;
        y_max = y;
      }
    }

    /// <summary>
    /// PointAt(0,0) and PointAt(1,1) are the min and max corners, so this extends the bounds to
    /// cover rec as well.
    /// </summary>
    public void Grow(Rectangle2 rec)
    {
      Grow(rec.PointAt(0.0, 0.0));
      Grow(rec.PointAt(1.0, 1.0));
    }
    #endregion

    #region query - containment and intersection

    public Containment Includes(Node2 pt)
    {
      return Includes(pt.x, pt.y);
    }

    /// <summary>
    /// Outside tests run first, so a point lying on an edge reaches the equality checks and reports
    /// coincident; only strictly interior points report inside.
    /// </summary>
    public Containment Includes(double x, double y)
    {
      if (x < x_min) { return Containment.outside; }
      if (x > x_max) { return Containment.outside; }
      if (y < y_min) { return Containment.outside; }
      if (y > y_max) { return Containment.outside; }
      if (x == x_min || x == x_max) { return Containment.coincident; }
      if (y == y_min || y == y_max) { return Containment.coincident; }
      return Containment.inside;
    }

    /// <summary>
    /// Tests the bottom, right, top and left edges in turn and keeps the smallest parameter on line
    /// above 1e-12, so a crossing at or behind the line's start is ignored; returns null when no
    /// edge qualifies, otherwise the point at that parameter.
    /// </summary>
    public Node2 Intersect(Line2 line)
    {
      double t_min = double.MaxValue;
      double inter = 0.0;
      bool bInter = false;
      if (Line2.Intersect(line, new Line2(x_min, y_min, x_max, y_min), ref inter) == LineX.Point)
      {
        if (inter > 1.0e-12 && inter < t_min)
        {
          bInter = true;
          t_min = inter;
        }
      }
      if (Line2.Intersect(line, new Line2(x_max, y_min, x_max, y_max), ref inter) == LineX.Point)
      {
        if (inter > 1.0e-12 && inter < t_min)
        {
          bInter = true;
          t_min = inter;
        }
      }
      if (Line2.Intersect(line, new Line2(x_max, y_max, x_min, y_max), ref inter) == LineX.Point)
      {
        if (inter > 1.0e-12 && inter < t_min)
        {
          bInter = true;
          t_min = inter;
        }
      }
      if (Line2.Intersect(line, new Line2(x_min, y_max, x_min, y_min), ref inter) == LineX.Point)
      {
        if (inter > 1.0e-12 && inter < t_min)
        {
          bInter = true;
          t_min = inter;
        }
      }
      if (!bInter) { return null; }
      return line.PointAt(t_min);
    }
    #endregion
  }
}
