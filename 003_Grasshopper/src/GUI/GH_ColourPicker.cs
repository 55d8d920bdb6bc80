using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Grasshopper.GUI.Base;
using Rhino.Runtime;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Provides a colour picker with many features suited to the pickup and editing of colours.
  /// </summary>
  public class GH_ColourPicker : UserControl, IGH_ToolstripItemKeyHandler
  {
    /// <summary>
    /// Handlers receive this control as sender; the picker that raised the change is available
    /// through the event arguments.
    /// </summary>
    public delegate void ColourChangedEventHandler(object sender, GH_ColourPickerEventArgs e);
    public event ColourChangedEventHandler ColourChanged;

    #region System.ComponentModel.Component auto-code

    private IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // The finally block ensures the base control is disposed even if disposing the components
      // container throws.
      try
      {
        // Clean up resources being used.
        if (disposing && (components != null))
          components.Dispose();
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    private void InitializeComponent()
    {
      this.SuspendLayout();
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "GH_ColourPicker";
      this.ResumeLayout(false);

    }

    #endregion

    #region Privates

    /// <summary>
    /// Stores the current picker object.
    /// </summary>
    private GH_ColourPickerBase m_picker = new GH_ColourPickerBase();

    /// <summary>
    /// Stores the state of the numeric input field.
    /// </summary>
    private bool m_allowNumericInput = true;

    #endregion

    /// <summary>
    /// Initialize a new instance of the colour picker class.
    /// </summary>
    public GH_ColourPicker()
    {
      // Mouse, focus and layout events are forwarded to the picker object, which holds all state
      // and does all drawing; this control only relays them.
      MouseUp += GH_ColourPicker_MouseUp;
      MouseMove += GH_ColourPicker_MouseMove;
      MouseDown += GH_ColourPicker_MouseDown;
      MouseDoubleClick += GH_ColourPicker_MouseDoubleClick;
      MouseClick += GH_ColourPicker_MouseClick;
      LostFocus += GH_ColourPicker_LostFocus;
      GotFocus += GH_ColourPicker_GotFocus;
      BackColorChanged += GH_ColourPicker_BackColorChanged;
      FontChanged += GH_ColourPicker_FontChanged;
      ClientSizeChanged += GH_ColourPicker_ClientSizeChanged;
      PaddingChanged += GH_ColourPicker_PaddingChanged;
      Load += GH_ColourPicker_Load;

      InitializeComponent();

      // Selectable lets the control take focus on mouse down, which the Enter and Escape handling
      // for numeric input depends on.
      SetStyle(ControlStyles.Selectable, true);
      // All drawing happens in OnPaintBackground through the picker, so background erasing by the
      // system is suppressed to avoid flicker together with double buffering.
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      SetStyle(ControlStyles.UserPaint, true);
      Padding = new Padding(10);
      DoubleBuffered = true;

      // The picker is given the font and back colour at construction, and again on Load, because
      // the designer may change them after this constructor runs.
      m_picker.Font = Font;
      m_picker.BackColour = BackColor;

      // On macOS the picker does not draw its own background.
      if (HostUtils.RunningOnOSX)
        m_picker.DrawBackground = false;
      m_picker.ColorChanged += Picker_ColorChanged;
      m_picker.Invalidated += Picker_Invalidated;
    }

    private void GH_ColourPicker_Load(object sender, EventArgs e)
    {
      // Bounds and padding are only valid once the control is loaded; later changes arrive through
      // the size and padding handlers.
      m_picker.Bounds = ClientRectangle;
      m_picker.Padding = Padding;
      m_picker.Font = Font;
    }

    #region Extra properties
    /// <summary>
    /// Gets or sets whether the picker pad should display the numeric input area.
    /// </summary>
    [Category("Picker Settings")]
    public bool AllowNumericInput
    {
      get { return m_allowNumericInput; }
      set { m_allowNumericInput = value; }
    }

    /// <summary>
    /// Gets or sets the visible colour of the colour picker.
    /// </summary>
    [Category("Picker Settings")]
    public Color Colour
    {
      get { return m_picker.PickColour; }
      set
      {
        // Setting the same colour again is ignored, so no reset of the picker and no repaint takes
        // place.
        if (Colour == value)
          return;
        // The value is passed as both arguments and the current colour space is kept, so only the
        // colour changes.
        m_picker.SetupColourPicker(value, value, m_picker.ColourSpace);
        Invalidate();
      }
    }

    /// <summary>
    /// Gets or sets whether the channel sliders are visible.
    /// </summary>
    [Category("Picker Settings")]
    public bool ShowChannelSliders
    {
      get { return m_picker.DrawChannelSliders; }
      set
      {
        m_picker.DrawChannelSliders = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Gets or sets whether the alpha slider is visible.
    /// </summary>
    [Category("Picker Settings")]
    public bool ShowAlphaSlider
    {
      get { return m_picker.DrawAlphaSlider; }
      set
      {
        m_picker.DrawAlphaSlider = value;
        Invalidate();
      }
    }
    #endregion

    #region Events
    private void GH_ColourPicker_PaddingChanged(object sender, EventArgs e)
    {
      m_picker.Padding = Padding;
      Invalidate();
    }

    private void GH_ColourPicker_ClientSizeChanged(object sender, EventArgs e)
    {
      m_picker.Bounds = ClientRectangle;
      Invalidate();
    }

    private void GH_ColourPicker_FontChanged(object sender, EventArgs e)
    {
      m_picker.Font = Font;
      Invalidate();
    }

    private void GH_ColourPicker_BackColorChanged(object sender, EventArgs e)
    {
      m_picker.BackColour = BackColor;
      Invalidate();
    }

    /// <summary>
    /// Repaints on focus changes so the picker can reflect the focused state.
    /// </summary>
    private void GH_ColourPicker_GotFocus(object sender, EventArgs e)
    {
      Invalidate();
    }

    private void GH_ColourPicker_LostFocus(object sender, EventArgs e)
    {
      Invalidate();
    }
    #endregion

    #region Extra Properties
    /// <summary>
    /// Gets the actual colour slice rectangle where the colour slice is drawn.
    /// </summary>
    [Browsable(false)]
    public Rectangle SliceRectangle
    {
      get { return m_picker.Cube.Slice; }
    }

    /// <summary>
    /// Gets the ideal height for this control including all options.
    /// </summary>
    [Category("Picker Settings")]
    public int DesiredHeight
    {
      // The picker's desired height covers the client area only; the border and caption difference
      // between Height and ClientSize.Height is added. For example, 200 plus a border of 4 gives
      // 204.
      get { return m_picker.DesiredHeight + (Height - ClientSize.Height); }
    }
    #endregion

    #region Rendering

    /// <summary>
    /// Raises the PaintBackground event.
    /// </summary>
    /// <param name="e">A PaintEventArgs that contains the event data.</param>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      // The picker draws the whole control here, which is why OnPaint is left empty.
      m_picker.Render(e.Graphics);
    }

    /// <summary>
    /// Raises the Paint event.
    /// </summary>
    /// <param name="e">A PaintEventArgs that contains the event data.</param>
    protected override void OnPaint(PaintEventArgs e)
    {
      // Intentionally blank.
    }

    #endregion

    #region Interface with Picker Base

    private void Picker_ColorChanged(object sender, GH_ColourPickerEventArgs e)
    {
      // Refresh repaints at once rather than queuing, so the colour shown keeps up with drags that
      // raise intermediate changes.
      Refresh();
      if (null != ColourChanged)
        ColourChanged(this, e);
    }

    private void Picker_Invalidated(object sender, EventArgs e)
    {
      Refresh();
    }

    #endregion

    #region Normal Events
    private void GH_ColourPicker_MouseClick(object sender, MouseEventArgs e)
    {
      m_picker.MouseClick(e, e.Location);
    }

    private void GH_ColourPicker_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      // When numeric input is disabled, double clicks are not passed on, so no value entry field
      // opens.
      if (AllowNumericInput)
        m_picker.MouseDoubleClick(e, e.Location, this, new Matrix());
    }

    private void GH_ColourPicker_MouseDown(object sender, MouseEventArgs e)
    {
      m_picker.MouseDown(e, e.Location);
      // Taking focus on press ensures later Enter and Escape keys reach this control.
      Select();
    }

    private void GH_ColourPicker_MouseMove(object sender, MouseEventArgs e)
    {
      m_picker.MouseMove(e, e.Location);
    }

    private void GH_ColourPicker_MouseUp(object sender, MouseEventArgs e)
    {
      m_picker.MouseUp(e, e.Location);
    }
    #endregion

    #region IGH_ToolstripKeyHandler Members

    /// <summary>
    /// Special Enter key received event.
    /// Implemented to support numeric input.
    /// </summary>
    /// <returns></returns>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public GH_ToolstripItemKeyHandlerResult RespondToEnter()
    {
      // Enter and Escape are handed to the picker so an open numeric entry can be committed or
      // cancelled.
      return m_picker.RespondToEnter();
    }

    /// <summary>
    /// Special Escape key received event.
    /// Implemented to support numeric input.
    /// </summary>
    /// <returns></returns>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public GH_ToolstripItemKeyHandlerResult RespondToEscape()
    {
      return m_picker.RespondToEscape();
    }

    #endregion
  }
}
