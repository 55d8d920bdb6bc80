/*
 * A numeric up-down that stores either an absolute value or, in relative mode, a delta shown with
 * a "Δ" prefix. Each change to the control's Value goes through Set, which fills m_value or
 * m_relative and marks the other as unset or zero. SetVaries shows "Varies" text over the number.
 */
namespace Commands.Commands
{
  using Rhino;
  using Rhino.Commands;
  using Rhino.Geometry;
  using Rhino.Input;
  using Rhino.Input.Custom;
  using Rhino.UI;
  using Rhino.UI.Controls;

  internal sealed class BoxEditNumericUpDown : NumericUpDownWithUnitParsing
  {
    private bool m_b_set_relative;
    private double m_value;
    private double m_relative;

    public BoxEditNumericUpDown()
      : base(true)
    {
      var size = new Eto.Drawing.Size(80, 20);
      Size = size;

      this.MaximumDecimalPlaces = 3;
      this.MinValue = float.MinValue;
      this.MaxValue = float.MaxValue;

      this.AlternateText = Localization.LocalizeString("Varies", 833);

      this.m_relative = 0.0;
      this.m_b_set_relative = false;

      // Routing edits through Set keeps the stored fields in step with what the control displays.
      ValueChanged += (sender, args) =>
      {
        Set(Value);
      };

      WantReturnInPanel = false;
    }

    public bool SetRelative {
      set { this.m_b_set_relative = value; }
    }

    public bool IsRelativeValue()
    {
      return this.m_b_set_relative;
    }

    public double GetRelativeValue()
    {
      return this.m_relative;
    }

    public double GetValue()
    {
      return this.m_value;
    }

    public bool Set(double value)
    {
      this.IsAlternateTextVisible = false;

      // Equality is tested against the delta in relative mode and against the absolute value
      // otherwise; a match returns true and changes nothing.
      if (IsRelativeValue())
      {
        if (this.m_relative == value)
        {
          return true;
        }
      }
      else if (this.m_value == value)
      {
        if (value == RhinoMath.UnsetValue)
        {
          Value = 0;
        }

        return true;
      }

      var rc = false;

      if ((MinValue <= value) && (value <= MaxValue))
      {
        this.Value = value;
        this.m_value = value;
        this.m_relative = 0.0;
        this.Prefix = string.Empty;
        this.IsAlternateTextVisible = false;

        // In relative mode the value just stored moves into m_relative and m_value becomes unset:
        // Set(5) gives m_relative 5 and prefix "Δ".
        rc = !IsRelativeValue() || SetRelativeValue(value);
      }
      else if (value == RhinoMath.UnsetValue)
      {
        // RhinoMath.UnsetValue lies below float.MinValue, so it lands here, showing 0 with a zero
        // delta.
        Value = 0;
        this.m_value = RhinoMath.UnsetValue;
        this.m_relative = 0.0;

        rc = SetRelativeValue(0.0);
      }

      // Other out-of-range values return false and keep the stored fields.
      return rc;
    }

    public void SetVaries(double value)
    {
      // Set hides the alternate text, so the "Varies" text is shown after it.
      Set(value);

      AlternateText = Localization.LocalizeString("Varies", 834);
      this.IsAlternateTextVisible = true;
      this.Prefix = string.Empty;
    }

    private bool SetRelativeValue(double value)
    {
      var rc = false;

      this.Prefix = string.Empty;
      if ((MinValue <= value) && (value <= MaxValue))
      {
        this.m_relative = value;
        this.m_value = RhinoMath.UnsetValue;
        this.IsAlternateTextVisible = false;
        this.Prefix = "Δ";
        rc = true;
      }

      return rc;
    }
  }
}
