/*
 * A borderless, always-on-top notice that shows one line of text next to an info icon and closes
 * itself once the Expire time has passed, or when the user clicks the text or the icon. Loading
 * the form starts a timer that compares the current time with Expire on every tick. Each of the
 * three close paths stops the timer and sets DialogResult to OK, which closes the form when it is
 * shown modally.
 */
using System;
using System.Windows.Forms;
using Grasshopper.GUI;
using System.ComponentModel;
using System.Drawing;

namespace Grasshopper.GUI {
    public class GH_PingMessageWindow : Form {
        private IContainer components;
        internal TableLayoutPanel tblContent;
        private Panel pnlIcon;
        private Label lblMessage;

        public GH_PingMessageWindow() {
            this.Load += GH_PingMessageWindow_Load;
            InitializeComponent();
        }

        private void GH_PingMessageWindow_Load(object sender, EventArgs e) {
            GH_WindowsControlUtil.FixTextRenderingDefault(Controls);
            // The timer polls at a 1 ms interval. SynchronizingObject marshals Elapsed onto the
            // form's thread, so TimerTick can set DialogResult there.
            m_timer = new System.Timers.Timer(1.0);
            m_timer.SynchronizingObject = this;
            m_timer.Elapsed += TimerTick;
            m_timer.Start();
        }

        private System.Timers.Timer m_timer;
        private void TimerTick(object sender, System.Timers.ElapsedEventArgs e) {
            if (DateTime.Now > m_datetime) {
                m_timer.Stop();
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Defaults to DateTime.MaxValue, so unless Expire is set the tick test never passes and
        /// only a click closes the window.
        /// </summary>
        private DateTime m_datetime = DateTime.MaxValue;

        public DateTime Expire {
            get {
                return m_datetime;
            }
            set {
                m_datetime = value;
            }
        }

        public string Message {
            get {
                return this.lblMessage.Text;
            }
            set {
                this.lblMessage.Text = value;
            }
        }

        private void lblMessage_Click(object sender, EventArgs e) {
            m_timer.Stop();
            this.DialogResult = DialogResult.OK;
        }

        private void pnlIcon_MouseClick(object sender, MouseEventArgs e) {
            m_timer.Stop();
            this.DialogResult = DialogResult.OK;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing) {
            try {
                if (disposing && components != null) {
                    components.Dispose();
                }
            } finally {
                base.Dispose(disposing);
            }
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent() {
            this.tblContent = new TableLayoutPanel();
            this.pnlIcon = new Panel();
            this.lblMessage = new Label();
            this.tblContent.SuspendLayout();
            this.SuspendLayout();

            this.tblContent.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            this.tblContent.ColumnCount = 2;
            this.tblContent.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50f));
            this.tblContent.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this.tblContent.Controls.Add(this.pnlIcon, 0, 0);
            this.tblContent.Controls.Add(this.lblMessage, 1, 0);
            this.tblContent.Dock = DockStyle.Fill;
            this.tblContent.Location = new Point(0, 0);
            this.tblContent.Name = "tblContent";
            this.tblContent.RowCount = 1;
            this.tblContent.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.tblContent.Size = new Size(236, 49);
            this.tblContent.TabIndex = 0;

            this.pnlIcon.BackgroundImage = Grasshopper.Resources.Res_SignalIcons.Info_40x40;
            this.pnlIcon.BackgroundImageLayout = ImageLayout.Center;
            this.pnlIcon.Dock = DockStyle.Fill;
            this.pnlIcon.Location = new Point(1, 1);
            this.pnlIcon.Margin = new Padding(0);
            this.pnlIcon.Name = "pnlIcon";
            this.pnlIcon.Size = new Size(50, 47);
            this.pnlIcon.TabIndex = 0;
            this.pnlIcon.MouseClick += pnlIcon_MouseClick;

            this.lblMessage.Dock = DockStyle.Fill;
            this.lblMessage.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblMessage.ForeColor = Color.Black;
            this.lblMessage.Location = new Point(55, 1);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(177, 47);
            this.lblMessage.TabIndex = 1;
            this.lblMessage.Text = "Message";
            this.lblMessage.TextAlign = ContentAlignment.MiddleLeft;
            this.lblMessage.Click += lblMessage_Click;

            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.LightSteelBlue;
            this.ClientSize = new Size(236, 49);
            this.ControlBox = false;
            this.Controls.Add(this.tblContent);
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GH_PingMessageWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.tblContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
