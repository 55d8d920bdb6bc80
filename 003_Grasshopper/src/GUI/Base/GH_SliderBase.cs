using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Windows.Forms;
using Rhino;
using Rhino.Geometry;
using Point = System.Drawing.Point;
using Matrix = System.Drawing.Drawing2D.Matrix;

using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.Base
{
  /// <summary>
  /// Base class for all interactive sliders in Grasshopper. This class also supports text-input for slider values.
  /// </summary>
  public class GH_SliderBase : GH_TextBoxInputBase
  {
    /// <summary>
    /// Snap ranges kept sorted and with mergeable neighbours already merged; filled only by
    /// SetSnapRanges.
    /// </summary>
    private readonly List<SliderSnapRange> _snapRanges = new List<SliderSnapRange>();

    #region Delegates
    /// <summary>
    /// Defines the signature for custom rendering delegates.
    /// The channel delegate is called directly after the corresponding 
    /// rendering method ran to completion.
    /// Note: You are responsible for saving/restoring graphics states.
    /// </summary>
    /// <param name="slider">The slider to render.</param>
    /// <param name="G">The Graphics object to use for 2d rendering.</param>
    public delegate void DrawSliderChannel(GH_SliderBase slider, Graphics G);
    /// <summary>
    /// Defines the signature for TextInputForm handlers.
    /// </summary>
    /// <param name="text">User entered text, for example "100". No units.</param>
    public delegate void TextInputHandler(GH_SliderBase slider, string text);
    /// <summary>
    /// Defines the signature for ValueChanged event handlers.
    /// </summary>
    public delegate void ValueChangedEventHandler(object sender, GH_SliderEventArgs e);
    #endregion

    private Color m_colorBack  = SystemColors.Control;
    private Color m_colorEdge  = SystemColors.ControlText;
    private Color m_colorGripTop = SystemColors.Window;
    private Color m_colorGripBottom = SystemColors.Window;
    private Color m_colorGripEdge = SystemColors.ControlText;
    private Color m_colorGripText = SystemColors.ControlText;
    private Color m_colorRailFull = SystemColors.Highlight;
    private Color m_colorRailEmpty = SystemColors.Control;
    private Color m_colorRailDark = SystemColors.ControlDark;
    private Color m_colorRailLight = SystemColors.ControlLightLight;
    private Color m_colorShadows = Color.FromArgb(30, Color.Black);

    private Padding m_shadows = new Padding(5, 5, 0, 0);
    private Padding m_padding = new Padding(2, 2, 2, 2);

    private string m_mask = "{0}";
    private GH_SliderRailDisplay m_railDisplay = GH_SliderRailDisplay.Simple;
    private GH_SliderGripDisplay m_gripDisplay = GH_SliderGripDisplay.Numeric;
    private GH_SliderTickDisplay m_tickDisplay = GH_SliderTickDisplay.Simple;
    private bool m_drawBackground = true;
    private bool m_drawShadows = true;
    private bool m_drawBorder = true;
    private int m_tickCount = 11;
    private int m_tickFrequency = 5;
    private int m_gripWidth = -1;

    private decimal m_min  = (decimal).0;
    private decimal m_max  = (decimal)1.0;
    private decimal m_val  = (decimal)0.25;
    private GH_SliderAccuracy m_type = GH_SliderAccuracy.Float;
    private byte m_digits = 2;
    private int m_mouse_drag = 0;
    private PointF m_mouse_down = new PointF();
    private decimal m_predrag_value = (decimal)0.0;
    private bool m_raiseevents = true;

    private DrawSliderChannel m_draw_delegate_back;
    private DrawSliderChannel m_draw_delegate_tick;
    private DrawSliderChannel m_draw_delegate_rail;
    private DrawSliderChannel m_draw_delegate_grip;
    private DrawSliderChannel m_draw_delegate_edge;

    /// <summary>
    /// Initializes a new instance of the GH_SliderBase class.
    /// </summary>
    public GH_SliderBase()
      : base()
    {
    }

    #region Appearance properties
    /// <summary>
    /// Get/Set the color of the background while rendering.
    /// This is also used when rendering a target from its
    /// Control rather than its Slider.
    /// This color will be used to fill a simple rectangle, 
    /// set DrawControlBackground to false if you do not want this fill drawn.
    /// </summary>
    [Category("Colours")]
    public Color ControlBackColour
    {
      get { return m_colorBack; }
      set { m_colorBack = value; }
    }

    /// <summary>
    /// Get/Set the color of the outline of the slider control.
    /// </summary>
    [Category("Colours")]
    public Color ControlEdgeColour
    {
      get { return m_colorEdge; }
      set { m_colorEdge = value; }
    }

    /// <summary>
    /// Get/Set the color of the right and bottom drop-shadows.
    /// Size of drop-shadows can be controlled with the ShadowSize property.
    /// </summary>
    [Category("Colours")]
    public Color ControlShadowColour
    {
      get { return m_colorShadows; }
      set { m_colorShadows = value; }
    }

    /// <summary>
    /// Get/Set the color of the top part of the grip.
    /// </summary>
    [Category("Colours")]
    public Color GripTopColour
    {
      get { return m_colorGripTop; }
      set { m_colorGripTop = value; }
    }
    /// <summary>
    /// Get/Set the color of the bottom part of the grip.
    /// </summary>
    [Category("Colours")]
    public Color GripBottomColour
    {
      get { return m_colorGripBottom; }
      set { m_colorGripBottom = value; }
    }

    /// <summary>
    /// Get/Set the color of the outline of the grip.
    /// </summary>
    [Category("Colours")]
    public Color GripEdgeColour
    {
      get { return m_colorGripEdge; }
      set { m_colorGripEdge = value; }
    }

    /// <summary>
    /// Get/Set the color of the value String inside the grip.
    /// </summary>
    [Category("Colours")]
    public Color TextColour
    {
      get { return m_colorGripText; }
      set { m_colorGripText = value; }
    }

    /// <summary>
    /// Get/Set the color of the rail section to the left of the grip.
    /// </summary>
    [Category("Colours")]
    public Color RailFullColour
    {
      get { return m_colorRailFull; }
      set { m_colorRailFull = value; }
    }

    /// <summary>
    /// Get/Set the color of the rail section to the right of the grip.
    /// </summary>
    [Category("Colours")]
    public Color RailEmptyColour
    {
      get { return m_colorRailEmpty; }
      set { m_colorRailEmpty = value; }
    }

    /// <summary>
    /// Get/Set the color of the dark accent on the rail.
    /// </summary>
    public Color RailDarkColour
    {
      get { return m_colorRailDark; }
      set { m_colorRailDark = value; }
    }

    /// <summary>
    /// Get/Set the color of the bright accent on the rail.
    /// </summary>
    public Color RailBrightColour
    {
      get { return m_colorRailLight; }
      set { m_colorRailLight = value; }
    }

    /// <summary>
    /// Get/Set the font used to display Value strings.
    /// </summary>
    [Category("Display")]
    public override Font Font
    {
      get { return base.Font; }
      set
      {
        base.Font = value;
        ClearDisplayCache();
      }
    }

    /// <summary>
    /// Get/Set the format mask for the value.
    /// For example set this to ⸠mv {0}⸡ to display ⸠mv 1.25⸡ in the 
    /// display grip rather than just ⸠1.25⸡.
    /// </summary>
    [Category("Display")]
    public string FormatMask
    {
      get { return m_mask; }
      set
      {
        m_mask = value;
        ClearDisplayCache();
      }
    }

    /// <summary>
    /// Get/Set the display style for the rail.
    /// </summary>
    [Category("Display")]
    public GH_SliderRailDisplay RailDisplay
    {
      get { return m_railDisplay; }
      set { m_railDisplay = value; }
    }
    /// <summary>
    /// Get/Set the display style for the grip.
    /// </summary>
    [Category("Display")]
    public GH_SliderGripDisplay GripDisplay
    {
      get { return m_gripDisplay; }
      set
      {
        m_gripDisplay = value;
        ClearDisplayCache();
      }
    }
    /// <summary>
    /// Get/Set the display style for the ticks.
    /// </summary>
    [Category("Display")]
    public GH_SliderTickDisplay TickDisplay
    {
      get { return m_tickDisplay; }
      set { m_tickDisplay = value; }
    }

    /// <summary>
    /// Get/Set whether to draw the background fill or not. This setting is used both by the 
    /// Control and the Slider.
    /// </summary>
    public bool DrawControlBackground
    {
      get { return m_drawBackground; }
      set { m_drawBackground = value; }
    }
    /// <summary>
    /// Get/Set whether to draw the border around the control or not.
    /// This setting is used both by the Control and the Slider.
    /// </summary>
    public bool DrawControlBorder
    {
      get { return m_drawBorder; }
      set { m_drawBorder = value; }
    }
    /// <summary>
    /// Get/Set whether to draw the control shadows or not.
    /// </summary>
    public bool DrawControlShadows
    {
      get { return m_drawShadows; }
      set { m_drawShadows = value; }
    }


    /// <summary>
    /// Get/Set the total number of ticks to draw. Set this value to 0 in order to disable tick-drawing.
    /// Minimum value must be 0.
    /// </summary>
    [Category("Display")]
    public int TickCount
    {
      get { return m_tickCount; }
      set { m_tickCount = Math.Max(value, 0); }
    }
    /// <summary>
    /// Get/Set the minor/major tick frequency. Set this value to a number greater than 1 in order to
    /// display some ticks larger than others. Smallest allowed value is 0.
    /// </summary>
    [Category("Display")]
    public int TickFrequency
    {
      get { return m_tickFrequency; }
      set { m_tickFrequency = Math.Max(value, 0); }
    }

    /// <summary>
    /// Get/Set the padding offsets for shadows. Use this property to determine 
    /// the size of the control shadows. You can effectively disable shadows
    /// by setting this propety to Padding.Empty.
    /// </summary>
    [Category("Display")]
    public Padding ShadowSize
    {
      get { return m_shadows; }
      set { m_shadows = value; }
    }
    #endregion

    #region Layout properties


    /// <summary>
    /// Gets or sets the boundaries of this slider on the Canvas surface.
    /// </summary>
    [Category("Layout")]
    public override Rectangle Bounds
    {
      get
      {
        return base.Bounds;
      }
      set
      {
        if (base.Bounds == value)
          return;

        base.Bounds = value;
        ClearDisplayCache();
      }
    }
    /// <summary>
    /// Get/Set the Padding property for the slider. Padding is applied to the inside of the 
    /// rectangle defined by Bounds and effectively marks the position of the rail.
    /// </summary>
    [Category("Layout")]
    public Padding Padding
    {
      get { return m_padding; }
      set
      {
        m_padding = value;
        ClearDisplayCache();
      }
    }
    /// <summary>
    /// Gets the calculated width of the grip. Grip width is basically all of the slider height
    /// but can be smaller if the Grip display setting is set to numeric.
    /// </summary>
    [Category("Layout")]
    public int GripWidth
    {
      get
      {
        // Cached width; -1 marks it as stale. ClearDisplayCache resets it whenever font, mask,
        // type, digits, range or grip display change.
        if (m_gripWidth > 0) return m_gripWidth;
        switch (m_gripDisplay)
        {
          case GH_SliderGripDisplay.Numeric:
            List<string> texts = new List<string>();
            texts.Add(FormatGripText(m_mask, m_type, m_digits, Convert.ToDouble(m_min)));
            texts.Add(FormatGripText(m_mask, m_type, m_digits, Convert.ToDouble(m_max)));
            if (m_type == GH_SliderAccuracy.Float)
            {
              // Extra sample value for Float sliders so the width also fits a typical fractional
              // string, not only the formatted bounds.
              double mid = Math.Round(Convert.ToDouble(m_min) + 85 * Math.PI / 100.0, m_digits);
              texts.Add(FormatGripText(m_mask, m_type, m_digits, mid));
            }
            m_gripWidth = 0;
            foreach (string s in texts)
            {
              string sm = s;
              // Empty or one-character texts are padded to two characters so the grip never
              // becomes too narrow to grab.
              if (sm.Length == 0) sm = "XX";
              if (sm.Length == 1) sm = sm + "X";
              Size width = GH_FontServer.MeasureString(sm, Font);
              m_gripWidth = Math.Max(m_gripWidth, width.Width);
            }
            // Four pixels of margin around the widest measured text.
            m_gripWidth += 4;
            return m_gripWidth;
          case GH_SliderGripDisplay.Shape:
          case GH_SliderGripDisplay.ShapeAndText:
            m_gripWidth = 8;
            return m_gripWidth;
          default:
            m_gripWidth = 16;
            return m_gripWidth;
        }
      }
    }
    /// <summary>
    /// Gets the bounding box of the grip.
    /// This will take Value, Type and GripDisplay into account.
    /// </summary>
    public RectangleF Grip
    {
      get
      {
        int gripped = GripWidth;
        int w = Bounds.Width;
        // Grip travel is the width minus the grip and horizontal padding, so the grip's left edge
        // stays inside the padding at both ends.
        int rail = w - (gripped + m_padding.Horizontal);

        // Called before the division below; it may change Minimum or Maximum as a side effect.
        EnsureValidDomain();

        // Fraction of the domain covered by the value, 0 at Minimum and 1 at Maximum. Example:
        // value 0.25 on 0..1 gives 0.25.
        double mid = (double)(m_val - m_min) / (double)(m_max - m_min);

        double x0 = Bounds.X + m_padding.Left + mid * rail;
        double x1 = x0 + gripped;
        double y0 = Bounds.Top + m_padding.Top;
        double y1 = Bounds.Bottom - m_padding.Bottom;
        if (m_gripDisplay == GH_SliderGripDisplay.Shape || m_gripDisplay == GH_SliderGripDisplay.ShapeAndText)
        {
          // Shape grips are square and vertically centred, with their height equal to GripWidth.
          y0 = Bounds.Top + 0.5 * Bounds.Height - 0.5 * gripped;
          y1 = y0 + gripped;
        }

        return RectangleF.FromLTRB(Convert.ToSingle(x0), Convert.ToSingle(y0), Convert.ToSingle(x1), Convert.ToSingle(y1));
      }
    }
    /// <summary>
    /// Gets the bounding box of the rail.
    /// The rail is the long part of the slider.
    /// </summary>
    public Rectangle Rail
    {
      get
      {
        int gripped = GripWidth;
        int w = Bounds.Width;

        // The rail runs between grip centres at the two extremes, so a grip's centre lines up with
        // the rail end at Minimum and Maximum.
        double xmin = Bounds.X + m_padding.Left + 0.5f * gripped;
        double xmax = Bounds.Right - (Padding.Right + 0.5f * gripped);
        // Zero-height rectangle; only its X span and Y position are used.
        double y = Math.Ceiling(Bounds.Y + 0.5 * Bounds.Height);

        return Rectangle.FromLTRB(Convert.ToInt32(xmin), Convert.ToInt32(y), Convert.ToInt32(xmax), Convert.ToInt32(y));
      }
    }
    /// <summary>
    /// Gets a list of X values for where each tick should be placed.
    /// </summary>
    public List<int> Ticks
    {
      get
      {
        List<int> ticks = new List<int>();

        if (m_tickCount <= 0) return ticks;
        Rectangle rail = Rail;
        // Rails under 3 px wide get no ticks.
        if (rail.Width < 3) return ticks;

        // A single tick goes at the rail centre, which avoids dividing by tickCount - 1 = 0.
        if (m_tickCount == 1)
        {
          ticks.Add(rail.Left + rail.Width / 2);
          return ticks;
        }

        for (int i = 0; i <= m_tickCount - 1; i++)
        {
          // Ticks are spaced evenly and include both rail ends. Example: 11 ticks on a 100 px rail
          // sit every 10 px.
          double mid = i / (double)(m_tickCount - 1);
          int x = Convert.ToInt32(rail.Left + mid * rail.Width);
          ticks.Add(x);
        }

        return ticks;
      }
    }
    #endregion

    #region Value properties
    /// <summary>
    /// Get/Set the slider accuracy type. This property can impact
    /// minimum, maximum and value settings. Only values that conform to locked
    /// accuracy settings are accepted. For example if type is to to
    /// be GH_SliderAccuracy.Integer you can't set the Value property to 3.5.
    /// If you try to the value will be adjusted so the integrity of the 
    /// accuracy setting remains intact.
    /// </summary>
    public GH_SliderAccuracy Type
    {
      get { return m_type; }
      set
      {
        m_type = value;
        ClearDisplayCache();
      }
    }

    /// <summary>
    /// Get/Set the number of decimal places. Setting this value to something small,
    /// for example 1, means that only floating point numbers with a single decimal place are accepted.
    /// </summary>
    public int DecimalPlaces
    {
      get { return m_digits; }
      set
      {
        // Clamped to 0..8 so the byte field cannot overflow and Epsilon stays within decimal
        // precision.
        m_digits = Convert.ToByte(Math.Min(Math.Max(value, 0), 8));
        ClearDisplayCache();
      }
    }

    /// <summary>
    /// Get/Set the minimum allowed value for the slider.
    /// </summary>
    [Category("Values")]
    public decimal Minimum
    {
      get { return m_min; }
      set
      {
        if (m_min == value)
          return;

        m_min = value;
        ClearDisplayCache();
      }
    }
    /// <summary>
    /// Get/Set the maximum allowed value for the slider.
    /// </summary>
    [Category("Values")]
    public decimal Maximum
    {
      get { return m_max; }
      set
      {
        if (m_max == value)
          return;

        m_max = value;
        ClearDisplayCache();
      }
    }

    /// <summary>
    /// Get/Set the current value of the slider. This value will fire the ValueChanged
    /// event if a new value is actually assigned.
    /// </summary>
    [Category("Values")]
    public decimal Value
    {
      get { return m_val; }
      set
      {
        // Equal values are ignored early; after FixValue an event fires only if the stored value
        // actually changed.
        if (value == m_val)
          return;

        decimal old = m_val;
        m_val = value;
        FixValue();

        if (old != m_val)
        {
          ClearDisplayCache();
          OnValueChanged(false);
        }
      }
    }
    /// <summary>
    /// Get/Set the current value of the slider. This value will fire the ValueChanged
    /// event if a new value is actually assigned.
    /// </summary>
    [Category("Values")]
    public float ValueF
    {
      get { return Convert.ToSingle(m_val); }
      set
      {
        // NaN is rejected because Convert.ToDecimal would throw.
        if (float.IsNaN(value)) return;

        decimal old = m_val;
        m_val = Convert.ToDecimal(value);
        FixValue();

        if (old != m_val)
        {
          ClearDisplayCache();
          OnValueChanged(false);
        }
      }
    }
    /// <summary>
    /// Get/Set the normalized value of the slider. A normalized value is always between 0.0 and 1.0 inclusive.
    /// The convertion uses the Minimum and Maximum properties to calculate a Value that is always between these
    /// two values. Note that if Minimum equals Maximum the return value will always be 0.0.
    /// NormalizedValue = (Value - Minimum) / (Maximum - Minimum)
    /// </summary>
    public double NormalizedValue
    {
      get
      {
        // A zero-width domain would divide by zero, so the normalized value is reported as 0.
        if (m_max == m_min) return (double)0.0;
        return (double)((m_val - m_min) / (m_max - m_min));
      }
      set
      {
        if (double.IsNaN(value)) return;

        double old = (double)m_val;
        // Maps 0..1 onto Minimum..Maximum. Example: 0.5 on -10..10 gives 0; FixValue then clamps
        // values outside 0..1.
        m_val = Convert.ToDecimal(m_min + (decimal)value * (m_max - m_min));
        FixValue();

        if ((decimal)old != m_val)
        {
          ClearDisplayCache();
          OnValueChanged(false);
        }
      }
    }

    /// <summary>
    /// Get/Set whether ValueChanged events will be fired or not.
    /// </summary>
    public bool RaiseEvents
    {
      get { return m_raiseevents; }
      set { m_raiseevents = value; }
    }
    #endregion

    /// <summary>
    /// Get the smallest increment in value according to slider settings.
    /// This determines how much the Value property is increased/decreased 
    /// when the arrow keys are pressed.
    /// </summary>
    [Category("Values")]
    public decimal Epsilon
    {
      get
      {
        switch (m_type)
        {
          case GH_SliderAccuracy.Float:
            if (DecimalPlaces <= 0)
              return (decimal)1.0;
            else if (DecimalPlaces == 1)
              return (decimal).1;
            // Builds 10^-digits exactly in decimal. Example: 3 places parse "0.001".
            string s = new string('0', DecimalPlaces - 1);
            return decimal.Parse("0." + s + "1", System.Globalization.CultureInfo.InvariantCulture);

          case GH_SliderAccuracy.Integer:
            return (decimal)1.0;
          // Even and Odd step by 2 so a step keeps parity.
          case GH_SliderAccuracy.Even:
            return (decimal)2.0;
          case GH_SliderAccuracy.Odd:
            return (decimal)2.0;
          default:
            return (decimal)1.0;
        }
      }
    }
    /// <summary>
    /// Gets the text displayed inside the slider's grip.
    /// </summary>
    [Category("Layout")]
    public string GripText
    {
      get
      {
        return FormatGripText(m_mask, m_type, m_digits, Convert.ToDouble(m_val));
      }
    }

    /// <summary>
    /// Gets the text displayed inside the slider's grip, formatted as a number - not with any 'units' string.
    /// </summary>
    [Browsable(false)]
    public string GripTextPure
    {
      get
      {
        return FormatGripText("{0}", m_type, m_digits, Convert.ToDouble(m_val));
      }
    }

    public decimal SnapDistance { get; set; }

    public void SetSnapRanges(IEnumerable<SliderSnapRange> ranges)
    {
      _snapRanges.Clear();
      // A null argument leaves the slider with no snap ranges.
      if (ranges is null)
        return;

      List<SliderSnapRange> sortedRanges = new List<SliderSnapRange>(ranges);
      sortedRanges.Sort();

      // Sorted ranges are folded left to right: each range absorbs following ranges while CanMerge
      // holds, so the stored list has no mergeable neighbours.
      while (sortedRanges.Count > 0)
      {
        SliderSnapRange currentRange = sortedRanges[0];
        sortedRanges.RemoveAt(0);

        while (sortedRanges.Count > 0)
        {
          if (!currentRange.CanMerge(sortedRanges[0]))
            break;
          currentRange = currentRange.Merge(sortedRanges[0]);
          sortedRanges.RemoveAt(0);
        }

        _snapRanges.Add(currentRange);
      }
    }

    #region Utility methods
    /// <summary>
    /// Checks the upper and lower bounds of the domain and if they're equal adjusts the maximum.
    /// </summary>
    private void EnsureValidDomain()
    {
      // A zero-width domain is widened by one Epsilon, away from zero when both bounds are
      // negative. This goes through the property setters and so clears the cache.
      if (Minimum == Maximum)
      {
        if (Minimum < (decimal)0.0)
        {
          Minimum -= Epsilon;
        }
        else
        {
          Maximum += Epsilon;
        }
      }
    }

    /// <summary>
    /// Makes sure Maximum (and in odd cases also Minimum) are 
    /// compatible with current Type and DecimalPlaces settings.
    /// </summary>
    public void FixDomain()
    {
      m_min = ProcessNumber(m_min, Type, DecimalPlaces);
      m_max = ProcessNumber(m_max, Type, DecimalPlaces);

      switch (m_type)
      {
        case GH_SliderAccuracy.Integer:
          // Keeps at least one allowed step between bounds after rounding: 1 for Integer and 2 for
          // Even and Odd.
          m_max = Math.Max(m_max, m_min + (decimal)1.0);
          break;
        case GH_SliderAccuracy.Even:
          m_max = Math.Max(m_max, m_min + (decimal)2.0);
          break;
        case GH_SliderAccuracy.Odd:
          m_max = Math.Max(m_max, m_min + (decimal)2.0);
          break;
        case GH_SliderAccuracy.Float:
          // Float only forces Maximum not below Minimum; when the bounds are equal the extra
          // margin is zero.
          m_max = Math.Max(m_max, m_min + (decimal).000001 * Math.Abs(m_max - m_min));
          break;
      }
    }
    /// <summary>
    /// Makes sure Value is compatible with current Minimum, Maximum, Type and Precision settings.
    /// </summary>
    public void FixValue()
    {
      // Round first, then clamp. Rounding can push the value just past a bound, and clamping
      // brings it back; a bound that is not itself on the grid can then be kept as is.
      m_val = ProcessNumber(m_val, Type, DecimalPlaces);
      m_val = Math.Max(m_val, m_min);
      m_val = Math.Min(m_val, m_max);
    }

    /// <summary>
    /// Force a decimal number to obey a particular accuracy and granularity rule.
    /// </summary>
    /// <param name="val">Value to enforce rules on</param>
    /// <param name="accuracy">Rule to apply.</param>
    /// <param name="digits">Digits to apply to floating point rule.</param>
    /// <returns></returns>
    public static decimal ProcessNumber(decimal val, GH_SliderAccuracy accuracy, int digits)
    {
      switch (accuracy)
      {
        case GH_SliderAccuracy.Float:
          // Half values round away from zero: 0.125 with 2 digits gives 0.13.
          return Math.Round(val, digits, MidpointRounding.AwayFromZero);
        case GH_SliderAccuracy.Integer:
          return ToInt(val);
        case GH_SliderAccuracy.Even:
          return ToEven(val);
        case GH_SliderAccuracy.Odd:
          return ToOdd(val);
      }

      return val;
    }

    private static int ToInt(decimal val)
    {
      // Saturates at the int range instead of letting Convert.ToInt32 overflow.
      if (val <= int.MinValue)
        return int.MinValue;
      if (val >= int.MaxValue)
        return int.MaxValue;

      return Convert.ToInt32(Math.Round(val, MidpointRounding.AwayFromZero));
    }
    private static int ToEven(decimal val)
    {
      if (val <= int.MinValue)
        return int.MinValue;
      // Clamped to the largest even int, since int.MaxValue is odd.
      if (val >= int.MaxValue)
        return (int.MaxValue - 1);

      // Convert.ToInt32 rounds to even on halves. The last digit of the string decides parity, and
      // negatives work too because the minus sign is at the front. Odd results move down: 3 gives
      // 2, and -3 gives -4.
      int eval = Convert.ToInt32(val);
      string src = eval.ToString();
      if (src.EndsWith("1") || src.EndsWith("3") || src.EndsWith("5") || src.EndsWith("7") || src.EndsWith("9"))
        return eval - 1;
      return eval;
    }
    private static int ToOdd(decimal val)
    {
      if (val <= int.MinValue)
        return (int.MinValue + 1);
      if (val >= int.MaxValue)
        return int.MaxValue;

      // Even results move up: 4 gives 5, and -4 gives -3.
      int eval = Convert.ToInt32(val);
      string src = eval.ToString();
      if (src.EndsWith("0") || src.EndsWith("2") || src.EndsWith("4") || src.EndsWith("6") || src.EndsWith("8"))
        return eval + 1;
      return eval;
    }

    /// <summary>
    /// The number is formatted first and then inserted into the mask at {0}, so a mask without {0}
    /// hides the value.
    /// </summary>
    private static string FormatGripText(string mask, GH_SliderAccuracy typ, int decimals, double val)
    {
      string src = null;
      if (typ == GH_SliderAccuracy.Float)
      {
        switch (decimals)
        {
          case 0:
            src = string.Format("{0:0}", val);
            break;
          case 1:
            src = string.Format("{0:0.0}", val);
            break;
          case 2:
            src = string.Format("{0:0.00}", val);
            break;
          case 3:
            src = string.Format("{0:0.000}", val);
            break;
          case 4:
            src = string.Format("{0:0.0000}", val);
            break;
          case 5:
            src = string.Format("{0:0.00000}", val);
            break;
          case 6:
            src = string.Format("{0:0.000000}", val);
            break;
          case 7:
            src = string.Format("{0:0.0000000}", val);
            break;
          case 8:
            src = string.Format("{0:0.00000000}", val);
            break;
          case 9:
            src = string.Format("{0:0.000000000}", val);
            break;
          case 10:
            src = string.Format("{0:0.0000000000}", val);
            break;
          case 11:
            src = string.Format("{0:0.00000000000}", val);
            break;
          case 12:
            src = string.Format("{0:0.000000000000}", val);
            break;
          case 13:
            src = string.Format("{0:0.0000000000000}", val);
            break;
          case 14:
            src = string.Format("{0:0.00000000000000}", val);
            break;
          case 15:
            src = string.Format("{0:0.000000000000000}", val);
            break;
          case 16:
            src = string.Format("{0:0.0000000000000000}", val);
            break;
          default:
            // More than 16 digits show only significant decimals, with at least one.
            src = string.Format("{0:0.0###############}", val);
            break;
        }
      }
      else
      {
        // Non-Float types always show whole numbers.
        src = string.Format("{0:0}", val);
      }
      return string.Format(mask, src);
    }

    private void ClearDisplayCache()
    {
      m_gripWidth = -1;
    }
    #endregion

    #region Value Handling
    /// <summary>
    /// Occurs whenever a new value is assigned to the Slider's Value property.
    /// </summary>
    public event ValueChangedEventHandler ValueChanged;
    /// <summary>
    /// Triggers the ValueChanged event.
    /// </summary>
    public void OnValueChanged(bool intermediate)
    {
      // With RaiseEvents off, every change is silent, including the final MouseUp notification.
      if (!m_raiseevents) return;
      if (ValueChanged != null)
        ValueChanged(this, new GH_SliderEventArgs(this, m_val, intermediate));
    }

    /// <summary>
    /// Processes a MouseDown event. If the slider value changes through
    /// this event's processing it will fire its ValueChanged event.
    /// </summary>
    /// <param name="args">Mouse event args as passed by parent objects.</param>
    /// <param name="pt">Pointer in screen coordinates.</param>
    public bool MouseDown(MouseEventArgs args, PointF pt)
    {
      // Cleared first so any MouseDown that misses the grip or uses another button cancels a
      // pending drag.
      m_mouse_drag = 0;

      if (args.Button != MouseButtons.Left)
        return false;
      if (Grip.Contains(pt) == false)
        return false;

      m_mouse_drag = 1;
      m_mouse_down = pt;
      m_predrag_value = m_val;
      return true;
    }
    /// <summary>
    /// Processes a MouseMove event. If the slider value changes through
    /// this event's processing it will fire its ValueChanged event.
    /// </summary>
    /// <param name="args">Mouse event args as passed by parent objects.</param>
    /// <param name="pt">Pointer in screen coordinates.</param>
    public bool MouseMove(MouseEventArgs args, PointF pt)
    {
      if (args.Button != MouseButtons.Left)
        return false;
      if (m_mouse_drag == 0)
        return false;

      // Horizontal pixel offset only; vertical movement is ignored. Example: 50 px on a 200 px
      // rail over a domain of 0..1 gives 0.25.
      decimal dx = Convert.ToDecimal(pt.X - m_mouse_down.X);

      // Holding Control scales the drag by a tenth for fine adjustment, so the same 50 px gives
      // 0.025.
      if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
        dx *= (decimal).1;

      decimal rail = Rail.Width;

      decimal val = dx / rail;
      val *= (m_max - m_min);

      decimal old = m_val;
      // Drag is measured from the mouse-down point and added to the value captured at mouse-down,
      // not to the current value, so rounding in earlier moves never accumulates.
      m_val = m_predrag_value + val;

      // Among ranges within SnapDistance, the nearest wins and the value moves to that range's
      // snap value. The final test is strictly less than, so a range exactly at SnapDistance is a
      // candidate but never applied.
      if (_snapRanges.Count > 0)
      {
        decimal closestDistance = decimal.MaxValue;
        decimal closest = m_val;
        foreach (SliderSnapRange range in _snapRanges)
        {
          decimal distance = range.DistanceTo(m_val);
          if (distance > this.SnapDistance)
            continue;
          if (distance < closestDistance)
          {
            closestDistance = distance;
            closest = range.SnapValue(m_val);
          }
        }
        if (closestDistance < this.SnapDistance)
          m_val = closest;
      }

      // Snapping runs before FixValue, so a snapped value is still rounded to the accuracy type
      // and clamped to Minimum and Maximum.
      FixValue();

      if (old == m_val)
        return false;

      // Drag changes are reported as intermediate; MouseUp reports the final value.
      OnValueChanged(true);
      return true;
    }
    /// <summary>
    /// Processes a MouseUp event. If the slider value changes through
    /// this event's processing it will fire its ValueChanged event.
    /// </summary>
    /// <param name="args">Mouse event args as passed by parent objects.</param>
    /// <param name="pt">Pointer in screen coordinates.</param>
    public bool MouseUp(MouseEventArgs args, PointF pt)
    {
      if (m_mouse_drag == 0)
        return false;
      if (args.Button != MouseButtons.Left)
        return false;

      m_mouse_drag = 0;
      m_mouse_down = PointF.Empty;
      // Reset so a new drag without a fresh MouseDown would start from the current value.
      m_predrag_value = m_val;

      // MouseUp always raises a non-intermediate ValueChanged after a drag, even if the value
      // never moved, so listeners get a closing notification.
      OnValueChanged(false);
      return true;
    }

    /// <summary>
    /// Processes a KeyDown event. If the slider value changes through
    /// this event's processing it will fire its ValueChanged event.
    /// </summary>
    /// <param name="args"></param>
    public bool KeyDown(KeyEventArgs args)
    {
      // Old value kept as double, so the change test compares through a double round trip; the
      // result is still clamped and rounded by FixValue.
      double old = (double)m_val;

      switch (args.KeyCode)
      {
        case Keys.Left:
        case Keys.Up:
        case Keys.Right:
        case Keys.Down:
          // Arrow keys step by Epsilon. For Float sliders the step is at least one percent of the
          // domain, so on 0..50 with two decimals a press moves 0.5, not 0.01.
          decimal inc = Epsilon;

          if (m_type == GH_SliderAccuracy.Float)
            inc = Math.Max(inc, (decimal).01 * (m_max - m_min));

          // Exact modifier comparison: Shift multiplies by ten and Control by a tenth only when
          // pressed alone; with Shift and Control together neither applies.
          if (Control.ModifierKeys == Keys.Shift)
            inc *= (decimal)10.0;
          if (Control.ModifierKeys == Keys.Control)
            inc *= (decimal).1;

          if (args.KeyCode == Keys.Left || args.KeyCode == Keys.Down)
            m_val -= inc;
          else
            m_val += inc;
          break;

        case Keys.Home:
          m_val = m_min;
          break;

        case Keys.End:
          m_val = m_max;
          break;
      }

      // Runs for every key, including keys not handled, so an out-of-range value can change and
      // raise an event on an unrelated key press.
      FixValue();

      if (m_val != (decimal)old)
      {
        OnValueChanged(false);
        return true;
      }
      else
      {
        return false;
      }
    }
    #endregion

    #region Text Input Implementation
    /// <summary>
    /// Displays a pop-up window which allows users to enter a Value for this slider.
    /// </summary>
    /// <param name="owner">Owner of pop-up dialog.</param>
    public void ShowTextInputBox(Control owner)
    {
      ShowTextInputBox(owner, true);
    }
    /// <summary>
    /// Displays a pop-up window which allows users to enter a Value for this slider.
    /// </summary>
    /// <param name="owner">Owner of pop-up dialog.</param>
    /// <param name="limitToBoundary">If true, the pop-up dialog will stay within boundaries of owner.</param>
    public void ShowTextInputBox(Control owner, bool limitToBoundary)
    {
      ShowTextInputBox(owner, limitToBoundary, new Matrix());
    }
    /// <summary>
    /// Displays a pop-up window which allows users to enter a Value for this slider.
    /// </summary>
    /// <param name="owner">Owner of pop-up dialog.</param>
    /// <param name="limitToBoundary">If true, the pop-up dialog will stay within boundaries of owner.</param>
    /// <param name="transform">Container coordinate transform.</param>
    public void ShowTextInputBox(Control owner, bool limitToBoundary, Matrix transform)
    {
      ShowTextInputBox(owner, limitToBoundary, transform, GripTextPure);
    }
    /// <summary>
    /// Displays a pop-up window which allows users to enter a Value for this slider.
    /// </summary>
    /// <param name="owner">Owner of pop-up dialog.</param>
    /// <param name="limitToBoundary">If true, the pop-up dialog will stay within boundaries of owner.</param>
    /// <param name="transform">Container coordinate transform.</param>
    /// <param name="content">Content to display in pop-up dialog.</param>
    public void ShowTextInputBox(Control owner, bool limitToBoundary, Matrix transform, string content)
    {
      ShowTextInputBox(owner, content, true, limitToBoundary, transform);
    }
    /// <summary>
    /// TextInputHandlerDelegate is a method or anonymous UI handler you can use
    /// to manipulate input text data. Goal is to decouple input UI from GH_Core.
    /// </summary>
    public TextInputHandler TextInputHandlerDelegate { get; set; }
    /// <summary>
    /// Overridden to handle the actual text processing that occur when user
    /// presses "Accept" on the input box.
    /// </summary>
    protected override void HandleTextInputAccepted(string text)
    {
      // A custom handler takes over text parsing entirely; Value is then not set here.
      if (TextInputHandlerDelegate != null)
      {
        TextInputHandlerDelegate(this, text);
        return;
      }

      if (string.IsNullOrWhiteSpace(text))
        return;

      try
      {
        double val = 0.0;
        // Parsed through GH_Convert with secondary conversion; text that fails leaves Value
        // untouched.
        if (GH_Convert.ToDouble(text, ref val, GH_Conversion.Secondary))
        {
          decimal num = Convert.ToDecimal(val);
          // Clamped before assignment; Value then rounds to the accuracy type through FixValue.
          num = Math.Min(num, Maximum);
          num = Math.Max(num, Minimum);
          Value = num;
        }
      }
      catch (Exception)
      {
        // eating base exception
      }
    }
    #endregion

    #region Drawing Methods
    /// <summary>
    /// Gets or sets the background rendering delegate. This delegate is invoked after the
    /// slider background fill operation ran to completion.
    /// Set this property to null to detach the channel.
    /// </summary>
    [Browsable(false)]
    public DrawSliderChannel RenderDelegate_Background
    {
      get { return m_draw_delegate_back; }
      set { m_draw_delegate_back = value; }
    }
    /// <summary>
    /// Gets or sets the tick rendering delegate. This delegate is invoked after the slider
    /// tick rendering operation ran to completion.
    /// Set this property to null to detach the channel.
    /// </summary>
    [Browsable(false)]
    public DrawSliderChannel RenderDelegate_Ticks
    {
      get { return m_draw_delegate_tick; }
      set { m_draw_delegate_tick = value; }
    }
    /// <summary>
    /// Gets or sets the rail rendering delegate. This delegate is invoked after the slider
    /// rail rendering operation ran to completion.
    /// Set this property to null to detach the channel.
    /// </summary>
    [Browsable(false)]
    public DrawSliderChannel RenderDelegate_Rail
    {
      get { return m_draw_delegate_rail; }
      set { m_draw_delegate_rail = value; }
    }
    /// <summary>
    /// Gets or sets the grip rendering delegate. This delegate is invoked after the grip
    /// rendering operation ran to completion.
    /// Set this property to null to detach the channel.
    /// </summary>
    [Browsable(false)]
    public DrawSliderChannel RenderDelegate_Grip
    {
      get { return m_draw_delegate_grip; }
      set { m_draw_delegate_grip = value; }
    }
    /// <summary>
    /// Gets or sets the foreground rendering delegate. This delegate is invoked after the 
    /// rendering operation of other elements in the slider ran to completion.
    /// Set this property to null to detach the channel.
    /// </summary>
    [Browsable(false)]
    public DrawSliderChannel RenderDelegate_Border
    {
      get { return m_draw_delegate_edge; }
      set { m_draw_delegate_edge = value; }
    }

    /// <summary>
    /// Renders the entire slider to a Graphics object.
    /// </summary>
    /// <param name="G">Graphics object.</param>
    public void Render(Graphics G)
    {
      try
      {
        // A zero-width domain would divide by zero in Grip and the snap-range drawing, so it is
        // widened first.
        EnsureValidDomain(); // Just to make sure rendering won't die

        // Each delegate runs right after its own layer, so custom drawing sits above that layer
        // and below the later ones.
        RenderBackGround(G);
        if (m_draw_delegate_back != null) m_draw_delegate_back(this, G);

        RenderShadow(G);
        RenderTicks(G);

        if (m_draw_delegate_tick != null) m_draw_delegate_tick(this, G);

        RenderRail(G);
        if (m_draw_delegate_rail != null) m_draw_delegate_rail(this, G);

        RenderGrip(G);
        if (m_draw_delegate_grip != null) m_draw_delegate_grip(this, G);

        RenderBorder(G);
        if (m_draw_delegate_edge != null) m_draw_delegate_edge(this, G);
      }
      catch (Exception)
      {
        // Any rendering failure fills the whole surface with a vivid colour instead of throwing
        // from a paint handler.
        G.Clear(Color.HotPink);
      }
    }

    private void RenderBackGround(Graphics G)
    {
      if (m_drawBackground)
      {
        SolidBrush brush = new SolidBrush(m_colorBack);
        Rectangle cntr = Bounds;
        // Reduced by one pixel so the fill matches the border rectangle, which DrawRectangle draws
        // one pixel wider than its size.
        cntr.Width -= 1;
        cntr.Height -= 1;
        G.FillRectangle(brush, cntr);
        brush.Dispose();
      }
    }
    private void RenderShadow(Graphics G)
    {
      if (m_drawShadows)
      {
        int xmi = Bounds.Left;
        int xma = Bounds.Right;
        int ymi = Bounds.Top;
        int yma = Bounds.Bottom;
        if (m_shadows.Left > 0) GH_GraphicsUtil.ShadowVertical(G, xmi, ymi, yma, m_shadows.Left, true, m_colorShadows);
        if (m_shadows.Right > 0) GH_GraphicsUtil.ShadowVertical(G, xma, ymi, yma, m_shadows.Right, false, m_colorShadows);
        if (m_shadows.Top > 0) GH_GraphicsUtil.ShadowHorizontal(G, xmi, xma, ymi, m_shadows.Top, true, m_colorShadows);
        if (m_shadows.Bottom > 0) GH_GraphicsUtil.ShadowHorizontal(G, xmi, xma, yma, m_shadows.Bottom, false, m_colorShadows);
      }
    }
    private void RenderRail(Graphics G)
    {
      switch (m_railDisplay)
      {
        case GH_SliderRailDisplay.None:
          break;
        case GH_SliderRailDisplay.Simple:
          RenderSingleRail(G);
          break;
        case GH_SliderRailDisplay.Etched:
          RenderEtchedRail(G);
          break;
        case GH_SliderRailDisplay.Filled:
          RenderFilledRail(G);
          break;
      }
    }
    private void RenderSingleRail(Graphics G)
    {
      RectangleF rail = Rail;

      if (rail.Width == 0) return;

      Pen pen = new Pen(RailDarkColour);
      pen.StartCap = LineCap.Round;
      pen.EndCap = LineCap.Round;
      G.DrawLine(pen, rail.X, rail.Y, rail.Right, rail.Y);
      pen.Dispose();

      if (_snapRanges.Count > 0)
      {
        // Snap ranges are drawn antialiased as thicker segments over the thin rail, mapped from
        // values to rail X by linear interpolation.
        G.SmoothingMode = SmoothingMode.HighQuality;

        pen = new Pen(RailDarkColour, 3.0f);
        pen.StartCap = LineCap.Round;
        pen.EndCap = LineCap.Round;

        Line railLine = new Line(Rail.Left, Rail.Top, 0, Rail.Right, Rail.Top, 0);

        foreach (SliderSnapRange snap in _snapRanges)
        {
          double min = (double)snap.Min;
          double max = (double)snap.Max;

          min = (min - (double)m_min) / (double)(m_max - m_min);
          max = (max - (double)m_min) / (double)(m_max - m_min);

          min = railLine.PointAt(min).X;
          max = railLine.PointAt(max).X;
          // Forces a visible length so that single-value snap ranges still show as a dot.
          max = Math.Max(max, min + 0.1);
          G.DrawLine(pen, Convert.ToSingle(min), rail.Y, Convert.ToSingle(max), rail.Y);
        }

        pen.Dispose();
      }
    }
    private void RenderEtchedRail(Graphics G)
    {
      RectangleF rail = Rail;

      if (rail.Width == 0) return;

      Pen dark = new Pen(RailDarkColour);
      Pen light = new Pen(RailBrightColour);

      G.DrawLine(dark, rail.X, rail.Y - 1, rail.Right, rail.Y - 1);
      G.DrawLine(light, rail.X, rail.Y, rail.Right, rail.Y);
      dark.Dispose();
      light.Dispose();
    }
    private void RenderFilledRail(Graphics G)
    {
      RectangleF grip = Grip;
      RectangleF rail = Rail;

      if (rail.Width == 0) return;

      Pen dark = new Pen(RailDarkColour);
      Pen light = new Pen(RailBrightColour);
      Pen full = new Pen(RailFullColour, 3.0f);
      Pen empty = new Pen(RailEmptyColour, 3.0f);

      // The filled part runs up to the grip centre and the empty part from there to the rail end.
      G.DrawLine(full, rail.X + 1, rail.Y, grip.X + 0.5f * grip.Width, rail.Y);
      G.DrawLine(empty, grip.X + 0.5f * grip.Width, rail.Y, rail.Right, rail.Y);

      PointF[] pts = new PointF[3];
      pts[0] = new PointF(rail.X, rail.Y + 2);
      pts[1] = new PointF(rail.X, rail.Y - 2);
      pts[2] = new PointF(rail.Right, rail.Y - 2);

      G.DrawLines(dark, pts);
      pts[1] = new PointF(rail.Right, rail.Y + 2);
      G.DrawLines(light, pts);

      dark.Dispose();
      light.Dispose();
      full.Dispose();
      empty.Dispose();
    }

    private void RenderTicks(Graphics G)
    {
      if (m_tickCount <= 0) return;

      switch (m_tickDisplay)
      {
        case GH_SliderTickDisplay.None:
          break;
        case GH_SliderTickDisplay.Simple:
          RenderSingleTicks(G);
          break;
        case GH_SliderTickDisplay.Etched:
          RenderEtchedTicks(G);
          break;
      }
    }
    private void RenderSingleTicks(Graphics G)
    {
      List<int> ticks = Ticks;
      if (ticks == null) return;
      if (ticks.Count == 0) return;
      G.SmoothingMode = SmoothingMode.None;

      int ymid = Convert.ToInt32(Bounds.Top + 0.5 * Bounds.Height);
      Pen pen = new Pen(RailDarkColour);
      pen.StartCap = LineCap.Round;
      pen.EndCap = LineCap.Round;

      switch (TickFrequency)
      {
        case 0:
          // Frequency 0 draws all ticks short and 1 draws all ticks long; higher values make every
          // Nth tick long, counted from the first.
          for (int i = 0; i <= ticks.Count - 1; i++) G.DrawLine(pen, ticks[i], ymid - 3, ticks[i], ymid);
          break;
        case 1:
          for (int i = 0; i <= ticks.Count - 1; i++) G.DrawLine(pen, ticks[i], ymid - 5, ticks[i], ymid);
          break;
        default:
          for (int i = 0; i <= ticks.Count - 1; i++)
          {
            if (i % TickFrequency == 0)
              G.DrawLine(pen, ticks[i], ymid - 5, ticks[i], ymid);
            else
              G.DrawLine(pen, ticks[i], ymid - 3, ticks[i], ymid);
          }
          break;
      }

      pen.Dispose();
    }
    private void RenderEtchedTicks(Graphics G)
    {
      List<int> ticks = Ticks;
      if (ticks == null) return;
      if (ticks.Count == 0) return;
      G.SmoothingMode = SmoothingMode.None;

      int ymid = Convert.ToInt32(Bounds.Top + 0.5 * Bounds.Height);

      Pen dark = new Pen(RailDarkColour);
      Pen light = new Pen(RailBrightColour);

      for (int i = 0; i <= ticks.Count - 1; i++)
      {
        G.DrawLine(dark, ticks[i], ymid - 4, ticks[i], ymid + 4);
        G.DrawLine(light, ticks[i] + 1, ymid - 4, ticks[i] + 1, ymid + 4);
      }

      dark.Dispose();
      light.Dispose();
    }

    private void RenderGrip(Graphics G)
    {
      switch (m_gripDisplay)
      {
        case GH_SliderGripDisplay.None:
          break;
        case GH_SliderGripDisplay.Numeric:
          RenderNumericGrip(G);
          break;
        case GH_SliderGripDisplay.Shape:
          RenderShapeGrip(G);
          break;
        case GH_SliderGripDisplay.ShapeAndText:
          RenderShapeGrip(G);
          RenderValueText(G);
          break;
      }
    }
    private void RenderNumericGrip(Graphics G)
    {
      // Element 0 of the transform is the X scale; at 1:1 crisp unsmoothed text lines up with
      // pixels, while zoomed views use smooth rendering.
      if (G.Transform.Elements[0] == 1f)
      {
        G.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
        G.SmoothingMode = SmoothingMode.None;
      }
      else
      {
        G.TextRenderingHint = GH_TextRenderingConstants.GH_SmoothText;
        G.SmoothingMode = SmoothingMode.HighQuality;
      }

      Rectangle g0 = GH_Convert.ToRectangle(Grip);
      if (g0.Width == 0) return;

      // One pixel smaller so the outline drawn with DrawRectangle stays inside the grip bounds.
      g0.Width--;
      g0.Height--;

      // Draw gradient fill
      LinearGradientBrush brush_fill = new LinearGradientBrush(g0, m_colorGripTop, m_colorGripBottom, LinearGradientMode.Vertical);
      brush_fill.WrapMode = WrapMode.TileFlipXY;
      G.FillRectangle(brush_fill, g0);
      brush_fill.Dispose();

      // Draw text
      SolidBrush brush_text = new SolidBrush(m_colorGripText);
      G.DrawString(GripText, Font, brush_text, g0, GH_TextRenderingConstants.CenterCenter);
      brush_text.Dispose();

      Rectangle g3 = GH_Convert.ToRectangle((RectangleF)g0);

      // Draw outline
      Pen pen = new Pen(m_colorGripEdge);
      G.DrawRectangle(pen, g3);
      pen.Dispose();

      // Draw shadow
      LinearGradientBrush brush_light = new LinearGradientBrush(g3, Color.FromArgb(000, 0, 0, 0), Color.FromArgb(40, 0, 0, 0), LinearGradientMode.Vertical);
      brush_light.WrapMode = WrapMode.TileFlipXY;
      pen = new Pen(brush_light);
      // The inner rectangle gets a transparent-to-dark vertical gradient that shades the lower
      // edge.
      g3.Inflate(-1, -1);
      G.DrawRectangle(pen, g3);
      pen.Dispose();
      brush_light.Dispose();
    }
    private void RenderShapeGrip(Graphics G)
    {
      G.SmoothingMode = SmoothingMode.HighQuality;
      RectangleF g0 = Grip;
      switch (m_type)
      {
        case GH_SliderAccuracy.Even:
          RenderIntegerShapeGrip(G, g0);
          break;
        case GH_SliderAccuracy.Odd:
          RenderIntegerShapeGrip(G, g0);
          break;
        case GH_SliderAccuracy.Integer:
          RenderIntegerShapeGrip(G, g0);
          break;
        case GH_SliderAccuracy.Float:
          RenderFloatingShapeGrip(G, g0);
          break;
      }
    }
    private void RenderValueText(Graphics G)
    {
      if (G.Transform.Elements[0] == 1)
        G.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
      else
        G.TextRenderingHint = GH_TextRenderingConstants.GH_SmoothText;
      
      RectangleF grip = Grip;
      
      RectangleF text = new RectangleF();
      StringFormat format = GH_TextRenderingConstants.CenterCenter;

      // Text goes on the side of the grip with more room, aligned toward the grip.
      if ((grip.Left - Bounds.Left) < (Bounds.Right - grip.Right))
      {
        text = RectangleF.FromLTRB(grip.Right + 2.0f, Bounds.Top, Bounds.Right, Bounds.Bottom);
        format = GH_TextRenderingConstants.NearCenter;
      }
      else
      {
        text = RectangleF.FromLTRB(Bounds.Left, Bounds.Top, grip.Left - 2.0f, Bounds.Bottom);
        format = GH_TextRenderingConstants.FarCenter;
      }

      SolidBrush brush = new SolidBrush(m_colorGripText);
      G.DrawString(GripText, Font, brush, text, format);
      brush.Dispose();
    }

    private void RenderFloatingShapeGrip(Graphics G, RectangleF rec0)
    {
      RectangleF rec1 = rec0;
      rec1.Inflate(-2.0f, -2.0f);

      // The brush names do not match the colours: the outer shape uses the edge colour and the
      // inner shape the grip top colour.
      SolidBrush white = new SolidBrush(m_colorGripEdge);
      SolidBrush black = new SolidBrush(m_colorGripTop);

      G.FillEllipse(white, rec0);
      G.FillEllipse(black, rec1);

      white.Dispose();
      black.Dispose();
    }
    private void RenderIntegerShapeGrip(Graphics G, RectangleF rec0)
    {
      RectangleF rec1 = rec0;
      rec1.Inflate(-2.0f, -2.0f);

      SolidBrush white = new SolidBrush(m_colorGripEdge);
      SolidBrush black = new SolidBrush(m_colorGripTop);

      PointF[] border = new PointF[4];
      border[0] = new PointF(rec0.Left, rec0.Top + 0.5f * rec0.Height);
      border[1] = new PointF(rec0.Left + 0.5f * rec0.Width, rec0.Top);
      border[2] = new PointF(rec0.Right, rec0.Top + 0.5f * rec0.Height);
      border[3] = new PointF(rec0.Left + 0.5f * rec0.Width, rec0.Bottom);

      PointF[] filler = new PointF[4];
      filler[0] = new PointF(rec1.Left, rec1.Top + 0.5f * rec1.Height);
      filler[1] = new PointF(rec1.Left + 0.5f * rec1.Width, rec1.Top);
      filler[2] = new PointF(rec1.Right, rec1.Top + 0.5f * rec1.Height);
      filler[3] = new PointF(rec1.Left + 0.5f * rec1.Width, rec1.Bottom);

      G.FillPolygon(white, border);
      G.FillPolygon(black, filler);

      white.Dispose();
      black.Dispose();
    }

    private void RenderBorder(Graphics G)
    {
      if (m_drawBorder)
      {
        float scale = G.Transform.Elements[0];
        if (scale == 1)
          G.SmoothingMode = SmoothingMode.None;
        else
          G.SmoothingMode = SmoothingMode.HighQuality;
        Pen pen = new Pen(m_colorEdge);
        Rectangle cntr = Bounds;
        cntr.Width -= 1;
        cntr.Height -= 1;
        G.DrawRectangle(pen, cntr);
        pen.Dispose();
      }
    }
    #endregion
  }
}
