// Plain stand-in of the host's API type Rhino.Geometry.Collections.NurbsSurfaceKnotList, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Rhino.Geometry.Collections;

/// <summary>The knots of one direction of a NurbsSurface: point count + degree - 1 values.</summary>
public class NurbsSurfaceKnotList : IEnumerable<double>
{
  readonly List<double> m_knots;
  readonly int m_degree;

  internal NurbsSurfaceKnotList(List<double> knots, int degree)
  {
    m_knots = knots;
    m_degree = degree;
  }

  public double this[int index]
  {
    get { return m_knots[index]; }
    set { m_knots[index] = value; }
  }

  /// <summary>Clamped knots with interior spacing knotSpacing.</summary>
  public bool CreateUniformKnots(double knotSpacing)
  {
    if (knotSpacing <= 0.0) return false;
    int n = m_knots.Count;
    int last = n - 2 * m_degree + 1;
    for (int i = 0; i < n; i++)
    {
      int k = i - m_degree + 1;
      if (k < 0) k = 0;
      if (k > last) k = last;
      m_knots[i] = k * knotSpacing;
    }
    return true;
  }

  public IEnumerator<double> GetEnumerator()
  {
    return m_knots.GetEnumerator();
  }

  IEnumerator IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }
}
