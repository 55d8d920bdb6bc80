/*
 * Lets the user pick the global content-filter level in CentralSettings with a five-step slider
 * and shows a matching description and icon. On Load an Unset level is replaced with Low, the
 * slider is set from the stored level, and only then are the slider's ValueChanged and the
 * CentralSettings.PruderyLevelChanged events subscribed. Slider moves are written to
 * CentralSettings as a cast to the filter enum. Whenever the level changes, UpdateGui redraws the
 * label, icon and slider text and the component ribbon is refreshed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI.Base;
using Grasshopper.Kernel;
using Grasshopper.Properties;

namespace Grasshopper.GUI.SettingsControls
{
    public class GH_PruderySettingsFrontEnd : Eto.Forms.TableLayout
    {
        public GH_PruderySettingsFrontEnd()
        {
            UnLoad += GH_PruderySettingsFrontEnd_HandleDestroyed;
            Load += GH_PruderySettingsFrontEnd_Load;
            InitializeComponent();
        }

        /// <summary>
        /// Setting the slider before subscribing to ValueChanged keeps this initial assignment from
        /// being written back as a user change.
        /// </summary>
        void GH_PruderySettingsFrontEnd_Load(object sender, EventArgs e)
        {
            if (CentralSettings.PruderyLevel == GH_PruderyFilter.Unset)
            {
                CentralSettings.PruderyLevel = GH_PruderyFilter.Low;
            }

            PruderySlider.Value = (int)CentralSettings.PruderyLevel;
            UpdateGui();

            PruderySlider.ValueChanged += PruderySlider_ValueChanged;
            CentralSettings.PruderyLevelChanged += PruderyLevelChanged;
        }

        void GH_PruderySettingsFrontEnd_HandleDestroyed(object sender, EventArgs e)
        {
            PruderySlider.ValueChanged -= PruderySlider_ValueChanged;
            CentralSettings.PruderyLevelChanged -= PruderyLevelChanged;
        }

        /// <summary>
        /// Besides the panel text, the ribbon is refreshed because the filter level affects what
        /// the component server shows there.
        /// </summary>
        void PruderyLevelChanged()
        {
            UpdateGui();
            GH_ComponentServer.UpdateRibbonUI();
        }

        /// <summary>
        /// The slider's integer value is cast straight to the enum; any exception from the
        /// conversion or the setter is caught and discarded, so a failed change leaves no error to
        /// the user.
        /// </summary>
        void PruderySlider_ValueChanged(object sender, Grasshopper.GUI.Base.GH_SliderEventArgs e)
        {
            try
            {
                CentralSettings.PruderyLevel = (GH_PruderyFilter)(Convert.ToInt32(e.Value));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Maps each of the five levels to a slider format mask, a description and an icon; Unset
        /// and any value outside the five cases fall to the default branch, which shows a warning
        /// icon and asks the user to move the slider.
        /// </summary>
        void UpdateGui()
        {
            switch (CentralSettings.PruderyLevel)
            {
                case GH_PruderyFilter.None:
                    PruderySlider.FormatMask = "None";
                    PruderyLabel.Text = "No filtering of explicit content whatsoever (think George Carlin and you get the idea).";
                    PruderyIcon.Image = Grasshopper.EtoResources.Res_GuiIcons.Prudery_Lowest_24x24;
                    break;
                case GH_PruderyFilter.Low:
                    PruderySlider.FormatMask = "Lenient";
                    PruderyLabel.Text = "Overtly explicit content will not be shown in the Grasshopper interface.";
                    PruderyIcon.Image = Grasshopper.EtoResources.Res_GuiIcons.Prudery_Low_24x24;
                    break;
                case GH_PruderyFilter.Medium:
                    PruderySlider.FormatMask = "Moderate";
                    PruderyLabel.Text = "Content of an unsubtle nature will not be shown in the Grasshopper interface.";
                    PruderyIcon.Image = Grasshopper.EtoResources.Res_GuiIcons.Prudery_Medium_24x24;
                    break;
                case GH_PruderyFilter.High:
                    PruderySlider.FormatMask = "Strict";
                    PruderyLabel.Text = "Practically all ambiguous content will not be shown in the Grasshopper interface.";
                    PruderyIcon.Image = Grasshopper.EtoResources.Res_GuiIcons.Prudery_High_24x24;
                    break;
                case GH_PruderyFilter.Total:
                    PruderySlider.FormatMask = "Total";
                    PruderyLabel.Text = "Anything that could even remotely be interpreted as inappropriate will not be shown in the Grasshopper interface.";
                    PruderyIcon.Image = Grasshopper.EtoResources.Res_GuiIcons.Prudery_Highest_24x24;
                    break;
                default:
                    PruderySlider.FormatMask = "Unset";
                    PruderyLabel.Text = "Unset filter level, please adjust the slider.";
                    PruderyIcon.Image = Grasshopper.EtoResources.Res_SignalIcons.Warning_24x24;
                    break;
            }
        }

        /// <summary>
        /// The slider runs from 0 to 4 in integer steps with five ticks, one per filter level. The
        /// first row holds the icon and slider; in the second, an empty cell sits under the icon so
        /// the label lines up with the slider, with a 100 by 50 minimum size for the longer
        /// descriptions. The label text and format mask given here are overwritten by UpdateGui
        /// during Load.
        /// </summary>
        void InitializeComponent()
        {
            PruderyLabel = new Eto.Forms.Label() { TextColor = Eto.Drawing.Colors.DarkGray, Text = "Label1", VerticalAlignment = Eto.Forms.VerticalAlignment.Top };
            PruderySlider = new GH_Slider();
            PruderyIcon = new Eto.Forms.ImageView();

            PruderySlider.ControlEdgeColour = SystemColors.ControlText;
            PruderySlider.ControlShadowColour = Color.FromArgb(Convert.ToInt32(Convert.ToByte(30)), Convert.ToInt32(Convert.ToByte(0)), Convert.ToInt32(Convert.ToByte(0)), Convert.ToInt32(Convert.ToByte(0)));
            PruderySlider.DecimalPlaces = 0;
            PruderySlider.Dock = DockStyle.Fill;
            PruderySlider.DrawControlBorder = true;
            PruderySlider.DrawControlShadows = true;
            PruderySlider.FormatMask = "Lowest";
            PruderySlider.GripBottomColour = SystemColors.Window;
            PruderySlider.GripDisplay = GH_SliderGripDisplay.Numeric;
            PruderySlider.GripEdgeColour = SystemColors.ControlText;
            PruderySlider.GripTopColour = SystemColors.Window;
            PruderySlider.Location = new Point(26, 0);
            PruderySlider.Margin = new Padding(2, 0, 0, 0);
            PruderySlider.Maximum = new decimal(new int[] { 4, 0, 0, 0 });
            PruderySlider.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            PruderySlider.Name = "PruderySlider";
            PruderySlider.RailBrightColour = SystemColors.ControlLightLight;
            PruderySlider.RailDarkColour = SystemColors.ControlDark;
            PruderySlider.RailDisplay = GH_SliderRailDisplay.Etched;
            PruderySlider.RailEmptyColour = SystemColors.Control;
            PruderySlider.RailFullColour = SystemColors.Highlight;
            PruderySlider.ShadowSize = new Padding(5, 5, 0, 0);
            PruderySlider.ShowTextInputOnDoubleClick = false;
            PruderySlider.ShowTextInputOnKeyDown = false;
            PruderySlider.Size = new Size(274, 24);
            PruderySlider.TabIndex = 8;
            PruderySlider.TextColour = SystemColors.ControlText;
            PruderySlider.TickCount = 5;
            PruderySlider.TickDisplay = GH_SliderTickDisplay.Simple;
            PruderySlider.TickFrequency = 2;
            PruderySlider.Type = GH_SliderAccuracy.Integer;
            PruderySlider.Value = new decimal(new int[] { 0, 0, 0, 0 });

            PruderyIcon.Size = new Eto.Drawing.Size(24, 24);

            Spacing = new Eto.Drawing.Size(4, 4);
            Rows.Add(new Eto.Forms.TableRow(Eto.Forms.TableLayout.AutoSized(PruderyIcon), PruderySlider.ToEto()));
            Rows.Add(new Eto.Forms.TableRow(new Eto.Forms.TableCell(), new Eto.Forms.Panel() { Content = PruderyLabel, MinimumSize = new Eto.Drawing.Size(100, 50) }));
        }

        /// <summary>
        /// No handlers are attached through these fields; slider events are subscribed in Load
        /// instead of when the control is assigned.
        /// </summary>
        internal Eto.Forms.Label PruderyLabel;
        internal GH_Slider PruderySlider;
        internal Eto.Forms.ImageView PruderyIcon;
    }
}
