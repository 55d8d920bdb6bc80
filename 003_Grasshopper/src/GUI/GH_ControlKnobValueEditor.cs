using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Provides a specialized container control for editing complex
  /// scroll controls.
  /// </summary>
  public class GH_ControlKnobValueEditor : System.Windows.Forms.UserControl, IGH_Embeddable
  {
    /// <summary>
    /// Stays false until Load has finished, so property changes made by InitializeComponent and by
    /// early setup raise no events. It is cleared again on dispose.
    /// </summary>
    private bool m_handleEvents = false;
    /// <summary>
    /// Defines a handler that responds to changes in the values of
    /// a <see cref="GH_ControlKnobValueEditor" />.
    /// </summary>
    public delegate void ValuesChangedEventHandler(GH_ControlKnobValueEditor sender, decimal lower, decimal upper, decimal value);

    /// <summary>
    /// Event that fires whenever the values of this control have changed
    /// because of user intervention.
    /// </summary>
    public event ValuesChangedEventHandler ValuesChanged;
    /// <summary>
    /// Both states start out as Unset, with every field at decimal.MinValue, until SetupValues
    /// fills them in.
    /// </summary>
    private GH_LimitedNumber m_base_state = GH_LimitedNumber.Unset;
    private GH_LimitedNumber m_temp_state = GH_LimitedNumber.Unset;

    #region Designer

    #region Constructors-Destructors

    /// <summary>
    /// Constructs a new <see cref="GH_ControlKnobValueEditor" />.
    /// </summary>
    public GH_ControlKnobValueEditor()
    {
      this.Disposed += new System.EventHandler(GH_ControlKnobValueEditor_Disposed);
      this.Load += new EventHandler(GH_NumericScrollerValueEditor_Load);

      InitializeComponent();
    }
    private void GH_NumericScrollerValueEditor_Load(object sender, EventArgs e)
    {
      GH_WindowsControlUtil.FixTextRenderingDefault(this.Controls);

      // Events are turned on only after the child controls exist and have been adjusted.
      m_handleEvents = true;
    }

    private void GH_ControlKnobValueEditor_Disposed(object sender, EventArgs e)
    {
      m_handleEvents = false;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Setup the control and its subcontrols for editing controlled values.
    /// </summary>
    /// <param name="limit">True if bounds limits are used.</param>
    /// <param name="lower">Lower bounds limit.</param>
    /// <param name="upper">Upper bounds limit.</param>
    /// <param name="value">Current value.</param>
    /// <param name="decimals">Maximum decimal precication on the controls.</param>
    public void SetupValues(bool limit, decimal lower, decimal upper, decimal value, int decimals)
    {
      // Swapped bounds are put in order, so the lower limit never exceeds the upper limit from
      // here on.
      if (lower > upper)
      {
        var temp = lower;
        lower = upper;
        upper = temp;
      }

      numLower.DecimalPlaces = decimals;
      numUpper.DecimalPlaces = decimals;
      numValue.DecimalPlaces = decimals;

      // The base state keeps the values from the start of editing for the Original properties. The
      // temp state is the reference that the limit handlers clamp against, and it is updated
      // whenever a drag ends.
      m_base_state.Limit = limit;
      m_base_state.Lower = lower;
      m_base_state.Upper = upper;
      m_base_state.Value = value;

      m_temp_state.Limit = limit;
      m_temp_state.Lower = lower;
      m_temp_state.Upper = upper;
      m_temp_state.Value = value;

      // The checkbox and scrollers are filled in with events suppressed, so the setup itself never
      // raises ValuesChanged and never moves the reference state. The previous flag is restored
      // afterwards, not forced to true, so a call made before Load still leaves events off.
      var handle_state = m_handleEvents;
      m_handleEvents = false;
      chkLimit.Checked = limit;
      numLower.Value = lower;
      numUpper.Value = upper;
      if (limit)
      {
        numValue.MinimumValue = lower;
        numValue.MaximumValue = upper;
      }
      else
      {
        // Without a limit, the value may take any decimal. The scroller's own digit count may
        // still restrict what can be shown.
        numValue.MinimumValue = decimal.MinValue;
        numValue.MaximumValue = decimal.MaxValue;
      }
      numValue.Value = value;
      m_handleEvents = handle_state;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the lower limit defined in the lower limit inputbox.
    /// </summary>
    public decimal LowerLimit
    {
      get { return numLower.Value; }
    }

    /// <summary>
    /// Gets the upper limit defined in the upper limit inputbox.
    /// </summary>
    public decimal UpperLimit
    {
      get { return numUpper.Value; }
    }

    /// <summary>
    /// Gets the value defined in the value inputbox.
    /// </summary>
    public decimal Value
    {
      get { return numValue.Value; }
    }

    /// <summary>
    /// Gets the status of the limit checkbox.
    /// </summary>
    public bool Limited
    {
      get { return chkLimit.Checked; }
    }

    /// <summary>
    /// Lower limit defined on initialization.
    /// </summary>
    public decimal OriginalLowerLimit
    { get { return m_base_state.Lower; } }

    /// <summary>
    /// Upper limit defined on initialization.
    /// </summary>
    public decimal OriginalUpperLimit
    { get { return m_base_state.Upper; } }
    /// <summary>
    /// Value defined on initialization.
    /// </summary>
    public decimal OriginalValue
    { get { return m_base_state.Value; } }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Whenever one of the embedded controls gets focus, relay this
    /// message to the parent environment.
    /// </summary>
    private void Control_Enter(object sender, EventArgs e)
    {
      // Entering any of the three scrollers is reported as focus for the whole editor.
      this.InvokeGotFocus(this, e);
    }

    /// <summary>
    /// Takes a snapshot of the four controls as they stand right now. Only the lower, upper and
    /// value fields are compared afterwards.
    /// </summary>
    private GH_LimitedNumber CurrentState()
    {
      return new GH_LimitedNumber(chkLimit.Checked, numLower.Value, numUpper.Value, numValue.Value);
    }

    private void chkLimit_CheckedChanged(object sender, EventArgs e)
    {
      numLower.Enabled = chkLimit.Checked;
      numUpper.Enabled = chkLimit.Checked;

      if (chkLimit.Checked)
      {
        numValue.MinimumValue = numLower.Value;
        numValue.MaximumValue = numUpper.Value;
      }
      else
      {
        numValue.MinimumValue = decimal.MinValue;
        numValue.MaximumValue = decimal.MaxValue;
      }

      // This handler also runs during InitializeComponent and during SetupValues. It always
      // updates the enabled state and the value range, but it notifies listeners only when event
      // handling is active.
      if (m_handleEvents && ValuesChanged != null)
        ValuesChanged(this, numLower.Value, numUpper.Value, numValue.Value);
    }
    private void numLower_ValueChanged(object sender, Base.GH_DigitScrollerEventArgs e)
    {
      if (m_handleEvents)
      {
        // Event handling is turned off while the other scrollers are corrected, so those
        // assignments do not call back into the matching handlers and trigger a cascade. It is
        // turned back on at the end of this block.
        m_handleEvents = false;

        var st = CurrentState();
        decimal ep = numUpper.Epsilon;

        // Dragging the lower limit pushes the upper limit up, never down, so it stays at least one
        // epsilon above the new lower. The minimum with the last committed upper lets it drop back
        // once the lower is dragged down again. Example: committed upper 5, epsilon 0.01, lower
        // dragged to 7 gives upper 7.01; dragging lower back to 3 restores upper 5.
        decimal num_u = Math.Min(m_temp_state.Upper, st.Upper);
        num_u = Math.Max(num_u, st.Lower + ep);
        if (numUpper.Value != num_u)
        {
          numUpper.Value = num_u;
          numUpper.Refresh();
        }

        // The value follows the same rule: it is raised to the new lower limit, and it returns
        // toward the last committed value when the lower limit retreats. Example: committed value
        // 2, lower dragged to 4 gives value 4, and lower back at 1 gives value 2 again.
        decimal num_v = Math.Min(m_temp_state.Value, st.Value);
        num_v = Math.Max(num_v, st.Lower);
        if (numValue.Value != num_v)
        {
          numValue.Value = num_v;
          numValue.Refresh();
        }

        // The value's range is reset only after the value has been clamped, so the control never
        // holds a value outside its own minimum and maximum. This resets the range even while the
        // limit checkbox is cleared.
        numValue.MinimumValue = numLower.Value;
        numValue.MaximumValue = numUpper.Value;

        var st2 = CurrentState();
        if (st2.Value != st.Value)
        {
          if (ValuesChanged != null)
            ValuesChanged(this, st2.Lower, st2.Upper, st2.Value);
        }
        else
        {
          if (ValuesChanged != null)
            ValuesChanged(this, st2.Lower, st2.Upper, st2.Value);
        }

        // The reference state is captured only when a drag ends. Intermediate steps keep comparing
        // against the state from before the drag, so a limit can be pushed away and then recovered
        // within a single gesture.
        if (!e.Intermediate) m_temp_state = CurrentState();

        m_handleEvents = true;
      }
    }
    private void numUpper_ValueChanged(object sender, Base.GH_DigitScrollerEventArgs e)
    {
      if (m_handleEvents)
      {
        m_handleEvents = false;

        var st = CurrentState();
        decimal ep = numUpper.Epsilon;

        // Mirror of the lower-limit handler. The lower limit is pulled down to one epsilon below
        // the new upper, and it comes back up to the last committed lower when the upper rises
        // again. The epsilon is read from numUpper in both handlers.
        decimal num_d = Math.Max(m_temp_state.Lower, st.Lower);
        num_d = Math.Min(num_d, st.Upper - ep);
        if (numLower.Value != num_d)
        {
          numLower.Value = num_d;
          numLower.Refresh();
        }

        // The value is capped at the new upper limit and moves back toward the last committed
        // value as the upper limit grows.
        decimal num_v = Math.Max(m_temp_state.Value, st.Value);
        num_v = Math.Min(num_v, st.Upper);
        if (numValue.Value != num_v)
        {
          numValue.Value = num_v;
          numValue.Refresh();
        }

        numValue.MinimumValue = numLower.Value;
        numValue.MaximumValue = numUpper.Value;

        var st2 = CurrentState();
        if (st2.Value != st.Value)
        {
          if (ValuesChanged != null)
            ValuesChanged(this, st2.Lower, st2.Upper, st2.Value);
        }
        else
        {
          if (ValuesChanged != null)
            ValuesChanged(this, st2.Lower, st2.Upper, st2.Value);
        }

        if (!e.Intermediate) m_temp_state = CurrentState();

        m_handleEvents = true;
      }
    }
    private void numValue_ValueChanged(object sender, Base.GH_DigitScrollerEventArgs e)
    {
      if (m_handleEvents)
      {
        // A direct edit of the value moves only the value in the reference state, so a later drag
        // of a limit is clamped against the new value.
        if (!e.Intermediate) m_temp_state = CurrentState();

        if (ValuesChanged != null)
          ValuesChanged(this, numLower.Value, numUpper.Value, numValue.Value);
      }
    }

    #endregion Event Handlers

    #endregion

    #region IGH_Embeddable Members

    /// <summary>
    /// Implementation of <see cref="IGH_Embeddable.PrepareForCancel" />.
    /// Does nothing.
    /// </summary>
    public void PrepareForCancel()
    {
    }

    /// <summary>
    /// Implementation of <see cref="IGH_Embeddable.PrepareForCommit" />.
    /// Does nothing.
    /// </summary>
    public void PrepareForCommit()
    {
    }
    #endregion

    #region Designer
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    [System.Diagnostics.DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing && components != null)
        {
          components.Dispose();
        }
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    public System.Windows.Forms.TableLayoutPanel tblLayout;
    private GH_DigitScroller withEventsField_numValue;
    /// <summary>
    /// Setting one of these properties moves the Enter and ValueChanged handlers from the old
    /// control to the new one, so replacing a control never leaves two handlers attached.
    /// </summary>
    internal GH_DigitScroller numValue
    {
      get { return withEventsField_numValue; }
      set
      {
        if (withEventsField_numValue != null)
        {
          withEventsField_numValue.Enter -= Control_Enter;
          withEventsField_numValue.ValueChanged -= numValue_ValueChanged;
        }
        withEventsField_numValue = value;
        if (withEventsField_numValue != null)
        {
          withEventsField_numValue.Enter += Control_Enter;
          withEventsField_numValue.ValueChanged += numValue_ValueChanged;
        }
      }
    }
    private GH_DigitScroller withEventsField_numUpper;
    internal GH_DigitScroller numUpper
    {
      get { return withEventsField_numUpper; }
      set
      {
        if (withEventsField_numUpper != null)
        {
          withEventsField_numUpper.Enter -= Control_Enter;
          withEventsField_numUpper.ValueChanged -= numUpper_ValueChanged;
        }
        withEventsField_numUpper = value;
        if (withEventsField_numUpper != null)
        {
          withEventsField_numUpper.Enter += Control_Enter;
          withEventsField_numUpper.ValueChanged += numUpper_ValueChanged;
        }
      }
    }
    private GH_DigitScroller withEventsField_numLower;
    internal GH_DigitScroller numLower
    {
      get { return withEventsField_numLower; }
      set
      {
        if (withEventsField_numLower != null)
        {
          withEventsField_numLower.Enter -= Control_Enter;
          withEventsField_numLower.ValueChanged -= numLower_ValueChanged;
        }
        withEventsField_numLower = value;
        if (withEventsField_numLower != null)
        {
          withEventsField_numLower.Enter += Control_Enter;
          withEventsField_numLower.ValueChanged += numLower_ValueChanged;
        }
      }
    }
    private System.Windows.Forms.CheckBox withEventsField_chkLimit;
    internal System.Windows.Forms.CheckBox chkLimit
    {
      get { return withEventsField_chkLimit; }
      set
      {
        if (withEventsField_chkLimit != null)
        {
          withEventsField_chkLimit.CheckedChanged -= chkLimit_CheckedChanged;
        }
        withEventsField_chkLimit = value;
        if (withEventsField_chkLimit != null)
        {
          withEventsField_chkLimit.CheckedChanged += chkLimit_CheckedChanged;
        }
      }
    }
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
      this.tblLayout = new System.Windows.Forms.TableLayoutPanel();
      this.numValue = new Grasshopper.GUI.GH_DigitScroller();
      this.numUpper = new Grasshopper.GUI.GH_DigitScroller();
      this.numLower = new Grasshopper.GUI.GH_DigitScroller();
      this.chkLimit = new System.Windows.Forms.CheckBox();
      this.tblLayout.SuspendLayout();
      this.SuspendLayout();
      //
      //tblLayout
      //
      this.tblLayout.ColumnCount = 1;
      this.tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
      this.tblLayout.Controls.Add(this.numValue, 0, 4);
      this.tblLayout.Controls.Add(this.numUpper, 0, 2);
      this.tblLayout.Controls.Add(this.numLower, 0, 1);
      this.tblLayout.Controls.Add(this.chkLimit, 0, 0);
      this.tblLayout.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tblLayout.Location = new System.Drawing.Point(0, 0);
      this.tblLayout.Name = "tblLayout";
      this.tblLayout.RowCount = 5;
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20.0f));
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22.0f));
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20.0f));
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
      this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20.0f));
      this.tblLayout.Size = new System.Drawing.Size(229, 87);
      this.tblLayout.TabIndex = 1;
      //
      //numValue
      //
      this.numValue.AllowRadixDrag = false;
      this.numValue.AllowTextInput = false;
      this.numValue.DecimalPlaces = 2;
      this.numValue.DigitAlign = Base.GH_DigitAlign.Right;
      this.numValue.Digits = 10;
      this.numValue.Dock = System.Windows.Forms.DockStyle.Fill;
      this.numValue.Location = new System.Drawing.Point(0, 67);
      this.numValue.Margin = new System.Windows.Forms.Padding(0);
      this.numValue.MaximumValue = new decimal(new int[] {
			1000000,
			0,
			0,
			0});
      this.numValue.MinimumValue = new decimal(new int[] {
			1000000,
			0,
			0,
			-2147483648});
      this.numValue.Name = "numValue";
      this.numValue.Prefix = "Val";
      this.numValue.Radix = 8;
      this.numValue.ShowTextInputOnDoubleClick = true;
      this.numValue.ShowTextInputOnKeyDown = true;
      this.numValue.Size = new System.Drawing.Size(229, 20);
      this.numValue.Suffix = null;
      this.numValue.TabIndex = 8;
      this.numValue.Value = new decimal(new int[] {
			0,
			0,
			0,
			131072});
      //
      //numUpper
      //
      this.numUpper.AllowRadixDrag = false;
      this.numUpper.AllowTextInput = false;
      this.numUpper.DecimalPlaces = 2;
      this.numUpper.DigitAlign = Base.GH_DigitAlign.Right;
      this.numUpper.Digits = 10;
      this.numUpper.Dock = System.Windows.Forms.DockStyle.Fill;
      this.numUpper.Location = new System.Drawing.Point(0, 42);
      this.numUpper.Margin = new System.Windows.Forms.Padding(0);
      this.numUpper.MaximumValue = new decimal(new int[] {
			1000000,
			0,
			0,
			0});
      this.numUpper.MinimumValue = new decimal(new int[] {
			999999,
			0,
			0,
			-2147483648});
      this.numUpper.Name = "numUpper";
      this.numUpper.Prefix = "Max";
      this.numUpper.Radix = 8;
      this.numUpper.ShowTextInputOnDoubleClick = true;
      this.numUpper.ShowTextInputOnKeyDown = true;
      this.numUpper.Size = new System.Drawing.Size(229, 20);
      this.numUpper.Suffix = null;
      this.numUpper.TabIndex = 7;
      this.numUpper.Value = new decimal(new int[] {
			0,
			0,
			0,
			131072});
      //
      //numLower
      //
      this.numLower.AllowRadixDrag = false;
      this.numLower.AllowTextInput = false;
      this.numLower.DecimalPlaces = 2;
      this.numLower.DigitAlign = Base.GH_DigitAlign.Right;
      this.numLower.Digits = 10;
      this.numLower.Dock = System.Windows.Forms.DockStyle.Fill;
      this.numLower.Location = new System.Drawing.Point(0, 20);
      this.numLower.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
      this.numLower.MaximumValue = new decimal(new int[] {
			999999,
			0,
			0,
			0});
      this.numLower.MinimumValue = new decimal(new int[] {
			1000000,
			0,
			0,
			-2147483648});
      this.numLower.Name = "numLower";
      this.numLower.Prefix = "Min";
      this.numLower.Radix = 8;
      this.numLower.ShowTextInputOnDoubleClick = true;
      this.numLower.ShowTextInputOnKeyDown = true;
      this.numLower.Size = new System.Drawing.Size(229, 20);
      this.numLower.Suffix = null;
      this.numLower.TabIndex = 6;
      this.numLower.Value = new decimal(new int[] {
			0,
			0,
			0,
			131072});
      //
      //chkLimit
      //
      this.chkLimit.AutoSize = true;
      this.chkLimit.Checked = true;
      this.chkLimit.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chkLimit.Dock = System.Windows.Forms.DockStyle.Fill;
      this.chkLimit.Location = new System.Drawing.Point(2, 0);
      this.chkLimit.Margin = new System.Windows.Forms.Padding(2, 0, 0, 0);
      this.chkLimit.Name = "chkLimit";
      this.chkLimit.Size = new System.Drawing.Size(227, 20);
      this.chkLimit.TabIndex = 9;
      this.chkLimit.Text = "Limit value to range";
      this.chkLimit.UseVisualStyleBackColor = true;
      //
      //GH_ControlKnobValueEditor
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tblLayout);
      this.Name = "GH_ControlKnobValueEditor";
      this.Size = new System.Drawing.Size(229, 87);
      this.tblLayout.ResumeLayout(false);
      this.tblLayout.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion Designer

    /// <summary>
    /// Represents a limited number with an additional parameter to decide
    /// whether to enforce or not enforce the limits.
    /// </summary>
    private struct GH_LimitedNumber
    {
      /// <summary>
      /// Defines whether the <see cref="Value"/> needs to be checked against
      /// the defined limits or not.
      /// </summary>
      public bool Limit;
      /// <summary>
      /// Lower limit.
      /// </summary>
      public decimal Lower;
      /// <summary>
      /// Upper limit.
      /// </summary>
      public decimal Upper;
      /// <summary>
      /// Actual value.
      /// </summary>
      public decimal Value;

      /// <summary>
      /// Creates a new instance of a <see cref="GH_LimitedNumber"/> struct
      /// with appropriate values.
      /// </summary>
      public GH_LimitedNumber(bool limit, decimal lower, decimal upper, decimal value)
      {
        Limit = limit;
        Lower = lower;
        Upper = upper;
        Value = value;
      }
      /// <summary>
      /// Creates a new instance of a <see cref="GH_LimitedNumber"/> struct
      /// from another instance.
      /// </summary>
      /// <param name="other">Other instance.</param>
      public GH_LimitedNumber(GH_LimitedNumber other)
      {
        this.Limit = other.Limit;
        this.Lower = other.Lower;
        this.Upper = other.Upper;
        this.Value = other.Value;
      }

      /// <summary>
      /// Gets a value that indicates whether this limited number is unset
      /// or not initialized.
      /// </summary>
      public static GH_LimitedNumber Unset
      {
        get
        {
          // Unset uses decimal.MinValue as its marker, so IsValid reports false for any field that
          // equals that value, even if the value was set on purpose.
          return new GH_LimitedNumber(false, decimal.MinValue, decimal.MinValue, decimal.MinValue);
        }
      }
      /// <summary>
      /// Gets a value indicating whether this parameter object is not yet
      /// initialized. This is true when all values are 0.
      /// </summary>
      public bool IsZero
      {
        // This checks only the three numbers. The Limit flag is ignored.
        get
        {
          if (Lower != 0.0m) return false;
          if (Upper != 0.0m) return false;
          if (Value != 0.0m) return false;
          return true;
        }
      }
      /// <summary>
      /// Gets a value indicating whether this parameter has been set
      /// to valid values. This is true if none of the values match <see cref="Unset"/>.
      /// </summary>
      public bool IsValid
      {
        get
        {
          if (Lower == decimal.MinValue) return false;
          if (Upper == decimal.MinValue) return false;
          if (Value == decimal.MinValue) return false;
          return true;
        }
      }
    }
  }
}
