/*
 * Builds a fixed-size Windows Forms dialog: a left column of three equal rows holding User,
 * Product and Release group boxes, and a Browser group on the right that spans all three rows and
 * holds a toolbar above a list view. The constructor subscribes to Load and then calls
 * InitializeComponent, which creates and lays out every control. Only the User group receives
 * input controls.
 */
using Grasshopper;
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#pragma warning disable 1591

namespace Grasshopper.GUI
{
  public class GH_AppStoreTestDialog : Form
  {
    #region members

    /// <summary>
    /// Stays null because InitializeComponent never assigns it, so Dispose skips it.
    /// </summary>
    private IContainer components;
    internal TableLayoutPanel tblLayout;
    internal GroupBox grpUser;
    internal GroupBox grpProduct;
    internal GroupBox grpRelease;
    internal GroupBox grpDatabase;
    internal TableLayoutPanel tblUser;
    internal Label lblUserName;
    internal TextBox txtUserName;
    internal TextBox txtUserPassword;
    internal Label lblUserPassword;
    internal TextBox txtUserEmail;
    internal Label lblUserEmail;
    internal Label lblAvatar;
    internal GH_IconPicker icnUserAvatar;
    internal Button btnAddUser;
    internal ToolStrip tlbBrowser;
    internal ToolStripButton btnLoadUsers;
    internal ToolStripButton btnLoadProducts;
    internal ToolStripButton btnLoadReleases;
    internal ListView lstBrowser;
    internal ToolStripButton ToolStripButton3;
    internal ToolStripButton ToolStripButton2;
    internal ToolStripButton ToolStripButton1;

    #endregion members

    public GH_AppStoreTestDialog()
    {
      this.Load += this.GH_AppStoreTestDialog_Load;
      InitializeComponent();
    }

    private void GH_AppStoreTestDialog_Load(object sender, EventArgs e)
    {
      // Runs once the form loads, after InitializeComponent has built every child control.
      GH_WindowsControlUtil.FixTextRenderingDefault(this.Controls);
    }

    private void btnAddUser_Click(object sender, EventArgs e)
    {
    }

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
        // Runs in finally so the base form is disposed even if disposing components throws.
        base.Dispose(disposing);
      }
    }

    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(GH_AppStoreTestDialog));
      this.tblLayout = new TableLayoutPanel();
      this.grpRelease = new GroupBox();
      this.grpProduct = new GroupBox();
      this.grpUser = new GroupBox();
      this.tblUser = new TableLayoutPanel();
      this.lblAvatar = new Label();
      this.txtUserEmail = new TextBox();
      this.lblUserEmail = new Label();
      this.txtUserPassword = new TextBox();
      this.lblUserPassword = new Label();
      this.lblUserName = new Label();
      this.txtUserName = new TextBox();
      this.icnUserAvatar = new GH_IconPicker();
      this.btnAddUser = new Button();
      this.grpDatabase = new GroupBox();
      this.lstBrowser = new ListView();
      this.tlbBrowser = new ToolStrip();
      this.btnLoadUsers = new ToolStripButton();
      this.btnLoadProducts = new ToolStripButton();
      this.btnLoadReleases = new ToolStripButton();
      this.ToolStripButton1 = new ToolStripButton();
      this.ToolStripButton2 = new ToolStripButton();
      this.ToolStripButton3 = new ToolStripButton();
      this.tblLayout.SuspendLayout();
      this.grpUser.SuspendLayout();
      this.tblUser.SuspendLayout();
      this.grpDatabase.SuspendLayout();
      this.tlbBrowser.SuspendLayout();
      this.SuspendLayout();
      // 
      // tblLayout
      // 
      this.tblLayout.ColumnCount = 2;
      this.tblLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 42.72152F));
      this.tblLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 57.27848F));
      this.tblLayout.Controls.Add(this.grpRelease, 0, 2);
      this.tblLayout.Controls.Add(this.grpProduct, 0, 1);
      this.tblLayout.Controls.Add(this.grpUser, 0, 0);
      this.tblLayout.Controls.Add(this.grpDatabase, 1, 0);
      this.tblLayout.Dock = DockStyle.Fill;
      this.tblLayout.Location = new Point(0, 0);
      this.tblLayout.Name = "tblLayout";
      this.tblLayout.RowCount = 3;
      this.tblLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
      this.tblLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
      this.tblLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
      this.tblLayout.Size = new Size(707, 534);
      this.tblLayout.TabIndex = 0;
      // 
      // grpRelease
      // 
      this.grpRelease.Dock = DockStyle.Fill;
      this.grpRelease.Location = new Point(3, 359);
      this.grpRelease.Name = "grpRelease";
      this.grpRelease.Size = new Size(296, 172);
      this.grpRelease.TabIndex = 2;
      this.grpRelease.TabStop = false;
      this.grpRelease.Text = "Release";
      // 
      // grpProduct
      // 
      this.grpProduct.Dock = DockStyle.Fill;
      this.grpProduct.Location = new Point(3, 181);
      this.grpProduct.Name = "grpProduct";
      this.grpProduct.Size = new Size(296, 172);
      this.grpProduct.TabIndex = 1;
      this.grpProduct.TabStop = false;
      this.grpProduct.Text = "Product";
      // 
      // grpUser
      // 
      this.grpUser.Controls.Add(this.tblUser);
      this.grpUser.Dock = DockStyle.Fill;
      this.grpUser.Location = new Point(3, 3);
      this.grpUser.Name = "grpUser";
      this.grpUser.Padding = new Padding(5);
      this.grpUser.Size = new Size(296, 172);
      this.grpUser.TabIndex = 0;
      this.grpUser.TabStop = false;
      this.grpUser.Text = "User";
      // 
      // tblUser
      // 
      this.tblUser.ColumnCount = 2;
      this.tblUser.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.71428F));
      this.tblUser.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 74.28572F));
      this.tblUser.Controls.Add(this.lblAvatar, 0, 3);
      this.tblUser.Controls.Add(this.txtUserEmail, 1, 1);
      this.tblUser.Controls.Add(this.lblUserEmail, 0, 1);
      this.tblUser.Controls.Add(this.txtUserPassword, 1, 2);
      this.tblUser.Controls.Add(this.lblUserPassword, 0, 2);
      this.tblUser.Controls.Add(this.lblUserName, 0, 0);
      this.tblUser.Controls.Add(this.txtUserName, 1, 0);
      this.tblUser.Controls.Add(this.icnUserAvatar, 1, 3);
      this.tblUser.Controls.Add(this.btnAddUser, 0, 4);
      this.tblUser.Dock = DockStyle.Fill;
      this.tblUser.Location = new Point(5, 18);
      this.tblUser.Name = "tblUser";
      this.tblUser.RowCount = 5;
      this.tblUser.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
      this.tblUser.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
      this.tblUser.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
      this.tblUser.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      this.tblUser.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
      this.tblUser.Size = new Size(286, 149);
      this.tblUser.TabIndex = 0;
      // 
      // lblAvatar
      // 
      this.lblAvatar.Dock = DockStyle.Fill;
      this.lblAvatar.Location = new Point(1, 61);
      this.lblAvatar.Margin = new Padding(1);
      this.lblAvatar.Name = "lblAvatar";
      this.lblAvatar.Size = new Size(71, 59);
      this.lblAvatar.TabIndex = 6;
      this.lblAvatar.Text = "Avatar";
      this.lblAvatar.TextAlign = ContentAlignment.MiddleRight;
      // 
      // txtUserEmail
      // 
      this.txtUserEmail.Dock = DockStyle.Fill;
      this.txtUserEmail.Location = new Point(73, 20);
      this.txtUserEmail.Margin = new Padding(0);
      this.txtUserEmail.Name = "txtUserEmail";
      this.txtUserEmail.Size = new Size(213, 20);
      this.txtUserEmail.TabIndex = 5;
      this.txtUserEmail.TextAlign = HorizontalAlignment.Center;
      // 
      // lblUserEmail
      // 
      this.lblUserEmail.Dock = DockStyle.Fill;
      this.lblUserEmail.Location = new Point(1, 21);
      this.lblUserEmail.Margin = new Padding(1);
      this.lblUserEmail.Name = "lblUserEmail";
      this.lblUserEmail.Size = new Size(71, 18);
      this.lblUserEmail.TabIndex = 4;
      this.lblUserEmail.Text = "Email";
      this.lblUserEmail.TextAlign = ContentAlignment.MiddleRight;
      // 
      // txtUserPassword
      // 
      this.txtUserPassword.Dock = DockStyle.Fill;
      this.txtUserPassword.Location = new Point(73, 40);
      this.txtUserPassword.Margin = new Padding(0);
      this.txtUserPassword.Name = "txtUserPassword";
      this.txtUserPassword.Size = new Size(213, 20);
      this.txtUserPassword.TabIndex = 3;
      this.txtUserPassword.TextAlign = HorizontalAlignment.Center;
      // 
      // lblUserPassword
      // 
      this.lblUserPassword.Dock = DockStyle.Fill;
      this.lblUserPassword.Location = new Point(1, 41);
      this.lblUserPassword.Margin = new Padding(1);
      this.lblUserPassword.Name = "lblUserPassword";
      this.lblUserPassword.Size = new Size(71, 18);
      this.lblUserPassword.TabIndex = 2;
      this.lblUserPassword.Text = "Password";
      this.lblUserPassword.TextAlign = ContentAlignment.MiddleRight;
      // 
      // lblUserName
      // 
      this.lblUserName.Dock = DockStyle.Fill;
      this.lblUserName.Location = new Point(1, 1);
      this.lblUserName.Margin = new Padding(1);
      this.lblUserName.Name = "lblUserName";
      this.lblUserName.Size = new Size(71, 18);
      this.lblUserName.TabIndex = 0;
      this.lblUserName.Text = "Name";
      this.lblUserName.TextAlign = ContentAlignment.MiddleRight;
      // 
      // txtUserName
      // 
      this.txtUserName.Dock = DockStyle.Fill;
      this.txtUserName.Location = new Point(73, 0);
      this.txtUserName.Margin = new Padding(0);
      this.txtUserName.Name = "txtUserName";
      this.txtUserName.Size = new Size(213, 20);
      this.txtUserName.TabIndex = 1;
      this.txtUserName.TextAlign = HorizontalAlignment.Center;
      // 
      // icnUserAvatar
      // 
      this.icnUserAvatar.AllowDrop = true;
      this.icnUserAvatar.BackColor = SystemColors.Window;
      this.icnUserAvatar.BorderStyle = BorderStyle.Fixed3D;
      this.icnUserAvatar.Dock = DockStyle.Fill;
      this.icnUserAvatar.Icon = (Bitmap)resources.GetObject("icnUserAvatar.Icon");
      this.icnUserAvatar.Location = new Point(73, 60);
      this.icnUserAvatar.Margin = new Padding(0);
      this.icnUserAvatar.Name = "icnUserAvatar";
      this.icnUserAvatar.Size = new Size(213, 61);
      this.icnUserAvatar.TabIndex = 7;
      // 
      // btnAddUser
      // 
      this.tblUser.SetColumnSpan(this.btnAddUser, 2);
      this.btnAddUser.Dock = DockStyle.Fill;
      this.btnAddUser.Location = new Point(0, 125);
      this.btnAddUser.Margin = new Padding(0, 4, 0, 0);
      this.btnAddUser.Name = "btnAddUser";
      this.btnAddUser.Size = new Size(286, 24);
      this.btnAddUser.TabIndex = 8;
      this.btnAddUser.Text = "Add User to the Swarm";
      this.btnAddUser.UseVisualStyleBackColor = true;
      this.btnAddUser.Click += this.btnAddUser_Click;
      // 
      // grpDatabase
      // 
      this.grpDatabase.Controls.Add(this.lstBrowser);
      this.grpDatabase.Controls.Add(this.tlbBrowser);
      this.grpDatabase.Dock = DockStyle.Fill;
      this.grpDatabase.Location = new Point(305, 3);
      this.grpDatabase.Name = "grpDatabase";
      this.tblLayout.SetRowSpan(this.grpDatabase, 3);
      this.grpDatabase.Size = new Size(399, 528);
      this.grpDatabase.TabIndex = 3;
      this.grpDatabase.TabStop = false;
      this.grpDatabase.Text = "Browser";
      // 
      // lstBrowser
      // 
      this.lstBrowser.Dock = DockStyle.Fill;
      this.lstBrowser.Location = new Point(3, 41);
      this.lstBrowser.Name = "lstBrowser";
      this.lstBrowser.Size = new Size(393, 484);
      this.lstBrowser.TabIndex = 1;
      this.lstBrowser.UseCompatibleStateImageBehavior = false;
      // 
      // tlbBrowser
      // 
      this.tlbBrowser.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.tlbBrowser.GripStyle = ToolStripGripStyle.Hidden;
      this.tlbBrowser.Items.AddRange(new ToolStripItem[] {
        this.btnLoadUsers,
        this.btnLoadProducts,
        this.ToolStripButton3,
        this.ToolStripButton2,
        this.ToolStripButton1,
        this.btnLoadReleases});
      this.tlbBrowser.Location = new Point(3, 16);
      this.tlbBrowser.Name = "tlbBrowser";
      this.tlbBrowser.RenderMode = ToolStripRenderMode.System;
      this.tlbBrowser.Size = new Size(393, 25);
      this.tlbBrowser.TabIndex = 0;
      this.tlbBrowser.Text = "Browser Tools";
      // 
      // btnLoadUsers
      // 
      this.btnLoadUsers.ImageScaling = ToolStripItemImageScaling.None;
      this.btnLoadUsers.ImageTransparentColor = Color.Magenta;
      this.btnLoadUsers.Name = "btnLoadUsers";
      this.btnLoadUsers.Size = new Size(65, 22);
      this.btnLoadUsers.Text = "Load Users";
      // 
      // btnLoadProducts
      // 
      this.btnLoadProducts.ImageScaling = ToolStripItemImageScaling.None;
      this.btnLoadProducts.ImageTransparentColor = Color.Magenta;
      this.btnLoadProducts.Name = "btnLoadProducts";
      this.btnLoadProducts.Size = new Size(80, 22);
      this.btnLoadProducts.Text = "Load Products";
      // 
      // btnLoadReleases
      // 
      this.btnLoadReleases.ImageScaling = ToolStripItemImageScaling.None;
      this.btnLoadReleases.ImageTransparentColor = Color.Magenta;
      this.btnLoadReleases.Name = "btnLoadReleases";
      this.btnLoadReleases.Size = new Size(82, 17);
      this.btnLoadReleases.Text = "Load Releases";
      // 
      // ToolStripButton1
      // 
      this.ToolStripButton1.ImageScaling = ToolStripItemImageScaling.None;
      this.ToolStripButton1.ImageTransparentColor = Color.Magenta;
      this.ToolStripButton1.Name = "ToolStripButton1";
      this.ToolStripButton1.Size = new Size(65, 22);
      this.ToolStripButton1.Text = "Load Users";
      // 
      // ToolStripButton2
      // 
      this.ToolStripButton2.ImageScaling = ToolStripItemImageScaling.None;
      this.ToolStripButton2.ImageTransparentColor = Color.Magenta;
      this.ToolStripButton2.Name = "ToolStripButton2";
      this.ToolStripButton2.Size = new Size(80, 22);
      this.ToolStripButton2.Text = "Load Products";
      // 
      // ToolStripButton3
      // 
      this.ToolStripButton3.ImageScaling = ToolStripItemImageScaling.None;
      this.ToolStripButton3.ImageTransparentColor = Color.Magenta;
      this.ToolStripButton3.Name = "ToolStripButton3";
      this.ToolStripButton3.Size = new Size(82, 22);
      this.ToolStripButton3.Text = "Load Releases";
      // 
      // GH_AppStoreTestDialog
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(707, 534);
      this.Controls.Add(this.tblLayout);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "GH_AppStoreTestDialog";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = SizeGripStyle.Hide;
      this.Text = "StabAtGrassApp";
      this.tblLayout.ResumeLayout(false);
      this.grpUser.ResumeLayout(false);
      this.tblUser.ResumeLayout(false);
      this.tblUser.PerformLayout();
      this.grpDatabase.ResumeLayout(false);
      this.grpDatabase.PerformLayout();
      this.tlbBrowser.ResumeLayout(false);
      this.tlbBrowser.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}

#pragma warning restore 1591
