// Plain stand-in of the host's API (RhinoCommon), written from its callers: a whole-number value of a prompt's
// option, kept within its limits.
namespace Rhino.Input.Custom
{
  public class OptionInteger
  {
    readonly int m_lower = int.MinValue, m_upper = int.MaxValue;
    int m_value;
    public OptionInteger(int initialValue) { m_value = initialValue; }
    public OptionInteger(int initialValue, int lowerLimit, int upperLimit) : this(initialValue) { m_lower = lowerLimit; m_upper = upperLimit; }
    public int CurrentValue
    {
      get { return m_value; }
      set { m_value = value < m_lower ? m_lower : value > m_upper ? m_upper : value; }
    }
  }
}
