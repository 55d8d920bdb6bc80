/*
 * Shows a settings row with the align widget's icon and a checkbox that both mirrors and sets
 * GH_AlignWidget.SharedVisible. On Load the checkbox is first synced from that shared value, then
 * the control subscribes to the static WidgetVisibleChanged event, and UnLoad removes that
 * subscription. Ticking the box writes the value back and redraws the canvas.
 */
using System;
using Rhino;
using Grasshopper.GUI;
using Grasshopper.GUI.Widgets;
using Grasshopper.Kernel;

using GHResources = Grasshopper.EtoResources.Res_ComponentIcons;

namespace Grasshopper.GUI.SettingsControls
{
    public class GH_AlignWidgetFrontEnd : Eto.Forms.StackLayout
    {
        private Eto.Forms.CheckBox _checkShow;
        internal Eto.Forms.ImageView WidgetIcon;

        public GH_AlignWidgetFrontEnd()
        {
            // Unsubscribing on UnLoad matters because a static event keeps every subscribed
            // instance reachable for as long as the subscription exists.
            UnLoad += GH_AlignWidgetFrontEnd_HandleDestroyed;

            Load += GH_AlignWidgetFrontEnd_Load;

            InitializeComponent();
        }

        private void GH_AlignWidgetFrontEnd_Load(object sender, EventArgs e)
        {
            AlignVisibleChanged();

            GH_AlignWidget.WidgetVisibleChanged += AlignVisibleChanged;
        }

        private void GH_AlignWidgetFrontEnd_HandleDestroyed(object sender, EventArgs e)
        {
            GH_AlignWidget.WidgetVisibleChanged -= AlignVisibleChanged;
        }

        private void AlignVisibleChanged()
        {
            checkShow.Checked = (GH_AlignWidget.SharedVisible);
        }

        void checkShow_CheckedChanged(object sender, EventArgs e)
        {
            // Checked is a nullable bool, so an indeterminate (null) state counts as hidden.
            GH_AlignWidget.SharedVisible = checkShow.Checked == true;
            Instances.RedrawCanvas();
        }

        private void InitializeComponent()
        {
            checkShow = new Eto.Forms.CheckBox();
            WidgetIcon = new Eto.Forms.ImageView();

            checkShow.Text = "Show Align widget";
            WidgetIcon.Image = GHResources.Widget_Align_24x24;

            VerticalContentAlignment = Eto.Forms.VerticalAlignment.Top;
            Orientation = Eto.Forms.Orientation.Horizontal;
            Spacing = 5;

            Items.Add(WidgetIcon);
            Items.Add(checkShow);
        }

        internal Eto.Forms.CheckBox checkShow
        {
            get
            {
                return _checkShow;
            }
            set
            {
                // Detaching from the old box first stops a replaced checkbox from still driving
                // SharedVisible.
                if (_checkShow != null)
                    _checkShow.CheckedChanged -= checkShow_CheckedChanged;

                _checkShow = value;

                if (_checkShow != null)
                    _checkShow.CheckedChanged += checkShow_CheckedChanged;
            }
        }
    }
}
