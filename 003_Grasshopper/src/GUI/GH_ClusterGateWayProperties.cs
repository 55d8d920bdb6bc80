/*
 * A dialog that edits three text values (name, nickname and description) through its Custom*
 * properties; a caller sets them, shows the form, then reads them back. The OK and Cancel buttons
 * carry DialogResult values and are wired as AcceptButton and CancelButton, so Enter and Escape
 * close it with that result.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Provide some property editors for basic object properties.
  /// </summary>
  public class GH_ClusterGateWayProperties : Form
  {
    private System.ComponentModel.IContainer components;

    public GH_ClusterGateWayProperties()
    {
      // The Load handler runs after InitializeComponent has created the text boxes it touches.
      this.Load += new EventHandler(GH_ClusterGateWayProperties_Load);
      InitializeComponent();
    }

    void GH_ClusterGateWayProperties_Load(object sender, EventArgs e)
    {
      GH_WindowsControlUtil.FixTextRenderingDefault(this.Controls);

      txtName.TextBox.TextAlign = HorizontalAlignment.Center;

      txtNickName.TextBox.TextAlign = HorizontalAlignment.Center;

      // Multiline lets the description box fill its percent-height table row instead of staying
      // one line tall.
      txtDescription.TextBox.Multiline = true;
    }


    public string CustomName
    {
      get { return txtName.Text; }
      set { txtName.Text = value;}
    }

    public string CustomNickName
    {
      get { return txtNickName.Text; }
      set { txtNickName.Text = value; }
    }

    public string CustomDescription
    {
      get { return txtDescription.Text; }
      set { txtDescription.Text = value;}
    }

    [System.Diagnostics.DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
      try {
        // components owns the ToolTip and is disposed only on explicit disposal.
        if (disposing && (components != null)) {
          components.Dispose();
        }
      } finally {
        base.Dispose(disposing);
      }
    }

    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.pnlButtons = new System.Windows.Forms.Panel();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.tblProperties = new System.Windows.Forms.TableLayoutPanel();
      this.txtDescription = new Grasshopper.GUI.GH_InfoTextBox();
      this.txtNickName = new Grasshopper.GUI.GH_InfoTextBox();
      this.lblDescription = new System.Windows.Forms.Label();
      this.lblNickname = new System.Windows.Forms.Label();
      this.lblName = new System.Windows.Forms.Label();
      this.txtName = new Grasshopper.GUI.GH_InfoTextBox();
      this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.pnlButtons.SuspendLayout();
      this.tblProperties.SuspendLayout();
      this.SuspendLayout();
      //pnlButtons
      this.pnlButtons.Controls.Add(this.btnOK);
      this.pnlButtons.Controls.Add(this.btnCancel);
      this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.pnlButtons.Location = new System.Drawing.Point(3, 131);
      this.pnlButtons.Name = "pnlButtons";
      this.pnlButtons.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
      this.pnlButtons.Size = new System.Drawing.Size(278, 32);
      this.pnlButtons.TabIndex = 0;
      //btnOK
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Dock = System.Windows.Forms.DockStyle.Right;
      this.btnOK.Location = new System.Drawing.Point(118, 8);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(80, 24);
      this.btnOK.TabIndex = 1;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      //btnCancel
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Dock = System.Windows.Forms.DockStyle.Right;
      this.btnCancel.Location = new System.Drawing.Point(198, 8);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(80, 24);
      this.btnCancel.TabIndex = 0;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      //tblProperties
      this.tblProperties.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
      this.tblProperties.ColumnCount = 2;
      this.tblProperties.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80.0F));
      this.tblProperties.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100.0F));
      this.tblProperties.Controls.Add(this.txtDescription, 1, 2);
      this.tblProperties.Controls.Add(this.txtNickName, 1, 1);
      this.tblProperties.Controls.Add(this.lblDescription, 0, 2);
      this.tblProperties.Controls.Add(this.lblNickname, 0, 1);
      this.tblProperties.Controls.Add(this.lblName, 0, 0);
      this.tblProperties.Controls.Add(this.txtName, 1, 0);
      this.tblProperties.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tblProperties.Location = new System.Drawing.Point(3, 3);
      this.tblProperties.Name = "tblProperties";
      this.tblProperties.RowCount = 3;
      this.tblProperties.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20.0F));
      this.tblProperties.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20.0F));
      this.tblProperties.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100.0F));
      this.tblProperties.Size = new System.Drawing.Size(278, 128);
      this.tblProperties.TabIndex = 1;
      //txtDescription
      this.txtDescription.BackColor = System.Drawing.SystemColors.Window;
      this.txtDescription.DefaultMessage = "Inherit from Target";
      this.txtDescription.Dock = System.Windows.Forms.DockStyle.Fill;
      this.txtDescription.Location = new System.Drawing.Point(84, 46);
      this.txtDescription.Margin = new System.Windows.Forms.Padding(0);
      this.txtDescription.Name = "txtDescription";
      this.txtDescription.Size = new System.Drawing.Size(192, 80);
      this.txtDescription.TabIndex = 8;
      this.ToolTip.SetToolTip(this.txtDescription, "NickName of Parameter (as shown on Cluster)");
      //txtNickName
      this.txtNickName.BackColor = System.Drawing.SystemColors.Window;
      this.txtNickName.DefaultMessage = "Inherit from Target";
      this.txtNickName.Dock = System.Windows.Forms.DockStyle.Fill;
      this.txtNickName.Location = new System.Drawing.Point(84, 24);
      this.txtNickName.Margin = new System.Windows.Forms.Padding(0);
      this.txtNickName.Name = "txtNickName";
      this.txtNickName.Size = new System.Drawing.Size(192, 20);
      this.txtNickName.TabIndex = 7;
      this.ToolTip.SetToolTip(this.txtNickName, "NickName of Parameter (as shown on Cluster)");
      //lblDescription
      this.lblDescription.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lblDescription.Location = new System.Drawing.Point(3, 47);
      this.lblDescription.Margin = new System.Windows.Forms.Padding(1);
      this.lblDescription.Name = "lblDescription";
      this.lblDescription.Size = new System.Drawing.Size(78, 78);
      this.lblDescription.TabIndex = 4;
      this.lblDescription.Text = "Description";
      this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      //lblNickname
      this.lblNickname.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lblNickname.Location = new System.Drawing.Point(3, 25);
      this.lblNickname.Margin = new System.Windows.Forms.Padding(1);
      this.lblNickname.Name = "lblNickname";
      this.lblNickname.Size = new System.Drawing.Size(78, 18);
      this.lblNickname.TabIndex = 2;
      this.lblNickname.Text = "Nickname";
      this.lblNickname.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      //lblName
      this.lblName.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lblName.Location = new System.Drawing.Point(3, 3);
      this.lblName.Margin = new System.Windows.Forms.Padding(1);
      this.lblName.Name = "lblName";
      this.lblName.Size = new System.Drawing.Size(78, 18);
      this.lblName.TabIndex = 0;
      this.lblName.Text = "Name";
      this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      //txtName
      this.txtName.BackColor = System.Drawing.SystemColors.Window;
      this.txtName.DefaultMessage = "Inherit from Target";
      this.txtName.Dock = System.Windows.Forms.DockStyle.Fill;
      this.txtName.Location = new System.Drawing.Point(84, 2);
      this.txtName.Margin = new System.Windows.Forms.Padding(0);
      this.txtName.Name = "txtName";
      this.txtName.Size = new System.Drawing.Size(192, 20);
      this.txtName.TabIndex = 6;
      this.ToolTip.SetToolTip(this.txtName, "Name of Parameter (as shown on tooltip)");
      //ToolTip
      this.ToolTip.AutoPopDelay = 32000;
      this.ToolTip.InitialDelay = 500;
      this.ToolTip.ReshowDelay = 100;
      //GH_ClusterGateWayProperties
      this.AcceptButton = this.btnOK;
       this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
       this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
       this.CancelButton = this.btnCancel;
       this.ClientSize = new System.Drawing.Size(284, 166);
       this.Controls.Add(this.tblProperties);
       this.Controls.Add(this.pnlButtons);
       this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
       this.MaximizeBox = false;
       this.MinimizeBox = false;
       this.MinimumSize = new System.Drawing.Size(300, 200);
       this.Name = "GH_ClusterGateWayProperties";
       this.Padding = new System.Windows.Forms.Padding(3);
       this.ShowIcon = false;
       this.ShowInTaskbar = false;
       this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
       this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
       this.Text = "Cluster Properties";
       this.pnlButtons.ResumeLayout(false);
      this.tblProperties.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    internal Panel pnlButtons;
    internal Button btnOK;
    internal Button btnCancel;
    internal TableLayoutPanel tblProperties;
    internal Label lblName;
    internal Label lblNickname;
    internal Label lblDescription;
    internal ToolTip ToolTip;
    internal GH_InfoTextBox txtName;
    internal GH_InfoTextBox txtNickName;
    internal GH_InfoTextBox txtDescription;
  }
}
