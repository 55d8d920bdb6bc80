/*
 * Connects a small panel to the static profiler widget settings: a checkbox for whether the widget
 * is shown and a digit scroller for the display threshold in milliseconds. On Load both controls
 * are filled from GH_ProfilerWidget and the panel subscribes to its change events; UnLoad removes
 * those subscriptions. User edits are written straight back to the static properties, followed by
 * a canvas redraw.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI.Widgets;
using Rhino.UI;

namespace Grasshopper.GUI.SettingsControls
{
    public class GH_ProfilerWidgetFrontEnd : Eto.Forms.Panel
    {
        public GH_ProfilerWidgetFrontEnd()
        {
            UnLoad += GH_ProfilerWidgetFrontEnd_HandleDestroyed;
            Load += GH_ProfilerWidgetFrontEnd_Load;
            InitializeComponent();
        }

        /// <summary>
        /// Controls are filled before subscribing, so the first values come from the widget rather
        /// than from the defaults set in InitializeComponent.
        /// </summary>
        void GH_ProfilerWidgetFrontEnd_Load(object sender, EventArgs e)
        {
            ProfilerVisibleChanged();
            ProfilerThresholdChanged();

            GH_ProfilerWidget.WidgetVisibleChanged += ProfilerVisibleChanged;
            GH_ProfilerWidget.ProfilerThresholdChanged += ProfilerThresholdChanged;
        }
        void GH_ProfilerWidgetFrontEnd_HandleDestroyed(object sender, EventArgs e)
        {
            GH_ProfilerWidget.WidgetVisibleChanged -= ProfilerVisibleChanged;
            GH_ProfilerWidget.ProfilerThresholdChanged -= ProfilerThresholdChanged;
        }

        void ProfilerVisibleChanged()
        {
            checkShow.Checked = GH_ProfilerWidget.SharedVisible;
        }
        void ProfilerThresholdChanged()
        {
            digitThreshold.Value = GH_ProfilerWidget.Threshold;
        }

        /// <summary>
        /// Checked is a nullable bool; an indeterminate state counts as hidden.
        /// </summary>
        void checkShow_CheckedChanged(object sender, EventArgs e)
        {
            GH_ProfilerWidget.SharedVisible = checkShow.Checked == true;
            Instances.RedrawCanvas();
        }

        /// <summary>
        /// The scroller is set to 0 decimal places within 0 to 10000, so the value converts to a
        /// whole number of milliseconds in that range.
        /// </summary>
        void digitThreshold_ValueChanged(object sender, Grasshopper.GUI.Base.GH_DigitScrollerEventArgs e)
        {
            GH_ProfilerWidget.Threshold = Convert.ToInt32(digitThreshold.Value);
            Instances.RedrawCanvas();
        }

        void InitializeComponent()
        {
            digitThreshold = new GH_DigitScroller();
            WidgetIcon = new Eto.Forms.ImageView();
            WidgetIcon.Image = Grasshopper.EtoResources.Res_ComponentIcons.Widget_Profiler_24x24;

            digitThreshold.AllowRadixDrag = true;
            digitThreshold.AllowTextInput = true;
            digitThreshold.DecimalPlaces = 0;
            digitThreshold.Digits = 5;
            digitThreshold.Dock = DockStyle.Fill;
            digitThreshold.Location = new Point(29, 24);
            digitThreshold.Margin = new Padding(5, 0, 0, 0);
            digitThreshold.MaximumValue = new decimal(new int[] { 10000, 0, 0, 0 });
            digitThreshold.MinimumValue = new decimal(new int[] { 0, 0, 0, 0 });
            digitThreshold.Name = "digitThreshold";
            digitThreshold.Prefix = "Threshold";
            digitThreshold.Radix = -1;
            digitThreshold.ShowTextInputOnDoubleClick = true;
            digitThreshold.ShowTextInputOnKeyDown = true;
            digitThreshold.Size = new Size(258, 22);
            digitThreshold.Suffix = "milliseconds";
            digitThreshold.TabIndex = 5;
            digitThreshold.ToEto().ToolTip = "Set the duration in milliseconds under which profiler tags are not displayed";
            digitThreshold.Value = new decimal(new int[] { 0, 0, 0, 0 });

            checkShow = new Eto.Forms.CheckBox() { Text = "Show Profiler widget" };
            this.Content = new Eto.Forms.StackLayout()
            {
                Orientation = Eto.Forms.Orientation.Horizontal,
                Spacing = 5,
                Items =
                {
                    WidgetIcon,
                    new Eto.Forms.StackLayoutItem(
                        new Eto.Forms.StackLayout()
                        {
                            HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Center,
                            Spacing = 5,
                            Items =
                            {
                                checkShow,
                                digitThreshold.ToEto(),
                            }
                        },
                        true)
                }
            };
        }

        Eto.Forms.CheckBox m_checkShow;
        /// <summary>
        /// Assigning the checkbox moves the CheckedChanged handler to the new control, which is how
        /// InitializeComponent wires it.
        /// </summary>
        internal Eto.Forms.CheckBox checkShow
        {
            get { return m_checkShow; }
            set
            {
                if (m_checkShow != null)
                {
                    m_checkShow.CheckedChanged -= checkShow_CheckedChanged;
                }
                m_checkShow = value;
                if (m_checkShow != null)
                {
                    m_checkShow.CheckedChanged += checkShow_CheckedChanged;
                }
            }
        }
        GH_DigitScroller m_digitThreshold;
        /// <summary>
        /// Same detach-then-attach wiring as checkShow, for the scroller's ValueChanged event.
        /// </summary>
        internal GH_DigitScroller digitThreshold
        {
            get { return m_digitThreshold; }
            set
            {
                if (m_digitThreshold != null)
                {
                    m_digitThreshold.ValueChanged -= digitThreshold_ValueChanged;
                }
                m_digitThreshold = value;
                if (m_digitThreshold != null)
                {
                    m_digitThreshold.ValueChanged += digitThreshold_ValueChanged;
                }
            }
        }
        internal Eto.Forms.ImageView WidgetIcon;
    }
}
