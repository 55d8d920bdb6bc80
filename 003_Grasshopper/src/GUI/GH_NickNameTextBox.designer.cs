using System;
using System.Diagnostics;

using System.Windows.Forms;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Resources;

namespace Grasshopper.GUI
{
    public partial class GH_NickNameTextBox : UserControl
    {
        [DebuggerNonUserCode()]protected override void Dispose(bool disposing)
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

        private System.ComponentModel.IContainer components;

        internal System.Windows.Forms.TextBox txtName;
        private GH_DoubleBufferedPanel withEventsField_pnlIcon;
        internal GH_DoubleBufferedPanel pnlIcon
        {
            get { return withEventsField_pnlIcon; }
            set
            {
                if (withEventsField_pnlIcon != null)
                {
                    withEventsField_pnlIcon.MouseClick -= pnlIcon_MouseClick;
                    withEventsField_pnlIcon.Paint -= pnlIcon_Paint;
                }

                withEventsField_pnlIcon = value;
                if (withEventsField_pnlIcon != null)
                {
                    withEventsField_pnlIcon.MouseClick += pnlIcon_MouseClick;
                    withEventsField_pnlIcon.Paint += pnlIcon_Paint;
                }

            }
        }

        internal System.Windows.Forms.ToolTip ttip;

        [DebuggerStepThrough()]private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtName = new System.Windows.Forms.TextBox();

            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            this.txtName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtName_KeyDown);
            this.pnlIcon = new Grasshopper.GUI.GH_DoubleBufferedPanel();
            this.ttip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            //
            //txtName
            //
            this.txtName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtName.Location = new System.Drawing.Point(0, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(157, 20);
            this.txtName.TabIndex = 0;
            //
            //pnlIcon
            //
            this.pnlIcon.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlIcon.Location = new System.Drawing.Point(157, 0);
            this.pnlIcon.Name = "pnlIcon";
            this.pnlIcon.Size = new System.Drawing.Size(24, 20);
            this.pnlIcon.TabIndex = 1;
            //
            //ttip
            //
            this.ttip.AutoPopDelay = 32000;
            this.ttip.InitialDelay = 500;
            this.ttip.ReshowDelay = 100;
            //
            //GH_NickNameTextBox
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.pnlIcon);
            this.Name = "GH_NickNameTextBox";
            this.Size = new System.Drawing.Size(181, 20);

            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
