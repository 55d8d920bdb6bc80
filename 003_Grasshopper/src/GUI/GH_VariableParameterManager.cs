/*
 * Dialog listing a component's parameters as GH_VariableParamProxy rows in pnlParams, with an
 * entry row below for adding new ones. Callers set Side, Component and NameConstructor and add
 * rows with AddProxy before the form loads. On Load the entry row is sized and given a suggested
 * name. Each new row is moved to child index 0, so with top docking it appears below the rows
 * already there, and Proxies reverses the collection to return rows from top to bottom. A
 * suggested name comes first from NameConstructor, then from the component's ConstructVariable,
 * and otherwise from a placeholder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

namespace Grasshopper.GUI
{
  public class GH_VariableParameterManager : Form
  {
    GH_VarParamSide m_side;
    IGH_VarParamComponent m_owner;
    IGH_ParamNameConstructor m_name_constructor = null;

    private System.ComponentModel.IContainer components = null;
    internal Panel pnlButtons;
    internal Button btnOK;
    internal Button btnCancel;
    internal TableLayoutPanel tblManager;
    internal Panel pnlParams;
    internal GH_VariableParamProxy GH_VariableParamProxy1;
    internal Panel pnlNewParam;
    internal TextBox txtNewName;
    internal Label lblAdd;
    internal GH_VariableParamProxy GH_VariableParamProxy4;
    internal GH_VariableParamProxy GH_VariableParamProxy3;
    internal GH_VariableParamProxy GH_VariableParamProxy2;

    public GH_VariableParameterManager()
    {
      this.Load += GH_VariableParameterManager_Load;
      InitializeComponent();
    }

    private void GH_VariableParameterManager_Load(object sender, EventArgs e)
    {
      GH_WindowsControlUtil.FixTextRenderingDefault(this.Controls);
      // Fits the entry row to the text box's font height plus a margin, replacing the fixed 30 set
      // in the designer code.
      tblManager.RowStyles[1].SizeType = SizeType.Absolute;
      tblManager.RowStyles[1].Height = txtNewName.Height + 8;
      // Runs here so the suggestion can check the rows and properties set before the form is
      // shown.
      SetNextParameterName();
    }

    public void ClearParameters()
    {
      // Also removes the four sample rows created in InitializeComponent; without this call they
      // stay in the list and in Proxies.
      pnlParams.Controls.Clear();
    }

    public void AddProxy(IGH_Param param, Boolean bVariable, Boolean bMutable)
    {
      var prx = new GH_VariableParamProxy();
      prx.NickName = param.NickName;
      prx.ID = param.InstanceGuid;
      prx.Variable = bVariable;
      prx.Mutable = bMutable;
      prx.Dock = DockStyle.Top;

      pnlParams.Controls.Add(prx);
      // Index 0 docks last, placing the row at the bottom of the list.
      pnlParams.Controls.SetChildIndex(prx, 0);
    }

    /// <summary>
    /// Leaves ID empty, so BlankID tells this row apart from one backed by an existing parameter.
    /// </summary>
    public void AddProxy(String sNickName, Boolean bVariable, Boolean bMutable)
    {
      var prx = new GH_VariableParamProxy();
      prx.ID = Guid.Empty;
      prx.NickName = sNickName;
      prx.Variable = bVariable;
      prx.Mutable = bMutable;
      prx.Dock = DockStyle.Top;

      pnlParams.Controls.Add(prx);
      pnlParams.Controls.SetChildIndex(prx, 0);
    }

    string NextParameterNameFromConstructor()
    {
      if (NameConstructor == null)
        return null;

      // Restarts the sequence and takes the first name that no row uses. With rows "x" and "y" and
      // a sequence x, y, z, the result is "z". An empty name ends the search with null.
      NameConstructor.Reset();
      while (true)
      {
        string next_name = NameConstructor.Next();
        if (string.IsNullOrEmpty(next_name))
          return null;

        bool collision = false;
        // Checks every row, including those marked deleted, with case-sensitive ordinal
        // comparison.
        foreach (GH_VariableParamProxy prx in pnlParams.Controls)
        {
          if (prx.NickName.Equals(next_name, StringComparison.Ordinal))
          {
            collision = true;
            break;
          }
        }

        if (!collision)
          return next_name;
      }
    }

    void SetNextParameterName()
    {
      // Try to get the next name from the constructor function.
      string next_name = NextParameterNameFromConstructor();
      if (!string.IsNullOrEmpty(next_name))
      {
        txtNewName.Text = next_name;
        txtNewName.Enabled = true;
        return;
      }

      // Fall back on the parameter the component would construct.
      if (Component != null)
      {
        // Asks for a parameter at the index just past the current rows, as if it were being
        // appended.
        var args = new GH_VarParamEventArgs(null, Side, pnlParams.Controls.Count);
        var param = Component.ConstructVariable(args);
        if (param != null && !String.IsNullOrEmpty(param.NickName))
        {
          txtNewName.Text = param.NickName;
          // A name the component marks as fixed is shown but can't be edited.
          txtNewName.Enabled = param.MutableNickName;
          return;
        }
      }

      // Give up.
      txtNewName.Text = "<name>";
      txtNewName.Enabled = true;
    }

    private void lblAdd_Click(object sender, EventArgs e)
    {
      if (String.IsNullOrEmpty(txtNewName.Text))
        return;

      // The new row is always variable, and it is mutable only if the suggested name was editable.
      AddProxy(txtNewName.Text, true, txtNewName.Enabled);
      SetNextParameterName();
    }

    private void txtNewName_TextChanged(object sender, EventArgs e)
    {
      // Stops adding a row with an empty name.
      if (txtNewName.Text.Length == 0)
        lblAdd.Enabled = false;
      else
        lblAdd.Enabled = true;
    }

    private void txtNewName_KeyDown(object sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Return:
          // Enter goes through the same path as clicking the add icon.
          lblAdd_Click(lblAdd, e);
          break;
      }
    }

    public GH_VarParamSide Side
    {
      get { return m_side; }
      set { m_side = value; }
    }
    public IGH_VarParamComponent Component
    {
      get { return m_owner; }
      set { m_owner = value; }
    }
    public IGH_ParamNameConstructor NameConstructor
    {
      set { m_name_constructor = value; }
      get { return m_name_constructor; }
    }

    public List<GH_VariableParamProxy> Proxies
    {
      get
      {
        List<GH_VariableParamProxy> rc;
        rc = new List<GH_VariableParamProxy>();
        foreach (GH_VariableParamProxy prx in pnlParams.Controls)
          rc.Add(prx);
        // Turns collection order, which is newest first, into the top-to-bottom order on screen.
        rc.Reverse();
        return rc;
      }
    }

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
      this.pnlButtons = new Panel();
      this.btnOK = new Button();
      this.btnCancel = new Button();
      this.tblManager = new TableLayoutPanel();
      this.pnlNewParam = new Panel();
      this.txtNewName = new TextBox();
      this.lblAdd = new Label();
      this.pnlParams = new Panel();
      this.GH_VariableParamProxy4 = new GH_VariableParamProxy();
      this.GH_VariableParamProxy3 = new GH_VariableParamProxy();
      this.GH_VariableParamProxy2 = new GH_VariableParamProxy();
      this.GH_VariableParamProxy1 = new GH_VariableParamProxy();
      this.pnlButtons.SuspendLayout();
      this.tblManager.SuspendLayout();
      this.pnlNewParam.SuspendLayout();
      this.pnlParams.SuspendLayout();
      this.SuspendLayout();
      // 
      // pnlButtons
      // 
      this.pnlButtons.Controls.Add(this.btnOK);
      this.pnlButtons.Controls.Add(this.btnCancel);
      this.pnlButtons.Dock = DockStyle.Bottom;
      this.pnlButtons.Location = new Point(3, 180);
      this.pnlButtons.Name = "pnlButtons";
      this.pnlButtons.Padding = new Padding(0, 16, 0, 0);
      this.pnlButtons.Size = new Size(236, 40);
      this.pnlButtons.TabIndex = 0;
      // 
      // btnOK
      // 
      this.btnOK.DialogResult = DialogResult.OK;
      this.btnOK.Dock = DockStyle.Right;
      this.btnOK.Location = new Point(76, 16);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new Size(80, 24);
      this.btnOK.TabIndex = 1;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = DialogResult.Cancel;
      this.btnCancel.Dock = DockStyle.Right;
      this.btnCancel.Location = new Point(156, 16);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new Size(80, 24);
      this.btnCancel.TabIndex = 0;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // tblManager
      // 
      this.tblManager.ColumnCount = 1;
      this.tblManager.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      this.tblManager.Controls.Add(this.pnlNewParam, 0, 1);
      this.tblManager.Controls.Add(this.pnlParams, 0, 0);
      this.tblManager.Dock = DockStyle.Fill;
      this.tblManager.Location = new Point(3, 3);
      this.tblManager.Name = "tblManager";
      this.tblManager.RowCount = 2;
      this.tblManager.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      this.tblManager.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
      this.tblManager.Size = new Size(236, 177);
      this.tblManager.TabIndex = 1;
      // 
      // pnlNewParam
      // 
      this.pnlNewParam.AutoScroll = true;
      this.pnlNewParam.BackColor = SystemColors.Window;
      this.pnlNewParam.BorderStyle = BorderStyle.Fixed3D;
      this.pnlNewParam.Controls.Add(this.txtNewName);
      this.pnlNewParam.Controls.Add(this.lblAdd);
      this.pnlNewParam.Dock = DockStyle.Fill;
      this.pnlNewParam.Location = new Point(0, 147);
      this.pnlNewParam.Margin = new Padding(0);
      this.pnlNewParam.Name = "pnlNewParam";
      this.pnlNewParam.Padding = new Padding(2, 2, 0, 2);
      this.pnlNewParam.Size = new Size(236, 30);
      this.pnlNewParam.TabIndex = 4;
      // 
      // txtNewName
      // 
      this.txtNewName.BorderStyle = BorderStyle.FixedSingle;
      this.txtNewName.Dock = DockStyle.Fill;
      this.txtNewName.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.txtNewName.Location = new Point(2, 2);
      this.txtNewName.Margin = new Padding(0, 0, 1, 0);
      this.txtNewName.Name = "txtNewName";
      this.txtNewName.Size = new Size(200, 22);
      this.txtNewName.TabIndex = 3;
      this.txtNewName.TextAlign = HorizontalAlignment.Center;
      this.txtNewName.TextChanged += new EventHandler(this.txtNewName_TextChanged);
      this.txtNewName.KeyDown += new KeyEventHandler(this.txtNewName_KeyDown);
      // 
      // lblAdd
      // 
      this.lblAdd.Cursor = Cursors.Hand;
      this.lblAdd.Dock = DockStyle.Right;
      this.lblAdd.Image = Resources.Res_SignalIcons.OK_16x16;
      this.lblAdd.Location = new Point(202, 2);
      this.lblAdd.Margin = new Padding(0);
      this.lblAdd.Name = "lblAdd";
      this.lblAdd.Size = new Size(30, 22);
      this.lblAdd.TabIndex = 2;
      this.lblAdd.Click += new EventHandler(this.lblAdd_Click);
      // 
      // pnlParams
      // 
      this.pnlParams.AutoScroll = true;
      this.pnlParams.BackColor = SystemColors.Window;
      this.pnlParams.BorderStyle = BorderStyle.Fixed3D;
      this.pnlParams.Controls.Add(this.GH_VariableParamProxy4);
      this.pnlParams.Controls.Add(this.GH_VariableParamProxy3);
      this.pnlParams.Controls.Add(this.GH_VariableParamProxy2);
      this.pnlParams.Controls.Add(this.GH_VariableParamProxy1);
      this.pnlParams.Dock = DockStyle.Fill;
      this.pnlParams.Location = new Point(0, 0);
      this.pnlParams.Margin = new Padding(0, 0, 0, 10);
      this.pnlParams.Name = "pnlParams";
      this.pnlParams.Padding = new Padding(2, 2, 0, 2);
      this.pnlParams.Size = new Size(236, 137);
      this.pnlParams.TabIndex = 3;
      // 
      // GH_VariableParamProxy4
      // 
      this.GH_VariableParamProxy4.BackColor = SystemColors.Window;
      this.GH_VariableParamProxy4.Deleted = true;
      this.GH_VariableParamProxy4.Dock = DockStyle.Top;
      this.GH_VariableParamProxy4.ID = new Guid("00000000-0000-0000-0000-000000000000");
      this.GH_VariableParamProxy4.Location = new Point(2, 68);
      this.GH_VariableParamProxy4.Mutable = true;
      this.GH_VariableParamProxy4.Name = "GH_VariableParamProxy4";
      this.GH_VariableParamProxy4.NickName = "VarParam 02";
      this.GH_VariableParamProxy4.Padding = new Padding(0, 0, 0, 2);
      this.GH_VariableParamProxy4.Size = new Size(230, 22);
      this.GH_VariableParamProxy4.TabIndex = 3;
      this.GH_VariableParamProxy4.Variable = true;
      // 
      // GH_VariableParamProxy3
      // 
      this.GH_VariableParamProxy3.BackColor = SystemColors.Window;
      this.GH_VariableParamProxy3.Deleted = false;
      this.GH_VariableParamProxy3.Dock = DockStyle.Top;
      this.GH_VariableParamProxy3.ID = new Guid("00000000-0000-0000-0000-000000000000");
      this.GH_VariableParamProxy3.Location = new Point(2, 46);
      this.GH_VariableParamProxy3.Mutable = false;
      this.GH_VariableParamProxy3.Name = "GH_VariableParamProxy3";
      this.GH_VariableParamProxy3.NickName = "VarParam 01";
      this.GH_VariableParamProxy3.Padding = new Padding(0, 0, 0, 2);
      this.GH_VariableParamProxy3.Size = new Size(230, 22);
      this.GH_VariableParamProxy3.TabIndex = 2;
      this.GH_VariableParamProxy3.Variable = true;
      // 
      // GH_VariableParamProxy2
      // 
      this.GH_VariableParamProxy2.BackColor = SystemColors.Window;
      this.GH_VariableParamProxy2.Deleted = false;
      this.GH_VariableParamProxy2.Dock = DockStyle.Top;
      this.GH_VariableParamProxy2.ID = new Guid("00000000-0000-0000-0000-000000000000");
      this.GH_VariableParamProxy2.Location = new Point(2, 24);
      this.GH_VariableParamProxy2.Mutable = true;
      this.GH_VariableParamProxy2.Name = "GH_VariableParamProxy2";
      this.GH_VariableParamProxy2.NickName = "LockedParam 02";
      this.GH_VariableParamProxy2.Padding = new Padding(0, 0, 0, 2);
      this.GH_VariableParamProxy2.Size = new Size(230, 22);
      this.GH_VariableParamProxy2.TabIndex = 1;
      this.GH_VariableParamProxy2.Variable = false;
      // 
      // GH_VariableParamProxy1
      // 
      this.GH_VariableParamProxy1.BackColor = SystemColors.Window;
      this.GH_VariableParamProxy1.Deleted = false;
      this.GH_VariableParamProxy1.Dock = DockStyle.Top;
      this.GH_VariableParamProxy1.ID = new Guid("00000000-0000-0000-0000-000000000000");
      this.GH_VariableParamProxy1.Location = new Point(2, 2);
      this.GH_VariableParamProxy1.Mutable = true;
      this.GH_VariableParamProxy1.Name = "GH_VariableParamProxy1";
      this.GH_VariableParamProxy1.NickName = "LockedParam 01";
      this.GH_VariableParamProxy1.Padding = new Padding(0, 0, 0, 2);
      this.GH_VariableParamProxy1.Size = new Size(230, 22);
      this.GH_VariableParamProxy1.TabIndex = 0;
      this.GH_VariableParamProxy1.Variable = false;
      // 
      // GH_VariableParameterManager
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(242, 223);
      this.Controls.Add(this.tblManager);
      this.Controls.Add(this.pnlButtons);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new Size(200, 220);
      this.Name = "GH_VariableParameterManager";
      this.Padding = new Padding(3);
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = SizeGripStyle.Hide;
      this.StartPosition = FormStartPosition.Manual;
      this.Text = "Variable Parameters";
      this.pnlButtons.ResumeLayout(false);
      this.tblManager.ResumeLayout(false);
      this.pnlNewParam.ResumeLayout(false);
      this.pnlNewParam.PerformLayout();
      this.pnlParams.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
