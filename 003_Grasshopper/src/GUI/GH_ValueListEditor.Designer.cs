namespace Grasshopper.GUI
{
    public partial class GH_ValueListEditor : global::System.Windows.Forms.Form
    {

        // Form overrides dispose to clean up the component list.
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && this.components != null)
                {
                    this.components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Required by the Windows Form Designer

        private global::System.ComponentModel.IContainer components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.ButtonPanel = new global::System.Windows.Forms.Panel();
            this.OKButton = new global::System.Windows.Forms.Button();
            this.CancelCutton = new global::System.Windows.Forms.Button();
            this.ListTextBox = new global::System.Windows.Forms.TextBox();
            this.ButtonPanel.SuspendLayout();
            this.SuspendLayout();
            //
            //ButtonPanel
            //
            this.ButtonPanel.Controls.Add(this.OKButton);
            this.ButtonPanel.Controls.Add(this.CancelCutton);
            this.ButtonPanel.Dock = global::System.Windows.Forms.DockStyle.Bottom;
            this.ButtonPanel.Location = new global::System.Drawing.Point(0, 225);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Padding = new global::System.Windows.Forms.Padding(0, 8, 5, 5);
            this.ButtonPanel.Size = new global::System.Drawing.Size(514, 37);
            this.ButtonPanel.TabIndex = 0;
            //
            //OKButton
            //
            this.OKButton.DialogResult = global::System.Windows.Forms.DialogResult.OK;
            this.OKButton.Dock = global::System.Windows.Forms.DockStyle.Right;
            this.OKButton.Location = new global::System.Drawing.Point(349, 8);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new global::System.Drawing.Size(80, 24);
            this.OKButton.TabIndex = 0;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            //
            //CancelCutton
            //
            this.CancelCutton.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
            this.CancelCutton.Dock = global::System.Windows.Forms.DockStyle.Right;
            this.CancelCutton.Location = new global::System.Drawing.Point(429, 8);
            this.CancelCutton.Name = "CancelCutton";
            this.CancelCutton.Size = new global::System.Drawing.Size(80, 24);
            this.CancelCutton.TabIndex = 1;
            this.CancelCutton.Text = "Cancel";
            this.CancelCutton.UseVisualStyleBackColor = true;
            //
            //ListTextBox
            //
            this.ListTextBox.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
            this.ListTextBox.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.ListTextBox.Location = new global::System.Drawing.Point(0, 0);
            this.ListTextBox.Multiline = true;
            this.ListTextBox.Name = "ListTextBox";
            this.ListTextBox.ScrollBars = global::System.Windows.Forms.ScrollBars.Vertical;
            this.ListTextBox.Size = new global::System.Drawing.Size(514, 225);
            this.ListTextBox.TabIndex = 1;
            //
            //GH_ValueListEditor
            //
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6.0f, 13.0f);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new global::System.Drawing.Size(514, 262);
            this.Controls.Add(this.ListTextBox);
            this.Controls.Add(this.ButtonPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new global::System.Drawing.Size(250, 300);
            this.Name = "GH_ValueListEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = global::System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Value List Constants";
            this.ButtonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        internal global::System.Windows.Forms.Panel ButtonPanel;
        internal global::System.Windows.Forms.Button OKButton;
        internal global::System.Windows.Forms.Button CancelCutton;
        private global::System.Windows.Forms.TextBox withEventsField_ListTextBox;
        internal global::System.Windows.Forms.TextBox ListTextBox
        {
            get { return this.withEventsField_ListTextBox; }
            set
            {
                if (this.withEventsField_ListTextBox != null)
                {
                    this.withEventsField_ListTextBox.TextChanged -= ListTextBox_TextChanged;
                }
                this.withEventsField_ListTextBox = value;
                if (this.withEventsField_ListTextBox != null)
                {
                    this.withEventsField_ListTextBox.TextChanged += ListTextBox_TextChanged;
                }
            }
        }
    }
}
