/*
 * Edits a lower limit, an upper limit and a value with three digit scrollers, keeping lower below
 * upper and the value between them. SetupValues loads the numbers into an original snapshot and a
 * committed snapshot while event handling is off. Each limit handler clamps the other scrollers
 * against the committed snapshot, then raises OnValueChanged if the value moved or OnLimitsChanged
 * otherwise. Only non-intermediate scroller changes refresh the committed snapshot, so values
 * pushed aside during a drag can spring back before release.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper.GUI.Base;

namespace Grasshopper.GUI
{
  public class GH_NumericScrollerValueEditor : UserControl, IGH_Embeddable
  {
    private struct GH_LimitedNumber
    {
      public decimal Lower;
      public decimal Upper;
      public decimal Value;

      public GH_LimitedNumber(decimal lower, decimal upper, decimal value)
      {
        Lower = lower;
        Upper = upper;
        Value = value;
      }
      public GH_LimitedNumber(GH_LimitedNumber other)
      {
        Lower = other.Lower;
        Upper = other.Upper;
        Value = other.Value;
      }

      public static GH_LimitedNumber Unset
      {
        get { return new GH_LimitedNumber(-1, -1, -1); }
      }

      public bool IsZero
      {
        get
        {
          if (Lower != 0) return false;
          if (Upper != 0) return false;
          if (Value != 0) return false;
          return true;
        }
      }
      public bool IsValid
      {
        get
        {
          if (Lower != -1) return true;
          if (Upper != -1) return true;
          if (Value != -1) return true;
          return false;
        }
      }
    }

    private System.ComponentModel.IContainer components;
    public TableLayoutPanel tblLayout;
    internal GH_DigitScroller numLower;
    internal GH_DigitScroller numValue;
    internal GH_DigitScroller numUpper;

    /// <summary>
    /// m_base_state keeps the numbers passed to SetupValues and is written nowhere else.
    /// m_temp_state is the last committed state, and the limit handlers clamp against it.
    /// </summary>
    private GH_LimitedNumber m_base_state = GH_LimitedNumber.Unset;
    private GH_LimitedNumber m_temp_state = GH_LimitedNumber.Unset;

    /// <summary>
    /// Cleared while this control writes scroller values itself, so the handlers return at once
    /// instead of treating those writes as user edits.
    /// </summary>
    private bool m_handleEvents = true;

    public GH_NumericScrollerValueEditor()
    {
      this.Load += GH_NumericScrollerValueEditor_Load;

      InitializeComponent();
    }

    private void GH_NumericScrollerValueEditor_Load(object sender, EventArgs e)
    {
      GH_WindowsControlUtil.FixTextRenderingDefault(this.Controls);
    }

    public void SetupValues(decimal lower, decimal upper, decimal value, int decimals)
    {
      // Reversed limits are swapped, so SetupValues(10, 2, 5, 2) acts like (2, 10, 5, 2). This
      // method does not clamp the value itself.
      if (lower > upper)
      {
        decimal temp = lower;
        lower = upper;
        upper = temp;
      }

      numLower.DecimalPlaces = decimals;
      numUpper.DecimalPlaces = decimals;
      numValue.DecimalPlaces = decimals;

      m_base_state.Lower = lower;
      m_base_state.Upper = upper;
      m_base_state.Value = value;

      m_temp_state.Lower = lower;
      m_temp_state.Upper = upper;
      m_temp_state.Value = value;

      m_handleEvents = false;
      numLower.Value = lower;
      numUpper.Value = upper;
      numValue.MinimumValue = lower;
      numValue.MaximumValue = upper;
      numValue.Value = value;
      m_handleEvents = true;
    }

    public decimal LowerLimit
    {
      get { return numLower.Value; }
    }
    public decimal UpperLimit
    {
      get { return numUpper.Value; }
    }
    public decimal Value
    {
      get { return numValue.Value; }
    }

    public decimal OriginalLowerLimit
    { get { return m_base_state.Lower; } }
    public decimal OriginalUpperLimit
    { get { return m_base_state.Upper; } }
    public decimal OriginalValue
    { get { return m_base_state.Value; } }

	  private void Control_Enter(object sender, EventArgs e)
	  {
		// Entering any of the three scrollers is reported as this editor gaining focus.
		this.InvokeGotFocus(this, e);
	  }

    private GH_LimitedNumber CurrentState()
    {
      return new GH_LimitedNumber(numLower.Value, numUpper.Value, numValue.Value);
    }

    private void numLower_ValueChanged(object sender, Grasshopper.GUI.Base.GH_DigitScrollerEventArgs e)
    {
      if (m_handleEvents == false)
        return;
      m_handleEvents = false;

      // Get initial state
      GH_LimitedNumber state_initial = CurrentState();

      // Validate arguments
      decimal epsilon = numUpper.Epsilon;
      // Starting from the committed upper limit rather than the current one lets the upper limit
      // return once the lower one backs off. With epsilon e: committed upper is 10 and lower is
      // dragged to 12, so max = max(min(10, 10), 12 + e) = 12 + e. Dragging lower back to 5 before
      // release gives max = max(min(10, 12 + e), 5 + e) = 10, which restores the upper limit.
      decimal max = m_temp_state.Upper;
      decimal val = m_temp_state.Value;

      max = Math.Min(max, state_initial.Upper);
      max = Math.Max(max, state_initial.Lower + epsilon);

      if (numUpper.Value != max)
      {
        numUpper.Value = max;
        numUpper.Refresh();
      }

      // The value follows the same rule. It is pushed up to the lower limit when needed and falls
      // back toward its committed value, but never above its current one.
      val = Math.Min(val, state_initial.Value);
      val = Math.Max(val, state_initial.Lower);

      if (numValue.Value != val)
      {
        numValue.Value = val;
        numValue.Refresh();
      }

      // Once clamping is done, numValue's allowed range is reset to the limits now shown.
      numValue.MinimumValue = numLower.Value;
      numValue.MaximumValue = numUpper.Value;

      // Get new state
      GH_LimitedNumber state_current = CurrentState();

      // Fire appropriate events
      if (state_current.Value != state_initial.Value)
      {
        // A clamp that moved the value is reported as a value change carrying the new limits. A
        // change that left the value alone is reported as a limits change.
        if (OnValueChanged != null)
          OnValueChanged(this, state_current.Lower, state_current.Upper, state_current.Value);
      }
      else
      {
        if (OnLimitsChanged != null)
          OnLimitsChanged(this, state_current.Lower, state_current.Upper, state_current.Value);
      }

      // While a drag is in progress (Intermediate true), the committed snapshot stays put, so
      // later steps of the same drag still clamp against the state from before it began.
      if (e.Intermediate == false)
        m_temp_state = CurrentState();

      m_handleEvents = true;
    }
    private void numUpper_ValueChanged(object sender, Grasshopper.GUI.Base.GH_DigitScrollerEventArgs e)
    {
      if (m_handleEvents == false)
        return;
      m_handleEvents = false;

      // Get initial state
      GH_LimitedNumber state_initial = CurrentState();

      // Validate values
      decimal epsilon = numUpper.Epsilon;
      // This mirrors the lower handler. The committed lower limit is capped at the current upper
      // minus epsilon, so a falling upper pushes lower down, and lower returns as upper rises
      // again before release.
      decimal min = m_temp_state.Lower;
      decimal val = m_temp_state.Value;

      min = Math.Max(min, state_initial.Lower);
      min = Math.Min(min, state_initial.Upper - epsilon);

      if (numLower.Value != min)
      {
        numLower.Value = min;
        numLower.Refresh();
      }

      val = Math.Max(val, state_initial.Value);
      val = Math.Min(val, state_initial.Upper);

      if (numValue.Value != val)
      {
        numValue.Value = val;
        numValue.Refresh();
      }

      numValue.MinimumValue = numLower.Value;
      numValue.MaximumValue = numUpper.Value;

      // Get new state
      GH_LimitedNumber state_current = CurrentState();

      // Fire appropriate events
      if (state_current.Value != state_initial.Value)
      {
        if (OnValueChanged != null)
          OnValueChanged(this, state_current.Lower, state_current.Upper, state_current.Value);
      }
      else
      {
        if (OnLimitsChanged != null)
          OnLimitsChanged(this, state_current.Lower, state_current.Upper, state_current.Value);
      }

      if (e.Intermediate == false)
        m_temp_state = CurrentState();

      m_handleEvents = true;
    }
    private void numValue_ValueChanged(object sender, Grasshopper.GUI.Base.GH_DigitScrollerEventArgs e)
    {
      if (m_handleEvents == false)
        return;

      // Value edits change no other scroller. They only commit the snapshot on release and raise
      // OnValueChanged whenever events are being handled.
      if (e.Intermediate == false)
        m_temp_state = CurrentState();

      if (OnValueChanged != null)
        OnValueChanged(this, numLower.Value, numUpper.Value, numValue.Value);
    }

  public event OnValueChangedEventHandler OnValueChanged;
  public event OnLimitsChangedEventHandler OnLimitsChanged;
  public delegate void OnValueChangedEventHandler(GH_NumericScrollerValueEditor sender,
                                                  decimal lower, decimal upper, decimal value);
  public delegate void OnLimitsChangedEventHandler(GH_NumericScrollerValueEditor sender,
                                                   decimal lower, decimal upper, decimal value);

    public void PrepareForCancel()
    {
    }

    public void PrepareForCommit()
    {
    }

    [System.Diagnostics.DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing && components != null)
          components.Dispose();
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    /// <summary>
    /// Places Min in row 0, Max in row 1, an empty stretching row 2 and Val in row 3. Besides
    /// position, the scrollers differ only in prefix, tab order, margin and range, and all three
    /// have text input and radix dragging turned off.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent()
    {
      tblLayout = new TableLayoutPanel();
      numValue = new GH_DigitScroller();
      numUpper = new GH_DigitScroller();
      numLower = new GH_DigitScroller();

      numLower.Enter += Control_Enter;
      numLower.ValueChanged += numLower_ValueChanged;
      numValue.Enter += Control_Enter;
      numValue.ValueChanged += numValue_ValueChanged;
      numUpper.Enter += Control_Enter;
      numUpper.ValueChanged += numUpper_ValueChanged;

      tblLayout.SuspendLayout();
      SuspendLayout();

      tblLayout.ColumnCount = 1;
      tblLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
      tblLayout.Controls.Add(numValue, 0, 3);
      tblLayout.Controls.Add(numUpper, 0, 1);
      tblLayout.Controls.Add(numLower, 0, 0);
      tblLayout.Dock = DockStyle.Fill;
      tblLayout.Location = new Point(0, 0);
      tblLayout.Name = "tblLayout";
      tblLayout.RowCount = 4;
      tblLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
      tblLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
      tblLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
      tblLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
      tblLayout.Size = new Size(197, 65);
      tblLayout.TabIndex = 0;

      numValue.AllowRadixDrag = false;
      numValue.DecimalPlaces = 2;
      numValue.DigitAlign = GH_DigitAlign.Right;
      numValue.Digits = 10;
      numValue.Dock = DockStyle.Fill;
      numValue.AllowTextInput = false;
      numValue.Location = new Point(0, 45);
      numValue.Margin = new Padding(0);
      numValue.MaximumValue = 1000000m;
      numValue.MinimumValue = -1000000m;
      numValue.Name = "numValue";
      numValue.Prefix = "Val";
      numValue.Radix = 8;
      numValue.Size = new Size(197, 20);
      numValue.Suffix = null;
      numValue.TabIndex = 8;
      numValue.Value = 0.00m;

      numUpper.AllowRadixDrag = false;
      numUpper.DecimalPlaces = 2;
      numUpper.DigitAlign = GH_DigitAlign.Right;
      numUpper.Digits = 10;
      numUpper.Dock = DockStyle.Fill;
      numUpper.AllowTextInput = false;
      numUpper.Location = new Point(0, 22);
      numUpper.Margin = new Padding(0);
      numUpper.MaximumValue = 1000000m;
      numUpper.MinimumValue = -999999m;
      numUpper.Name = "numUpper";
      numUpper.Prefix = "Max";
      numUpper.Radix = 8;
      numUpper.Size = new Size(197, 20);
      numUpper.Suffix = null;
      numUpper.TabIndex = 7;
      numUpper.Value = 0.00m;

      numLower.AllowRadixDrag = false;
      numLower.DecimalPlaces = 2;
      numLower.DigitAlign = GH_DigitAlign.Right;
      numLower.Digits = 10;
      numLower.Dock = DockStyle.Fill;
      numLower.AllowTextInput = false;
      numLower.Location = new Point(0, 0);
      numLower.Margin = new Padding(0, 0, 0, 2);
      numLower.MaximumValue = 999999m;
      numLower.MinimumValue = -1000000m;
      numLower.Name = "numLower";
      numLower.Prefix = "Min";
      numLower.Radix = 8;
      numLower.Size = new Size(197, 20);
      numLower.Suffix = null;
      numLower.TabIndex = 6;
      numLower.Value = 0.00m;

      AutoScaleDimensions = new SizeF(6f, 13f);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(tblLayout);
      Name = "GH_NumericScrollerValueEditor";
      Size = new Size(197, 65);
      tblLayout.ResumeLayout(false);
      ResumeLayout(false);
    }
  }
}
