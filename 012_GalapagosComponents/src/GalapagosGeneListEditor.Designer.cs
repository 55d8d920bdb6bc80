using Eto.Forms;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Canvas;
using System;
using System.ComponentModel;
using System.Drawing;
using DockStyle = System.Windows.Forms.DockStyle;
using Padding = System.Windows.Forms.Padding;


namespace GalapagosComponents {
  public partial class GalapagosGeneListEditor {
    internal Button ButtonOK;
    internal Button ButtonCancel;
    internal Label CountLabel;
    internal GH_DigitScroller CountScroller;
    internal GH_HorizontalSeparator GH_HorizontalSeparator1;
    internal GH_DigitScroller MinimumScroller;
    internal Label MaximumLabel;
    internal Label MinimumLabel;
    internal GH_DigitScroller MaximumScroller;
    internal Label DecimalLabel;

    private GH_Slider withEventsField_DecimalSlider;
    internal GH_Slider DecimalSlider {
      get { return withEventsField_DecimalSlider; }
      set {
        if (withEventsField_DecimalSlider != null) {
          withEventsField_DecimalSlider.ValueChanged -= DecimalSlider_ValueChanged;
        }

        withEventsField_DecimalSlider = value;
        if (withEventsField_DecimalSlider != null) {
          withEventsField_DecimalSlider.ValueChanged += DecimalSlider_ValueChanged;
        }
      }
    }

    private void InitializeComponent() {
      this.ButtonOK = new Button();
      this.ButtonOK.Click += new System.EventHandler<System.EventArgs>(ButtonOK_Click);
      this.ButtonCancel = new Button();
      this.ButtonCancel.Click += new System.EventHandler<System.EventArgs>(ButtonCancel_Click);
      this.DecimalLabel = new Label();
      this.MaximumScroller = new GH_DigitScroller();
      this.MinimumScroller = new GH_DigitScroller();
      this.MaximumLabel = new Label();
      this.MinimumLabel = new Label();
      this.CountLabel = new Label();
      this.CountScroller = new GH_DigitScroller();
      this.GH_HorizontalSeparator1 = new GH_HorizontalSeparator();
      this.DecimalSlider = new GH_Slider();

      this.ButtonOK.Text = "OK";
      this.ButtonCancel.Text = "Cancel";
      this.DecimalLabel.Text = "Decimals";
      this.DecimalLabel.TextAlignment = Eto.Forms.TextAlignment.Right;
      this.DecimalLabel.VerticalAlignment = VerticalAlignment.Center;
      this.MaximumScroller.AllowRadixDrag = false;
      this.MaximumScroller.AllowTextInput = true;
      this.MaximumScroller.DecimalPlaces = 2;
      this.MaximumScroller.DigitAlign = Grasshopper.GUI.Base.GH_DigitAlign.Right;
      this.MaximumScroller.Digits = 12;
      this.MaximumScroller.Dock = DockStyle.Fill;
      this.MaximumScroller.Location = new Point(103, 77);
      this.MaximumScroller.Margin = new Padding(0, 1, 0, 0);
      this.MaximumScroller.MaximumValue = new decimal(new int[] { 1000000, 0, 0, 0 });
      this.MaximumScroller.MinimumValue = new decimal(new int[] { 1000000, 0, 0, -2147483648 });
      this.MaximumScroller.Name = "MaximumScroller";
      this.MaximumScroller.Prefix = null;
      this.MaximumScroller.Radix = 10;
      this.MaximumScroller.ShowTextInputOnDoubleClick = true;
      this.MaximumScroller.ShowTextInputOnKeyDown = true;
      this.MaximumScroller.Size = new Size(229, 21);
      this.MaximumScroller.Suffix = null;
      this.MaximumScroller.TabIndex = 6;
      this.MaximumScroller.Value = new decimal(new int[] { 10000, 0, 0, 131072 });
      this.MinimumScroller.AllowRadixDrag = false;
      this.MinimumScroller.AllowTextInput = true;
      this.MinimumScroller.DecimalPlaces = 2;
      this.MinimumScroller.DigitAlign = Grasshopper.GUI.Base.GH_DigitAlign.Right;
      this.MinimumScroller.Digits = 12;
      this.MinimumScroller.Dock = DockStyle.Fill;
      this.MinimumScroller.Location = new Point(103, 55);
      this.MinimumScroller.Margin = new Padding(0, 1, 0, 0);
      this.MinimumScroller.MaximumValue = new decimal(new int[] { 1000000, 0, 0, 0 });
      this.MinimumScroller.MinimumValue = new decimal(new int[] { 1000000, 0, 0, -2147483648 });
      this.MinimumScroller.Name = "MinimumScroller";
      this.MinimumScroller.Prefix = null;
      this.MinimumScroller.Radix = 10;
      this.MinimumScroller.ShowTextInputOnDoubleClick = true;
      this.MinimumScroller.ShowTextInputOnKeyDown = true;
      this.MinimumScroller.Size = new Size(229, 21);
      this.MinimumScroller.Suffix = null;
      this.MinimumScroller.TabIndex = 5;
      this.MinimumScroller.Value = new decimal(new int[] { 0, 0, 0, 131072 });
      this.MaximumLabel.Text = "Maximum";
      this.MaximumLabel.TextAlignment = Eto.Forms.TextAlignment.Right;
      this.MinimumLabel.VerticalAlignment = VerticalAlignment.Center;
      this.MinimumLabel.Text = "Minimum";
      this.MinimumLabel.TextAlignment = Eto.Forms.TextAlignment.Right;
      this.MinimumLabel.VerticalAlignment = VerticalAlignment.Center;
      this.CountLabel.Text = "Gene Count";
      this.CountLabel.TextAlignment = Eto.Forms.TextAlignment.Right;
      this.CountLabel.VerticalAlignment = VerticalAlignment.Center;
      this.CountScroller.AllowRadixDrag = true;
      this.CountScroller.AllowTextInput = true;
      this.CountScroller.DecimalPlaces = 0;
      this.CountScroller.Digits = 6;
      this.CountScroller.Dock = DockStyle.Fill;
      this.CountScroller.Location = new Point(103, 0);
      this.CountScroller.Margin = new Padding(0);
      this.CountScroller.MaximumValue = new decimal(new int[] { 1000, 0, 0, 0 });
      this.CountScroller.MinimumValue = new decimal(new int[] { 1, 0, 0, 0 });
      this.CountScroller.Name = "CountScroller";
      this.CountScroller.Prefix = null;
      this.CountScroller.Radix = -1;
      this.CountScroller.ShowTextInputOnDoubleClick = true;
      this.CountScroller.ShowTextInputOnKeyDown = true;
      this.CountScroller.Size = new Size(229, 22);
      this.CountScroller.Suffix = null;
      this.CountScroller.TabIndex = 1;
      this.CountScroller.Value = new decimal(new int[] { 10, 0, 0, 0 });
      this.GH_HorizontalSeparator1.DisplayMode = GH_SeparatorDisplay.Etched;
      this.GH_HorizontalSeparator1.Dock = DockStyle.Fill;
      this.GH_HorizontalSeparator1.Location = new Point(0, 44);
      this.GH_HorizontalSeparator1.Margin = new Padding(0);
      this.GH_HorizontalSeparator1.Name = "GH_HorizontalSeparator1";
      this.GH_HorizontalSeparator1.Size = new Size(332, 10);
      this.GH_HorizontalSeparator1.TabIndex = 2;
      this.DecimalSlider.ControlEdgeColour = SystemColors.ControlText;
      this.DecimalSlider.ControlShadowColour = Color.FromArgb(Convert.ToInt32(Convert.ToByte(30)), Convert.ToInt32(Convert.ToByte(0)), Convert.ToInt32(Convert.ToByte(0)), Convert.ToInt32(Convert.ToByte(0)));
      this.DecimalSlider.DecimalPlaces = 0;
      this.DecimalSlider.DrawControlBorder = true;
      this.DecimalSlider.DrawControlShadows = true;
      this.DecimalSlider.FormatMask = "{0}";
      this.DecimalSlider.GripBottomColour = SystemColors.Window;
      this.DecimalSlider.GripDisplay = Grasshopper.GUI.Base.GH_SliderGripDisplay.Numeric;
      this.DecimalSlider.GripEdgeColour = SystemColors.ControlText;
      this.DecimalSlider.GripTopColour = SystemColors.Window;
      this.DecimalSlider.Location = new Point(103, 23);
      this.DecimalSlider.Margin = new Padding(0, 1, 0, 0);
      this.DecimalSlider.Maximum = new decimal(new int[] { 6, 0, 0, 0 });
      this.DecimalSlider.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
      this.DecimalSlider.Name = "DecimalSlider";
      this.DecimalSlider.RailBrightColour = SystemColors.ControlLightLight;
      this.DecimalSlider.RailDarkColour = SystemColors.ControlDark;
      this.DecimalSlider.RailDisplay = Grasshopper.GUI.Base.GH_SliderRailDisplay.Etched;
      this.DecimalSlider.RailEmptyColour = SystemColors.Control;
      this.DecimalSlider.RailFullColour = SystemColors.Highlight;
      this.DecimalSlider.ShadowSize = new Padding(5, 5, 0, 0);
      this.DecimalSlider.ShowTextInputOnDoubleClick = true;
      this.DecimalSlider.ShowTextInputOnKeyDown = true;
      this.DecimalSlider.Size = new Size(229, 21);
      this.DecimalSlider.TabIndex = 8;
      this.DecimalSlider.TextColour = SystemColors.ControlText;
      this.DecimalSlider.TickCount = 7;
      this.DecimalSlider.TickDisplay = Grasshopper.GUI.Base.GH_SliderTickDisplay.Simple;
      this.DecimalSlider.TickFrequency = 6;
      this.DecimalSlider.Type = Grasshopper.GUI.Base.GH_SliderAccuracy.Float;
      this.DecimalSlider.Value = new decimal(new int[] { 2, 0, 0, 0 });

      this.MinimumSize = new Eto.Drawing.Size(300, 150);
      this.Title = "GeneList Editor";
      this.DefaultButton = this.ButtonOK;
      this.AbortButton = this.ButtonCancel;

      this.Content = new StackLayout() {
        Spacing = 2,
        Padding = new Eto.Drawing.Padding(4),
        HorizontalContentAlignment = HorizontalAlignment.Stretch,
        Items = {
          new TableLayout() {
            Spacing = new Eto.Drawing.Size(2, 2),
            Rows = {
              new TableRow(
                new Panel() { MinimumSize = new Eto.Drawing.Size(100, 0), Content = CountLabel},
                CountScroller.ToEto()),
              new TableRow(
                DecimalLabel,
                DecimalSlider.ToEto())
            }
          },
          GH_HorizontalSeparator1.ToEto(),
          new TableLayout() {
            Spacing = new Eto.Drawing.Size(2, 2),
            Rows = {
              new TableRow(
                new Panel() { MinimumSize = new Eto.Drawing.Size(100, 0), Content = MinimumLabel},
                MinimumScroller.ToEto()),
              new TableRow(
                MaximumLabel,
                MaximumScroller.ToEto())
            }
          },
          new StackLayout() {
            Spacing = 2,
            Orientation = Orientation.Horizontal,
            Items = { null, ButtonOK, ButtonCancel}
          }
      } };
    }

    private void ButtonOK_Click(object sender, EventArgs e) {
      Close(true);
    }

    private void ButtonCancel_Click(object sender, EventArgs e) {
      Close(false);
    }
  }
}
