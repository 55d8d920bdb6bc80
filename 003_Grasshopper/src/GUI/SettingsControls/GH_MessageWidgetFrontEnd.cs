/*
 * Keeps a checkbox in step with GH_MessageWidget.SharedVisible both ways: the box is set from the
 * shared flag on Load and on WidgetVisibleChanged, while user changes write the flag back and
 * redraw the canvas. The event subscription lasts from Load until UnLoad.
 */
using Eto.Drawing;
using Eto.Forms;
using Grasshopper.GUI.Widgets;
using Grasshopper.GUI.Canvas;
using Grasshopper.EtoResources;
using Grasshopper.Kernel;
using System;

namespace Grasshopper.GUI.SettingsControls
{
    public class GH_MessageWidgetFrontEnd : Panel
    {
        public GH_MessageWidgetFrontEnd()
        {
            UnLoad += GH_MessageWidgetFrontEnd_HandleDestroyed;
            Load += GH_MessageWidgetFrontEnd_Load;

            InitializeComponent();
        }

        void GH_MessageWidgetFrontEnd_Load(object sender, EventArgs e)
        {
            MessagesVisibleChanged();

            GH_MessageWidget.WidgetVisibleChanged += MessagesVisibleChanged;
        }


        void GH_MessageWidgetFrontEnd_HandleDestroyed(object sender, EventArgs e) { GH_MessageWidget.WidgetVisibleChanged -= MessagesVisibleChanged; }

        void MessagesVisibleChanged()
        {
            checkShow.Checked = GH_MessageWidget.SharedVisible;
        }
        private void checkShow_CheckedChanged(object sender, EventArgs e)
        {
            // A null, indeterminate Checked value counts as hidden.
            GH_MessageWidget.SharedVisible = checkShow.Checked == null ? false : (bool)checkShow.Checked;
            Instances.RedrawCanvas();
        }

        private void InitializeComponent()
        {
            checkShow = new CheckBox();
            WidgetIcon = new ImageView();
            checkShow.Text = "Show Messages widget";
            WidgetIcon.Image = Res_ComponentIcons.Balloon_Info_24x24;
            

            Content = new StackLayout 
            {  
                Orientation = Orientation.Horizontal,
                VerticalContentAlignment = VerticalAlignment.Center,
                Spacing = 5,
                Items = { WidgetIcon, new StackLayoutItem(checkShow, true) }
            };
        }
        internal ImageView WidgetIcon;
        private CheckBox _checkShow;

        /// <summary>
        /// The setter moves the CheckedChanged handler to the new checkbox, so the assignment in
        /// InitializeComponent is what wires user clicks to the shared flag.
        /// </summary>
        internal CheckBox checkShow
        {
            get
            {
                return _checkShow;
            }

            set
            {
                if (_checkShow != null)
                {
                    _checkShow.CheckedChanged -= checkShow_CheckedChanged;
                }

                _checkShow = value;
                if (_checkShow != null)
                {
                    _checkShow.CheckedChanged += checkShow_CheckedChanged;
                }
            }
        }
    }
}
