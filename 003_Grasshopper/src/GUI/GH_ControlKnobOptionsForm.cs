/*
 * Runs a modal settings dialog for a control knob: its name, display format, full-turn range,
 * value, decimal places, and an optional minimum/maximum limit on the value. Callers set the
 * public properties, show the dialog (OK closes with true, Cancel with false), then read back the
 * properties and Modified. The value and both bounds live in three cached decimals that keep what
 * was last requested. ApplyLimits, AdjustMinimum and AdjustMaximum rebuild the scrollers from
 * those caches, so clamping shows on screen but the requested numbers are kept. The control
 * handlers mark the form modified and refresh dependent scrollers, using m_busy to block re-entry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI.Base;
using ETO = Eto;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Provides a form for editing <see cref="GH_ControlKnob"/> options.
  /// </summary>
  public class GH_ControlKnobOptionsForm : Eto.Forms.Dialog<bool>
  {
    #region Fields
    /// <summary>
    /// Set by every control handler and by the Decimals setter, and cleared again on Load, so only
    /// edits made after the dialog loads count toward Modified.
    /// </summary>
    bool m_modified;

    /// <summary>
    /// Requested value and bounds, kept apart from the scrollers so that a value clamped by the
    /// current limits or precision can come back when the limits are relaxed.
    /// </summary>
    decimal m_cacheVal;
    decimal m_cacheMin;
    decimal m_cacheMax;
    /// <summary>
    /// True while a handler is writing to other scrollers; the scroller handlers return early while
    /// it is set, so the caches are not overwritten with intermediate clamped values.
    /// </summary>
    bool m_busy;

    System.ComponentModel.IContainer components;
    internal Eto.Forms.Button btnOK;
    internal Eto.Forms.Button btnCancel;
    Eto.Forms.TextBox m_nameTextBox;
    Eto.Forms.TextBox m_displayTextBox;
    internal GH_HorizontalSeparator GH_HorizontalSeparator1;
    Eto.Forms.CheckBox m_limitBox;
    GH_DigitScroller m_minimumScroller;
    GH_DigitScroller m_maximumScroller;
    GH_DigitScroller m_valueScroller;
    GH_DigitScroller m_fullTurnScroller;
    internal GH_HorizontalSeparator GH_HorizontalSeparator2;
    internal System.Windows.Forms.ToolTip ToolTip;
    GH_Slider m_decimalSlider;
    #endregion
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the GH_ControlKnobOptionsForm class.
    /// </summary>
    public GH_ControlKnobOptionsForm()
    {
      // Initial requested maximum; AdjustMaximum and AdjustMinimum read this cache rather than the
      // maximum scroller's own value.
      this.m_cacheMax = 1;
      this.Load += this.GH_ControlKnobOptionsForm_Load;
      // Must run before Content is built, because the layout reads the control properties that
      // InitializeComponent assigns and would otherwise get nulls.
      this.InitializeComponent();
      
      // The table item is added with expand set to true, so it takes the extra height and the
      // OK/Cancel row stays at the bottom.
      Content = new Eto.Forms.StackLayout
      {
        Padding = 10,
        Spacing = 5,
        HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
        Items = {
          new Eto.Forms.StackLayoutItem(new Eto.Forms.TableLayout
          {
            Spacing = new Eto.Drawing.Size(5,5),
            Rows = {
              new Eto.Forms.TableRow("Name", NameTextBox),
              new Eto.Forms.TableRow("Display", DisplayTextBox),
              new Eto.Forms.TableRow(string.Empty, GH_HorizontalSeparator1.ToEto()),
              new Eto.Forms.TableRow("Range", FullTurnScroller.ToEto()),
              new Eto.Forms.TableRow("Value", ValueScroller.ToEto()),
              new Eto.Forms.TableRow("Decimals", DecimalSlider.ToEto()),
              new Eto.Forms.TableRow(string.Empty, GH_HorizontalSeparator2.ToEto()),
              new Eto.Forms.TableRow(string.Empty, LimitBox),
              new Eto.Forms.TableRow("Minimum", MinimumScroller.ToEto()),
              new Eto.Forms.TableRow("Maximum", MaximumScroller.ToEto()),
            }
          }, true),
          new Eto.Forms.StackLayout
          {
            Orientation = Eto.Forms.Orientation.Horizontal,
            Spacing = 5,
            Items =
            {
              null,
              btnOK,
              btnCancel,
            }
          }
        }
      };
    }
    #endregion

    #region Event Handlers
    void GH_ControlKnobOptionsForm_Load(object sender, EventArgs e)
    {
      m_modified = false;
    }
    /// <summary>
    /// Gets a value indicating whether the user changed any of the options.
    /// </summary>
    public bool Modified
    {
      get { return m_modified; }
    }

    #endregion

    #region Instance-Specific Methods

    /// <summary>
    /// Gets or sets the current knob name.
    /// </summary>
    public string KnobName
    {
      get { return NameTextBox.Text; }
      set { NameTextBox.Text = value; }
    }
    /// <summary>
    /// Gets or sets the current display format.
    /// </summary>
    public string DisplayFormat
    {
      get { return DisplayTextBox.Text; }
      set { DisplayTextBox.Text = value; }
    }
    /// <summary>
    /// Gets or sets the current knob value.
    /// </summary>
    public decimal Value
    {
      // Returns what the scroller shows, which may be the clamped value, not the cached request.
      get { return ValueScroller.Value; }
      set
      {
        // The cache keeps the unclamped request; ApplyLimits clamps only what the scroller
        // displays.
        m_cacheVal = value;
        ApplyLimits();
      }
    }
    /// <summary>
    /// Gets or sets the minimum value for this knob.
    /// </summary>
    public decimal MinimumValue
    {
      get { return MinimumScroller.Value; }
      set
      {
        // Order matters: the cache and scroller take the new minimum, the maximum is then pushed
        // up if it is now too close, and only then is the value clamped into the final bounds.
        m_cacheMin = value;
        MinimumScroller.Value = value;
        AdjustMaximum();
        ApplyLimits();
      }
    }
    /// <summary>
    /// Gets or sets the maximum value for this knob.
    /// </summary>
    public decimal MaximumValue
    {
      get { return MaximumScroller.Value; }
      set
      {
        // Mirror of MinimumValue: after the maximum is stored, the minimum may be pulled down
        // before the value is clamped.
        m_cacheMax = value;
        MaximumScroller.Value = value;
        AdjustMinimum();
        ApplyLimits();
      }
    }
    /// <summary>
    /// Gets or sets the full turn range for the knob.
    /// </summary>
    public decimal Range
    {
      get { return FullTurnScroller.Value; }
      set { FullTurnScroller.Value = value; }
    }
    /// <summary>
    /// Gets or sets the decimal precision for the knob.
    /// </summary>
    public int Decimals
    {
      // The slider stores a decimal; it is restricted to integers 0 to 6, so the conversion does
      // not lose information.
      get { return Convert.ToInt32(DecimalSlider.Value); }
      set
      {
        DecimalSlider.Value = value;
        // The handler is called directly so the new precision reaches all four scrollers and the
        // caches are written back under it; it also sets m_modified.
        DecimalSlider_ValueChanged(DecimalSlider, null);
      }
    }

    public bool LimitValue
    {
      // An indeterminate (null) check state counts as unlimited.
      get {return LimitBox.Checked ?? false; }
      set
      {
        LimitBox.Checked = value;
        ApplyLimits();
      }
    }

    void ApplyLimits()
    {
      if (LimitValue)
      {
        MinimumScroller.BackColor = SystemColors.Control;
        MaximumScroller.BackColor = SystemColors.Control;

        // Example: cache 12 with bounds 0 and 10 gives 10 here, while m_cacheVal stays 12.
        decimal vall = m_cacheVal;
        vall = Math.Max(vall, MinimumValue);
        vall = Math.Min(vall, MaximumValue);
        // The value is set before the scroller's new bounds, so it is already inside the new
        // domain when those bounds apply, and again after them, since the old bounds clamped it.
        ValueScroller.Value = vall;
        ValueScroller.MinimumValue = MinimumScroller.Value;
        ValueScroller.MaximumValue = MaximumScroller.Value;
        ValueScroller.Value = vall;
      }
      else
      {
        MinimumScroller.BackColor = GH_GraphicsUtil.BlendColour(SystemColors.Control, SystemColors.ControlDark, 0.5);
        MaximumScroller.BackColor = GH_GraphicsUtil.BlendColour(SystemColors.Control, SystemColors.ControlDark, 0.5);

        // With all three 32-bit parts set to -1 every mantissa bit is on, so these equal
        // decimal.MinValue and decimal.MaxValue and leave the value unbounded.
        ValueScroller.MinimumValue = new decimal(-1, -1, -1, true, 0);
        ValueScroller.MaximumValue = new decimal(-1, -1, -1, false, 0);
        // Restores the cached request, so a value clamped while limits were on comes back
        // unchanged.
        ValueScroller.Value = m_cacheVal;
      }
    }

    void AdjustMinimum()
    {
      // The minimum is kept at least ten scroller epsilons below the maximum. Example: maximum
      // 5.00 and epsilon 0.01 give a ceiling of 4.90; a cached minimum of 7 shows as 4.90, and a
      // cached minimum of 3 stays 3.
      decimal ideality = MaximumValue;
      ideality -= 10 * MinimumScroller.Epsilon;

      decimal rel = Math.Min(m_cacheMin, ideality);
      // An unchanged value is not written back, so no change event is raised for it.
      if (MinimumValue == rel) { return; }
      MinimumScroller.Value = rel;
    }

    void AdjustMaximum()
    {
      decimal ideality = MinimumValue;
      ideality += 10 * MaximumScroller.Epsilon;

      // Mirror of AdjustMinimum: the maximum is kept at least ten epsilons above the minimum,
      // starting from the cached request, so a maximum pushed up earlier drops back once the
      // minimum is lowered again.
      decimal rel = Math.Max(m_cacheMax, ideality);
      if (MaximumValue == rel) { return; }
      MaximumScroller.Value = (rel);
    }

    #endregion

    #region Control Eventhandlers
    void NameTextBox_TextChanged(object sender, EventArgs e)
    {
      m_modified = true;
    }

    void DisplayTextBox_TextChanged(object sender, EventArgs e)
    {
      m_modified = true;
    }

    void LimitBox_CheckedChanged(object sender, EventArgs e)
    {
      ApplyLimits();
      m_modified = true;
    }

    void MinimumScroller_ValueChanged(Object sender, GH_DigitScrollerEventArgs e)
    {
      if (m_busy) { return; }
      // Any ValueChanged events raised by the writes below return early instead of overwriting
      // m_cacheMax or the value cache.
      m_busy = true;

      m_modified = true;
      m_cacheMin = e.Value;
      AdjustMaximum();
      ApplyLimits();

      m_busy = false;
    }
    void MaximumScroller_ValueChanged(Object sender,GH_DigitScrollerEventArgs e)
    {
      if (m_busy) { return; }
      m_busy = true;

      m_modified = true;
      m_cacheMax = e.Value;
      AdjustMinimum();
      ApplyLimits();
      m_busy = false;
    }
    void ValueScroller_ValueChanged(Object sender,GH_DigitScrollerEventArgs e)
    {
      // No flag is raised here because this handler only updates its own cache and writes to no
      // other control.
      if (m_busy) { return; }
      m_modified = true;
      m_cacheVal = e.Value;
    }

    void FullTurnScroller_ValueChanged(Object sender, GH_DigitScrollerEventArgs e)
    {
      m_modified = true;
    }

    void DecimalSlider_ValueChanged(Object sender,GH_SliderEventArgs e)
    {
      m_modified = true;

      m_busy = true;
      // All four scrollers take the slider's precision in one chained assignment.
      FullTurnScroller.DecimalPlaces =
        MinimumScroller.DecimalPlaces =
        MaximumScroller.DecimalPlaces =
        ValueScroller.DecimalPlaces =
        Decimals;

      // Writing the caches back makes the scrollers show the requested numbers at the new
      // precision instead of values rounded under an earlier one; m_busy keeps these writes from
      // changing the caches.
      MinimumScroller.Value = m_cacheMin;
      MaximumScroller.Value = m_cacheMax;
      ValueScroller.Value = m_cacheVal;

      AdjustMaximum();
      ApplyLimits();
      m_busy = false;
    }
    #endregion

    #region Designer
    [System.Diagnostics.DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
      // base.Dispose runs in finally, so it still runs if disposing the container, which owns the
      // ToolTip, throws.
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

    /// <summary>
    /// Controls are assigned through their properties, not their fields, so each property setter
    /// subscribes the matching handler as the control is created.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      btnOK = new Eto.Forms.Button();
      btnCancel = new Eto.Forms.Button();
      GH_HorizontalSeparator2 = new GH_HorizontalSeparator();
      FullTurnScroller = new GH_DigitScroller();
      ValueScroller = new GH_DigitScroller();
      MaximumScroller = new GH_DigitScroller();
      DisplayTextBox = new Eto.Forms.TextBox();
      NameTextBox = new Eto.Forms.TextBox();
      GH_HorizontalSeparator1 = new GH_HorizontalSeparator();
      LimitBox = new Eto.Forms.CheckBox();
      MinimumScroller = new GH_DigitScroller();
      DecimalSlider = new GH_Slider();
      ToolTip = new System.Windows.Forms.ToolTip(components);

      btnOK.Text = "OK";
      btnOK.Click += (sender, e) => Close(true);

      btnCancel.Text = "Cancel";
      btnCancel.Click += (sender, e) => Close(false);

      GH_HorizontalSeparator2.DisplayMode = GH_SeparatorDisplay.EtchedFading;
      GH_HorizontalSeparator2.Dock = DockStyle.Fill;
      GH_HorizontalSeparator2.Location = new Point(0, 154);
      GH_HorizontalSeparator2.Margin = new Padding(0);
      GH_HorizontalSeparator2.Name = "GH_HorizontalSeparator2";
      GH_HorizontalSeparator2.Size = new Size(234, 22);
      GH_HorizontalSeparator2.TabIndex = 14;

      FullTurnScroller.AllowRadixDrag = false;
      FullTurnScroller.AllowTextInput = true;
      FullTurnScroller.DecimalPlaces = 2;
      FullTurnScroller.DigitAlign = GH_DigitAlign.Right;
      FullTurnScroller.Digits = 9;
      FullTurnScroller.Dock = DockStyle.Fill;
      FullTurnScroller.Location = new Point(68, 67);
      FullTurnScroller.Margin = new Padding(1);
      FullTurnScroller.MaximumValue = 1000000m;
      FullTurnScroller.MinimumValue = 0.1m;
      FullTurnScroller.Name = "FullTurnScroller";
      FullTurnScroller.Prefix = string.Empty;
      FullTurnScroller.Radix = 7;
      FullTurnScroller.ShowTextInputOnDoubleClick = true;
      FullTurnScroller.ShowTextInputOnKeyDown = true;
      FullTurnScroller.Size = new Size(165, 20);
      FullTurnScroller.Suffix = null;
      FullTurnScroller.TabIndex = 13;
      ToolTip.SetToolTip(FullTurnScroller, "Total range of a full turn");
      FullTurnScroller.Value = 1.00m;

      ValueScroller.AllowRadixDrag = false;
      ValueScroller.AllowTextInput = true;
      ValueScroller.DecimalPlaces = 2;
      ValueScroller.DigitAlign = GH_DigitAlign.Right;
      ValueScroller.Digits = 9;
      ValueScroller.Dock = DockStyle.Fill;
      ValueScroller.Location = new Point(68, 89);
      ValueScroller.Margin = new Padding(1);
      ValueScroller.MaximumValue = decimal.MaxValue;
      ValueScroller.MinimumValue = decimal.MinValue;
      ValueScroller.Name = "ValueScroller";
      ValueScroller.Prefix = string.Empty;
      ValueScroller.Radix = 7;
      ValueScroller.ShowTextInputOnDoubleClick = true;
      ValueScroller.ShowTextInputOnKeyDown = true;
      ValueScroller.Size = new Size(165, 20);
      ValueScroller.Suffix = null;
      ValueScroller.TabIndex = 11;
      ToolTip.SetToolTip(ValueScroller, "Value of knob");
      ValueScroller.Value = 0.00m;

      MaximumScroller.AllowRadixDrag = false;
      MaximumScroller.AllowTextInput = true;
      MaximumScroller.DecimalPlaces = 2;
      MaximumScroller.DigitAlign = GH_DigitAlign.Right;
      MaximumScroller.Digits = 9;
      MaximumScroller.Dock = DockStyle.Fill;
      MaximumScroller.Location = new Point(68, 221);
      MaximumScroller.Margin = new Padding(1);
      MaximumScroller.MaximumValue = decimal.MaxValue;
      MaximumScroller.MinimumValue = decimal.MinValue;
      MaximumScroller.Name = "MaximumScroller";
      MaximumScroller.Prefix = string.Empty;
      MaximumScroller.Radix = 7;
      MaximumScroller.ShowTextInputOnDoubleClick = true;
      MaximumScroller.ShowTextInputOnKeyDown = true;
      MaximumScroller.Size = new Size(165, 20);
      MaximumScroller.Suffix = null;
      MaximumScroller.TabIndex = 9;
      ToolTip.SetToolTip(MaximumScroller, "Highest allowed value");
      MaximumScroller.Value = 10.00m;

      DisplayTextBox.Text = "{0}";
      DisplayTextBox.ToolTip = "Display format of value (the {0} is the placeholder for the value)";

      NameTextBox.Text = "Knob";
      NameTextBox.ToolTip = "Name of control knob";

      GH_HorizontalSeparator1.DisplayMode = GH_SeparatorDisplay.EtchedFading;
      GH_HorizontalSeparator1.Dock = DockStyle.Fill;
      GH_HorizontalSeparator1.Location = new Point(0, 44);
      GH_HorizontalSeparator1.Margin = new Padding(0);
      GH_HorizontalSeparator1.Name = "GH_HorizontalSeparator1";
      GH_HorizontalSeparator1.Size = new Size(234, 22);
      GH_HorizontalSeparator1.TabIndex = 4;

      LimitBox.Text = "Limit Knob value";
      LimitBox.ToolTip = "When checked, the knob value will be limited to a custom domain";

      MinimumScroller.AllowRadixDrag = false;
      MinimumScroller.AllowTextInput = true;
      MinimumScroller.DecimalPlaces = 2;
      MinimumScroller.DigitAlign = GH_DigitAlign.Right;
      MinimumScroller.Digits = 9;
      MinimumScroller.Dock = DockStyle.Fill;
      MinimumScroller.Location = new Point(68, 199);
      MinimumScroller.Margin = new Padding(1);
      MinimumScroller.MaximumValue = decimal.MaxValue;
      MinimumScroller.MinimumValue = decimal.MinValue;
      MinimumScroller.Name = "MinimumScroller";
      MinimumScroller.Prefix = string.Empty;
      MinimumScroller.Radix = 7;
      MinimumScroller.ShowTextInputOnDoubleClick = true;
      MinimumScroller.ShowTextInputOnKeyDown = true;
      MinimumScroller.Size = new Size(165, 20);
      MinimumScroller.Suffix = null;
      MinimumScroller.TabIndex = 6;
      ToolTip.SetToolTip(MinimumScroller, "Lowest allowed value");
      MinimumScroller.Value = 0.00m;

      DecimalSlider.ControlEdgeColour = SystemColors.ControlText;
      DecimalSlider.ControlShadowColour = Color.FromArgb(30, 0, 0, 0);
      DecimalSlider.DecimalPlaces = 0;
      DecimalSlider.Dock = DockStyle.Fill;
      DecimalSlider.DrawControlBorder = true;
      DecimalSlider.DrawControlShadows = true;
      DecimalSlider.FormatMask = "{0}";
      DecimalSlider.GripBottomColour = SystemColors.Window;
      DecimalSlider.GripDisplay = GH_SliderGripDisplay.Numeric;
      DecimalSlider.GripEdgeColour = SystemColors.ControlText;
      DecimalSlider.GripTopColour = SystemColors.Window;
      DecimalSlider.Location = new Point(68, 111);
      DecimalSlider.Margin = new Padding(1);
      DecimalSlider.Maximum = 6m;
      DecimalSlider.Minimum = 0m;
      DecimalSlider.Name = "DecimalSlider";
      DecimalSlider.RailBrightColour = SystemColors.ControlLightLight;
      DecimalSlider.RailDarkColour = SystemColors.ControlDark;
      DecimalSlider.RailDisplay = GH_SliderRailDisplay.Etched;
      DecimalSlider.RailEmptyColour = SystemColors.Control;
      DecimalSlider.RailFullColour = SystemColors.Highlight;
      DecimalSlider.ShadowSize = new Padding(5, 5, 0, 0);
      DecimalSlider.ShowTextInputOnDoubleClick = true;
      DecimalSlider.ShowTextInputOnKeyDown = true;
      DecimalSlider.Size = new Size(165, 20);
      DecimalSlider.TabIndex = 16;
      DecimalSlider.TextColour = SystemColors.ControlText;
      DecimalSlider.TickCount = 7;
      DecimalSlider.TickDisplay = GH_SliderTickDisplay.Simple;
      DecimalSlider.TickFrequency = 3;
      DecimalSlider.Type = GH_SliderAccuracy.Integer;
      DecimalSlider.Value = 2m;

      ToolTip.AutoPopDelay = 32000;
      ToolTip.InitialDelay = 500;
      ToolTip.ReshowDelay = 100;

      MinimumSize = new Eto.Drawing.Size(250, 300);
      Title = "Control Knob Settings";
      DefaultButton = btnOK;
      AbortButton = btnCancel;
    }

    /// <summary>
    /// This setter and the five after it detach the handler from the old control before attaching
    /// it to the new one, so a replaced control neither keeps raising the handler nor raises it
    /// twice.
    /// </summary>
    internal Eto.Forms.TextBox NameTextBox
    {
      get { return m_nameTextBox; }
      set
      {
        if (m_nameTextBox != null) { m_nameTextBox.TextChanged -= NameTextBox_TextChanged; }
        m_nameTextBox = value;
        if (m_nameTextBox != null) { m_nameTextBox.TextChanged += NameTextBox_TextChanged; }
      }
    }

    internal Eto.Forms.TextBox DisplayTextBox
    {
      get { return m_displayTextBox; }
      set
      {
        if (m_displayTextBox != null) { m_displayTextBox.TextChanged -= DisplayTextBox_TextChanged; }
        m_displayTextBox = value;
        if (m_displayTextBox != null) { m_displayTextBox.TextChanged += DisplayTextBox_TextChanged; }
      }
    }

    internal Eto.Forms.CheckBox LimitBox
    {
      get { return m_limitBox; }
      set
      {
        if (m_limitBox != null) { m_limitBox.CheckedChanged -= LimitBox_CheckedChanged; }
        m_limitBox = value;
        if (m_limitBox != null) { m_limitBox.CheckedChanged += LimitBox_CheckedChanged; }
      }
    }

    internal GH_DigitScroller MinimumScroller
    {
      get { return m_minimumScroller; }
      set
      {
        if (m_minimumScroller != null) { m_minimumScroller.ValueChanged -= MinimumScroller_ValueChanged; }
        m_minimumScroller = value;
        if (m_minimumScroller != null) { m_minimumScroller.ValueChanged += MinimumScroller_ValueChanged; }
      }
    }

    internal GH_DigitScroller MaximumScroller
    {
      get { return m_maximumScroller; }
      set
      {
        if (m_maximumScroller != null) { m_maximumScroller.ValueChanged -= MaximumScroller_ValueChanged; }
        m_maximumScroller = value;
        if (m_maximumScroller != null) { m_maximumScroller.ValueChanged += MaximumScroller_ValueChanged; }
      }
    }

    internal GH_DigitScroller ValueScroller
    {
      get { return m_valueScroller; }
      set
      {
        if (m_valueScroller != null) { m_valueScroller.ValueChanged -= ValueScroller_ValueChanged; }
        m_valueScroller = value;
        if (m_valueScroller != null) { m_valueScroller.ValueChanged += ValueScroller_ValueChanged; }
      }
    }

    internal GH_DigitScroller FullTurnScroller
    {
      get { return m_fullTurnScroller; }
      set
      {
        if (m_fullTurnScroller != null) { m_fullTurnScroller.ValueChanged -= FullTurnScroller_ValueChanged; }
        m_fullTurnScroller = value;
        if (m_fullTurnScroller != null) { m_fullTurnScroller.ValueChanged += FullTurnScroller_ValueChanged; }
      }
    }

    internal GH_Slider DecimalSlider
    {
      get { return m_decimalSlider; }
      set
      {
        if (m_decimalSlider != null) { m_decimalSlider.ValueChanged -= DecimalSlider_ValueChanged; }
        m_decimalSlider = value;
        if (m_decimalSlider != null) { m_decimalSlider.ValueChanged += DecimalSlider_ValueChanged; }
      }
    }
    #endregion
  }
}
