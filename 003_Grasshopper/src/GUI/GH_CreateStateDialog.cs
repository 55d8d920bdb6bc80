/*
 * Shows a dialog that lists the document's state-aware objects as rows whose Include flag can be
 * toggled, and that checks a state name before closing with OK. AddAllDocumentObjects must run
 * before the form is shown: it stores the document and fills the panel, and Load then includes
 * every row already present. The toolbar buttons rewrite each row's Include flag through
 * StateList. The OK button reads the document's state server to warn about name clashes and
 * decides the DialogResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Parameters;

namespace Grasshopper.GUI
{
  public class GH_CreateStateDialog : Form
  {
    /// <summary>
    /// Set by AddAllDocumentObjects and read by btnOK_Click, so OK needs that call to have happened
    /// first.
    /// </summary>
    protected GH_Document m_document;

    public GH_CreateStateDialog() : base()
    {
      this.KeyDown += new KeyEventHandler(GH_CreateStateDialog_KeyDown);
      this.Load += new EventHandler(GH_CreateStateDialog_Load);

      // This call is required by the Designer.
      InitializeComponent();
    }

    private void GH_CreateStateDialog_Load(object sender, EventArgs e)
    {
      GH_WindowsControlUtil.FixTextRenderingDefault(Controls);

      // Default name is the abbreviated month, day, 24-hour hour and minute of the current time,
      // formatted with the current culture.
      txtName.Text = string.Format("{0:MMM}-{0:dd} {0:HH}:{0:mm}", DateTime.Now);
      // Raises the All button's Click, so every row present at load time starts included.
      btnAll.PerformClick();
    }

    private void GH_CreateStateDialog_KeyDown(object sender, KeyEventArgs e)
    {
      switch (e.KeyCode) {
        case Keys.Return:
          // Return goes through the OK button so the same name checks apply. KeyPreview lets the
          // form see the key before the focused child control.
          btnOK.PerformClick();
          break;
        case Keys.Escape:
        case Keys.Cancel:
          // The Cancel button's designer DialogResult is Cancel, so clicking it closes the dialog
          // without further checks.
          btnCancel.PerformClick();
          break;
      }
    }

    public void AddAllDocumentObjects(GH_Document def)
    {
      m_document = def;

      foreach (IGH_DocumentObject obj in def.Objects) {
        // Objects that are not IGH_StateAwareObject get no row. The panel is never cleared, so a
        // second call appends a second set of rows.
        if (!(obj is IGH_StateAwareObject))
          continue;
        var fe = new GH_StateObjectFrontEnd();
        fe.Dock = DockStyle.Top;
        fe.SetupObject(obj);
        pnlStateObjects.Controls.Add(fe);
      }
    }

    /// <summary>
    /// Builds a new list on every get by filtering the panel's controls, so the result follows the
    /// panel's current contents in Controls order.
    /// </summary>
    public List<GH_StateObjectFrontEnd> StateList
    {
      get
      {
        var rc = new List<GH_StateObjectFrontEnd>();

        foreach (Control fe in pnlStateObjects.Controls) {
          if (fe is GH_StateObjectFrontEnd)
            rc.Add((GH_StateObjectFrontEnd)fe);
        }
        return rc;
      }
    }

    private void btnAll_Click(object sender, EventArgs e)
    {
      foreach (GH_StateObjectFrontEnd eox in StateList) {
        eox.Include = true;
      }
    }

    private void btnNone_Click(object sender, EventArgs e)
    {
      foreach (GH_StateObjectFrontEnd eox in StateList) {
        eox.Include = false;
      }
    }

    private void btnSelected_Click(object sender, System.EventArgs e)
    {
      foreach (GH_StateObjectFrontEnd eox in StateList) {
        // Replaces each row's Include with its Selected flag, dropping whatever was chosen before.
        eox.Include = eox.Selected;
      }
    }

    private void btnInvert_Click(object sender, System.EventArgs e)
    {
      foreach (GH_StateObjectFrontEnd eox in StateList) {
        eox.Include = !eox.Include;
      }
    }

    private void btnOK_Click(object sender, System.EventArgs e)
    {
      // Returns without setting DialogResult, so the dialog stays open for the name to be entered.
      if (txtName.TextLength == 0) {
        MessageBox.Show("You must enter a State name before you can record a state", "Missing name", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        return;
      }

      GH_StateServer server = m_document.StateServer;

      for (int i = 0; i <= server.Count - 1; i++) {
        // The comparison is ordinal and so case-sensitive: "Mar-07" and "mar-07" count as
        // different names.
        if (this.txtName.Text.Equals(server[i].Name, StringComparison.Ordinal)) {
          DialogResult res = MessageBox.Show("A state with this name already exists, " + Environment.NewLine
          + "if you continue, it will be overwritten. " + Environment.NewLine
          + "Do you want to continue?", "State overwrite", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

          // Yes keeps scanning the remaining states. No or Cancel closes the dialog with Cancel,
          // so nothing is recorded.
          if (res == DialogResult.Yes) {
            continue;
          } else {
            DialogResult = DialogResult.Cancel;
            return;
          }
        }
      }
      // Reached only with a non-empty name that has no clash or whose every overwrite was
      // confirmed.
      DialogResult = DialogResult.OK;
    }

    [DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
      try {
        // Disposes the designer's component container. The finally makes base.Dispose run even if
        // that throws.
        if (disposing && components != null) {
          components.Dispose();
        }
      } finally {
        base.Dispose(disposing);
      }
    }

    #region Windows Form Designer generated code
    //Required by the Windows Form Designer
    private IContainer components;
    internal System.Windows.Forms.Panel pnlButtons;
    internal System.Windows.Forms.Button btnCancel;
    /// <summary>
    /// Each wrapped button field has a property setter that unhooks the handler from the old
    /// control and hooks it to the new one. Assigning the button in InitializeComponent is
    /// therefore what wires its Click handler, and there is only ever one subscription per button.
    /// </summary>
    private System.Windows.Forms.Button withEventsField_btnOK;
    internal System.Windows.Forms.Button btnOK {
      get { return withEventsField_btnOK; }
      set {
        if (withEventsField_btnOK != null) {
          withEventsField_btnOK.Click -= btnOK_Click;
        }
        withEventsField_btnOK = value;
        if (withEventsField_btnOK != null) {
          withEventsField_btnOK.Click += btnOK_Click;
        }
      }
    }
    internal System.Windows.Forms.ToolStrip tlbOptions;
    internal System.Windows.Forms.Panel pnlStateObjects;
    private System.Windows.Forms.ToolStripButton withEventsField_btnAll;
    internal System.Windows.Forms.ToolStripButton btnAll {
      get { return withEventsField_btnAll; }
      set {
        if (withEventsField_btnAll != null) {
          withEventsField_btnAll.Click -= btnAll_Click;
        }
        withEventsField_btnAll = value;
        if (withEventsField_btnAll != null) {
          withEventsField_btnAll.Click += btnAll_Click;
        }
      }
    }
    private System.Windows.Forms.ToolStripButton withEventsField_btnNone;
    internal System.Windows.Forms.ToolStripButton btnNone {
      get { return withEventsField_btnNone; }
      set {
        if (withEventsField_btnNone != null) {
          withEventsField_btnNone.Click -= btnNone_Click;
        }
        withEventsField_btnNone = value;
        if (withEventsField_btnNone != null) {
          withEventsField_btnNone.Click += btnNone_Click;
        }
      }
    }
    private System.Windows.Forms.ToolStripButton withEventsField_btnSelected;
    internal System.Windows.Forms.ToolStripButton btnSelected {
      get { return withEventsField_btnSelected; }
      set {
        if (withEventsField_btnSelected != null) {
          withEventsField_btnSelected.Click -= btnSelected_Click;
        }
        withEventsField_btnSelected = value;
        if (withEventsField_btnSelected != null) {
          withEventsField_btnSelected.Click += btnSelected_Click;
        }
      }
    }
    private System.Windows.Forms.ToolStripButton withEventsField_btnInvert;
    internal System.Windows.Forms.ToolStripButton btnInvert {
      get { return withEventsField_btnInvert; }
      set {
        if (withEventsField_btnInvert != null) {
          withEventsField_btnInvert.Click -= btnInvert_Click;
        }
        withEventsField_btnInvert = value;
        if (withEventsField_btnInvert != null) {
          withEventsField_btnInvert.Click += btnInvert_Click;
        }
      }
    }
    internal System.Windows.Forms.TableLayoutPanel tblName;
    internal System.Windows.Forms.Label lblName;
    internal System.Windows.Forms.TextBox txtName;

    // NOTE: The following procedure is required by the Windows Form Designer
    // It can be modified using the Windows Form Designer.  
    // Do not modify it using the code editor.
    [DebuggerStepThrough()]
    private void InitializeComponent()
    {
      this.pnlButtons = new System.Windows.Forms.Panel();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.tlbOptions = new System.Windows.Forms.ToolStrip();
      this.btnAll = new System.Windows.Forms.ToolStripButton();
      this.btnNone = new System.Windows.Forms.ToolStripButton();
      this.btnSelected = new System.Windows.Forms.ToolStripButton();
      this.btnInvert = new System.Windows.Forms.ToolStripButton();
      this.pnlStateObjects = new System.Windows.Forms.Panel();
      this.tblName = new System.Windows.Forms.TableLayoutPanel();
      this.lblName = new System.Windows.Forms.Label();
      this.txtName = new System.Windows.Forms.TextBox();
      this.pnlButtons.SuspendLayout();
      this.tlbOptions.SuspendLayout();
      this.tblName.SuspendLayout();
      this.SuspendLayout();
      //
      //pnlButtons
      //
      this.pnlButtons.Controls.Add(this.btnOK);
      this.pnlButtons.Controls.Add(this.btnCancel);
      this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.pnlButtons.Location = new System.Drawing.Point(3, 338);
      this.pnlButtons.Name = "pnlButtons";
      this.pnlButtons.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
      this.pnlButtons.Size = new System.Drawing.Size(276, 32);
      this.pnlButtons.TabIndex = 0;
      //
      //btnOK
      //
      this.btnOK.Dock = System.Windows.Forms.DockStyle.Right;
      this.btnOK.Location = new System.Drawing.Point(116, 8);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(80, 24);
      this.btnOK.TabIndex = 1;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      //
      //btnCancel
      //
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Dock = System.Windows.Forms.DockStyle.Right;
      this.btnCancel.Location = new System.Drawing.Point(196, 8);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(80, 24);
      this.btnCancel.TabIndex = 0;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      //
      //tlbOptions
      //
      this.tlbOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.tlbOptions.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.tlbOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnAll,
			this.btnNone,
			this.btnSelected,
			this.btnInvert
		});
      this.tlbOptions.Location = new System.Drawing.Point(3, 3);
      this.tlbOptions.Name = "tlbOptions";
      this.tlbOptions.Size = new System.Drawing.Size(276, 31);
      this.tlbOptions.TabIndex = 1;
      this.tlbOptions.Text = "ToolStrip1";
      //
      //btnAll
      //
      this.btnAll.Font = new System.Drawing.Font("Segoe UI", 8.25f);
      this.btnAll.Image = Grasshopper.Resources.Res_SignalIcons.OK_24x24;
      this.btnAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.btnAll.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnAll.Name = "btnAll";
      this.btnAll.Size = new System.Drawing.Size(48, 28);
      this.btnAll.Text = "All";
      //
      //btnNone
      //
      this.btnNone.Font = new System.Drawing.Font("Segoe UI", 8.25f);
      this.btnNone.Image = Grasshopper.Resources.Res_SignalIcons.Error_24x24;
      this.btnNone.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.btnNone.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnNone.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
      this.btnNone.Name = "btnNone";
      this.btnNone.Size = new System.Drawing.Size(63, 28);
      this.btnNone.Text = "None";
      //
      //btnSelected
      //
      this.btnSelected.Font = new System.Drawing.Font("Segoe UI", 8.25f);
      this.btnSelected.Image = Grasshopper.Resources.Res_SignalIcons.Info_24x24;
      this.btnSelected.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.btnSelected.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnSelected.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
      this.btnSelected.Name = "btnSelected";
      this.btnSelected.Size = new System.Drawing.Size(78, 28);
      this.btnSelected.Text = "Selected";
      //
      //btnInvert
      //
      this.btnInvert.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.btnInvert.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnInvert.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
      this.btnInvert.Name = "btnInvert";
      this.btnInvert.Size = new System.Drawing.Size(38, 28);
      this.btnInvert.Text = "Invert";
      //
      //pnlStateObjects
      //
      this.pnlStateObjects.AutoScroll = true;
      this.pnlStateObjects.BackColor = System.Drawing.SystemColors.Window;
      this.pnlStateObjects.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.pnlStateObjects.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnlStateObjects.Location = new System.Drawing.Point(3, 66);
      this.pnlStateObjects.Name = "pnlStateObjects";
      this.pnlStateObjects.Size = new System.Drawing.Size(276, 272);
      this.pnlStateObjects.TabIndex = 2;
      //
      //tblName
      //
      this.tblName.ColumnCount = 2;
      this.tblName.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80f));
      this.tblName.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
      this.tblName.Controls.Add(this.lblName, 0, 0);
      this.tblName.Controls.Add(this.txtName, 1, 0);
      this.tblName.Dock = System.Windows.Forms.DockStyle.Top;
      this.tblName.Location = new System.Drawing.Point(3, 34);
      this.tblName.Name = "tblName";
      this.tblName.RowCount = 1;
      this.tblName.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
      this.tblName.Size = new System.Drawing.Size(276, 32);
      this.tblName.TabIndex = 4;
      //
      //lblName
      //
      this.lblName.AutoSize = true;
      this.lblName.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lblName.Location = new System.Drawing.Point(0, 0);
      this.lblName.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
      this.lblName.Name = "lblName";
      this.lblName.Size = new System.Drawing.Size(80, 24);
      this.lblName.TabIndex = 0;
      this.lblName.Text = "State name";
      this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      //
      //txtName
      //
      this.txtName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.txtName.Dock = System.Windows.Forms.DockStyle.Fill;
      this.txtName.Location = new System.Drawing.Point(83, 3);
      this.txtName.Name = "txtName";
      this.txtName.Size = new System.Drawing.Size(190, 20);
      this.txtName.TabIndex = 1;
      this.txtName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      //
      //GH_CreateStateDialog
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(282, 373);
      this.Controls.Add(this.pnlStateObjects);
      this.Controls.Add(this.tblName);
      this.Controls.Add(this.tlbOptions);
      this.Controls.Add(this.pnlButtons);
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(260, 220);
      this.Name = "GH_CreateStateDialog";
      this.Padding = new System.Windows.Forms.Padding(3);
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "State Manager";
      this.pnlButtons.ResumeLayout(false);
      this.tlbOptions.ResumeLayout(false);
      this.tlbOptions.PerformLayout();
      this.tblName.ResumeLayout(false);
      this.tblName.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
