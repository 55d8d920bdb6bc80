/*
 * A user control that lays a panel over a borderless text box to show a faded placeholder message
 * while the box is empty and unfocused. The constructor subscribes to resize and load before
 * InitializeComponent builds both child controls, and assigning the TextBox and Panel properties
 * is what wires their events. FixUI decides whether the panel is visible and runs on load, on
 * focus changes, on panel clicks and when Text is set. Text changes in the inner box are raised
 * again through this control's own TextChanged event, which carries a copy of the text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;

namespace Grasshopper.GUI
{
    public class GH_InfoTextBox : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Disposes the designer components only when disposing managed resources; the base
        /// disposal runs in the finally block even if that call throws.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                    components.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.
        // Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            TextBox = new System.Windows.Forms.TextBox();
            Panel = new System.Windows.Forms.Panel();
            SuspendLayout();
            //
            //TextBox
            //
            TextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            TextBox.Location = new Point(96, 24);
            TextBox.Name = "TextBox";
            TextBox.Size = new Size(100, 13);
            TextBox.TabIndex = 0;
            //
            //Panel
            //
            Panel.BackColor = SystemColors.Window;
            Panel.Location = new Point(0, 0);
            Panel.Name = "Panel";
            Panel.Size = new Size(90, 54);
            Panel.TabIndex = 1;
            //
            //GH_InfoTextBox
            //
            AutoScaleDimensions = new SizeF(6.0f, 13.0f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Window;
            Controls.Add(Panel);
            Controls.Add(TextBox);
            Name = "GH_InfoTextBox";
            Size = new Size(216, 85);
            ResumeLayout(false);
            PerformLayout();

        }

        private System.Windows.Forms.TextBox withEventsField_TextBox;
        /// <summary>
        /// The setter detaches GotFocus, LostFocus and TextChanged from the previous box before
        /// attaching them to the new one, so a replaced box keeps no handlers; assigning null only
        /// detaches.
        /// </summary>
        public System.Windows.Forms.TextBox TextBox
        {
            get { return withEventsField_TextBox; }
            set
            {
                if (withEventsField_TextBox != null)
                {
                    withEventsField_TextBox.GotFocus -= TextBox_GotFocus;
                    withEventsField_TextBox.LostFocus -= TextBox_LostFocus;
                    withEventsField_TextBox.TextChanged -= TextBox_TextChanged;
                }
                withEventsField_TextBox = value;
                if (withEventsField_TextBox != null)
                {
                    withEventsField_TextBox.GotFocus += TextBox_GotFocus;
                    withEventsField_TextBox.LostFocus += TextBox_LostFocus;
                    withEventsField_TextBox.TextChanged += TextBox_TextChanged;
                }
            }
        }

        private System.Windows.Forms.Panel withEventsField_Panel;
        /// <summary>
        /// Same rewiring as TextBox, for the panel's MouseDown and Paint handlers.
        /// </summary>
        internal System.Windows.Forms.Panel Panel
        {
            get { return withEventsField_Panel; }
            set
            {
                if (withEventsField_Panel != null)
                {
                    withEventsField_Panel.MouseDown -= pnlDefault_MouseDown;
                    withEventsField_Panel.Paint -= DefaultMessage_Paint;
                }
                withEventsField_Panel = value;
                if (withEventsField_Panel != null)
                {
                    withEventsField_Panel.MouseDown += pnlDefault_MouseDown;
                    withEventsField_Panel.Paint += DefaultMessage_Paint;
                }
            }
        }

        /// <summary>
        /// Placeholder drawn by DefaultMessage_Paint; a null or empty value leaves only the cleared
        /// background.
        /// </summary>
        private string m_default = "unset";

        /// <summary>
        /// Handlers are attached before InitializeComponent, so the SizeChanged raised when the
        /// designer code sets Size already lays out Panel and TextBox, which exist by then.
        /// </summary>
        public GH_InfoTextBox()
        {
            SizeChanged += GH_InfoTextBox_SizeChanged;
            Load += GH_TextBoxWithDefault_Load;
            InitializeComponent();
        }

        #region "Properties"
        public string DefaultMessage
        {
            get { return m_default; }
            set { m_default = value; }
        }

        /// <summary>
        /// Reads and writes the inner box rather than the control's own text; the setter calls
        /// FixUI so the placeholder updates at once for changes made in code.
        /// </summary>
        public override string Text
        {
            get { return TextBox.Text; }
            set
            {
                TextBox.Text = value;
                FixUI();
            }
        }
        #endregion

        #region "WinForm Events"

        private void GH_TextBoxWithDefault_Load(System.Object sender, System.EventArgs e)
        {
            FixUI();
        }

        /// <summary>
        /// The panel is visible only when the box is both empty and unfocused; text "abc", or an
        /// empty box that has focus, hides it.
        /// </summary>
        private void FixUI()
        {
            bool visibility = true;

            if (TextBox.TextLength > 0)
                visibility = false;

            if (TextBox.Focused)
                visibility = false;


            if (visibility)
                Panel.Visible = true;
            else
                Panel.Visible = false;
        }

        /// <summary>
        /// The panel covers the whole client area; the box is inset 1 px on each side and centered
        /// vertically, e.g. client height 85 and box height 13 give Top = 42.5 - 6.5 = 36.
        /// </summary>
        private void GH_InfoTextBox_SizeChanged(object sender, EventArgs e)
        {
            Panel.Bounds = ClientRectangle;

            TextBox.Left = ClientRectangle.Left + 1;
            TextBox.Top = Convert.ToInt32(ClientRectangle.Y + (0.5 * ClientRectangle.Height) - (0.5 * TextBox.Height));
            TextBox.Width = ClientRectangle.Width - 2;
        }

        /// <summary>
        /// A click on the placeholder moves focus to the text box beneath it, and FixUI then hides
        /// the panel because the box is focused.
        /// </summary>
        private void pnlDefault_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            TextBox.Select();
            FixUI();
        }

        /// <summary>
        /// Draws the message in the box's font as black at alpha 80, centered both ways and cut
        /// with an ellipsis when it does not fit.
        /// </summary>
        private void DefaultMessage_Paint(System.Object sender, System.Windows.Forms.PaintEventArgs e)
        {
            e.Graphics.Clear(TextBox.BackColor);
            if (m_default == null)
                return;
            if (m_default.Length == 0)
                return;

            SolidBrush br = new SolidBrush(Color.FromArgb(80, 0, 0, 0));
            StringFormat stf = new StringFormat();

            stf.Alignment = StringAlignment.Center;
            stf.LineAlignment = StringAlignment.Center;
            stf.Trimming = StringTrimming.EllipsisCharacter;

            e.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
            e.Graphics.DrawString(m_default, TextBox.Font, br, Panel.ClientRectangle, stf);
            br.Dispose();
            stf.Dispose();
        }

        private void TextBox_GotFocus(object sender, EventArgs e)
        {
            FixUI();
        }

        private void TextBox_LostFocus(object sender, EventArgs e)
        {
            FixUI();
        }

        #endregion

        /// <summary>
        /// Raised from TextBox_TextChanged with this control, not the inner box, as sender.
        /// </summary>
        public event TextChangedEventHandler TextChanged;

        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            if (TextChanged != null) TextChanged(this, new GH_InfoTextBoxEventArgs(this));
        }

        #region "Public Types"
        public delegate void TextChangedEventHandler(object sender, GH_InfoTextBoxEventArgs e);
        #endregion
    }

    public class GH_InfoTextBoxEventArgs : System.EventArgs
    {
        private GH_InfoTextBox m_control;
        private string m_text;
        /// <summary>
        /// The text is copied here, so Text stays as it was when the event fired while TextBox
        /// reflects the live control.
        /// </summary>
        public GH_InfoTextBoxEventArgs(GH_InfoTextBox control)
        {
            this.m_control = control;
            this.m_text = control.TextBox.Text;
        }
        public GH_InfoTextBox Control
        {
            get { return m_control; }
        }
        public TextBox TextBox
        {
            get { return Control.TextBox; }
        }
        public string Text
        {
            get { return m_text; }
        }
    }
}
