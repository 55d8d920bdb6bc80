/*
 * A user control that pairs a text box for editing a nickname with a small clickable panel that
 * cycles an icon display mode. Callers seed OldNickName and OldIconMode, and each setter also
 * resets the matching "new" value. Typing updates NewNickName and raises NickNameChanged. Clicking
 * the panel rotates NewIconMode, updates the tooltip, repaints and raises IconModeChanged. Return
 * raises NickNameChangeAccepted and Escape or Cancel raises NickNameChangeCancelled; the control
 * applies or reverts nothing itself, so handlers compare the old and new values.
 */
using Grasshopper.Kernel;
using Grasshopper.Resources;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
    public partial class GH_NickNameTextBox : UserControl
    {
        public GH_NickNameTextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the value the caller supplied, kept apart from m_new_nickname so handlers can tell
        /// whether an edit happened or restore it.
        /// </summary>
        private string m_old_nickname;

        private GH_IconDisplayMode m_old_iconmode;

        private string m_new_nickname;

        /// <summary>
        /// Drives both the panel image and the tooltip; only panel clicks and the OldIconMode
        /// setter change it.
        /// </summary>
        private GH_IconDisplayMode m_new_iconmode;

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            // Also runs when OldNickName assigns txtName.Text and the text differs, so seeding a
            // name raises NickNameChanged once with that same value.
            m_new_nickname = txtName.Text;

            if (NickNameChanged != null)
                NickNameChanged(this, m_new_nickname);
        }

        private void txtName_KeyDown(object sender, KeyEventArgs e)
        {
            // e.Handled is never set, so every key, including Return and Escape, still reaches the
            // text box after the event is raised.
            switch (e.KeyCode)
            {
                case Keys.Return:
                    if (NickNameChangeAccepted != null)
                        NickNameChangeAccepted(this);
                    break;

                case Keys.Escape:
                case Keys.Cancel:
                    if (NickNameChangeCancelled != null)
                        NickNameChangeCancelled(this);
                    break;
            }
        }

        /// <summary>
        /// The box is shown in a drop-down, on which the main menu's shortcut items fail under
        /// Mono, so command keys are handed on only inside a form.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return (TopLevelControl is Form) && base.ProcessCmdKey(ref msg, keyData);
        }

        public string OldNickName
        {
            get { return m_old_nickname; }
            // Setting the old name also resets the new name and the visible text, so a fresh edit
            // starts with no pending change.
            set { m_old_nickname = value; m_new_nickname = value; txtName.Text = value; }
        }

        public GH_IconDisplayMode OldIconMode
        {
            get { return m_old_iconmode; }
            set
            {
                // As with the name, seeding the old mode discards any earlier clicks; the tooltip
                // is rebuilt from the new mode.
                m_old_iconmode = value;
                m_new_iconmode = value;
                FixTooltip();
            }
        }

        public string NewNickName
        {
            get { return m_new_nickname; }
        }

        public GH_IconDisplayMode NewIconMode
        {
            get { return m_new_iconmode; }
        }

        public delegate void NickNameChangedEventHandler(object sender, string new_name);
        public event NickNameChangedEventHandler NickNameChanged;

        public delegate void IconModeChangedEventHandler(object sender, GH_IconDisplayMode new_mode);
        public event IconModeChangedEventHandler IconModeChanged;

        /// <summary>
        /// Accepted and Cancelled carry no values; handlers read NewNickName/NewIconMode or
        /// OldNickName/OldIconMode from the sender.
        /// </summary>
        public delegate void NickNameChangeAcceptedEventHandler(GH_NickNameTextBox sender);
        public event NickNameChangeAcceptedEventHandler NickNameChangeAccepted;

        public delegate void NickNameChangeCancelledEventHandler(GH_NickNameTextBox sender);
        public event NickNameChangeCancelledEventHandler NickNameChangeCancelled;

        private void FixTooltip()
        {
            // Any mode other than the three listed leaves the previous tooltip text in place.
            switch (m_new_iconmode)
            {
                case GH_IconDisplayMode.application:
                    ttip.SetToolTip(pnlIcon, "Use application setting");
                    break;

                case GH_IconDisplayMode.icon:
                    ttip.SetToolTip(pnlIcon, "Always draw icon");
                    break;

                case GH_IconDisplayMode.name:
                    ttip.SetToolTip(pnlIcon, "Always draw name");
                    break;
            }
        }

        private void pnlIcon_MouseClick(object sender, MouseEventArgs e)
        {
            // A left click goes forward, and a right click or Ctrl each flip the direction, so
            // right click plus Ctrl goes forward again. The test is an exact match, so Ctrl+Shift
            // does not count as Ctrl.
            bool forward = true;
            if (e.Button == MouseButtons.Right)
                forward = !forward;
            if (Control.ModifierKeys == Keys.Control)
                forward = !forward;

            if (forward)
            {
                // Forward cycles application → name → icon → application; the backward branch
                // walks the same ring in reverse.
                switch (m_new_iconmode)
                {
                    case GH_IconDisplayMode.application:
                        m_new_iconmode = GH_IconDisplayMode.name;
                        break;
                    case GH_IconDisplayMode.name:
                        m_new_iconmode = GH_IconDisplayMode.icon;
                        break;
                    case GH_IconDisplayMode.icon:
                        m_new_iconmode = GH_IconDisplayMode.application;
                        break;
                }
            }
            else
            {
                switch (m_new_iconmode)
                {
                    case GH_IconDisplayMode.application:
                        m_new_iconmode = GH_IconDisplayMode.icon;
                        break;
                    case GH_IconDisplayMode.name:
                        m_new_iconmode = GH_IconDisplayMode.application;
                        break;
                    case GH_IconDisplayMode.icon:
                        m_new_iconmode = GH_IconDisplayMode.name;
                        break;
                }
            }

            // The tooltip and the image are updated before the event is raised, so handlers see
            // the new state already shown.
            FixTooltip();
            pnlIcon.Refresh();

            if (IconModeChanged != null)
                IconModeChanged(this, m_new_iconmode);
        }

        private void pnlIcon_Paint(object sender, PaintEventArgs e)
        {
            // The background is cleared everywhere except when the host runs on macOS.
            if (!Rhino.Runtime.HostUtils.RunningOnOSX)
                e.Graphics.Clear(BackColor);

            Image img = null;

            switch (m_new_iconmode)
            {
                case GH_IconDisplayMode.application:
                    img = Res_ContextMenu.Component_Display_Default;
                    break;

                case GH_IconDisplayMode.icon:
                    img = Res_ContextMenu.Component_Display_Icon;
                    break;

                case GH_IconDisplayMode.name:
                    img = Res_ContextMenu.Component_Display_Name;
                    break;
            }

            if (img != null)
            {
                // The image is centred in the panel. For a 24-pixel panel and a 16-pixel image, xc
                // = 12 − 8 = 4. For a 15-pixel image the result is 4.5, and Convert.ToInt32 rounds
                // to even, giving 4.
                int xc = Convert.ToInt32((0.5 * pnlIcon.Width) - (0.5 * img.Width));
                int yc = Convert.ToInt32((0.5 * pnlIcon.Height) - (0.5 * img.Height));
                e.Graphics.DrawImage(img, xc, yc, img.Width, img.Height);
            }
        }
    }
}
