namespace Grasshopper.GUI
{
    partial class GH_GradientEditor
    {
        /// <summary>
        /// The gradient panel fills the form; OK and Cancel sit in a row along the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlGradient = new GH_DoubleBufferedPanel();
            this.pnlControls = new System.Windows.Forms.Panel();
            this.tblControls = new System.Windows.Forms.TableLayoutPanel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlControls.SuspendLayout();
            this.tblControls.SuspendLayout();
            this.SuspendLayout();
            //
            // pnlGradient
            //
            this.pnlGradient.BackColor = System.Drawing.Color.White;
            this.pnlGradient.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGradient.Name = "pnlGradient";
            //
            // tblControls
            //
            this.tblControls.ColumnCount = 3;
            this.tblControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tblControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tblControls.Controls.Add(this.btnOK, 1, 0);
            this.tblControls.Controls.Add(this.btnCancel, 2, 0);
            this.tblControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblControls.Name = "tblControls";
            this.tblControls.RowCount = 1;
            //
            // btnOK
            //
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            //
            // btnCancel
            //
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            //
            // pnlControls
            //
            this.pnlControls.Controls.Add(this.tblControls);
            this.pnlControls.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlControls.Height = 32;
            this.pnlControls.Name = "pnlControls";
            //
            // GH_GradientEditor
            //
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(400, 160);
            this.Controls.Add(this.pnlGradient);
            this.Controls.Add(this.pnlControls);
            this.Name = "GH_GradientEditor";
            this.ShowInTaskbar = false;
            this.Text = "Gradient Editor";
            this.tblControls.ResumeLayout(false);
            this.pnlControls.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
