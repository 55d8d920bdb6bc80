/*
 * Provides a horizontal strip of controls for editing a markup's line width, dash style and
 * colour. Callers load values with ReadAttributes, listen to AttributesChanged for live updates
 * from the slider, dropdown and colour picker, and copy the results back with WriteAttributes.
 * Accepting (Enter or the OK icon) or denying (Escape or the cancel icon) raises the matching
 * event and then closes the hosting window. Because the hosting window has no native title bar,
 * dragging the leftmost panel moves the window by hand, using a cursor offset stored when the drag
 * starts.
 */
#pragma warning disable 1591

using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel.Special;
using Grasshopper.GUI.Base;
using Grasshopper.Kernel;
using Grasshopper.Plugin;
using Eto.Drawing;
using Eto.Forms;
using Grasshopper.EtoResources;


namespace Grasshopper.GUI
{
  public class GH_MarkupAttributesPanel : Eto.Forms.StackLayout
  {

    #region members
    /// <summary>
    /// Distance from the title bar's screen origin to the cursor when a drag began; reset to empty
    /// on mouse up.
    /// </summary>
    protected Eto.Drawing.Point m_cursoroffset = Eto.Drawing.Point.Empty;
    /// <summary>
    /// Set between a left-button press on the title bar and the next mouse up; MouseMove only moves
    /// the window while this is true.
    /// </summary>
    protected bool m_dragging = false;

    /// <summary>
    /// Backing fields for the control properties at the end of the class, whose setters move event
    /// handlers from the old control to the new one.
    /// </summary>
    private GH_DoubleBufferedPanel withEventsField_pnlTitleBar;
    private Eto.Forms.Drawable withEventsField_pnlColour;
    private Eto.Forms.DropDown withEventsField_cmbLineStyles;
    private Eto.Forms.Drawable withEventsField_lnkOK;
    private Eto.Forms.Drawable withEventsField_lnkCancel;
    private GH_Slider withEventsField_SliderWidth;
    #endregion


    #region events
    /// <summary>
    /// Raised whenever width, dash style or colour changes through the UI, before anything is
    /// accepted, so listeners can preview the edit.
    /// </summary>
    public delegate void AttributesChangedEventHandler(GH_MarkupAttributesPanel Sender);
    public event AttributesChangedEventHandler AttributesChanged;

    /// <summary>
    /// Raised just before the hosting window closes on Enter or the OK icon.
    /// </summary>
    public delegate void AttributesAcceptedEventHandler(GH_MarkupAttributesPanel Sender);
    public event AttributesAcceptedEventHandler AttributesAccepted;

    /// <summary>
    /// Raised just before the hosting window closes on Escape or the cancel icon; the panel itself
    /// does not restore earlier values.
    /// </summary>
    public delegate void AttributesDeniedEventHandler(GH_MarkupAttributesPanel Sender);
    public event AttributesDeniedEventHandler AttributesDenied;
    #endregion


    #region enums
    protected enum GH_PatternTag : int
    {
      Null = -2,
      Dash = 0,
      Gap = 1,
    }
    #endregion


    #region Constructors
    /// <summary>
    /// Key and load handlers are attached here, while the child controls get their handlers through
    /// the property setters that InitializeComponent assigns to.
    /// </summary>
    public GH_MarkupAttributesPanel()
    {
      KeyDown += GH_MarkupAttributes_KeyDown;
      Load += GH_MarkupAttributesDialog_Load;
      InitializeComponent();
    }
    #endregion


    #region Public Methods
    /// <summary>
    /// The dropdown index is taken straight from the dash pattern's integer value, so the item
    /// order in InitializeComponent must match that order; WriteAttributes uses the same mapping in
    /// reverse.
    /// </summary>
    public void ReadAttributes(GH_MarkupAttributes iAtt)
    {
      SliderWidth.Value = Convert.ToDecimal(iAtt.Width);
      pnlColour.BackgroundColor = iAtt.Colour.ToEto();
      cmbLineStyles.SelectedIndex = (int)iAtt.DashPattern;
    }

    public void WriteAttributes(GH_MarkupAttributes iAtt)
    {
      // Nothing reaches iAtt until this is called; the slider's decimal value is narrowed to float
      // for the width.
      iAtt.Colour = pnlColour.BackgroundColor.ToSD();
      iAtt.Width = Convert.ToSingle(SliderWidth.Value);
      iAtt.SetDashPattern(cmbLineStyles.SelectedIndex);
    }
    #endregion


    #region GUI Events
    /// <summary>
    /// The hosting window is looked up at load time rather than in the constructor, because the
    /// panel is only placed in a window by then.
    /// </summary>
    void GH_MarkupAttributesDialog_Load(object sender, EventArgs e)
    {
      ParentWindow.Closed += GH_MarkupAttributes_FormClosed;
    }

    void GH_MarkupAttributes_FormClosed(object sender, EventArgs e)
    {
      GH_PluginUtil.BringRhinoToTop();
    }

    /// <summary>
    /// A left press starts a drag and records the offset. Example: cursor at (500,300) with the
    /// title bar's origin at (480,290) gives an offset of (20,10).
    /// </summary>
    void pnlTitleBar_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      Focus();
      switch (e.Button)
      {
        case System.Windows.Forms.MouseButtons.Left:
          m_dragging = true;
          m_cursoroffset.X = (int)Mouse.Position.X - pnlTitleBar.PointToScreen(new System.Drawing.Point(0, 0)).X;
          m_cursoroffset.Y = (int)Mouse.Position.Y - pnlTitleBar.PointToScreen(new System.Drawing.Point(0, 0)).Y;
          break;
      }
    }

    /// <summary>
    /// With that offset, moving the cursor to (600,350) sets the window location to (580,340), so
    /// the window follows the cursor at a fixed distance.
    /// </summary>
    void pnlTitleBar_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      switch (e.Button)
      {
        case System.Windows.Forms.MouseButtons.Left:
          if (m_dragging == true)
          {
            ParentWindow.Location = new Eto.Drawing.Point((int)Mouse.Position.X - m_cursoroffset.X, (int)Mouse.Position.Y - m_cursoroffset.Y);
          }
          break;
      }
    }

    void pnlTitleBar_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      m_dragging = false;
      m_cursoroffset = Eto.Drawing.Point.Empty;
    }

    void pnlTitleBar_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
    }

    /// <summary>
    /// Each key raises its event first, so listeners can still read the panel before the window
    /// closes.
    /// </summary>
    void GH_MarkupAttributes_KeyDown(object sender, Eto.Forms.KeyEventArgs e)
    {
      switch (e.KeyData)
      {
        case Eto.Forms.Keys.Escape:
          if (AttributesDenied != null)
          {
            AttributesDenied(this);
          }
          ParentWindow.Close();
          break;
        case Eto.Forms.Keys.Enter:
          if (AttributesAccepted != null)
          {
            AttributesAccepted(this);
          }
          ParentWindow.Close();
          break;
      }
    }
    #endregion

    #region Link Button Events and Methods
    /// <summary>
    /// Shared hover highlight for both icons; MouseLeave clears it back to transparent.
    /// </summary>
    void lnkButton_MouseEnter(object sender, EventArgs e)
    {
      var lnkButton = (Eto.Forms.Control)sender;
      lnkButton.BackgroundColor = System.Drawing.SystemColors.ControlDark.ToEto();
    }

    void lnkButton_MouseLeave(object sender, EventArgs e)
    {
      var lnkButton = (Eto.Forms.Control)sender;
      lnkButton.BackgroundColor = Colors.Transparent;
    }

    /// <summary>
    /// MouseUp on the icon acts as the click.
    /// </summary>
    void lnkCancel_LinkClicked(object sender, Eto.Forms.MouseEventArgs e)
    {
      if (AttributesDenied != null)
      {
        AttributesDenied(this);
      }
      ParentWindow.Close();
    }

    void lnkOK_LinkClicked(object sender, Eto.Forms.MouseEventArgs e)
    {
      if (AttributesAccepted != null)
      {
        AttributesAccepted(this);
      }
      ParentWindow.Close();
    }
    #endregion

    #region Controls Events and Methods
    /// <summary>
    /// Opens a popup colour picker at the cursor, seeded with the current swatch colour; a new
    /// picker is built on each click.
    /// </summary>
    void pnlColour_Click(object sender, EventArgs e)
    {
      ToolStripDropDown tsdd = new ToolStripDropDown();
      GH_ColourPicker colorPicker = new GH_ColourPicker();
      colorPicker.AllowNumericInput = false;
      colorPicker.Colour = pnlColour.BackgroundColor.ToSD();
      colorPicker.BackColor = System.Drawing.SystemColors.Window;
      colorPicker.Width = 200;
      colorPicker.Height = colorPicker.DesiredHeight;
      colorPicker.ColourChanged += ColourPicker_ColourChanged;
      Kernel.GH_DocumentObject.Menu_AppendCustomItem(tsdd, colorPicker, null, true, 200, true);
      tsdd.Show(System.Windows.Forms.Cursor.Position);
    }

    /// <summary>
    /// Each picker change updates the swatch and raises AttributesChanged at once, so colour edits
    /// preview live without any separate confirm step in the popup.
    /// </summary>
    void ColourPicker_ColourChanged(object sender, GH_ColourPickerEventArgs e)
    {
      pnlColour.BackgroundColor = e.Colour.ToEto();
      pnlColour.Invalidate();
      OnAttributesChanged();
    }

    void SliderWidth_ValueChanged(object sender, GH_SliderEventArgs e)
    {
      OnAttributesChanged();
    }

    void cmbLineStyles_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      OnAttributesChanged();
    }

    /// <summary>
    /// The null check covers the case where nothing has subscribed.
    /// </summary>
    private void OnAttributesChanged()
    {
      if (AttributesChanged != null)
      {
        AttributesChanged(this);
      }
    }

    #endregion

    #region Layout
    /// <summary>
    /// Controls are assigned through the properties so their handlers attach. The dropdown's item
    /// order is the dash pattern index used by ReadAttributes and WriteAttributes. The slider runs
    /// from 1 to 30 in whole steps and starts at 2.
    /// </summary>
    private void InitializeComponent()
    {
      cmbLineStyles = new Eto.Forms.DropDown();
      pnlColour = new Eto.Forms.Drawable();
      lnkOK = new Eto.Forms.Drawable();
      lnkCancel = new Eto.Forms.Drawable();
      pnlTitleBar = new GH_DoubleBufferedPanel();
      SliderWidth = new GH_Slider();

      cmbLineStyles.Items.AddRange(new Eto.Forms.ListItem[] { "Solid", "Dot", "Dash", "DashDot", "DoubleDash" });

      pnlColour.Size = new Eto.Drawing.Size(22, 22);

      Eto.Drawing.Bitmap okImg = Res_SignalIcons.OK_24x24;
      lnkOK.Paint += (s, args) => args.Graphics.DrawImage(okImg, (Eto.Drawing.Point)((lnkOK.ClientSize - okImg.Size) / 2));
      lnkOK.Size = new Eto.Drawing.Size(24, 24);

      Eto.Drawing.Bitmap cancelImg = Res_SignalIcons.Error_24x24;
      lnkCancel.Paint += (s, args) => args.Graphics.DrawImage(cancelImg, (Eto.Drawing.Point)((lnkCancel.ClientSize - cancelImg.Size) / 2));
      lnkCancel.Size = new Eto.Drawing.Size(24, 24);

      pnlTitleBar.BackColor = System.Drawing.SystemColors.Desktop;
      pnlTitleBar.Location = new System.Drawing.Point(-2, -2);
      pnlTitleBar.Name = "pnlTitleBar";
      pnlTitleBar.Size = new System.Drawing.Size(16, 32);
      pnlTitleBar.TabIndex = 5;

      SliderWidth.ControlEdgeColour = System.Drawing.SystemColors.ControlText;
      SliderWidth.ControlShadowColour = System.Drawing.Color.FromArgb(30, 0, 0, 0);
      SliderWidth.DecimalPlaces = 2;
      SliderWidth.Dock = DockStyle.Fill;
      SliderWidth.DrawControlBorder = true;
      SliderWidth.DrawControlShadows = true;
      SliderWidth.FormatMask = "{0}";
      SliderWidth.GripBottomColour = System.Drawing.SystemColors.Window;
      SliderWidth.GripDisplay = GH_SliderGripDisplay.Numeric;
      SliderWidth.GripEdgeColour = System.Drawing.SystemColors.ControlText;
      SliderWidth.GripTopColour = System.Drawing.SystemColors.Window;
      SliderWidth.Location = new System.Drawing.Point(18, 2);
      SliderWidth.Margin = new System.Windows.Forms.Padding(0);
      SliderWidth.Maximum = 30m;
      SliderWidth.Minimum = 1m;
      SliderWidth.Name = "SliderWidth";
      SliderWidth.RailBrightColour = System.Drawing.SystemColors.ControlLightLight;
      SliderWidth.RailDarkColour = System.Drawing.SystemColors.ControlDark;
      SliderWidth.RailDisplay = GH_SliderRailDisplay.None;
      SliderWidth.RailEmptyColour = System.Drawing.SystemColors.Control;
      SliderWidth.RailFullColour = System.Drawing.SystemColors.Highlight;
      SliderWidth.ShadowSize = new System.Windows.Forms.Padding(5, 5, 0, 0);
      SliderWidth.Size = new System.Drawing.Size(134, 22);
      SliderWidth.TabIndex = 7;
      SliderWidth.TextColour = System.Drawing.SystemColors.ControlText;
      SliderWidth.TickDisplay = GH_SliderTickDisplay.None;
      SliderWidth.TickCount = 5;
      SliderWidth.Type = GH_SliderAccuracy.Integer;
      SliderWidth.Value = 2m;

      Orientation = Eto.Forms.Orientation.Horizontal;
      VerticalContentAlignment = Eto.Forms.VerticalAlignment.Bottom;
      Spacing = 2;
      Items.Add(pnlTitleBar.ToEto());
      Items.Add(SliderWidth.ToEto());
      Items.Add(cmbLineStyles);
      Items.Add(pnlColour);
      Items.Add(lnkOK);
      Items.Add(lnkCancel);
    }
    #endregion

    #region Controls
    /// <summary>
    /// Each setter detaches the handlers from the previous control before storing the new one and
    /// attaching them there, so replacing a control neither leaves handlers on the old one nor
    /// doubles them.
    /// </summary>
    internal GH_DoubleBufferedPanel pnlTitleBar
    {
      get { return withEventsField_pnlTitleBar; }
      set
      {
        if (withEventsField_pnlTitleBar != null)
        {
          withEventsField_pnlTitleBar.MouseDown -= pnlTitleBar_MouseDown;
          withEventsField_pnlTitleBar.MouseMove -= pnlTitleBar_MouseMove;
          withEventsField_pnlTitleBar.MouseUp -= pnlTitleBar_MouseUp;
          withEventsField_pnlTitleBar.Paint -= pnlTitleBar_Paint;
        }
        withEventsField_pnlTitleBar = value;
        if (withEventsField_pnlTitleBar != null)
        {
          withEventsField_pnlTitleBar.MouseDown += pnlTitleBar_MouseDown;
          withEventsField_pnlTitleBar.MouseMove += pnlTitleBar_MouseMove;
          withEventsField_pnlTitleBar.MouseUp += pnlTitleBar_MouseUp;
          withEventsField_pnlTitleBar.Paint += pnlTitleBar_Paint;
        }
      }
    }

    internal Eto.Forms.Drawable pnlColour
    {
      get { return withEventsField_pnlColour; }
      set
      {
        if (withEventsField_pnlColour != null)
        {
          withEventsField_pnlColour.MouseDown -= pnlColour_Click;
        }
        withEventsField_pnlColour = value;
        if (withEventsField_pnlColour != null)
        {
          withEventsField_pnlColour.MouseDown += pnlColour_Click;
        }
      }
    }

    internal Eto.Forms.DropDown cmbLineStyles
    {
      get { return withEventsField_cmbLineStyles; }
      set
      {
        if (withEventsField_cmbLineStyles != null)
        {
          withEventsField_cmbLineStyles.SelectedIndexChanged -= cmbLineStyles_SelectedIndexChanged;
        }
        withEventsField_cmbLineStyles = value;
        if (withEventsField_cmbLineStyles != null)
        {
          withEventsField_cmbLineStyles.SelectedIndexChanged += cmbLineStyles_SelectedIndexChanged;
        }
      }
    }

    internal Eto.Forms.Drawable lnkOK
    {
      get { return withEventsField_lnkOK; }
      set
      {
        if (withEventsField_lnkOK != null)
        {
          withEventsField_lnkOK.MouseEnter -= lnkButton_MouseEnter;
          withEventsField_lnkOK.MouseLeave -= lnkButton_MouseLeave;
          withEventsField_lnkOK.MouseUp -= lnkOK_LinkClicked;
        }
        withEventsField_lnkOK = value;
        if (withEventsField_lnkOK != null)
        {
          withEventsField_lnkOK.MouseEnter += lnkButton_MouseEnter;
          withEventsField_lnkOK.MouseLeave += lnkButton_MouseLeave;
          withEventsField_lnkOK.MouseUp += lnkOK_LinkClicked;
        }
      }
    }

    internal Eto.Forms.Drawable lnkCancel
    {
      get { return withEventsField_lnkCancel; }
      set
      {
        if (withEventsField_lnkCancel != null)
        {
          withEventsField_lnkCancel.MouseEnter -= lnkButton_MouseEnter;
          withEventsField_lnkCancel.MouseLeave -= lnkButton_MouseLeave;
          withEventsField_lnkCancel.MouseUp -= lnkCancel_LinkClicked;
        }
        withEventsField_lnkCancel = value;
        if (withEventsField_lnkCancel != null)
        {
          withEventsField_lnkCancel.MouseEnter += lnkButton_MouseEnter;
          withEventsField_lnkCancel.MouseLeave += lnkButton_MouseLeave;
          withEventsField_lnkCancel.MouseUp += lnkCancel_LinkClicked;
        }
      }
    }

    internal GH_Slider SliderWidth
    {
      get { return withEventsField_SliderWidth; }
      set
      {
        if (withEventsField_SliderWidth != null)
        {
          withEventsField_SliderWidth.ValueChanged -= SliderWidth_ValueChanged;
        }
        withEventsField_SliderWidth = value;
        if (withEventsField_SliderWidth != null)
        {
          withEventsField_SliderWidth.ValueChanged += SliderWidth_ValueChanged;
        }
      }
    }
    #endregion
  }
}

#pragma warning restore 1591
