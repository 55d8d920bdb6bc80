/*
 * Shows a settings panel with a label and a slider that edits CentralSettings.CanvasZuiZoomLevel
 * as a whole-number percentage between 100 and 1000. The two stay in sync in both directions:
 * moving the slider writes the setting and invalidates the canvas, and a change to the setting
 * pushes the value back onto the slider. While the panel is loaded, a custom painter draws the
 * slider background. It splits the rail at the grip into "Hidden" and "Shown" halves and marks the
 * active canvas's current zoom with small triangles. Each time the canvas finishes painting its
 * widgets, the slider is refreshed so the marker follows the zoom. Unloading removes the painter
 * and the handlers.
 */
using System;
using Grasshopper;
using Grasshopper.GUI.Base;
using System.Drawing;
using Rhino;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using System.Runtime.CompilerServices;
using System.Drawing.Drawing2D;
using Eto.Forms;
using System.Diagnostics.CodeAnalysis;


namespace Grasshopper.GUI.SettingsControls
{
    public class GH_ZuiZoomFrontEnd : Panel
    {
        public GH_ZuiZoomFrontEnd()
        {
            this.UnLoad += this.GH_ZuiZoomFrontEnd_HandleDestroyed;
            this.Load += this.GH_ZuiZoomFrontEnd_Load;
            this.InitializeComponent();
        }

        private void GH_ZuiZoomFrontEnd_Load(object sender, EventArgs e)
        {
            // Pulls the current setting onto the slider first, so it shows the stored level before
            // any change events arrive.
            this.ZuiZoomLevelChanged();
            ZuiSlider.InternalSlider.RenderDelegate_Background = PaintSliderBackground;
            CentralSettings.CanvasZuiZoomLevelChanged += this.ZuiZoomLevelChanged;
            if (Instances.ActiveCanvas != null)
            {
                Instances.ActiveCanvas.CanvasPostPaintWidgets += this.CanvasRedrawn;
            }
        }

        private void GH_ZuiZoomFrontEnd_HandleDestroyed(object sender, EventArgs e)
        {
            // Clearing the painter stops the slider from calling back into this panel once the
            // panel has unloaded.
            this.ZuiSlider.InternalSlider.RenderDelegate_Background = null;
            CentralSettings.CanvasZuiZoomLevelChanged -= this.ZuiZoomLevelChanged;
            if (Instances.ActiveCanvas != null)
            {
                Instances.ActiveCanvas.CanvasPostPaintWidgets -= this.CanvasRedrawn;
            }
        }

        private void PaintSliderBackground(GH_SliderBase slider, Graphics G)
        {
            int top = 0;
            int bottom = this.ZuiSlider.Height;
            int left = 0;
            // The split is the horizontal centre of the grip. Example: a grip spanning 100 to 140
            // puts the split at 120. The area to its left is filled green and the area to its
            // right orange.
            int split = Convert.ToInt32(0.5 * (double)(slider.Grip.Left + slider.Grip.Right));
            int right = this.ZuiSlider.Width;
            Rectangle bgOld = Rectangle.FromLTRB(left, top, split, bottom);
            Rectangle bgNew = Rectangle.FromLTRB(split, top, right, bottom);
            Rectangle client = this.ZuiSlider.ClientRectangle;
            // Shrinking the text box by 3 pixels on the left and right keeps the "Hidden" and
            // "Shown" labels off the slider edges.
            client.Inflate(-3, 0);
            SolidBrush sb1 = new SolidBrush(Color.FromArgb(165, 245, 35));
            SolidBrush sb2 = new SolidBrush(Color.FromArgb(255, 155, 0));
            SolidBrush sb3 = new SolidBrush(Color.FromArgb(150, Color.Black));
            G.FillRectangle(sb1, bgOld);
            G.FillRectangle(sb2, bgNew);
            G.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
            G.DrawString("Hidden", GH_FontServer.StandardItalic, sb3, client, GH_TextRenderingConstants.NearCenter);
            G.DrawString("Shown", GH_FontServer.StandardItalic, sb3, client, GH_TextRenderingConstants.FarCenter);
            sb1.Dispose();
            sb2.Dispose();
            sb3.Dispose();
            if (Instances.ActiveCanvas != null)
            {
                // Viewport.Zoom is a scale factor, so multiplying by 100 puts it in the slider's
                // percent units. Example: a zoom of 1.5 becomes 150.
                double zoomPercent = Instances.ActiveCanvas.Viewport.Zoom * 100f;
                // This temporary slider copies the real slider's layout but takes the canvas zoom
                // as its Value. Its Grip rectangle then gives the position that zoom would have on
                // the real slider, without repeating the slider's layout maths.
                GH_SliderBase sliderCopy = new GH_SliderBase
                {
                    Bounds = slider.Bounds,
                    DecimalPlaces = slider.DecimalPlaces,
                    Font = slider.Font,
                    FormatMask = slider.FormatMask,
                    GripDisplay = slider.GripDisplay,
                    Maximum = slider.Maximum,
                    Minimum = slider.Minimum,
                    Padding = slider.Padding,
                    Type = slider.Type,
                    Value = Convert.ToDecimal(zoomPercent)
                };
                RectangleF gRect = sliderCopy.Grip;
                // The x coordinate is the centre of that grip. Example: X 200 with a width of 30
                // gives 215.
                int gCx = Convert.ToInt32((double)gRect.X + 0.5 * (double)gRect.Width);
                G.SmoothingMode = SmoothingMode.AntiAlias;
                // Two small black triangles mark the current canvas zoom. One hangs 4 pixels down
                // from the top edge and the other rises 5 pixels up from the bottom edge.
                G.FillPolygon(Brushes.Black, new Point[]
                {
                    new Point(gCx, top + 4),
                    new Point(gCx - 4, top),
                    new Point(gCx + 4, top)
                });
                G.FillPolygon(Brushes.Black, new Point[]
                {
                    new Point(gCx, bottom - 5),
                    new Point(gCx - 5, bottom),
                    new Point(gCx + 5, bottom)
                });
            }
        }

        /// <summary>
        /// Repainting after every canvas widget paint keeps the zoom marker in step as the user
        /// zooms the canvas.
        /// </summary>
        private void CanvasRedrawn(GH_Canvas sender)
        {
            this.ZuiSlider.Refresh();
        }

        private void ZuiZoomLevelChanged()
        {
            // The setting is a fraction and the slider works in percent. Example: 3.0 becomes 300.
            // The value is assigned only when it differs, so a slider that already shows the level
            // is left alone.
            int level = Convert.ToInt32(CentralSettings.CanvasZuiZoomLevel * 100.0);
            if (ZuiSlider.Value != level)
            {
                ZuiSlider.Value = level;
            }
        }

        private void ZuiSlider_ValueChanged(object sender, GH_SliderEventArgs e)
        {
            // Converts percent back to a fraction. Example: 250 becomes 2.5. Invalidating the
            // canvas makes it redraw against the new threshold.
            float level = Convert.ToSingle(e.Value / new decimal(100));
            CentralSettings.CanvasZuiZoomLevel = level;
            Instances.InvalidateCanvas();
        }

        /// <summary>
        /// Assigning ZuiSlider goes through the property setter, which is what hooks ValueChanged.
        /// The decimal bit arrays give a minimum of 100, a maximum of 1000 and a starting value of
        /// 300, and integer accuracy keeps the values whole. ToEto wraps the slider so it can sit
        /// under the label in the stretched StackLayout.
        /// </summary>
        private void InitializeComponent()
        {
            this.ZuiSlider = new GH_Slider();
            this.ZuiLabel = new Label();
            this.ZuiSlider.ControlEdgeColour = SystemColors.ControlText;
            this.ZuiSlider.ControlShadowColour = Color.FromArgb(Convert.ToInt32(Convert.ToByte(30)), Convert.ToInt32(Convert.ToByte(0)), Convert.ToInt32(Convert.ToByte(0)), Convert.ToInt32(Convert.ToByte(0)));
            this.ZuiSlider.DecimalPlaces = 2;
            this.ZuiSlider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ZuiSlider.DrawControlBorder = true;
            this.ZuiSlider.DrawControlShadows = true;
            this.ZuiSlider.FormatMask = "{0} %";
            this.ZuiSlider.GripBottomColour = SystemColors.Window;
            this.ZuiSlider.GripDisplay = GH_SliderGripDisplay.Numeric;
            this.ZuiSlider.GripEdgeColour = SystemColors.ControlText;
            this.ZuiSlider.GripTopColour = SystemColors.Window;
            this.ZuiSlider.Location = new Point(0, 50);
            this.ZuiSlider.Margin = new System.Windows.Forms.Padding(0);
            this.ZuiSlider.Maximum = new decimal(new int[]
            {
                1000,
                0,
                0,
                0
            });
            this.ZuiSlider.Minimum = new decimal(new int[]
            {
                100,
                0,
                0,
                0
            });
            this.ZuiSlider.Name = "ZuiSlider";
            this.ZuiSlider.RailBrightColour = SystemColors.ControlLightLight;
            this.ZuiSlider.RailDarkColour = SystemColors.ControlDark;
            this.ZuiSlider.RailDisplay = GH_SliderRailDisplay.None;
            this.ZuiSlider.RailEmptyColour = SystemColors.Control;
            this.ZuiSlider.RailFullColour = SystemColors.Highlight;
            this.ZuiSlider.ShadowSize = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.ZuiSlider.ShowTextInputOnDoubleClick = true;
            this.ZuiSlider.ShowTextInputOnKeyDown = true;
            this.ZuiSlider.Size = new Size(340, 24);
            this.ZuiSlider.TabIndex = 0;
            this.ZuiSlider.TextColour = SystemColors.ControlText;
            this.ZuiSlider.TickCount = 11;
            this.ZuiSlider.TickDisplay = GH_SliderTickDisplay.None;
            this.ZuiSlider.TickFrequency = 5;
            this.ZuiSlider.Type = GH_SliderAccuracy.Integer;
            this.ZuiSlider.Value = new decimal(new int[]
            {
                300,
                0,
                0,
                0
            });
            this.ZuiLabel.Text = "Set the zoom level at which Canvas ZUI elements are shown/hidden.";
            this.ZuiLabel.Wrap = Eto.Forms.WrapMode.Word;

            Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Spacing = 5,
                Items = { ZuiLabel,ZuiSlider.ToEto() }
            };
        }

        private GH_Slider _zuiSlider;

        internal GH_Slider ZuiSlider
        {
            get
            {
                return _zuiSlider;
            }
            // Moves the ValueChanged subscription from the old slider to the new one, so only the
            // current slider writes the setting. Assigning null just detaches the old slider.
            set
            {
                if (_zuiSlider != null)
                {
                    _zuiSlider.ValueChanged -= this.ZuiSlider_ValueChanged;
                }
                _zuiSlider = value;
                if (_zuiSlider != null)
                {
                    _zuiSlider.ValueChanged += this.ZuiSlider_ValueChanged;
                }
            }
        }

        internal Label ZuiLabel;
    }
}
