// Plain stand-in of the host's API type Rhino.Geometry.Collections.NurbsCurveKnotList, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Rhino.Geometry.Collections;

/// <summary>The knots of a NurbsCurve: point count + degree - 1 values (no end repeats beyond the degree).</summary>
public class NurbsCurveKnotList : IEnumerable<double>
{
  readonly List<double> m_knots;
  readonly int m_degree;

  internal NurbsCurveKnotList(List<double> knots, int degree)
  {
    m_knots = knots;
    m_degree = degree;
  }

  public int Count { get { return m_knots.Count; } }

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
    int inner = n - 2 * m_degree;
    for (int i = 0; i < n; i++)
    {
      int k = i - m_degree + 1;
      if (k < 0) k = 0;
      if (k > inner + 1) k = inner + 1;
      m_knots[i] = k * knotSpacing;
    }
    return true;
  }

  internal bool CreatePeriodicKnots(double knotSpacing)
  {
    if (knotSpacing <= 0.0) return false;
    for (int i = 0; i < m_knots.Count; i++) m_knots[i] = (i - m_degree + 1) * knotSpacing;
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
