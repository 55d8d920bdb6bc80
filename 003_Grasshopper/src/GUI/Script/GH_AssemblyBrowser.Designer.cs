namespace Grasshopper.GUI.Script
{
    partial class GH_AssemblyBrowser
    {
        /// <summary>
        /// The referenced assemblies fill the top (a label with an "add" link above the list), the
        /// recent and extra assemblies share a tab control below, and OK and Cancel sit at the
        /// bottom. The file icons are in the order the lists index them: dll, exe, gha, rhp, other.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.FileIcons = new System.Windows.Forms.ImageList(this.components);
            this.ReferencedPanel = new System.Windows.Forms.Panel();
            this.ReferencedLayout = new System.Windows.Forms.TableLayoutPanel();
            this.ReferencedLabel = new System.Windows.Forms.Label();
            this.AddReferenceLink = new System.Windows.Forms.LinkLabel();
            this.ReferencedList = new System.Windows.Forms.ListView();
            this.AdditionalTabs = new System.Windows.Forms.TabControl();
            this.RecentTab = new System.Windows.Forms.TabPage();
            this.ExtraTab = new System.Windows.Forms.TabPage();
            this.RecentList = new System.Windows.Forms.ListView();
            this.ExtraList = new System.Windows.Forms.ListView();
            this.pnlControls = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // FileIcons
            //
            this.FileIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.FileIcons.ImageSize = new System.Drawing.Size(32, 32);
            this.FileIcons.Images.Add(Grasshopper.Resources.Res_FileIcons.AssemblyDll_32);
            this.FileIcons.Images.Add(Grasshopper.Resources.Res_FileIcons.AssemblyExe_32);
            this.FileIcons.Images.Add(Grasshopper.Resources.Res_FileIcons.AssemblyGha_32);
            this.FileIcons.Images.Add(Grasshopper.Resources.Res_FileIcons.AssemblyRhp_32);
            this.FileIcons.Images.Add(Grasshopper.Resources.Res_FileIcons.AssemblyUnk_32);
            //
            // ReferencedLabel, AddReferenceLink
            //
            this.ReferencedLabel.AutoSize = true;
            this.ReferencedLabel.Text = "Referenced assemblies";
            this.AddReferenceLink.AutoSize = true;
            this.AddReferenceLink.Text = "Add assembly...";
            //
            // ReferencedLayout
            //
            this.ReferencedLayout.ColumnCount = 2;
            this.ReferencedLayout.RowCount = 1;
            this.ReferencedLayout.Controls.Add(this.ReferencedLabel, 0, 0);
            this.ReferencedLayout.Controls.Add(this.AddReferenceLink, 1, 0);
            this.ReferencedLayout.Dock = System.Windows.Forms.DockStyle.Top;
            this.ReferencedLayout.Height = 24;
            //
            // ReferencedList
            //
            this.ReferencedList.AllowDrop = true;
            this.ReferencedList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ReferencedList.LargeImageList = this.FileIcons;
            this.ReferencedList.SmallImageList = this.FileIcons;
            this.ReferencedList.View = System.Windows.Forms.View.Tile;
            //
            // ReferencedPanel
            //
            this.ReferencedPanel.Controls.Add(this.ReferencedList);
            this.ReferencedPanel.Controls.Add(this.ReferencedLayout);
            this.ReferencedPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            //
            // RecentList, ExtraList
            //
            this.RecentList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RecentList.LargeImageList = this.FileIcons;
            this.RecentList.SmallImageList = this.FileIcons;
            this.RecentList.View = System.Windows.Forms.View.Tile;
            this.ExtraList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ExtraList.LargeImageList = this.FileIcons;
            this.ExtraList.SmallImageList = this.FileIcons;
            this.ExtraList.View = System.Windows.Forms.View.Tile;
            //
            // RecentTab, ExtraTab
            //
            this.RecentTab.Text = "Recent";
            this.RecentTab.Controls.Add(this.RecentList);
            this.ExtraTab.Text = "Extra";
            this.ExtraTab.Controls.Add(this.ExtraList);
            //
            // AdditionalTabs
            //
            this.AdditionalTabs.Controls.Add(this.RecentTab);
            this.AdditionalTabs.Controls.Add(this.ExtraTab);
            this.AdditionalTabs.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.AdditionalTabs.Height = 200;
            //
            // btnOK, btnCancel
            //
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnOK.Text = "OK";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnCancel.Text = "Cancel";
            //
            // pnlControls
            //
            this.pnlControls.Controls.Add(this.btnOK);
            this.pnlControls.Controls.Add(this.btnCancel);
            this.pnlControls.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlControls.Height = 30;
            //
            // GH_AssemblyBrowser
            //
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(500, 550);
            this.Controls.Add(this.ReferencedPanel);
            this.Controls.Add(this.AdditionalTabs);
            this.Controls.Add(this.pnlControls);
            this.Name = "GH_AssemblyBrowser";
            this.ShowInTaskbar = false;
            this.Text = "Referenced Assemblies";
            this.ResumeLayout(false);
        }
    }
}
