using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using Grasshopper.Kernel;

using System.Drawing;

namespace Grasshopper.GUI
{
    public partial class GH_NingCodeForm : Form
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

        internal System.Windows.Forms.Panel ButtonPanel;
        private System.Windows.Forms.Button withEventsField_CloseButton;
        internal System.Windows.Forms.Button CloseButton
        {
            get { return withEventsField_CloseButton; }
            set
            {
                if (withEventsField_CloseButton != null)
                {
                    withEventsField_CloseButton.Click -= CloseButton_Click;
                }

                withEventsField_CloseButton = value;
                if (withEventsField_CloseButton != null)
                {
                    withEventsField_CloseButton.Click += CloseButton_Click;
                }
            }
        }

        internal TableLayoutPanel TableLayoutPanel1;
        internal TextBox txtCode;
        internal Label lblInfo;

        [System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
        {
            this.ButtonPanel = new System.Windows.Forms.Panel();
            this.CloseButton = new System.Windows.Forms.Button();
            this.TableLayoutPanel1 = new TableLayoutPanel();
            this.txtCode = new TextBox();
            this.lblInfo = new Label();
            this.ButtonPanel.SuspendLayout();
            this.TableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            
            //
            //ButtonPanel
            //
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ButtonPanel.Location = new System.Drawing.Point(3, 71);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.ButtonPanel.Size = new System.Drawing.Size(359, 32);
            this.ButtonPanel.TabIndex = 0;
            //
            //CloseButton
            //
            this.CloseButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.CloseButton.Location = new System.Drawing.Point(231, 8);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(128, 24);
            this.CloseButton.TabIndex = 0;
            this.CloseButton.Text = "Copy & Close";
            this.CloseButton.UseMnemonic = false;
            this.CloseButton.UseVisualStyleBackColor = true;

            //
            //TableLayoutPanel1
            //
            this.TableLayoutPanel1.ColumnCount = 1;
            this.TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            this.TableLayoutPanel1.Controls.Add(this.txtCode, 0, 1);
            this.TableLayoutPanel1.Controls.Add(this.lblInfo, 0, 0);
            this.TableLayoutPanel1.Dock = DockStyle.Fill;
            this.TableLayoutPanel1.Location = new Point(3, 3);
            this.TableLayoutPanel1.Name = "TableLayoutPanel1";
            this.TableLayoutPanel1.RowCount = 2;
            this.TableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            this.TableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
            this.TableLayoutPanel1.Size = new Size(359, 68);
            this.TableLayoutPanel1.TabIndex = 1;

            //
            //txtCode
            //
            this.txtCode.BackColor = SystemColors.Control;
            this.txtCode.Dock = DockStyle.Fill;
            this.txtCode.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(0));
            this.txtCode.Location = new Point(5, 38);
            this.txtCode.Margin = new Padding(5, 0, 5, 0);
            this.txtCode.Name = "txtCode";
            this.txtCode.ReadOnly = true;
            this.txtCode.Size = new Size(349, 22);
            this.txtCode.TabIndex = 0;
            this.txtCode.Text = "...";
            this.txtCode.TextAlign = HorizontalAlignment.Center;
            //
            //lblInfo
            //
            this.lblInfo.Dock = DockStyle.Fill;
            this.lblInfo.Location = new Point(3, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new Size(353, 38);
            this.lblInfo.TabIndex = 1;
            this.lblInfo.Text = "...";
            this.lblInfo.TextAlign = ContentAlignment.MiddleCenter;

            //
            //GH_NingCodeForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(365, 106);
            this.Controls.Add(this.TableLayoutPanel1);
            this.Controls.Add(this.ButtonPanel);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "GH_NingCodeForm";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Generate Ning code";
            this.ButtonPanel.ResumeLayout(false);
            this.TableLayoutPanel1.ResumeLayout(false);
            this.TableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
