/*
 * Settings panel that shows and edits the shared static state of GH_MarkovWidget: visibility,
 * docking corner and suggestion limit. On Load it copies the current widget values into the
 * controls and subscribes to the widget's static change events, then unsubscribes on UnLoad. User
 * edits go the other way, writing the widget property and redrawing the canvas. Dock corners map
 * to dropdown indices 0 to 3 in the order TopLeft, TopRight, BottomLeft, BottomRight, which must
 * match the item order built in InitializeComponent.
 */
using System;
using System.Collections.Generic;

using EDIS = System.Drawing.SystemIcons;
using SWF = System.Windows.Forms;
using SD = System.Drawing;

using Eto;
using Eto.Forms;

using Grasshopper.Kernel;
using Grasshopper.GUI;
using Grasshopper.GUI.Widgets;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Base;
using Grasshopper.Kernel.Special;

namespace Grasshopper.GUI.SettingsControls
{
  public class GH_MarkovWidgetSettingFrontEnd : Panel
  {
    internal CheckBox checkShow;
    internal Label labelSuggestions;
    internal Label labelCorner;
    internal DropDown comboboxDock;
    internal GH_Slider sliderSuggestions;
    internal ImageView WidgetIcon;

    public GH_MarkovWidgetSettingFrontEnd()
    {
      // Pairing the Load subscriptions with these UnLoad removals stops the static events from
      // keeping a closed panel alive.
      UnLoad += GH_MarkovWidgetSettingFrontEnd_HandleDestroyed;
      Load += GH_MarkovWidgetSettingFrontEnd_Load;

      InitializeComponent();
    }

    void GH_MarkovWidgetSettingFrontEnd_Load(object sender, EventArgs e)
    {
      // Controls are filled before subscribing, so the panel starts in sync even if no change
      // event ever fires.
      MarkovCornerChanged();
      MarkovVisibleChanged();
      MarkovIconLimitChanged();
      GH_MarkovWidget.WidgetVisibleChanged += MarkovVisibleChanged;
      GH_MarkovWidget.IconLimitChanged += MarkovIconLimitChanged;
      GH_MarkovWidget.DockCornerChanged += MarkovCornerChanged;
    }
    void GH_MarkovWidgetSettingFrontEnd_HandleDestroyed(object sender, EventArgs e)
    {
      GH_MarkovWidget.WidgetVisibleChanged -= MarkovVisibleChanged;
      GH_MarkovWidget.IconLimitChanged -= MarkovIconLimitChanged;
      GH_MarkovWidget.DockCornerChanged -= MarkovCornerChanged;
    }

    void MarkovVisibleChanged()
    {
      checkShow.Checked = GH_MarkovWidget.SharedVisible;
    }
    void MarkovCornerChanged()
    {
      // Any other DockCorner value leaves the current selection unchanged.
      switch (GH_MarkovWidget.DockCorner)
      {
        case GH_MarkovWidgetDock.TopLeft:
          comboboxDock.SelectedIndex = 0;
          break;
        case GH_MarkovWidgetDock.TopRight:
          comboboxDock.SelectedIndex = 1;
          break;
        case GH_MarkovWidgetDock.BottomLeft:
          comboboxDock.SelectedIndex = 2;
          break;
        case GH_MarkovWidgetDock.BottomRight:
          comboboxDock.SelectedIndex = 3;
          break;
      }
    }
    void MarkovIconLimitChanged()
    {
      sliderSuggestions.Value = GH_MarkovWidget.IconLimit;
    }

    void checkShow_CheckedChanged(object sender, EventArgs e)
    {
      // Checked is nullable, so an indeterminate state counts as hidden.
      GH_MarkovWidget.SharedVisible = checkShow.Checked ?? false;
      Instances.RedrawCanvas();
    }
    void comboboxDock_SelectedIndexChanged(object sender, EventArgs e)
    {
      // With no selection the index is -1, so only the redraw runs.
      switch (comboboxDock.SelectedIndex)
      {
        case 0:
          GH_MarkovWidget.DockCorner = GH_MarkovWidgetDock.TopLeft;
          break;
        case 1:
          GH_MarkovWidget.DockCorner = GH_MarkovWidgetDock.TopRight;
          break;
        case 2:
          GH_MarkovWidget.DockCorner = GH_MarkovWidgetDock.BottomLeft;
          break;
        case 3:
          GH_MarkovWidget.DockCorner = GH_MarkovWidgetDock.BottomRight;
          break;
      }
      Instances.RedrawCanvas();
    }
    void sliderSuggestions_ValueChanged(object sender, Base.GH_SliderEventArgs e)
    {
      // The slider spans 0 to 10 with no decimals; Convert.ToInt32 rounds the decimal value, so 4m
      // becomes 4.
      GH_MarkovWidget.IconLimit = Convert.ToInt32(sliderSuggestions.Value);
      Instances.RedrawCanvas();
    }

    /// <summary>
    /// The slider is a Windows Forms GH_Slider wrapped by ToEto for the Eto layout. Its starting
    /// value of 4 is replaced on Load by the widget's IconLimit.
    /// </summary>
    void InitializeComponent()
    {
      checkShow = new CheckBox();
      checkShow.CheckedChanged += checkShow_CheckedChanged;
      labelSuggestions = new Label();
      labelCorner = new Label();
      comboboxDock = new DropDown();
      comboboxDock.SelectedIndexChanged += comboboxDock_SelectedIndexChanged;
      sliderSuggestions = new GH_Slider();
      sliderSuggestions.ValueChanged += sliderSuggestions_ValueChanged;
      WidgetIcon = new ImageView();

      checkShow.Text = "Show Markov widget";
      labelSuggestions.Text = "Suggestions";
      labelSuggestions.VerticalAlignment = VerticalAlignment.Center;
      labelCorner.Text = "Docking corner";
      labelCorner.VerticalAlignment = VerticalAlignment.Center;

      comboboxDock.Items.AddRange(new ListItem[]
      {
        new ListItem { Text = "Top Left" },
        new ListItem { Text = "Top Right" },
        new ListItem { Text = "Bottom Left" },
        new ListItem { Text = "Bottom Right" }
      });

      sliderSuggestions.ControlEdgeColour = SD.SystemColors.ControlText;
      sliderSuggestions.ControlShadowColour = SD.Color.FromArgb(30, 0, 0, 0);
      sliderSuggestions.DecimalPlaces = 0;
      sliderSuggestions.Dock = SWF.DockStyle.Fill;
      sliderSuggestions.DrawControlBorder = false;
      sliderSuggestions.DrawControlShadows = false;
      sliderSuggestions.FormatMask = "{0}";
      sliderSuggestions.GripBottomColour = SD.SystemColors.Window;
      sliderSuggestions.GripDisplay = GH_SliderGripDisplay.Numeric;
      sliderSuggestions.GripEdgeColour = SD.SystemColors.ControlText;
      sliderSuggestions.GripTopColour = SD.SystemColors.Window;
      sliderSuggestions.Location = new SD.Point(124, 46);
      sliderSuggestions.Margin = new SWF.Padding(0);
      sliderSuggestions.Maximum = 10m;
      sliderSuggestions.Minimum = 0m;
      sliderSuggestions.Name = "sliderSuggestions";
      sliderSuggestions.Padding = new SWF.Padding(2);
      sliderSuggestions.RailBrightColour = SD.SystemColors.ControlLightLight;
      sliderSuggestions.RailDarkColour = SD.SystemColors.ControlDark;
      sliderSuggestions.RailDisplay = GH_SliderRailDisplay.Simple;
      sliderSuggestions.RailEmptyColour = SD.SystemColors.Control;
      sliderSuggestions.RailFullColour = SD.SystemColors.Highlight;
      sliderSuggestions.ShadowSize = new SWF.Padding(5, 5, 0, 0);
      sliderSuggestions.ShowTextInputOnDoubleClick = false;
      sliderSuggestions.ShowTextInputOnKeyDown = false;
      sliderSuggestions.Size = new SD.Size(245, 22);
      sliderSuggestions.TabIndex = 5;
      sliderSuggestions.TextColour = SD.SystemColors.ControlText;
      sliderSuggestions.TickCount = 11;
      sliderSuggestions.TickDisplay = GH_SliderTickDisplay.Simple;
      sliderSuggestions.TickFrequency = 5;
      EtoExtensions.ToEto(sliderSuggestions).ToolTip = "Set the maximum number of suggestions the widget provides";
      sliderSuggestions.Type = GH_SliderAccuracy.Float;
      sliderSuggestions.Value = 4m;

      WidgetIcon.Image = EtoResources.Res_ComponentIcons.Widget_Markov_24x24;

      var layoutMain = new StackLayout();
      layoutMain.Orientation = Orientation.Horizontal;
      layoutMain.Spacing = 5;
      layoutMain.Items.Add(WidgetIcon);

      var layoutContent = new StackLayout();
      layoutContent.Spacing = 2;
      layoutContent.HorizontalContentAlignment = HorizontalAlignment.Stretch;
      layoutContent.Items.Add(checkShow);

      var layoutTable = new TableLayout();
      layoutTable.Spacing = new Eto.Drawing.Size(2, 2);
      layoutTable.Rows.Add(new TableRow(labelCorner, new TableCell(comboboxDock, true)));
      layoutTable.Rows.Add(new TableRow(labelSuggestions, EtoExtensions.ToEto(sliderSuggestions)));

      layoutContent.Items.Add(layoutTable);
      layoutMain.Items.Add(new StackLayoutItem(layoutContent, true));
      Content = layoutMain;
    }
  }
}
