/*
 * Shows a fixed-size tool window with no icon, taskbar entry or resize options, whose only content
 * is a warning image centered on a white background.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Grasshopper.GUI
{
    public class GH_VoronoiWarningForm : Form
    {
        private IContainer components;

        public GH_VoronoiWarningForm()
        {
            base.Load += new EventHandler(this.GH_VoronoiWarningForm__Load);
            this.InitializeComponent();
        }

        private void GH_VoronoiWarningForm__Load(object sender, EventArgs e)
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The null check is needed because neither the constructor nor InitializeComponent
                // assigns components.
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                // Calling base.Dispose in finally releases the form even if disposing components
                // throws.
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// StartPosition is Manual, so the form opens at whatever Location the caller assigns
        /// before showing it.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.BackgroundImage = Grasshopper.Resources.Res_GUI.VoronoiOverdoseWarning;
            this.BackgroundImageLayout = ImageLayout.Center;
            this.ClientSize = new Size(328, 486);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GH_VoronoiWarningForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Voronoi Overdose Warning";
            this.ResumeLayout(false);
        }
    }
}
