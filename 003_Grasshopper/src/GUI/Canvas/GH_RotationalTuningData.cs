using System;
using System.Collections.Generic;
using System.Drawing;

namespace Grasshopper.GUI.Canvas
{
  /// <summary>
  /// One rotational drag gesture around a pivot: the value at mouse-down plus every sampled pointer
  /// angle, from which the total number of turns since the press is measured.
  /// </summary>
  public class GH_RotationalTuningData<T>
  {
    private readonly T m_initial;
    private PointF m_pivot;
    private readonly List<double> m_angles = new List<double>();

    public GH_RotationalTuningData(T initialValue, PointF pivot, PointF start)
    {
      m_initial = initialValue;
      m_pivot = pivot;
      AddFrame(start);
    }

    /// <summary>The value at the press.</summary>
    public T InitialValue
    {
      get { return m_initial; }
    }

    /// <summary>The centre the pointer turns around; later frames are measured against it.</summary>
    public PointF Pivot
    {
      get { return m_pivot; }
      set { m_pivot = value; }
    }

    /// <summary>
    /// Samples the pointer angle around the pivot. A point exactly on the pivot has no angle and
    /// is skipped.
    /// </summary>
    public void AddFrame(PointF point)
    {
      if (point == m_pivot) return;
      double a = Math.Atan2(point.Y - m_pivot.Y, (double)(point.X - m_pivot.X));
      if (a < 0.0) a += 2 * Math.PI;
      m_angles.Add(a);
    }

    /// <summary>
    /// Sums the shortest signed step between consecutive angles, in turns, so crossing the 0/2pi
    /// seam counts as a small step; the total may exceed one turn or go negative.
    /// </summary>
    public double TotalTurns()
    {
      double turns = 0.0;
      for (int i = 1; i < m_angles.Count; i++)
      {
        double delta = m_angles[i] - m_angles[i - 1];
        if (delta > Math.PI) delta -= 2 * Math.PI;
        else if (delta < -Math.PI) delta += 2 * Math.PI;
        turns += delta;
      }
      return turns / (2 * Math.PI);
    }
  }
}
