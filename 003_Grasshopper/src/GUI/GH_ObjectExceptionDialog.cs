/*
 * Lays out a dialog with a two-column table: an icon cell and a name label on the top row, and an
 * exception label spanning both columns below. A bottom panel holds a "Don't show again" checkbox
 * and an OK button that returns DialogResult.OK. The labels start with placeholder text, and text
 * rendering for the child controls is adjusted when the form loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper.Kernel;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Represents the dialog that shows when a component has thrown an exception.
  /// </summary>
  public class GH_ObjectExceptionDialog : Form
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="T:Grasshopper.GUI.GH_ObjectExceptionDialog"/> class.
    /// </summary>
    public GH_ObjectExceptionDialog()
    {
      // The Load handler is attached before the controls are built, but Load only fires when the
      // form is first shown, so the controls already exist by then.
      this.Load += GH_ObjectExceptionDialog_Load;
      InitializeComponent();
    }

    private void GH_ObjectExceptionDialog_Load(object sender, EventArgs e)
    {
      GH_WindowsControlUtil.FixTextRenderingDefault(this.Controls);
    }

    #region Windows Forms Designer
    private System.ComponentModel.IContainer components;
    internal System.Windows.Forms.Panel pnlButtons;
    internal System.Windows.Forms.Button btnOK;
    internal System.Windows.Forms.CheckBox chkDontShow;
    internal System.Windows.Forms.TableLayoutPanel tblException;
    internal System.Windows.Forms.Label lblIcon;
    internal System.Windows.Forms.Label lblName;
    internal System.Windows.Forms.Label lblException;

    [System.Diagnostics.DebuggerNonUserCode()]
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

    /// <summary>
    /// StartPosition is Manual, so the caller must set Location before showing it. With the control
    /// box hidden, OK is the only button shown for closing it.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
      this.pnlButtons = new System.Windows.Forms.Panel();
      this.chkDontShow = new System.Windows.Forms.CheckBox();
      this.btnOK = new System.Windows.Forms.Button();
      this.tblException = new System.Windows.Forms.TableLayoutPanel();
      this.lblIcon = new System.Windows.Forms.Label();
      this.lblName = new System.Windows.Forms.Label();
      this.lblException = new System.Windows.Forms.Label();
      this.pnlButtons.SuspendLayout();
      this.tblException.SuspendLayout();
      this.SuspendLayout();
      // 
      // pnlButtons
      // 
      this.pnlButtons.Controls.Add(this.chkDontShow);
      this.pnlButtons.Controls.Add(this.btnOK);
      this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.pnlButtons.Location = new System.Drawing.Point(3, 158);
      this.pnlButtons.Name = "pnlButtons";
      this.pnlButtons.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
      this.pnlButtons.Size = new System.Drawing.Size(336, 32);
      this.pnlButtons.TabIndex = 0;
      // 
      // chkDontShow
      // 
      this.chkDontShow.AutoSize = true;
      this.chkDontShow.Dock = System.Windows.Forms.DockStyle.Fill;
      this.chkDontShow.Location = new System.Drawing.Point(0, 8);
      this.chkDontShow.Name = "chkDontShow";
      this.chkDontShow.Size = new System.Drawing.Size(256, 24);
      this.chkDontShow.TabIndex = 1;
      this.chkDontShow.Text = "Don't show again";
      this.chkDontShow.UseVisualStyleBackColor = true;
      // 
      // btnOK
      // 
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Dock = System.Windows.Forms.DockStyle.Right;
      this.btnOK.Location = new System.Drawing.Point(256, 8);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(80, 24);
      this.btnOK.TabIndex = 0;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      // 
      // tblException
      // 
      this.tblException.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
      this.tblException.ColumnCount = 2;
      this.tblException.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tblException.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tblException.Controls.Add(this.lblIcon, 0, 0);
      this.tblException.Controls.Add(this.lblName, 1, 0);
      this.tblException.Controls.Add(this.lblException, 0, 1);
      this.tblException.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tblException.Location = new System.Drawing.Point(3, 3);
      this.tblException.Name = "tblException";
      this.tblException.RowCount = 2;
      this.tblException.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tblException.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tblException.Size = new System.Drawing.Size(336, 155);
      this.tblException.TabIndex = 1;
      // 
      // lblIcon
      // 
      this.lblIcon.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lblIcon.Location = new System.Drawing.Point(2, 2);
      this.lblIcon.Margin = new System.Windows.Forms.Padding(0);
      this.lblIcon.Name = "lblIcon";
      this.lblIcon.Size = new System.Drawing.Size(30, 30);
      this.lblIcon.TabIndex = 0;
      // 
      // lblName
      // 
      this.lblName.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lblName.Location = new System.Drawing.Point(39, 2);
      this.lblName.Margin = new System.Windows.Forms.Padding(5, 0, 0, 0);
      this.lblName.Name = "lblName";
      this.lblName.Size = new System.Drawing.Size(295, 30);
      this.lblName.TabIndex = 1;
      this.lblName.Text = "<Name>";
      this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblException
      // 
      this.lblException.AutoSize = true;
      this.tblException.SetColumnSpan(this.lblException, 2);
      this.lblException.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lblException.Location = new System.Drawing.Point(2, 34);
      this.lblException.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
      this.lblException.Name = "lblException";
      this.lblException.Size = new System.Drawing.Size(322, 119);
      this.lblException.TabIndex = 2;
      this.lblException.Text = "<Exception>";
      this.lblException.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // GH_ObjectExceptionDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(342, 193);
      this.ControlBox = false;
      this.Controls.Add(this.tblException);
      this.Controls.Add(this.pnlButtons);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(300, 180);
      this.Name = "GH_ObjectExceptionDialog";
      this.Padding = new System.Windows.Forms.Padding(3);
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "Component Exception";
      this.pnlButtons.ResumeLayout(false);
      this.pnlButtons.PerformLayout();
      this.tblException.ResumeLayout(false);
      this.tblException.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion
  }
}
