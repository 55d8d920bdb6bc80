/*
 * A Windows Forms panel that mirrors one boolean switch object as a checkbox and keeps the two in
 * step both ways. RegisterTarget binds a switch: it copies its value and nickname into the
 * checkbox and subscribes to its ObjectChanged event. Target_ObjectChanged pushes later changes of
 * the switch into the checkbox. Ticking the box writes SwitchValue, expires the object and asks
 * its document for a new solution. Because RegisterTarget calls UnregisterTarget first, at most
 * one switch is subscribed at a time, and with no switch the checkbox is disabled and shows a
 * placeholder.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
    /// <summary>
    /// GH_RemoteSwitchControl is a thin wrapper around a RemoteBooleanSwitch IGH_Param.
    /// </summary>
    public class GH_RemoteSwitchControl : UserControl
    {
        /// <summary>
        /// The bound switch, or null when unbound; every handler reads it.
        /// </summary>
        protected GH_BooleanSwitch_Obsolete m_target;
        private IContainer components;
        internal CheckBox chkCheckBox;

        public GH_RemoteSwitchControl()
        {
            Load += new EventHandler(GH_RemoteSwitchControl_Load);
            InitializeComponent();
        }

        private void GH_RemoteSwitchControl_Load(object sender, EventArgs e)
        {
            GH_WindowsControlUtil.FixTextRenderingDefault(Controls);
        }

        /// <summary>
        /// Compares by reference, so IsTarget(null) is true while no switch is bound.
        /// </summary>
        public bool IsTarget(IGH_DocumentObject iObject)
        {
            return object.ReferenceEquals(iObject, m_target);
        }

        public void RegisterTarget(GH_BooleanSwitch_Obsolete iSwitch)
        {
            // Detaches the previous switch first, so re-registering the same switch never
            // subscribes its handler twice.
            UnregisterTarget();

            m_target = iSwitch;

            if (iSwitch == null)
            {
                chkCheckBox.Checked = false;
                chkCheckBox.Enabled = false;
                chkCheckBox.Text = "loose end...";
            }
            else
            {
                // This raises CheckedChanged before the subscription below, but the values already
                // match, so the handler writes nothing back.
                chkCheckBox.Checked = iSwitch.SwitchValue;
                chkCheckBox.Enabled = true;
                chkCheckBox.Text = iSwitch.NickName;
                m_target.ObjectChanged += Target_ObjectChanged;
            }
        }

        public void UnregisterTarget()
        {
            if (m_target == null)
            {
                return;
            }

            m_target.ObjectChanged -= Target_ObjectChanged;
            m_target = null;
        }

        private void Target_ObjectChanged(IGH_DocumentObject sender, GH_ObjectChangedEventArgs e)
        {

            // This only asserts; execution continues with the bound switch either way.
            if (!(ReferenceEquals(sender, m_target)))
            {
                Tracing.Assert(new Guid("{3ADAE188-D34A-45a1-BB36-2D024EAAE139}"), "RemoteBooleanSwitchControl was given an invalid event");
            }

            // Changing Checked re-enters chkCheckBox_CheckedChanged, which then finds equal values
            // and does not expire the solution again.
            if (chkCheckBox.Checked != m_target.SwitchValue)
            {
                chkCheckBox.Checked = m_target.SwitchValue;
            }

            if (chkCheckBox.Text != m_target.NickName)
            {
                chkCheckBox.Text = m_target.NickName;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            SolidBrush bgBrush = new SolidBrush(BackColor);

            e.Graphics.FillRectangle(bgBrush, e.ClipRectangle);
            // Draws a gray-over-white separator in the last two pixel rows (rows 18 and 19 at
            // height 20), inside the 2-pixel bottom padding.
            e.Graphics.DrawLine(Pens.Gray, 0, Height - 2, Width, Height - 2);
            e.Graphics.DrawLine(Pens.White, 0, Height - 1, Width, Height - 1);

            bgBrush.Dispose();
        }

        /// <summary>
        /// Leaving out base.OnPaint means Paint event subscribers are not raised.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
        }

        private void chkCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_target == null)
            {
                chkCheckBox.Enabled = false;
                chkCheckBox.Checked = false;
            }
            else
            {
                // Skips programmatic updates that already match the switch, which avoids
                // recomputing in a loop.
                if (m_target.SwitchValue != chkCheckBox.Checked)
                {
                    m_target.SwitchValue = chkCheckBox.Checked;
                    m_target.ExpireSolution(false);
                    GH_Document doc = m_target.OnPingDocument();
                    // A switch outside any document only changes its value.
                    if (doc != null)
                    {
                        doc.NewSolution(false);
                    }
                }
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            chkCheckBox = new CheckBox();
            SuspendLayout();
            chkCheckBox.AutoSize = true;
            chkCheckBox.Dock = DockStyle.Left;
            chkCheckBox.Location = new Point(5, 0);
            chkCheckBox.Name = "chkCheckBox";
            chkCheckBox.Size = new Size(88, 18);
            chkCheckBox.TabIndex = 0;
            chkCheckBox.Text = "<NickName>";
            chkCheckBox.UseVisualStyleBackColor = false;
            chkCheckBox.CheckedChanged += new EventHandler(chkCheckBox_CheckedChanged);
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(chkCheckBox);
            DoubleBuffered = true;
            Name = "GH_RemoteSwitchControl";
            Padding = new Padding(5, 0, 5, 2);
            Size = new Size(214, 20);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
