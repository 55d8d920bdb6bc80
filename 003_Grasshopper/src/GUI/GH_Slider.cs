/*
 * Wraps a GH_SliderBase in a text-input control. Every colour, display and numeric property is
 * passed through to the internal slider and followed by Invalidate. The control copies its own
 * size, padding and font changes onto the slider. Mouse down, move and up are forwarded to the
 * slider in client coordinates, and the wheel nudges the value directly. All drawing happens in
 * OnPaintBackground through the slider's Render. When the slider reports a change, the control
 * repaints and re-raises it as its own ValueChanged; typed text is read as a double and assigned
 * as the new value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI.Base;
using Grasshopper.Kernel;

namespace Grasshopper.GUI
{
  public class GH_Slider : GH_TextInputBaseControl
  {
    #region fields
    /// <summary>
    /// Holds all slider state and rendering; the control keeps no value of its own, so every
    /// property here reads and writes through this instance.
    /// </summary>
    private GH_SliderBase m_slider = new GH_SliderBase();
    #endregion

    #region Events
    public delegate void ValueChangedEventHandler(object sender, GH_SliderEventArgs e);

    /// <summary>
    /// Raised with the internal slider's event args and this control as sender, and only once the
    /// window handle exists.
    /// </summary>
    public event ValueChangedEventHandler ValueChanged;
    #endregion

    #region constructors
    public GH_Slider()
    {
      MouseWheel += GH_Slider_MouseWheel;
      MouseUp += GH_Slider_MouseUp;
      MouseMove += GH_Slider_MouseMove;
      MouseDown += GH_Slider_MouseDown;
      FontChanged += GH_Slider_FontChanged;
      ClientSizeChanged += GH_Slider_ClientSizeChanged;
      PaddingChanged += GH_Slider_PaddingChanged;
      Load += GH_Slider_Load;

      Name = "GH_Slider";

      // Starts the slider with no background, rail or ticks and a numeric grip, so by default only
      // the value text is drawn over the control's own background.
      m_slider.DrawControlBackground = false;
      m_slider.RailDisplay = GH_SliderRailDisplay.None;
      m_slider.TickDisplay = GH_SliderTickDisplay.None;
      m_slider.GripDisplay = GH_SliderGripDisplay.Numeric;
      m_slider.Font = Font;

      // Routes the internal slider's change notifications through InternalSliderValueChanged,
      // which repaints and re-raises them.
      m_slider.ValueChanged += InternalSliderValueChanged;

    }

    /// <summary>
    /// Pushes the current client rectangle, padding and font onto the slider when the control
    /// loads. Padding otherwise reaches the slider only through PaddingChanged, so a padding that
    /// never changes would never be applied without this.
    /// </summary>
    void GH_Slider_Load(object sender, EventArgs e)
    {
      m_slider.Bounds = ClientRectangle;
      m_slider.Padding = Padding;
      m_slider.Font = Font;
    }
    #endregion

    #region (Colour) properties

    [Category("Colours")]
    public Color ControlEdgeColour
    {
      get
      {
        return m_slider.ControlEdgeColour;
      }
      set
      {
        m_slider.ControlEdgeColour = value;
        Invalidate();
      }
    }
    [Category("Colours")]
    public Color ControlShadowColour
    {
      get
      {
        return m_slider.ControlShadowColour;
      }
      set
      {
        m_slider.ControlShadowColour = value;
        Invalidate();
      }
    }

    [Category("Colours")]
    public Color GripTopColour
    {
      get
      {
        return m_slider.GripTopColour;
      }
      set
      {
        m_slider.GripTopColour = value;
        Invalidate();
      }
    }
    [Category("Colours")]
    public Color GripBottomColour
    {
      get
      {
        return m_slider.GripBottomColour;
      }
      set
      {
        m_slider.GripBottomColour = value;
        Invalidate();
      }
    }
    [Category("Colours")]
    public Color GripEdgeColour
    {
      get
      {
        return m_slider.GripEdgeColour;
      }
      set
      {
        m_slider.GripEdgeColour = value;
        Invalidate();
      }
    }
    [Category("Colours")]
    public Color TextColour
    {
      get
      {
        return m_slider.TextColour;
      }
      set
      {
        m_slider.TextColour = value;
        Invalidate();
      }
    }
    [Category("Colours")]
    public Color RailFullColour
    {
      get
      {
        return m_slider.RailFullColour;
      }
      set
      {
        m_slider.RailFullColour = value;
        Invalidate();
      }
    }
    [Category("Colours")]
    public Color RailEmptyColour
    {
      get
      {
        return m_slider.RailEmptyColour;
      }
      set
      {
        m_slider.RailEmptyColour = value;
        Invalidate();
      }
    }
    [Category("Colours")]
    public Color RailDarkColour
    {
      get
      {
        return m_slider.RailDarkColour;
      }
      set
      {
        m_slider.RailDarkColour = value;
        Invalidate();
      }
    }
    [Category("Colours")]
    public Color RailBrightColour
    {
      get
      {
        return m_slider.RailBrightColour;
      }
      set
      {
        m_slider.RailBrightColour = value;
        Invalidate();
      }
    }
    #endregion

    #region (Display) properties

    [Category("Display"), ]
    public string FormatMask
    {
      get
      {
        return m_slider.FormatMask;
      }
      set
      {
        m_slider.FormatMask = value;
        Invalidate();
      }
    }

    [Category("Display")]
    public GH_SliderRailDisplay RailDisplay
    {
      get
      {
        return m_slider.RailDisplay;
      }
      set
      {
        m_slider.RailDisplay = value;
        Invalidate();
      }
    }
    [Category("Display")]
    public GH_SliderGripDisplay GripDisplay
    {
      get
      {
        return m_slider.GripDisplay;
      }
      set
      {
        m_slider.GripDisplay = value;
        Invalidate();
      }
    }
    [Category("Display")]
    public GH_SliderTickDisplay TickDisplay
    {
      get
      {
        return m_slider.TickDisplay;
      }
      set
      {
        m_slider.TickDisplay = value;
        Invalidate();
      }
    }

    [Category("Display")]
    public bool DrawControlBorder
    {
      get
      {
        return m_slider.DrawControlBorder;
      }
      set
      {
        m_slider.DrawControlBorder = value;
        Invalidate();
      }
    }

    [Category("Display")]
    public bool DrawControlShadows
    {
      get
      {
        return m_slider.DrawControlShadows;
      }
      set
      {
        m_slider.DrawControlShadows = value;
        Invalidate();
      }
    }

    [Category("Display")]
    public int TickCount
    {
      get
      {
        return m_slider.TickCount;
      }
      set
      {
        m_slider.TickCount = value;
        Invalidate();
      }
    }
    [Category("Display")]
    public int TickFrequency
    {
      get
      {
        return m_slider.TickFrequency;
      }
      set
      {
        m_slider.TickFrequency = value;
        Invalidate();
      }
    }

    [Category("Display")]
    public System.Windows.Forms.Padding ShadowSize
    {
      get
      {
        return m_slider.ShadowSize;
      }
      set
      {
        m_slider.ShadowSize = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Exposes the wrapped slider itself, hidden from the designer and the editor, so callers can
    /// reach members that are not forwarded here. Changes made through it skip the Invalidate that
    /// the forwarding properties perform.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public GH_SliderBase InternalSlider
    {
      get
      {
        return m_slider;
      }
    }

    #endregion

    #region (Slider Numerics) properties

    [Category("Slider Numerics")]
    public GH_SliderAccuracy Type
    {
      get
      {
        return m_slider.Type;
      }
      // Each numeric setter stores the new value and then calls FixDomain before FixValue, so the
      // range is reconciled first and the value second; after that the control is repainted.
      set
      {
        m_slider.Type = value;
        m_slider.FixDomain();
        m_slider.FixValue();
        Invalidate();
      }
    }
    [Category("Slider Numerics")]
    public int DecimalPlaces
    {
      get
      {
        return m_slider.DecimalPlaces;
      }
      set
      {
        m_slider.DecimalPlaces = value;
        m_slider.FixDomain();
        m_slider.FixValue();
        Invalidate();
      }
    }
    [Category("Slider Numerics")]
    public decimal Minimum
    {
      get
      {
        return m_slider.Minimum;
      }
      set
      {
        m_slider.Minimum = value;
        m_slider.FixDomain();
        m_slider.FixValue();
        Invalidate();
      }
    }
    [Category("Slider Numerics")]
    public decimal Maximum
    {
      get
      {
        return m_slider.Maximum;
      }
      set
      {
        m_slider.Maximum = value;
        m_slider.FixDomain();
        m_slider.FixValue();
        Invalidate();
      }
    }
    [Category("Slider Numerics")]
    public decimal Value
    {
      get
      {
        return m_slider.Value;
      }
      set
      {
        // The assigned value goes through the same FixDomain and FixValue calls as the range
        // properties, so what Value returns afterwards is whatever those calls leave.
        m_slider.Value = value;
        m_slider.FixDomain();
        m_slider.FixValue();
        Invalidate();
      }
    }
    #endregion

    #region misc event handlers
    void GH_Slider_PaddingChanged(object sender, EventArgs e)
    {
      m_slider.Padding = Padding;
      Invalidate();
    }
    /// <summary>
    /// Keeps the slider's bounds equal to the client area, which is the same coordinate space the
    /// mouse forwarders pass in.
    /// </summary>
    void GH_Slider_ClientSizeChanged(object sender, EventArgs e)
    {
      m_slider.Bounds = ClientRectangle;
      Invalidate();
    }
    void GH_Slider_FontChanged(object sender, EventArgs e)
    {
      m_slider.Font = Font;
      Invalidate();
    }
    #endregion

    #region custom rendering
    /// <summary>
    /// Does all the painting, in this order: clear to BackColor, but only when running on Windows;
    /// draw a focus rectangle inset by 2 pixels while the control holds focus; render the slider.
    /// When the control is disabled, BackColor at alpha 150 is then laid over everything to wash it
    /// out.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      if (Rhino.Runtime.HostUtils.RunningOnWindows) e.Graphics.Clear(BackColor);
      if (ContainsFocus)
      {
        Rectangle focus = ClientRectangle;
        focus.Inflate(-2, -2);
        ControlPaint.DrawFocusRectangle(e.Graphics, focus);
      }

      m_slider.Render(e.Graphics);

      if (!Enabled)
      {
        SolidBrush disable = new SolidBrush(Color.FromArgb(150, BackColor));
        e.Graphics.FillRectangle(disable, ClientRectangle);
        disable.Dispose();
      }
    }
    /// <summary>
    /// Does not call the base, so all visible output comes from OnPaintBackground.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
    }
    #endregion

    #region event forwarders

    void InternalSliderValueChanged(object sender, GH_SliderEventArgs e)
    {
      // Before the handle exists the change is dropped entirely, with no repaint and no
      // ValueChanged, so changes made before the control has a window never reach subscribers.
      if (!IsHandleCreated) return;
      // Refresh repaints at once, so the new value is on screen before subscribers run.
      Refresh();

      if (ValueChanged != null) ValueChanged(this, e);
    }

    void GH_Slider_MouseDown(object sender, MouseEventArgs e)
    {
      m_slider.MouseDown(e, e.Location);
    }
    void GH_Slider_MouseMove(object sender, MouseEventArgs e)
    {
      m_slider.MouseMove(e, e.Location);
    }
    void GH_Slider_MouseUp(object sender, MouseEventArgs e)
    {
      m_slider.MouseUp(e, e.Location);
    }
    void GH_Slider_MouseWheel(object sender, MouseEventArgs e)
    {
      // The wheel step is 1% of the range, since the decimal constructor builds 0.01, but never
      // less than the slider's Epsilon. For Minimum 0 and Maximum 10 the step is 0.1 unless
      // Epsilon is larger.
      decimal step = Math.Max(m_slider.Epsilon, (new decimal(1, 0, 0, false, 2)) * (m_slider.Maximum - m_slider.Minimum));

      // Delta is divided by 120, one standard wheel notch, so each notch moves one step up or
      // down; in the example above, a Delta of 240 adds 0.2.
      var d = e.Delta / new decimal(120) * step;
      m_slider.Value += d;
    }
    #endregion

    #region input handling
    /// <summary>
    /// Hands the base text input the slider's GripTextPure as the text to edit.
    /// </summary>
    protected override string Input_Supply()
    {
      return m_slider.GripTextPure;
    }
    /// <summary>
    /// Text that GH_Convert cannot read as a double is ignored, which leaves the value unchanged
    /// and skips the repaint.
    /// </summary>
    protected override void Input_Assign(string text)
    {
      double y = 0;
      if (GH_Convert.ToDouble(text, ref y, GH_Conversion.Secondary))
      {
        try
        {
          // Convert.ToDecimal throws OverflowException for doubles outside decimal range and for
          // NaN or infinities. In that case positive input snaps to Maximum and all other input to
          // Minimum.
          m_slider.Value = Convert.ToDecimal(y);
        }
        catch (OverflowException)
        {
          m_slider.Value = y > 0 ? m_slider.Maximum : m_slider.Minimum;
        }
        Invalidate();
      }
    }
    /// <summary>
    /// Uses the same conversion as Input_Assign, so any text accepted here is text that
    /// Input_Assign will act on.
    /// </summary>
    protected override bool Input_Parse(string text)
    {
      double y = 0;
      return GH_Convert.ToDouble(text, ref y, GH_Conversion.Secondary);
    }
    #endregion
  }
}
