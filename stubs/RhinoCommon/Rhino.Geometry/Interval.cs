// Plain stand-in of the host's API type Rhino.Geometry.Interval (a numeric domain T0..T1), written from the callers.
using System;
using System.Globalization;

namespace Rhino.Geometry;

[Serializable]
public struct Interval : IEquatable<Interval>, IComparable<Interval>, IComparable
{
  private double m_t0, m_t1;

  public Interval(double t0, double t1) { m_t0 = t0; m_t1 = t1; }

  public static Interval Unset => new Interval(RhinoMath.UnsetValue, RhinoMath.UnsetValue);

  public double T0 { get => m_t0; set => m_t0 = value; }
  public double T1 { get => m_t1; set => m_t1 = value; }

  /// <summary>
  /// Get only in this stub, unlike RhinoCommon, whose indexer can also set T0 or T1.
  /// </summary>
  public double this[int index]
  {
    get
    {
      if (index == 0) return m_t0;
      if (index == 1) return m_t1;
      throw new IndexOutOfRangeException();
    }
  }

  public double Min => Math.Min(m_t0, m_t1);
  public double Max => Math.Max(m_t0, m_t1);
  public double Mid => Math.Abs(m_t0 - m_t1) <= RhinoMath.ZeroTolerance ? m_t0 : 0.5 * (m_t0 + m_t1);
  /// <summary>Signed length T1 - T0.</summary>
  public double Length => m_t1 - m_t0;

  public bool IsValid => RhinoMath.IsValidDouble(m_t0) && RhinoMath.IsValidDouble(m_t1);
  public bool IsSingleton => IsValid && m_t0 == m_t1;
  public bool IsIncreasing => IsValid && m_t0 < m_t1;
  public bool IsDecreasing => IsValid && m_t0 > m_t1;

  public double ParameterAt(double normalizedParameter)
  {
    return RhinoMath.IsValidDouble(normalizedParameter) ? (1.0 - normalizedParameter) * m_t0 + normalizedParameter * m_t1 : RhinoMath.UnsetValue;
  }

  public Interval ParameterIntervalAt(Interval normalizedInterval)
  {
    return new Interval(ParameterAt(normalizedInterval.T0), ParameterAt(normalizedInterval.T1));
  }

  public double NormalizedParameterAt(double intervalParameter)
  {
    if (!RhinoMath.IsValidDouble(intervalParameter)) return RhinoMath.UnsetValue;
    if (m_t0 == m_t1) return (intervalParameter == m_t0) ? 0.0 : RhinoMath.UnsetValue;
    return (intervalParameter - m_t0) / (m_t1 - m_t0);
  }

  public bool IncludesParameter(double t) { return IncludesParameter(t, false); }

  public bool IncludesParameter(double t, bool strict)
  {
    if (!RhinoMath.IsValidDouble(t)) return false;
    if (strict) return Min < t && t < Max;
    return Min <= t && t <= Max;
  }

  public void Swap()
  {
    double t = m_t0; m_t0 = m_t1; m_t1 = t;
  }

  /// <summary>[a, b] becomes [-b, -a].</summary>
  public void Reverse()
  {
    double t = m_t0; m_t0 = -m_t1; m_t1 = -t;
  }

  public void MakeIncreasing()
  {
    if (m_t0 > m_t1) Swap();
  }

  /// <summary>Widens the interval so it includes the value.</summary>
  public void Grow(double value)
  {
    if (!RhinoMath.IsValidDouble(value)) return;
    if (!IsValid) { m_t0 = m_t1 = value; return; }
    if (IsDecreasing) { Swap(); if (m_t0 > value) m_t0 = value; if (m_t1 < value) m_t1 = value; Swap(); }
    else { if (m_t0 > value) m_t0 = value; if (m_t1 < value) m_t1 = value; }
  }

  public static bool operator ==(Interval a, Interval b) { return a.m_t0 == b.m_t0 && a.m_t1 == b.m_t1; }
  public static bool operator !=(Interval a, Interval b) { return !(a == b); }

  public int CompareTo(Interval other)
  {
    if (m_t0 < other.m_t0) return -1;
    if (m_t0 > other.m_t0) return 1;
    if (m_t1 < other.m_t1) return -1;
    if (m_t1 > other.m_t1) return 1;
    return 0;
  }

  int IComparable.CompareTo(object obj)
  {
    if (obj is Interval i) return CompareTo(i);
    throw new ArgumentException("Input must be of type Interval", nameof(obj));
  }

  public bool Equals(Interval other) { return this == other; }
  public override bool Equals(object obj) { return obj is Interval i && this == i; }
  public override int GetHashCode() { return m_t0.GetHashCode() ^ (m_t1.GetHashCode() * 397); }

  public override string ToString()
  {
    var c = CultureInfo.InvariantCulture;
    return string.Format("{0},{1}", m_t0.ToString(c), m_t1.ToString(c));
  }
}
