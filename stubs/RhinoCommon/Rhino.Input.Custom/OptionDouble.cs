// Plain stand-in of the host's API (RhinoCommon), written from its callers: a number value of a prompt's option,
// kept within its limits.
namespace Rhino.Input.Custom
{
  public class OptionDouble
  {
    readonly double m_lower = double.MinValue, m_upper = double.MaxValue;
    double m_value;
    public OptionDouble(double initialValue) { m_value = initialValue; }
    /// <summary>A limit given as RhinoMath.UnsetValue is no limit.</summary>
    public OptionDouble(double initialValue, double lowerLimit, double upperLimit) : this(initialValue)
    {
      if (lowerLimit != RhinoMath.UnsetValue) m_lower = lowerLimit;
      if (upperLimit != RhinoMath.UnsetValue) m_upper = upperLimit;
    }
    public double CurrentValue
    {
      get { return m_value; }
      set { m_value = value < m_lower ? m_lower : value > m_upper ? m_upper : value; }
    }
  }
}
