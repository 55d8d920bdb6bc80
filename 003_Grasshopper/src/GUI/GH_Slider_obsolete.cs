using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;
using Grasshopper.Kernel;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Represents a horizontal numeric slider.
  /// </summary>
  public class GH_Slider_Obsolete : UserControl
  {
    private double m_min = 0.0;
    private double m_max = 1.0;
    private double m_val = 0.5;
    private int m_tf = 10;
    private string m_numericformat = "##0.00";
    private string m_displayformat = "{0}";
    private Color m_gripback = SystemColors.Window;
    private Color m_gripfore = SystemColors.WindowText;
    private Rectangle m_rGrip = Rectangle.Empty;
    private Point m_bDragStart = Point.Empty;
    private double m_bDragValue = double.NaN;
    private bool m_drawrail = true;
    private GH_SliderInputMode m_inputmode;
    private bool m_bDrag = false;
    private BorderStyle m_border_cache = BorderStyle.None;
    private System.ComponentModel.IContainer components;

    #region Special Events
    /// <summary>
    /// Event hook for value changed events. This event is fired when the user successfully performs
    /// some action that changes the value contained in this slider.
    /// </summary>
    /// <param name="sender">Slider that has emitted the event. This is the current instance.</param>
    /// <param name="nValue">New value of the slider.</param>
    /// <param name="bIntermediate">If true, this means that the value set with this event was
    /// probably not the value you are looking for. If false, this value is probably good to use.
    /// For example, if the user is currently performing a drag action, each move of the mouse
    /// will trigger the ValueChanged event, but these events will have bIntermediate = true.
    /// Stop dragging the mouse and the ValueChanged event will be fired one last time with
    /// bIntermediate = false.</param>
    public delegate void ValueChangedEventHandler(GH_Slider_Obsolete sender, double nValue, bool bIntermediate);
    /// <summary>
    /// Occurs every time the user has successfully affected a change that should be reflected in
    /// the slider's content.
    /// </summary>
    public event ValueChangedEventHandler ValueChanged;
    /// <summary>
    /// Forces a ValueChanged event.
    /// </summary>
    public void OnValueChanged()
    {
        if (ValueChanged != null) { ValueChanged(this, this.Value, this.IsIntermediate); }
    }
    /// <summary>
    /// Gets whether the ValueChanged event is currently in an intermediate state.
    /// If True, then the slider is still moving.
    /// </summary>
    public bool IsIntermediate
    {
      get
      {
        if (m_bDrag) { return true; }
        return false;
      }
    }
    #endregion

    #region Constructors & Disposal
    /// <summary>
    /// Initializes a new instance of the GH_Slider_Obsolete class.
    /// </summary>
    public GH_Slider_Obsolete()
      : base()
    {
      SizeChanged += new EventHandler(GH_Slider_SizeChanged);
      MouseDoubleClick += new MouseEventHandler(GH_Slider_MouseDoubleClick);
      GotFocus += new EventHandler(GH_Slider_GotFocus);
      MouseUp += new MouseEventHandler(GH_Slider_MouseUp);
      MouseMove += new MouseEventHandler(GH_Slider_MouseMove);
      MouseDown += new MouseEventHandler(GH_Slider_MouseDown);
      InitializeComponent();
      SetStyle(ControlStyles.Selectable, true);

      // Parks the text box off-screen; the rest of the class treats Right <= 0 as the hidden
      // state.
      txtInput.Left = -100;
      txtInput.Top = 0;
      txtInput.Width = 0;
    }
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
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
    #endregion

    #region Properties
    /// <summary>
    /// Get or Set the lowest possible value for this slider.
    /// </summary>
    public double Min
    {
      get { return m_min; }
      set { m_min = value; }
    }
    /// <summary>
    /// Get or Set the highest possible value for this slider.
    /// </summary>
    public double Max
    {
      get { return m_max; }
      set { m_max = value; }
    }
    /// <summary>
    /// Get or Set the current value of this slider
    /// </summary>
    public double Value
    {
      get { return m_val; }
      set { m_val = value; Refresh(); }
    }
    /// <summary>
    /// Get or Set the current value for this slider. This is a convenience property.
    /// </summary>
    public float ValueF
    {
      get { return Convert.ToSingle(m_val); }
      // Unlike Value, this setter does not repaint.
      set { m_val = value; }
    }
    /// <summary>
    /// Get or Set the numeric format for the slider value. This is the format that uses does.
    /// </summary>
    public string NumericFormat
    {
      get { return m_numericformat; }
      set { m_numericformat = value; }
    }
    /// <summary>
    /// Get or Set the display format for the slider value. This is what the user sees.
    /// </summary>
    public string DisplayFormat
    {
      get { return m_displayformat; }
      set { m_displayformat = value; }
    }
    /// <summary>
    /// Get or Set the background colour of the slider's 'grip', the thing you drag around.
    /// </summary>
    public Color GripBackColor
    {
      get { return m_gripback; }
      set { m_gripback = value; }
    }
    /// <summary>
    /// Get or Set the foreground colour of the slider's 'grip', the thing you drag around.
    /// </summary>
    public Color GripForeColor
    {
      get { return m_gripfore; }
      set { m_gripfore = value; }
    }
    /// <summary>
    /// Get or Set whether the slider should be drawn within a visible 'rail'.
    /// </summary>
    public bool DrawRail
    {
      get { return m_drawrail; }
      set { m_drawrail = value; }
    }
    /// <summary>
    /// Get or Set the tick frequency. This is how many ticks there should be on the rail spanning
    /// the Left and Right sides of the control.
    /// </summary>
    public int TickFrequency
    {
      get { return m_tf; }
      // At least 2 intervals are kept, giving at least 3 ticks.
      set { m_tf = Math.Max(value, 2); }
    }
    /// <summary>
    /// Get or Set the text input mode. This is the method of activating the text-box within
    /// the slider UI.
    /// </summary>
    public GH_SliderInputMode TextInputMode
    {
      get { return m_inputmode; }
      set { m_inputmode = value; }
    }
    #endregion

    #region computation methods

    Size ComputeTagSize()
    {
      // Widths are measured at Min minus pi and Max plus pi so the tag fits the widest plausible
      // label, including extra digits a non-round value may add after formatting.
      SizeF mins = GH_FontServer.MeasureString(string.Format(DisplayFormat, (Min - Math.PI).ToString(NumericFormat)), Font);
      SizeF maxs = GH_FontServer.MeasureString(string.Format(DisplayFormat, (Max + Math.PI).ToString(NumericFormat)), Font);
      float w = Math.Max(mins.Width, maxs.Width);
      float h = Math.Max(mins.Height, maxs.Height);
      // Adds 6 pixels of horizontal padding and 1 vertical to the measured text.
      return new Size
      (
        Convert.ToInt32(Math.Floor((double)w) + 6),
        Convert.ToInt32(Math.Floor((double)h) + 1)
      );
    }
    double ComputeParam()
    {
      // A zero-width range would divide by zero; the grip then sits at the left end.
      if (Max == Min) { return 0.0; }
      // Normalised position in 0..1 when Value lies in range, e.g. Min 0, Max 10, Value 2.5 gives
      // 0.25.
      return (Value - Min) / (Max - Min);
    }
    Rectangle ComputeGrip()
    {
      Rectangle domain = ClientRectangle;
      domain.Inflate(-1, -1);
      domain.Height--;
      Size tagsz = ComputeTagSize();
      Rectangle grip = domain;
      grip.Width = tagsz.Width;
      // The grip shrinks to the tag height plus 4 only when the control is taller than that, and
      // is then centred vertically; otherwise it fills the inset height.
      if (grip.Height > tagsz.Height + 4)
      {
        grip.Height = tagsz.Height + 4;
        grip.Y = (domain.Height / 2) - (grip.Height / 2);
      }
      // Travel left for the grip, e.g. inset width 250 and grip width 40 give a rail of 205
      // pixels; the added 2 keeps it off the left border.
      int rail = domain.Width - 5 - grip.Width;
      int offset = Convert.ToInt32(rail * ComputeParam()) + 2;
      grip.Offset(offset, 0);
      return grip;
    }
    Rectangle ComputeRail()
    {
      Size tag = ComputeTagSize();
      // The rail runs between the grip centres at the two extremes, inset by half the tag width
      // plus 2 on each side.
      int tg2 = Convert.ToInt32(2 + (tag.Width / 2));
      int centre = ClientRectangle.Y + ClientSize.Height / 2;

      return Rectangle.FromLTRB(ClientRectangle.X + tg2, centre, ClientRectangle.Right - tg2, centre);
    }
    int[] ComputeTicks(Rectangle domain)
    {
      // TickFrequency intervals need one more tick than intervals, so the array holds m_tf + 1
      // positions, the first at domain.X.
      int count = m_tf + 1;
      int[] ticks = new int[count];

      for (int i = 0; i <= m_tf; i++)
      {
        double T = i / ((double)m_tf);
        // Scaling by Width + 1 puts the last tick one pixel past domain.Right, e.g. X 20, Width
        // 200, m_tf 10 gives ticks 20, 40, ..., 221.
        int X = Convert.ToInt32(domain.X + (T * (domain.Width + 1)));

        ticks[i] = X;
      }

      return ticks;
    }
    double ComputeValueAt(Point loc)
    {
      Rectangle rail = ComputeRail();

      // Maps the mouse X onto the same rail the grip centre follows, so clicking a point puts the
      // grip centre under it.
      double T = (loc.X - rail.X) / ((double)rail.Width);

      T = Min + (T * (Max - Min));

      // Positions beyond either rail end are clamped, so dragging outside the control pins the
      // value at Min or Max.
      T = Math.Max(T, Min);
      T = Math.Min(T, Max);

      return T;
    }

    #endregion
    #region render callbacks
    /// <summary>
    /// Overrides UserControl.OnPaintBackground.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      // All drawing happens here and OnPaint is left empty; with DoubleBuffered this draws the
      // whole control in one pass.
      e.Graphics.Clear(BackColor);

      // The text box is parked off-screen at Left -100 with width 0 while hidden, so Right >= 0
      // means it is open; the rail and grip are then not drawn and only the box shows.
      if (txtInput.Right >= 0) { return; }

      if (Focused || txtInput.Focused)
      {
        ControlPaint.DrawFocusRectangle(e.Graphics, ClientRectangle);
      }

      OnDrawRail(e);
      OnDrawGrip(e);
    }
    /// <summary>
    /// Overrides UserControl.OnPaint.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
    }
    private void OnDrawRail(PaintEventArgs e)
    {
      if (!DrawRail) { return; }

      Rectangle rail = ComputeRail();
      Pen penShadow = new Pen(GH_GraphicsUtil.ScaleColour(BackColor, 0.6));
      Pen penFore = new Pen(GH_GraphicsUtil.ScaleColour(BackColor, 1.4));

      int[] ticks = ComputeTicks(rail);

      for (int i = 0; i <= ticks.Length - 1; i++)
      {
        e.Graphics.DrawLine(penFore, ticks[i], rail.Y - 3, ticks[i], rail.Y + 2);
      }

      // A dark line just above a light one makes the rail look engraved; the shadow strokes one
      // pixel left of each tick do the same for the ticks.
      e.Graphics.DrawLine(penShadow, rail.X, rail.Y - 1, rail.Right, rail.Y - 1);
      e.Graphics.DrawLine(penFore, rail.X, rail.Y, rail.Right, rail.Y);

      for (int i = 0; i <= ticks.Length - 1; i++)
      {
        e.Graphics.DrawLine(penShadow, ticks[i] - 1, rail.Y - 3, ticks[i] - 1, rail.Y + 2);
      }

      penShadow.Dispose();
      penFore.Dispose();
    }
    private void OnDrawGrip(PaintEventArgs e)
    {
      SolidBrush tb = new SolidBrush(GripForeColor);
      Brush bb;
      SolidBrush sb = new SolidBrush(Color.FromArgb(50, Color.Black));
      Pen pb;
      Pen ps = new Pen(sb);

      if (Enabled)
      {
        pb = new Pen(GripForeColor);
        bb = new SolidBrush(GripBackColor);
      }
      else
      {
        pb = new Pen(GH_GraphicsUtil.ScaleColour(BackColor, 0.5));
        bb = new SolidBrush(BackColor);
      }

      // The grip rectangle is cached during paint so MouseDown can hit-test against where the grip
      // was last drawn.
      m_rGrip = ComputeGrip();
      Rectangle body = m_rGrip;
      Rectangle shadow = m_rGrip;
      shadow.Offset(2, 2);

      e.Graphics.FillRectangle(sb, shadow);
      e.Graphics.FillRectangle(bb, body);
      e.Graphics.DrawRectangle(ps, body.X, body.Y, body.Width - 1, body.Height - 1);
      e.Graphics.DrawRectangle(pb, body);

      string s = string.Format(DisplayFormat, Value.ToString(NumericFormat));

      StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
      format.Alignment = StringAlignment.Center;
      format.LineAlignment = StringAlignment.Center;

      if (Enabled)
      {
        // Shifting the text rectangle down one pixel lines the label up with the bordered box.
        body.Y++;
        e.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
        e.Graphics.DrawString(s, Font, tb, body, format);
      }
      else
      {
        ControlPaint.DrawStringDisabled(e.Graphics, s, Font, BackColor, body, format);
      }

      sb.Dispose();
      tb.Dispose();
      bb.Dispose();
      pb.Dispose();
      ps.Dispose();
    }
    #endregion

    #region Event things

    private void GH_Slider_MouseDown(object sender, MouseEventArgs e)
    {
      if (!Focused)
      {
        EventArgs ev = new EventArgs();
        // Clicking the slider raises GotFocus by hand when it lacks focus, which forwards focus to
        // the text box.
        InvokeGotFocus(this, ev);
      }
      switch (e.Button)
      {
        case MouseButtons.Left:
          // Set before any value change so every event raised until MouseUp reports IsIntermediate
          // as true.
          m_bDrag = true;

          Rectangle grip = m_rGrip;
          // A 2 pixel tolerance around the grip lets a press near its edge start a drag without
          // jumping the value.
          grip.Inflate(2, 2);
          if (!grip.Contains(e.Location))
          {
            // A press on the rail away from the grip jumps the value there and reports it as
            // intermediate, since m_bDrag is already true.
            Value = ComputeValueAt(e.Location);
            OnValueChanged();
            Refresh();
          }
          m_bDragStart = e.Location;
          m_bDragValue = Value;
          break;
        default:
          m_bDrag = false;
          m_bDragStart = Point.Empty;
          m_bDragValue = double.NaN;
          break;
      }
    }
    private void GH_Slider_MouseMove(object sender, MouseEventArgs e)
    {
      switch (e.Button)
      {
        case MouseButtons.Left:
          if (m_bDrag == true)
          {
            Value = ComputeValueAt(e.Location);
            Refresh();
            OnValueChanged();
          }
          break;
      }
    }
    private void GH_Slider_MouseUp(object sender, MouseEventArgs e)
    {
      switch (e.Button)
      {
        case MouseButtons.Left:
          // Drag ends before raising the event, so this final ValueChanged carries IsIntermediate
          // false.
          m_bDrag = false;
          m_bDragStart = Point.Empty;
          m_bDragValue = double.NaN;
          OnValueChanged();
          break;
      }
    }

    /// <summary>
    /// Moves the focus to the text input box when the slider gets focus.
    /// </summary>
    private void GH_Slider_GotFocus(object sender, EventArgs e)
    {
      // Focus is pushed into the off-screen text box so the first keystroke lands there; its
      // TextChanged then opens the box when the input mode allows typing to start an edit.
      txtInput.Focus();
    }
    private void GH_Slider_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      if (Enabled)
      {
        if ((m_inputmode == GH_SliderInputMode.OnDoubleClick) || (m_inputmode == GH_SliderInputMode.All))
        {
          ShowTextInput();
        }
      }
    }

    // Input box events..
    private void txtInput_TextChanged(object sender, EventArgs e)
    {
      // A disabled slider discards typed text and never opens the box.
      if (Enabled == false)
      {
        txtInput.Clear();
        HideTextInput();
        return;
      }

      // A Right greater than zero means the box is already shown; typing into it must not re-run
      // ShowTextInput, which would overwrite the cached border with FixedSingle.
      if (txtInput.Right > 0) { return; }
      switch (m_inputmode)
      {
        case GH_SliderInputMode.OnKeyDown:
        case GH_SliderInputMode.All:
          ShowTextInput();
          break;
      }
    }
    private void txtInput_KeyDown(object sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Return:
          double val = 0;
          if (GH_Convert.ToDouble(txtInput.Text, ref val, GH_Conversion.Both))
          {
            // Typed values are clamped to Min..Max; text that fails to parse leaves Value
            // unchanged and no event fires, but the box still closes.
            val = Math.Min(val, m_max);
            val = Math.Max(val, m_min);
            Value = val;
            Refresh();
            OnValueChanged();
          }
          HideTextInput();
          break;
        case Keys.Escape:
        case Keys.Cancel:
          HideTextInput();
          break;
      }
    }
    private void txtInput_LostFocus(object sender, EventArgs e)
    {
      // .. as soon as the text input box loses focus, hide it.
      // This will cause the textbox to be invisible.
      HideTextInput();
    }

    private void ShowTextInput()
    {
      // Guards against a second show, which would cache FixedSingle as the original border and
      // leave HideTextInput unable to restore it.
      if (txtInput.Right > 0) { return; }
      //  Just show the edit box.
      m_border_cache = BorderStyle;
      BorderStyle = BorderStyle.FixedSingle;
      txtInput.Left = 0;
      txtInput.Top = 0;
      txtInput.Width = 100;
      // Reuses the resize handler to stretch the box across the client width and centre it
      // vertically, overriding the fixed 100 set above.
      GH_Slider_SizeChanged(this, new EventArgs());
    }
    private void HideTextInput()
    {
      // Restores the border saved by ShowTextInput; Clear then empties the text, and the box is
      // parked off-screen again so paint shows the rail and grip.
      BorderStyle = m_border_cache;
      txtInput.Clear();
      txtInput.Left = -100;
      txtInput.Top = 0;
      txtInput.Width = 0;
      Invalidate();
    }

    #endregion

    private void GH_Slider_SizeChanged(object sender, EventArgs e)
    {
      Invalidate();
      // Only an open box is resized to follow the control; a parked one keeps its off-screen
      // position.
      if (txtInput.Right > 0)
      {
        txtInput.Left = ClientRectangle.Left;
        txtInput.Width = ClientSize.Width;
        txtInput.Top = ClientRectangle.Top + ClientSize.Height / 2 - txtInput.Height / 2;
      }
    }

    #region User32
    /// <summary>
    /// Sends the specified message to a window or windows. The SendMessage function calls the window procedure for the specified window and does not return until the window procedure has processed the message.
    /// </summary>
    /// <param name="hWnd">Handle to the window whose window procedure will receive the message. If this parameter is HWND_BROADCAST ((HWND)0xffff), the message is sent to all top-level windows in the system, including disabled or invisible unowned windows, overlapped windows, and pop-up windows; but the message is not sent to child windows.</param>
    /// <param name="msg">Specifies the message to be sent.</param>
    /// <param name="wParam">Specifies additional message-specific information.</param>
    /// <param name="lParam">Specifies additional message-specific information.</param>
    /// <returns>The result of the message processing; it depends on the message sent.</returns>
    [DllImport("user32.dll", EntryPoint = "SendMessage", ExactSpelling = false, SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);
    #endregion

    #region Component Designer generated code
    // Required method for Designer support - do not modify
    // the contents of this method with the code editor.
    /// <summary>
    /// Initializes required components for the designer.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
      this.txtInput = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // txtInput
      // 
      this.txtInput.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.txtInput.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.txtInput.Location = new System.Drawing.Point(3, 6);
      this.txtInput.Name = "txtInput";
      this.txtInput.Size = new System.Drawing.Size(100, 15);
      this.txtInput.TabIndex = 0;
      this.txtInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.txtInput.TextChanged += new System.EventHandler(this.txtInput_TextChanged);
      this.txtInput.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtInput_KeyDown);
      this.txtInput.LostFocus += new System.EventHandler(this.txtInput_LostFocus);
      // 
      // GH_Slider
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.txtInput);
      this.DoubleBuffered = true;
      this.Name = "GH_Slider";
      this.Size = new System.Drawing.Size(255, 29);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    internal TextBox txtInput;
    #endregion
  }
}
