/*
 * Shows the number formatting values held in CentralSettings through two checkboxes and four
 * integer sliders, and writes each user edit back to those settings. On Load the control copies
 * the current settings into its controls, subscribes to CentralSettings.FormattingChanged so
 * outside changes refresh it, and only then sets m_respond; UnLoad unsubscribes and clears the
 * flag. Every change handler returns early while m_respond is false, so values put into the
 * controls by InitializeComponent or by the first refresh are not pushed back into the settings.
 * The control properties below move their change handler from the old control to the new one
 * whenever a control is assigned.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Eto.Forms;
using Grasshopper.GUI.Base;
using Padding = System.Windows.Forms.Padding;
using Label = Eto.Forms.Label;
using CheckBox = Eto.Forms.CheckBox;
using Panel = Eto.Forms.Panel;
using HorizontalAlignment = Eto.Forms.HorizontalAlignment;

namespace Grasshopper.GUI.SettingsControls
{
  public class GH_NumberFormattingSettingsFrontEnd : TableLayout
  {
    #region Windows Form Designer generated code
    
    /// <summary>
    /// Handlers are hooked before InitializeComponent runs, and m_respond is still false then, so
    /// the designer defaults such as 6 decimals and an upper limit of 6 never overwrite the stored
    /// settings.
    /// </summary>
    public GH_NumberFormattingSettingsFrontEnd()
    {
      this.UnLoad += GH_NumberFormattingSettingsFrontEnd_HandleDestroyed;
      this.Load += GH_NumberFormattingSettingsFrontEnd_Load;
      InitializeComponent();
    }
    
    #endregion

    /// <summary>
    /// The order matters: refresh, subscribe, then enable responding. If m_respond were set first,
    /// the refresh would fire every change handler and write the values straight back.
    /// </summary>
    private void GH_NumberFormattingSettingsFrontEnd_Load(object sender, EventArgs e)
    {
      FormattingChanged();
      CentralSettings.FormattingChanged += FormattingChanged;
      m_respond = true;
    }

    /// <summary>
    /// Gate for all change handlers. It is false from construction until Load and again after
    /// UnLoad.
    /// </summary>
    bool m_respond;

    /// <summary>
    /// Runs on UnLoad despite its name. Unsubscribing stops settings changes from updating this
    /// control after it has been unloaded, and clearing m_respond makes later control events do
    /// nothing.
    /// </summary>
    private void GH_NumberFormattingSettingsFrontEnd_HandleDestroyed(object sender, EventArgs e)
    {
      CentralSettings.FormattingChanged -= FormattingChanged;
      m_respond = false;
    }

    private void FormattingChanged()
    {
      CheckInteger.Checked = CentralSettings.FormatMultiplesOfOne;
      CheckPi.Checked = CentralSettings.FormatMultiplesOfPi;
      SliderDecimals.Value = CentralSettings.FormatDecimalDigits;
      SliderScientificDecimals.Value = CentralSettings.FormatENotationDigits;
      // The lower limit is stored as a negative power and the slider holds its magnitude, 2 to 12,
      // shown through the mask "-{0}". A stored limit of -5 becomes slider value 5, displayed as
      // "-5".
      SliderENotationLower.Value = -CentralSettings.FormatENotationLowerLimit;
      SliderENotationUpper.Value = CentralSettings.FormatENotationUpperLimit;
    }

    private void checkInteger_CheckedChanged(object sender, EventArgs e)
    {
      if (!m_respond) return;
      // Eto's Checked is a nullable bool, so comparing with true maps an indeterminate null state
      // to false.
      CentralSettings.FormatMultiplesOfOne = CheckInteger.Checked == true;
    }

    private void checkPi_CheckedChanged(object sender, EventArgs e)
    {
      if (!m_respond) return;
      CentralSettings.FormatMultiplesOfPi = CheckPi.Checked == true;
    }

    private void sliderDecimals_ValueChanged(object sender, GH_SliderEventArgs e)
    {
      if (!m_respond) return;
      CentralSettings.FormatDecimalDigits = Convert.ToInt32(e.Value);
    }

    private void SliderScientificDecimals_ValueChanged(object sender, GH_SliderEventArgs e)
    {
      if (!m_respond) return;
      CentralSettings.FormatENotationDigits = Convert.ToInt32(e.Value);
    }

    private void SliderENotationLower_ValueChanged(object sender, GH_SliderEventArgs e)
    {
      if (!m_respond) return;
      // Reverses the sign flip made in FormattingChanged: slider value 5 is stored as a limit of
      // -5.
      CentralSettings.FormatENotationLowerLimit = -Convert.ToInt32(e.Value);
    }

    private void SliderENotationUpper_ValueChanged(object sender, GH_SliderEventArgs e)
    {
      if (!m_respond) return;
      CentralSettings.FormatENotationUpperLimit = Convert.ToInt32(e.Value);
    }

    #region Eto Form Designer generated code

    /// <summary>
    /// This method is required for Windows Forms designer support.
    /// Do not change the method contents inside the source code editor. The Forms designer might
    /// not be able to load this method if it was changed manually.
    /// </summary>
    private void InitializeComponent()
    {
      SliderENotationUpper = new GH_Slider();
      SliderENotationLower = new GH_Slider();
      ToolTip = new System.Windows.Forms.ToolTip();
      Label2 = new Label();
      Label2.Text = "E - Upper";
      Label2.TextAlignment = TextAlignment.Right;
      Label2.VerticalAlignment = VerticalAlignment.Top;
      Label1 = new Label();
      Label1.Text = "E - Lower";
      Label1.TextAlignment = TextAlignment.Right;
      Label1.VerticalAlignment = VerticalAlignment.Top;
      IconWarning = new ImageView();
      IconWarning.Image = EtoResources.Res_SignalIcons.Warning_16x16;
      Separator2 = new GH_HorizontalSeparator();
      Separator2.DisplayMode = GH_SeparatorDisplay.EtchedFading;
      Separator2.Dock = DockStyle.Fill;
      Separator2.Location = new Point(24, 112);
      Separator2.Margin = new Padding(0);
      Separator2.Name = "Separator2";
      Separator2.Size = new Size(295, 16);
      Separator2.TabIndex = 12;
      SliderScientificDecimals = new GH_Slider();
      SliderScientificDecimals.ControlEdgeColour = SystemColors.ControlText;
      SliderScientificDecimals.ControlShadowColour = Color.FromArgb(Convert.ToInt32(Convert.ToByte(30)), Convert.ToInt32(Convert.ToByte(0)), Convert.ToInt32(Convert.ToByte(0)), Convert.ToInt32(Convert.ToByte(0)));
      SliderScientificDecimals.DecimalPlaces = 0;
      SliderScientificDecimals.Dock = DockStyle.Fill;
      SliderScientificDecimals.DrawControlBorder = false;
      SliderScientificDecimals.DrawControlShadows = false;
      SliderScientificDecimals.FormatMask = "{0}";
      SliderScientificDecimals.GripBottomColour = SystemColors.Window;
      SliderScientificDecimals.GripDisplay = GH_SliderGripDisplay.Numeric;
      SliderScientificDecimals.GripEdgeColour = SystemColors.ControlText;
      SliderScientificDecimals.GripTopColour = SystemColors.Window;
      SliderScientificDecimals.Location = new Point(103, 88);
      SliderScientificDecimals.Margin = new Padding(0);
      SliderScientificDecimals.Maximum = new decimal(new int[] {10, 0, 0, 0});
      SliderScientificDecimals.Minimum = new decimal(new int[] {1, 0, 0, 0});
      SliderScientificDecimals.Name = "SliderScientificDecimals";
      SliderScientificDecimals.Padding = new Padding(2);
      SliderScientificDecimals.RailBrightColour = SystemColors.ControlLightLight;
      SliderScientificDecimals.RailDarkColour = SystemColors.ControlDark;
      SliderScientificDecimals.RailDisplay = GH_SliderRailDisplay.Simple;
      SliderScientificDecimals.RailEmptyColour = SystemColors.Control;
      SliderScientificDecimals.RailFullColour = SystemColors.Highlight;
      SliderScientificDecimals.ShadowSize = new Padding(5, 5, 0, 0);
      SliderScientificDecimals.ShowTextInputOnDoubleClick = true;
      SliderScientificDecimals.ShowTextInputOnKeyDown = true;
      SliderScientificDecimals.Size = new Size(216, 24);
      SliderScientificDecimals.TabIndex = 11;
      SliderScientificDecimals.TextColour = SystemColors.ControlText;
      SliderScientificDecimals.TickCount = 10;
      SliderScientificDecimals.TickDisplay = GH_SliderTickDisplay.Simple;
      SliderScientificDecimals.TickFrequency = 9;
      ToolTip.SetToolTip(this.SliderScientificDecimals, "Number of decimals to use in E-notation formatting");
      SliderScientificDecimals.Type = GH_SliderAccuracy.Integer;
      SliderScientificDecimals.Value = new decimal(new int[] {3, 0, 0, 0});
      labelScientificDecimals = new Label();
      labelScientificDecimals.Text = "E - Decimals";
      labelScientificDecimals.TextAlignment = TextAlignment.Right;
      labelScientificDecimals.VerticalAlignment = VerticalAlignment.Top;
      CheckPi = new CheckBox();
      CheckPi.Text = "Special case Pi";
      CheckPi.ToolTip = "Multiples of 0.5×Pi will be displayed as such";
      SliderDecimals = new GH_Slider();
      SliderDecimals.ControlEdgeColour = SystemColors.ControlText;
      SliderDecimals.ControlShadowColour = Color.FromArgb(Convert.ToInt32(Convert.ToByte(30)), Convert.ToInt32(Convert.ToByte(0)), Convert.ToInt32(Convert.ToByte(0)), Convert.ToInt32(Convert.ToByte(0)));
      SliderDecimals.DecimalPlaces = 0;
      SliderDecimals.Dock = DockStyle.Fill;
      SliderDecimals.DrawControlBorder = false;
      SliderDecimals.DrawControlShadows = false;
      SliderDecimals.FormatMask = "{0}";
      SliderDecimals.GripBottomColour = SystemColors.Window;
      SliderDecimals.GripDisplay = GH_SliderGripDisplay.Numeric;
      SliderDecimals.GripEdgeColour = SystemColors.ControlText;
      SliderDecimals.GripTopColour = SystemColors.Window;
      SliderDecimals.Location = new Point(103, 64);
      SliderDecimals.Margin = new Padding(0);
      SliderDecimals.Maximum = new decimal(new int[] {10, 0, 0, 0});
      SliderDecimals.Minimum = new decimal(new int[] {1, 0, 0, 0});
      SliderDecimals.Name = "SliderDecimals";
      SliderDecimals.Padding = new Padding(2);
      SliderDecimals.RailBrightColour = SystemColors.ControlLightLight;
      SliderDecimals.RailDarkColour = SystemColors.ControlDark;
      SliderDecimals.RailDisplay = GH_SliderRailDisplay.Simple;
      SliderDecimals.RailEmptyColour = SystemColors.Control;
      SliderDecimals.RailFullColour = SystemColors.Highlight;
      SliderDecimals.ShadowSize = new Padding(5, 5, 0, 0);
      SliderDecimals.ShowTextInputOnDoubleClick = true;
      SliderDecimals.ShowTextInputOnKeyDown = true;
      SliderDecimals.Size = new Size(216, 24);
      SliderDecimals.TabIndex = 5;
      SliderDecimals.TextColour = SystemColors.ControlText;
      SliderDecimals.TickCount = 10;
      SliderDecimals.TickDisplay = GH_SliderTickDisplay.Simple;
      SliderDecimals.TickFrequency = 9;
      ToolTip.SetToolTip(this.SliderDecimals, "Number of decimals to use in regular formatting");
      SliderDecimals.Type = GH_SliderAccuracy.Integer;
      SliderDecimals.Value = new decimal(new int[] {6, 0, 0, 0});
      CheckInteger = new CheckBox();
      CheckInteger.Text = "Special case integers";
      CheckInteger.ToolTip = "Numbers close to integers will be displayed as such";
      FormatIcon = new ImageView();
      FormatIcon.Image = EtoResources.Res_GuiIcons.FormattingSettings_24x24;
      labelDecimals = new Label();
      labelDecimals.Text = "D - Decimals";
      labelDecimals.TextAlignment = TextAlignment.Right;
      labelDecimals.VerticalAlignment = VerticalAlignment.Top;
      Separator1 = new GH_HorizontalSeparator();
      Separator1.DisplayMode = GH_SeparatorDisplay.EtchedFading;
      Separator1.Dock = DockStyle.Fill;
      Separator1.Location = new Point(24, 48);
      Separator1.Margin = new Padding(0);
      Separator1.Name = "Separator1";
      Separator1.Size = new Size(295, 16);
      Separator1.TabIndex = 9;
      LabelWarning = new Label();
      LabelWarning.TextColor = Eto.Drawing.Colors.DarkGray;
      LabelWarning.Text = "Changes to formatting will not take effect until the solution is recomputed.";
      ToolTip.AutoPopDelay = 33000;
      ToolTip.InitialDelay = 500;
      ToolTip.ReshowDelay = 100;
      SliderENotationUpper.ControlEdgeColour = SystemColors.ControlText;
      SliderENotationUpper.ControlShadowColour = Color.FromArgb(Convert.ToInt32(Convert.ToByte(30)), Convert.ToInt32(Convert.ToByte(0)), Convert.ToInt32(Convert.ToByte(0)), Convert.ToInt32(Convert.ToByte(0)));
      SliderENotationUpper.DecimalPlaces = 0;
      SliderENotationUpper.Dock = DockStyle.Fill;
      SliderENotationUpper.DrawControlBorder = false;
      SliderENotationUpper.DrawControlShadows = false;
      SliderENotationUpper.FormatMask = "{0}";
      SliderENotationUpper.GripBottomColour = SystemColors.Window;
      SliderENotationUpper.GripDisplay = GH_SliderGripDisplay.Numeric;
      SliderENotationUpper.GripEdgeColour = SystemColors.ControlText;
      SliderENotationUpper.GripTopColour = SystemColors.Window;
      SliderENotationUpper.Location = new Point(103, 152);
      SliderENotationUpper.Margin = new Padding(0);
      SliderENotationUpper.Maximum = new decimal(new int[] {12, 0, 0, 0});
      SliderENotationUpper.Minimum = new decimal(new int[] {2, 0, 0, 0});
      SliderENotationUpper.Name = "SliderENotationUpper";
      SliderENotationUpper.Padding = new Padding(2);
      SliderENotationUpper.RailBrightColour = SystemColors.ControlLightLight;
      SliderENotationUpper.RailDarkColour = SystemColors.ControlDark;
      SliderENotationUpper.RailDisplay = GH_SliderRailDisplay.Simple;
      SliderENotationUpper.RailEmptyColour = SystemColors.Control;
      SliderENotationUpper.RailFullColour = SystemColors.Highlight;
      SliderENotationUpper.ShadowSize = new Padding(5, 5, 0, 0);
      SliderENotationUpper.ShowTextInputOnDoubleClick = false;
      SliderENotationUpper.ShowTextInputOnKeyDown = false;
      SliderENotationUpper.Size = new Size(216, 24);
      SliderENotationUpper.TabIndex = 20;
      SliderENotationUpper.TextColour = SystemColors.ControlText;
      SliderENotationUpper.TickCount = 11;
      SliderENotationUpper.TickDisplay = GH_SliderTickDisplay.Simple;
      SliderENotationUpper.TickFrequency = 5;
      ToolTip.SetToolTip(this.SliderENotationUpper, "Power of ten at which decimal formatting gives way to E-Notation for large numbers");
      SliderENotationUpper.Type = GH_SliderAccuracy.Integer;
      SliderENotationUpper.Value = new decimal(new int[] {6, 0, 0, 0});
      SliderENotationLower.ControlEdgeColour = SystemColors.ControlText;
      SliderENotationLower.ControlShadowColour = Color.FromArgb(Convert.ToInt32(Convert.ToByte(30)), Convert.ToInt32(Convert.ToByte(0)), Convert.ToInt32(Convert.ToByte(0)), Convert.ToInt32(Convert.ToByte(0)));
      SliderENotationLower.DecimalPlaces = 0;
      SliderENotationLower.Dock = DockStyle.Fill;
      SliderENotationLower.DrawControlBorder = false;
      SliderENotationLower.DrawControlShadows = false;
      SliderENotationLower.FormatMask = "-{0}";
      SliderENotationLower.GripBottomColour = SystemColors.Window;
      SliderENotationLower.GripDisplay = GH_SliderGripDisplay.Numeric;
      SliderENotationLower.GripEdgeColour = SystemColors.ControlText;
      SliderENotationLower.GripTopColour = SystemColors.Window;
      SliderENotationLower.Location = new Point(103, 128);
      SliderENotationLower.Margin = new Padding(0);
      SliderENotationLower.Maximum = new decimal(new int[] {12, 0, 0, 0});
      SliderENotationLower.Minimum = new decimal(new int[] {2, 0, 0, 0});
      SliderENotationLower.Name = "SliderENotationLower";
      SliderENotationLower.Padding = new Padding(2);
      SliderENotationLower.RailBrightColour = SystemColors.ControlLightLight;
      SliderENotationLower.RailDarkColour = SystemColors.ControlDark;
      SliderENotationLower.RailDisplay = GH_SliderRailDisplay.Simple;
      SliderENotationLower.RailEmptyColour = SystemColors.Control;
      SliderENotationLower.RailFullColour = SystemColors.Highlight;
      SliderENotationLower.ShadowSize = new Padding(5, 5, 0, 0);
      SliderENotationLower.ShowTextInputOnDoubleClick = false;
      SliderENotationLower.ShowTextInputOnKeyDown = false;
      SliderENotationLower.Size = new Size(216, 24);
      SliderENotationLower.TabIndex = 19;
      SliderENotationLower.TextColour = SystemColors.ControlText;
      SliderENotationLower.TickCount = 11;
      SliderENotationLower.TickDisplay = GH_SliderTickDisplay.Simple;
      SliderENotationLower.TickFrequency = 5;
      ToolTip.SetToolTip(this.SliderENotationLower, "Power of ten at which decimal formatting gives way to E-Notation for small numbers");
      SliderENotationLower.Type = GH_SliderAccuracy.Integer;
      SliderENotationLower.Value = new decimal(new int[] {5, 0, 0, 0});
      this.Spacing = new Eto.Drawing.Size(2, 2);
      this.Rows.Add(new TableRow(new TableCell[] {
        TableLayout.AutoSized(FormatIcon), 
        new StackLayout
        {
          Spacing = 2,
          HorizontalContentAlignment = HorizontalAlignment.Stretch,
          Items =
          {
            CheckInteger, 
            CheckPi, 
            Separator1.ToEto(), 
            new TableLayout(new TableRow(labelDecimals, SliderDecimals.ToEto()), new TableRow(labelScientificDecimals, SliderScientificDecimals.ToEto())), 
            Separator2.ToEto(), 
            new TableLayout(new TableRow(Label1, SliderENotationLower.ToEto()), new TableRow(Label2, SliderENotationUpper.ToEto()))
          }
        }
      }));
      this.Rows.Add(new TableRow(new TableCell[] {
        TableLayout.AutoSized(IconWarning, centered: true), 
        new Panel
        {
          Content = LabelWarning,
          Padding = new Eto.Drawing.Padding(0, 12)
        }
      }));
    }

    #endregion

    #region difinitions

    /// <summary>
    /// Backing field for SliderDecimals. Assign through the property so the ValueChanged handler
    /// follows the control.
    /// </summary>
    private GH_Slider withEventsField_SliderDecimals;

    /// <summary>
    /// The setter detaches sliderDecimals_ValueChanged from the previous slider before attaching it
    /// to the new one, so an old slider stops writing settings. Assigning null only detaches.
    /// </summary>
    internal GH_Slider SliderDecimals
    {
      get { return withEventsField_SliderDecimals; }
      set
      {
        if (withEventsField_SliderDecimals != null)
        {
          withEventsField_SliderDecimals.ValueChanged -= sliderDecimals_ValueChanged;
        }
        withEventsField_SliderDecimals = value;
        if (withEventsField_SliderDecimals != null)
        {
          withEventsField_SliderDecimals.ValueChanged += sliderDecimals_ValueChanged;
        }
      }
    }

    /// <summary>
    /// Backing field for CheckInteger, kept in step with its handler by the property below.
    /// </summary>
    private CheckBox withEventsField_CheckInteger;

    internal CheckBox CheckInteger
    {
      get { return withEventsField_CheckInteger; }
      set
      {
        if (withEventsField_CheckInteger != null)
        {
          withEventsField_CheckInteger.CheckedChanged -= checkInteger_CheckedChanged;
        }
        withEventsField_CheckInteger = value;
        if (withEventsField_CheckInteger != null)
        {
          withEventsField_CheckInteger.CheckedChanged += checkInteger_CheckedChanged;
        }
      }
    }

    internal ImageView FormatIcon;
    /// <summary>
    /// A Windows Forms tooltip, because the GH_Slider controls are Windows Forms controls wrapped
    /// with ToEto. The Eto checkboxes use their own ToolTip text instead.
    /// </summary>
    internal System.Windows.Forms.ToolTip ToolTip;

    private CheckBox withEventsField_CheckPi;

    internal CheckBox CheckPi
    {
      get { return withEventsField_CheckPi; }
      set
      {
        if (withEventsField_CheckPi != null)
        {
          withEventsField_CheckPi.CheckedChanged -= checkPi_CheckedChanged;
        }
        withEventsField_CheckPi = value;
        if (withEventsField_CheckPi != null)
        {
          withEventsField_CheckPi.CheckedChanged += checkPi_CheckedChanged;
        }
      }
    }

    internal Label labelDecimals;
    internal GH_HorizontalSeparator Separator1;
    internal Label labelScientificDecimals;

    private GH_Slider withEventsField_SliderScientificDecimals;

    internal GH_Slider SliderScientificDecimals
    {
      get { return withEventsField_SliderScientificDecimals; }
      set
      {
        if (withEventsField_SliderScientificDecimals != null)
        {
          withEventsField_SliderScientificDecimals.ValueChanged -= SliderScientificDecimals_ValueChanged;
        }
        withEventsField_SliderScientificDecimals = value;
        if (withEventsField_SliderScientificDecimals != null)
        {
          withEventsField_SliderScientificDecimals.ValueChanged += SliderScientificDecimals_ValueChanged;
        }
      }
    }

    internal GH_HorizontalSeparator Separator2;
    internal Label LabelWarning;
    internal ImageView IconWarning;

    internal Label Label2;
    internal Label Label1;

    private GH_Slider withEventsField_SliderENotationLower;

    /// <summary>
    /// Holds a positive magnitude. The sign is applied in FormattingChanged and
    /// SliderENotationLower_ValueChanged.
    /// </summary>
    internal GH_Slider SliderENotationLower
    {
      get { return withEventsField_SliderENotationLower; }
      set
      {
        if (withEventsField_SliderENotationLower != null)
        {
          withEventsField_SliderENotationLower.ValueChanged -= SliderENotationLower_ValueChanged;
        }
        withEventsField_SliderENotationLower = value;
        if (withEventsField_SliderENotationLower != null)
        {
          withEventsField_SliderENotationLower.ValueChanged += SliderENotationLower_ValueChanged;
        }
      }
    }

    private GH_Slider withEventsField_SliderENotationUpper;

    /// <summary>
    /// Same handler-swapping pattern as the other sliders. Its value, 2 to 12, is stored unchanged
    /// as the upper E-notation limit.
    /// </summary>
    internal GH_Slider SliderENotationUpper
    {
      get { return withEventsField_SliderENotationUpper; }
      set
      {
        if (withEventsField_SliderENotationUpper != null)
        {
          withEventsField_SliderENotationUpper.ValueChanged -= SliderENotationUpper_ValueChanged;
        }
        withEventsField_SliderENotationUpper = value;
        if (withEventsField_SliderENotationUpper != null)
        {
          withEventsField_SliderENotationUpper.ValueChanged += SliderENotationUpper_ValueChanged;
        }
      }
    }

    #endregion
  }
}
