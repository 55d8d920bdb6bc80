/*
 * Carries a slider's value change to event handlers, and describes snap ranges that pull nearby
 * slider values onto a fixed interval or a single point. GH_SliderEventArgs holds the slider, the
 * new decimal value and an intermediate flag, all fixed at construction. SliderSnapRange keeps its
 * ends ordered so Min never exceeds Max, measures how far a value lies outside the range, and
 * clamps values into it. Ranges sort by Min, so a sorted list can be combined by merging each
 * range into the previous one while CanMerge holds.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.Kernel.Types;

namespace Grasshopper.GUI.Base
{
  public class GH_SliderEventArgs : EventArgs
  {
    private GH_SliderBase m_slider;
    private decimal m_value;
    private bool m_intermediate;

    internal GH_SliderEventArgs(GH_SliderBase slider, decimal value, bool intermediate)
    {
      m_slider = slider;
      m_value = value;
      m_intermediate = intermediate;
    }

    public GH_SliderBase Slider => m_slider;
    public decimal Value => m_value;
    public bool Intermediate => m_intermediate;
  }
  /// <summary>
  /// Represents a range of slider values that should "snap" to a single point.
  /// </summary>
  public struct SliderSnapRange : IComparable<SliderSnapRange>
  {
    readonly decimal _range0;
    readonly decimal _range1;

    public SliderSnapRange(decimal value)
    {
      _range0 = value;
      _range1 = value;
    }

    public SliderSnapRange(decimal value0, decimal value1)
    {
      // Swapped ends are reordered, so (5, 2) gives Min 2 and Max 5.
      _range0 = Math.Min(value0, value1);
      _range1 = Math.Max(value0, value1);
     }

    public decimal Min => _range0;

    public decimal Max => _range1;

    public bool IsSingleton => _range0 == _range1;

    public decimal DistanceTo(decimal value)
    {
      // Inside the range the distance is zero; outside it is the gap to the nearer end, e.g. range
      // 2..5 and value 7 gives 2.
      if (value >= _range0 && value <= _range1)
        return 0;

      return
        Math.Min(Math.Abs(value - _range0), Math.Abs(value - _range1));
    }

    public decimal SnapValue(decimal value)
    {
      if (value < _range0) return _range0;
      if (value > _range1) return _range1;
      return value;
    }

    public bool CanMerge(SliderSnapRange other)
    {
      // Only this Max and the other's Min are compared, so the result means overlap or adjacency
      // only when other.Min is at least this Min, as in a list sorted by CompareTo.
      return Max >= other.Min; // technically Max > other.Min, but also want to be able to merge adjacent ranges
    }

    public SliderSnapRange Merge(SliderSnapRange other)
    {
      return new SliderSnapRange(Math.Min(Min, other.Min), Math.Max(Max, other.Max));
    }

    /// <summary>
    /// Ordering uses the lower end alone, so ranges with equal Min compare as equal whatever their
    /// Max.
    /// </summary>
    public int CompareTo(SliderSnapRange other)
    {
      return _range0.CompareTo(other._range0);
    }
  }
}
