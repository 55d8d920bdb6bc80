/*
 * Shows one parameter as a single row: a text box holding its nickname and a clickable icon that
 * marks it deleted or not. Setting NickName, Variable, Mutable or Deleted stores the value and
 * then calls UpdateUI, which redraws the text, enabled state, icon and tooltip from the fields.
 * Typing writes straight to the nickname field. Clicking the icon flips the deleted flag only for
 * variable rows.
 */
using System;
using System.Drawing;
using Grasshopper.GUI;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
  public class GH_VariableParamProxy : UserControl
  {
    protected Guid m_id = Guid.Empty;
    protected String m_nickname;
    protected bool m_variable;
    protected bool m_deleted;
    protected bool m_mutable = true;

    private System.ComponentModel.IContainer components;
    internal Label lblDelete;
    internal TextBox txtName;
    internal System.Windows.Forms.ToolTip ToolTip;

    public GH_VariableParamProxy()
    {
      InitializeComponent();
    }

    #region properties
    /// <summary>
    /// True while no ID has been assigned, which is how a row added only by name shows up.
    /// </summary>
    public bool BlankID { get { return m_id == Guid.Empty; } }
    public Guid ID { get { return m_id; } set { m_id = value; } }

    public String NickName
    {
      get { return m_nickname; }
      set { m_nickname = value; UpdateUI(); }
    }

    public Boolean Variable
    {
      get { return m_variable; }
      set { m_variable = value; UpdateUI(); }
    }

    public Boolean Mutable
    {
      get { return m_mutable; }
      set { m_mutable = value; UpdateUI(); }
    }

    public Boolean Deleted
    {
      get { return m_deleted; }
      set { m_deleted = value; UpdateUI(); }
    }

    public void UpdateUI()
    {
      // Rebuilds every visible part from the fields, so it can be called after any single field
      // changes.
      this.txtName.Text = m_nickname;

      // Fixed rows get the lock icon and can never be deleted; the text box follows Mutable.
      if (!Variable)
      {
        txtName.Enabled = Mutable;
        this.lblDelete.Image = Resources.Res_GUI.Locked_20x20;
      }
      else
      {
        if (Deleted)
        {
          // A deleted row can't be renamed, even if Mutable is true.
          txtName.Enabled = false;
          this.lblDelete.Image = Resources.Res_SignalIcons.Warning_16x16;
        }
        else
        {
          txtName.Enabled = Mutable;
          this.lblDelete.Image = Resources.Res_SignalIcons.Error_16x16;
        }
      }

      if (Variable)
      {
        if (Deleted)
          ToolTip.SetToolTip(lblDelete, "Undelete parameter");
        else
          ToolTip.SetToolTip(lblDelete, "Delete parameter");

      }
      else
      {
        ToolTip.SetToolTip(lblDelete, "Parameter is fixed");
      }
    }
    #endregion

    #region events

    private void lblDelete_Click(object sender, EventArgs e)
    {
      if (!Variable)
        return;

      // Uses the field, not the Deleted setter, and redraws explicitly afterwards.
      m_deleted = !m_deleted;
      UpdateUI();
    }

    private void txtName_TextChanged(object sender, EventArgs e)
    {
      // Writes the field rather than the NickName setter, so typing does not call UpdateUI and
      // write the text back into the box.
      m_nickname = txtName.Text;
    }

    #endregion

    [System.Diagnostics.DebuggerNonUserCode]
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

    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.txtName = new TextBox();
      this.lblDelete = new Label();
      this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.SuspendLayout();
      // 
      // txtName
      // 
      this.txtName.BorderStyle = BorderStyle.FixedSingle;
      this.txtName.Dock = DockStyle.Fill;
      this.txtName.Location = new Point(0, 0);
      this.txtName.Name = "txtName";
      this.txtName.Size = new Size(210, 20);
      this.txtName.TabIndex = 1;
      this.txtName.TextChanged += new EventHandler(this.txtName_TextChanged);
      // 
      // lblDelete
      // 
      this.lblDelete.Cursor = Cursors.Hand;
      this.lblDelete.Dock = DockStyle.Right;
      this.lblDelete.Image = Resources.Res_SignalIcons.Error_16x16;
      this.lblDelete.Location = new Point(210, 0);
      this.lblDelete.Name = "lblDelete";
      this.lblDelete.Size = new Size(30, 19);
      this.lblDelete.TabIndex = 0;
      this.lblDelete.Click += new EventHandler(this.lblDelete_Click);
      // 
      // ToolTip
      // 
      this.ToolTip.AutoPopDelay = 32000;
      this.ToolTip.InitialDelay = 500;
      this.ToolTip.ReshowDelay = 100;
      // 
      // GH_VariableParamProxy
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackColor = SystemColors.Window;
      this.Controls.Add(this.txtName);
      this.Controls.Add(this.lblDelete);
      this.Name = "GH_VariableParamProxy";
      this.Padding = new Padding(0, 0, 0, 2);
      this.Size = new Size(240, 21);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
