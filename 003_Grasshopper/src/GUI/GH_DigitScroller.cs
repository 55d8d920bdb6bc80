/*
 * Wraps an inner digit-scroller controller in a Windows Forms control. Numeric and display
 * properties forward to the controller, and mouse input goes to it. Its value and invalidation
 * events come back as this control's ValueChanged and repaints. All drawing happens in
 * OnPaintBackground, which sets the controller's colours from the focus state before rendering it.
 * Right-clicking shows a menu built from GH_NumberPresets, and the text-input overrides turn typed
 * text into a decimal value. GH_NumberPresets keeps names, values and descriptions in three
 * parallel lists that share one index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.GUI.Base;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using System.Drawing.Drawing2D;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Makes ValueChanged the event the Windows Forms designer selects by default for this control.
  /// </summary>
  [System.ComponentModel.DefaultEvent("ValueChanged")]
  public class GH_DigitScroller : GH_TextInputBaseControl
  {

    /// <summary>
    /// Describes the <see cref="Grasshopper.GUI.GH_DigitScroller.ValueChanged"/> event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void ValueChangedEventHandler(object sender, GH_DigitScrollerEventArgs e);

    /// <summary>
    /// Inner controller that holds the value and renders it; this control forwards properties,
    /// mouse input and painting to it.
    /// </summary>
    private GH_DigitScrollerBase m_scroller = new GH_DigitScrollerBase();
    /// <summary>
    /// Starts empty, so a right-click shows no menu until presets are added.
    /// </summary>
    private GH_NumberPresets m_presets = new GH_NumberPresets();

    public GH_DigitScroller()
    {
      this.MouseUp += new MouseEventHandler(GH_DigitScroller_MouseUp);
      this.MouseMove += new MouseEventHandler(GH_DigitScroller_MouseMove);
      this.MouseDown += new MouseEventHandler(GH_DigitScroller_MouseDown);

      this.FontChanged += new EventHandler(GH_Scroller_FontChanged);
      this.SizeChanged += new EventHandler(GH_Scroller_SizeChanged);
      this.PaddingChanged += new EventHandler(GH_Scroller_PaddingChanged);
      this.Load += new EventHandler(GH_NumericScroller_Load);
      this.Name = "GH_DigitScroller";

      // The font is copied here and again on Load and FontChanged, since the controller has its
      // own Font setting.
      m_scroller.Font = Font;
      // These subscriptions route the controller's value changes and redraw requests back to this
      // control.
      m_scroller.ValueChanged += new GH_DigitScrollerBase.ValueChangedEventHandler(InternalScrollerValueChanged);
      m_scroller.Invalidated += new GH_DigitScrollerBase.InvalidatedEventHandler(InternalScrollerInvalidated);
    }

    void GH_NumericScroller_Load(object sender, EventArgs e)
    {
      // On Load the bounds cover the whole client area; later size and padding changes inset them
      // by Padding.
      m_scroller.Bounds = ClientRectangle;
      m_scroller.Font = Font;
    }

    /// <summary>
    /// Gets or sets the lower limit of values within which this scroll control can operate.
    /// </summary>
    [System.ComponentModel.Category("Numerics")]
    public decimal MinimumValue
    {
      get
      {
        return m_scroller.MinimumValue;
      }
      set
      {
        m_scroller.MinimumValue = value;
        // Numeric and display setters invalidate so the change is repainted; Amplify and
        // AllowRadixDrag do not.
        Invalidate();
      }
    }

    [System.ComponentModel.Category("Numerics")]
    public decimal MaximumValue
    {
      get
      {
        return m_scroller.MaximumValue;
      }
      set
      {
        m_scroller.MaximumValue = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Gets or sets the current value.
    /// </summary>
    [System.ComponentModel.Category("Numerics")]
    public decimal Value
    {
      get
      {
        return m_scroller.Value;
      }
      set
      {
        m_scroller.Value = value;
        Invalidate();
      }
    }

    public decimal Epsilon
    {
      get { return m_scroller.Epsilon; }
    }

    /// <summary>
    /// Gets or sets the number of digits to use when representing this scroller.
    /// </summary>
    [System.ComponentModel.Category("Numerics")]
    public int Digits
    {
      get
      {
        return m_scroller.Digits;
      }
      set
      {
        m_scroller.Digits = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Gets or sets the location of the radix point.
    /// </summary>
    [System.ComponentModel.Category("Numerics")]
    public int Radix
    {
      get
      {
        return m_scroller.Radix;
      }
      set
      {
        m_scroller.Radix = value;
        Invalidate();
      }
    }

    [System.ComponentModel.Category("Numerics")]
    public int DecimalPlaces
    {
      get
      {
        return m_scroller.DecimalPlaces;
      }
      set
      {
        m_scroller.DecimalPlaces = value;
        Invalidate();
      }
    }

    /// <summary>
    /// If <see langword="true"/>, geometric changes by the mouse will be amplified.
    /// This allows small movements to result in significant changes in value.
    /// </summary>
    [System.ComponentModel.Category("Interaction"), System.ComponentModel.DefaultValue(false)]
    public bool Amplify
    {
      get
      {
        return m_scroller.AmplifyMotion;
      }
      set
      {
        m_scroller.AmplifyMotion = value;
      }
    }

    /// <summary>
    /// If <see langword="true"/>, clicking on the digit area will allow the selecting and editing of individual digits.
    /// </summary>
    [System.ComponentModel.Category("Interaction")]
    public bool AllowTextInput
    {
      get
      {
        return m_scroller.AllowTextInput;
      }
      set
      {
        m_scroller.AllowTextInput = value;
        this.Invalidate();
      }
    }

    [System.ComponentModel.Category("Interaction")]
    public bool AllowRadixDrag
    {
      get
      {
        return m_scroller.AllowRadixDrag;
      }
      set
      {
        m_scroller.AllowRadixDrag = value;
      }
    }

    /// <summary>
    /// Gets or sets static text before digits.
    /// </summary>
    [System.ComponentModel.Category("Display")]
    public string Prefix
    {
      get
      {
        return m_scroller.Prefix;
      }
      set
      {
        m_scroller.Prefix = value;
        this.Invalidate();
      }
    }

    /// <summary>
    /// Gets or sets static text after digits.
    /// </summary>
    [System.ComponentModel.Category("Display")]
    public string Suffix
    {
      get
      {
        return m_scroller.Suffix;
      }
      set
      {
        m_scroller.Suffix = value;
        this.Invalidate();
      }
    }

    /// <summary>
    /// Gets or sets the way that digits should be aligned.
    /// </summary>
    [System.ComponentModel.DefaultValue(GH_DigitAlign.Center), System.ComponentModel.Category("Display")]
    public GH_DigitAlign DigitAlign
    {
      get
      {
        return m_scroller.DigitAlign;
      }
      set
      {
        m_scroller.DigitAlign = value;
        this.Invalidate();
      }
    }

    /// <summary>
    /// Gets a reference to the inner controller of this <see cref="Grasshopper.GUI.GH_DigitScroller"/>
    /// </summary>
    public GH_DigitScrollerBase DigitScroller
    {
      get { return m_scroller; }
    }

    [System.ComponentModel.Browsable(false)]
    public GH_NumberPresets Presets
    {
      get { return m_presets; }
    }

    /// <summary>
    /// Occurs when the value of this <see cref="Grasshopper.GUI.GH_DigitScroller"/> changes.
    /// </summary>
    public event ValueChangedEventHandler ValueChanged;

    /// <summary>
    /// Refresh repaints at once, before listeners run. The event arguments are passed on unchanged,
    /// so their Scroller still refers to the inner controller while sender is this control.
    /// </summary>
    private void InternalScrollerValueChanged(object sender, GH_DigitScrollerEventArgs e)
    {
      this.Refresh();

      if (ValueChanged != null)
        ValueChanged(this, e);
    }
    private void InternalScrollerInvalidated(object sender, EventArgs e)
    {
      this.Invalidate();
    }

    /// <summary>
    /// Everything is painted in the background pass. When focused, the controller draws shadows
    /// with top and bottom colours offset from BackColor by +50 and -80; otherwise it uses flat
    /// BackColor without shadows.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      e.Graphics.Clear(BackColor);

      m_scroller.TextColour = ForeColor;
      m_scroller.DrawBackground = true;
      m_scroller.DrawBorder = false;
      if (this.ContainsFocus)
      {
        m_scroller.DrawShadows = true;
        m_scroller.TopColour = GH_GraphicsUtil.OffsetColour(this.BackColor, 50);
        m_scroller.BottomColour = GH_GraphicsUtil.OffsetColour(this.BackColor, -80);
        m_scroller.ShadowColour = Color.FromArgb(50, Color.Black);
        m_scroller.ShadowSize = new Padding(0, 6, 0, 4);
      }
      else
      {
        m_scroller.DrawShadows = false;
        m_scroller.TopColour = this.BackColor;
        m_scroller.BottomColour = this.BackColor;
      }

      e.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
      m_scroller.Render(e.Graphics);

      // A disabled control is faded by overlaying BackColor at alpha 150 on the rendered digits.
      if (!Enabled)
      {
        SolidBrush dark = new SolidBrush(Color.FromArgb(150, BackColor));
        e.Graphics.FillRectangle(dark, ClientRectangle);
        dark.Dispose();
      }

      // Width-1 and Height-1 keep the one-pixel border inside the client area, since DrawRectangle
      // covers one pixel more than its size.
      Pen pen = new Pen(ForeColor);
      e.Graphics.DrawRectangle(pen, 0, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1);
      pen.Dispose();

    }
    /// <summary>
    /// Left empty without calling the base method, so nothing paints over the background pass and
    /// Paint event handlers are not raised.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
    }

    private void GH_Scroller_PaddingChanged(object sender, EventArgs e)
    {
      // The controller occupies the client area minus Padding; the size handler computes the same
      // rectangle.
      m_scroller.Bounds = Rectangle.FromLTRB(
        this.Padding.Left,
        this.Padding.Top,
        this.Width - this.Padding.Right,
        this.Height - this.Padding.Bottom);
      Invalidate();
    }
    private void GH_Scroller_SizeChanged(object sender, EventArgs e)
    {
      m_scroller.Bounds = Rectangle.FromLTRB(
        this.Padding.Left,
        this.Padding.Top,
        this.Width - this.Padding.Right,
        this.Height - this.Padding.Bottom);
      Invalidate();
    }
    private void GH_Scroller_FontChanged(object sender, EventArgs e)
    {
      m_scroller.Font = Font;
      Invalidate();

    }

    void GH_DigitScroller_MouseDown(object sender, MouseEventArgs e)
    {
      // A right-click opens the preset menu instead of reaching the controller; with no presets it
      // does nothing. Moves and releases are still forwarded for every button.
      if (e.Button == MouseButtons.Right)
      {
        if (Presets.Count > 0)
        {
          var m = new ToolStripDropDownMenu();
          m.ShowImageMargin = true;
          Presets.PopulateMenu(m, Value, new EventHandler(Menu_PresetClick));
          // The menu is shown only if PopulateMenu produced items.
          if (m.Items.Count > 0)
            m.Show(this, e.Location);
        }
      }
      else
        m_scroller.MouseDown(e, e.Location);
    }
    /// <summary>
    /// Preset items carry their decimal value in Tag. The value is applied only if it differs, and
    /// OnValueChanged is then called explicitly with false.
    /// </summary>
    void Menu_PresetClick(object sender, EventArgs e)
    {
      var item = sender as ToolStripMenuItem;
      if (item != null)
      {
        if ((item.Tag != null) && (item.Tag is decimal))
        {
          decimal newValue = (decimal)item.Tag;
          if (m_scroller.Value != newValue)
          {
            m_scroller.Value = newValue;
            m_scroller.OnValueChanged(false);
          }
        }
      }
    }
    void GH_DigitScroller_MouseMove(object sender, MouseEventArgs e)
    {
      m_scroller.MouseMove(e, e.Location);
    }
    void GH_DigitScroller_MouseUp(object sender, MouseEventArgs e)
    {
      m_scroller.MouseUp(e, e.Location); 
    }


    protected override string Input_Supply()
    {
      // Formats with the current culture, unlike GH_DigitNumber, which uses the invariant culture.
      return m_scroller.Value.ToString();
    }

    /// <summary>
    /// Text that fails GH_Convert's double conversion is ignored without changing the value, and so
    /// is a double outside decimal range (NaN and infinities included).
    /// </summary>
    protected override void Input_Assign(string text)
    {
      double value = 0.0;
      if (!GH_Convert.ToDouble(text, ref value, GH_Conversion.Secondary))
        return;

      decimal dec;
      try { dec = System.Convert.ToDecimal(value); }
      catch (OverflowException) { return; }
      m_scroller.Value = dec;
      m_scroller.OnValueChanged(false);
    }

    /// <summary>
    /// Applies the same two checks as Input_Assign, so text accepted here is text Input_Assign will
    /// apply.
    /// </summary>
    protected override bool Input_Parse(string text)
    {
      double x = 0.0;
      if (!GH_Convert.ToDouble(text, ref x, GH_Conversion.Secondary))
        return false;
      try { System.Convert.ToDecimal(x); }
      catch (OverflowException) { return false; }
      return true;
    }

  }

  /// <summary>
  /// AddPreset is the only method that grows the three lists, and it appends to all of them
  /// together. They therefore keep equal lengths, and index i describes one preset.
  /// </summary>
  public class GH_NumberPresets
  {
    private List<decimal> m_values = new List<decimal>();
    private List<string> m_names = new List<string>();
    private List<string> m_desc = new List<string>();

    public GH_NumberPresets()
    {
    }

    public int Count
    {
      get { return m_values.Count; }
    }

    /// <summary>
    /// Each accessor throws IndexOutOfRangeException outside 0..Count-1.
    /// </summary>
    public decimal PresetValue(int index)
    {
      if (index < 0)
        throw new IndexOutOfRangeException("index must be larger than or equal to zero");
      if (index >= m_values.Count)
        throw new IndexOutOfRangeException("index must be smaller than the size of the collection");

      return m_values[index];
    }
    public string PresetName(int index)
    {
      if (index < 0)
        throw new IndexOutOfRangeException("index must be larger than or equal to zero");
      if (index >= m_names.Count)
        throw new IndexOutOfRangeException("index must be smaller than the size of the collection");

      return m_names[index];
    }
    public string PresetDescription(int index)
    {
      if (index < 0)
        throw new IndexOutOfRangeException("index must be larger than or equal to zero");
      if (index >= m_desc.Count)
        throw new IndexOutOfRangeException("index must be smaller than the size of the collection");

      return m_desc[index];
    }

    /// <summary>
    /// The double overloads convert with Convert.ToDecimal, which throws OverflowException for
    /// values decimal cannot hold.
    /// </summary>
    public void AddPreset(string name, double value)
    {
      this.AddPreset(name, Convert.ToDecimal(value), null);
    }
    public void AddPreset(string name, double value, string description)
    {
      this.AddPreset(name, Convert.ToDecimal(value), description);
    }
    public void AddPreset(string name, decimal value)
    {
      this.AddPreset(name, value, null);
    }
    /// <summary>
    /// Duplicates are allowed. The description may be null, in which case PopulateMenu sets no
    /// tooltip.
    /// </summary>
    public void AddPreset(string name, decimal value, string description)
    {
      m_values.Add(value);
      m_names.Add(name);
      m_desc.Add(description);
    }

    public void PopulateMenu(ToolStrip menu, decimal current, EventHandler clickDelegate)
    {
      this.PopulateMenu(menu, current, "{0} ({1})", clickDelegate);
    }
    /// <summary>
    /// Appends one item per preset in insertion order; with the default format, a preset named Half
    /// with value 0.5 reads Half (0.5). Tag holds the decimal for the click handler, and every item
    /// equal to current is checked. The handler is attached to each item only when one is given.
    /// </summary>
    public void PopulateMenu(ToolStrip menu, decimal current, string format, EventHandler clickDelegate)
    {
      for (int i = 0; i <= m_values.Count - 1; i++)
      {
        string text = string.Format(format, m_names[i], m_values[i]);
        ToolStripMenuItem item = GH_DocumentObject.Menu_AppendItem(menu, text);
        item.Tag = m_values[i];
        if (!string.IsNullOrEmpty(m_desc[i]))
          item.ToolTipText = m_desc[i];
        if (m_values[i] == current)
          item.Checked = true;
        if (clickDelegate != null)
          item.Click += clickDelegate;
      }
    }

  }
}
