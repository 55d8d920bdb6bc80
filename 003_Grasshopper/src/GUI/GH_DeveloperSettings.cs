/*
 * Shows a modal dialog that returns true on OK and false on Cancel. It holds a COFF loading
 * checkbox and a panel of folder browser rows. On Load, the checkbox is read from the
 * "Assemblies:COFF" setting and the panel is filled from Folders.CustomAssemblyFolders. The Valid
 * Folders toggle switches the panel between editable custom rows and disabled rows built from
 * Folders.AssemblyFolders, and it saves the custom list before switching. OK stores the checkbox
 * value and, unless the read-only list is showing, writes each enabled row's path back as the
 * custom folders.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Eto.Forms;
using Eto.Drawing;
using Rhino.UI;
using Rhino.Geometry;

namespace Grasshopper.GUI
{
    public class GH_DeveloperSettings : Dialog<bool>
    {
        private Button _okButton;
        internal Button btnCancel;
        internal GroupBox grpLoadingSettings;
        internal CheckBox chkLoadCOFFImages;
        internal Label lblCOFFInfo;
        internal GroupBox grpAssemblyFolders;
        internal StackLayout pnlFolders;
        private Button _addFolderButton;
        private CheckBox _showLoadFoldersButton;

        public GH_DeveloperSettings()
        {
            // This is subscribed before the layout is built, so when the dialog loads the stored
            // value replaces the default of true set in InitializeComponent.
            Load += GH_DeveloperSettings_Load;
            InitializeComponent();
        }

        internal Button OkButton
        {
            get { return _okButton; }
            set
            {
                // The handler is unhooked from any previous button before the new one is stored,
                // so a replaced button stops saving settings. The setter hooks the save handler
                // when the button is assigned, which is before InitializeComponent attaches the
                // Close lambda.
                if (_okButton != null)
                    _okButton.Click -= OkButton_Click;
                _okButton = value;
                if (_okButton != null)
                    _okButton.Click += OkButton_Click;
            }
        }
        internal Button AddFolderButton
        {
            get { return _addFolderButton; }
            set
            {
                if (_addFolderButton != null)
                    _addFolderButton.Click -= AddFolderButton_Click;
                _addFolderButton = value;
                if (_addFolderButton != null)
                    _addFolderButton.Click += AddFolderButton_Click;
            }
        }
        internal CheckBox ShowLoadFoldersButton
        {
            get { return _showLoadFoldersButton; }
            set
            {
                if (_showLoadFoldersButton != null)
                    _showLoadFoldersButton.CheckedChanged -= ShowLoadFoldersButton_CheckedChanged;
                _showLoadFoldersButton = value;
                if (_showLoadFoldersButton != null)
                    _showLoadFoldersButton.CheckedChanged += ShowLoadFoldersButton_CheckedChanged;
            }
        }

        private void GH_DeveloperSettings_Load(object sender, System.EventArgs e)
        {
            chkLoadCOFFImages.Checked = Instances.Settings.GetValue("Assemblies:COFF", true);
            LoadCustomFolders();
        }
        private void SaveCustomFolders()
        {
            var folders = new List<string>();
            foreach (var itm in pnlFolders.Items.Select(r => r.Control))
            {
                // Disabled rows are the read-only entries from LoadValidFolders, so they are never
                // written back as custom folders.
                if (!itm.Enabled)
                    continue;
                // The cast relies on every panel item being a GH_FolderPathBrowser, which holds
                // for all three places that add items.
                var browser = (GH_FolderPathBrowser)itm;
                folders.Add(browser.Path);
            }

            Folders.CustomAssemblyFolders= folders;
        }
        private void LoadCustomFolders()
        {
            // Layout is suspended while the panel is cleared and refilled, and the rows are
            // recoloured before layout resumes.
            pnlFolders.SuspendLayout();
            pnlFolders.Items.Clear();
            var folders = Folders.CustomAssemblyFolders;

            for (int i = 0; i < folders.Count; i++)
            {
                var browser = new GH_FolderPathBrowser() { Path = folders[i], BrowseText = "Set a Grasshopper component library search path." };
                pnlFolders.Items.Add(browser);
            }

            ColourFolderList();
            pnlFolders.ResumeLayout();
        }
        private void LoadValidFolders()
        {
            pnlFolders.SuspendLayout();
            pnlFolders.Items.Clear();
            var folders = Folders.AssemblyFolders;

            for (int i = 0; i < folders.Count; i++)
            {
                // Rows are disabled and have no browse text, which makes them read-only and makes
                // SaveCustomFolders skip them.
                var browser = new GH_FolderPathBrowser() { Path = folders[i].Folder, BrowseText = string.Empty, Enabled = false };
                pnlFolders.Items.Add(browser);

            }
            ColourFolderList();
            pnlFolders.ResumeLayout();
        }
        private void ColourFolderList()
        {
            for (int i = 0; i < pnlFolders.Items.Count; i++)
            {
                // Row colours alternate by index: i = 0 gives -0 % 2 = 0 and the lighter grey,
                // while i = 1 gives -1 % 2 = -1 and the bluish shade.
                if (-i % 2 == 0)
                    pnlFolders.Items[i].Control.BackgroundColor = Color.FromArgb(240, 240, 240, 255);
                else
                    pnlFolders.Items[i].Control.BackgroundColor = Color.FromArgb(220, 220, 240, 255);
            }
        }

        #region Events
        private void AddFolderButton_Click(object sender, System.EventArgs e)
        {
            // While the valid list is showing, no row is added and the button is disabled instead.
            if (ShowLoadFoldersButton.Checked == true)
            {
                AddFolderButton.Enabled = false;
                return;
            }

            var browser = new GH_FolderPathBrowser() { Path = string.Empty, BrowseText = "Set a Grasshopper component library search path." };
            pnlFolders.Items.Add(browser);
            ColourFolderList();
        }
        private void OkButton_Click(object sender, System.EventArgs e)
        {
            Instances.Settings.SetValue("Assemblies:COFF", chkLoadCOFFImages.Checked == true);

            // In valid-folder mode the custom list was already saved when the toggle was checked,
            // and the panel now holds only disabled rows.
            if (ShowLoadFoldersButton.Checked == false)
            {
                SaveCustomFolders();
            }
        }
        private void ShowLoadFoldersButton_CheckedChanged(object sender, System.EventArgs e)
        {
            if (ShowLoadFoldersButton.Checked == true)
            {
                AddFolderButton.Enabled = false;
                // The editable rows must be saved before LoadValidFolders clears the panel, or
                // unsaved edits would be lost. Unchecking reloads this saved list.
                SaveCustomFolders();
                LoadValidFolders();
                return;
            }
            else
            {
                AddFolderButton.Enabled = true;
                LoadCustomFolders();
                return;
            }

        }
        #endregion

        #region Layout
        private void InitializeComponent()
        {
            OkButton = new Button();
            btnCancel = new Button();
            grpLoadingSettings = new GroupBox();
            lblCOFFInfo = new Label();
            chkLoadCOFFImages = new CheckBox();
            grpAssemblyFolders = new GroupBox();
            AddFolderButton = new Button();
            ShowLoadFoldersButton = new CheckBox();
            pnlFolders = new StackLayout() { HorizontalContentAlignment = HorizontalAlignment.Stretch };

            OkButton.Click += (sender, e) => Close(true);
            OkButton.Text = "OK";

            btnCancel.Click += (sender, e) => Close(false);
            btnCancel.Text = "Cancel";

            grpLoadingSettings.Content = new TableLayout(new TableRow[] { chkLoadCOFFImages, lblCOFFInfo }) { Spacing = new Size(5, 5) };
            grpLoadingSettings.Padding = new Padding(8);
            grpLoadingSettings.Size = new Size(582, 90);
            grpLoadingSettings.Text = "Assembly Loading";

            lblCOFFInfo.TextColor = System.Drawing.SystemColors.ControlDark.ToEto();
            lblCOFFInfo.Size = new Size(566, -1);
            lblCOFFInfo.TabIndex = 1;
            lblCOFFInfo.Text = "While debugging custom component libraries, disable this option in order to hit breakpoints in your code.\r\nBy default, COFF loading is enabled since it improves path fidelity and circumvents certain non-administrator issues.";

            chkLoadCOFFImages.Checked = true;
            chkLoadCOFFImages.Text = "Memory load *.GHA assemblies using COFF byte arrays";

            grpAssemblyFolders.Content = new StackLayout()
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Items =
                {
                    TableLayout.Horizontal(new TableCell[] { AddFolderButton, null, ShowLoadFoldersButton }),
                    new StackLayoutItem(new Scrollable() { Content = pnlFolders }, true)
                }
            };
            grpAssemblyFolders.Padding = new Padding(8);
            grpAssemblyFolders.Text = "Library Folders";

            AddFolderButton.Image = EtoResources.Res_GuiIcons.Open_Toolbar_Active_20x20;
            AddFolderButton.Text = "Add Folder";

            ShowLoadFoldersButton.Text = "Valid Folders";
            ShowLoadFoldersButton.ToolTip = "View all folder that are actually loaded";

            MinimumSize = new Size(600, 400);
            Padding = new Padding(5);
            Title = "Grasshopper Developer settings";
            Resizable = true;
            Content = new StackLayout()
            {
                Spacing = 10,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Items =
                {
                    grpLoadingSettings,
                    new StackLayoutItem(grpAssemblyFolders, true),
                    TableLayout.Horizontal(5, new TableCell[] { null, OkButton, btnCancel })
                }
            };
            DefaultButton = OkButton;
            AbortButton = btnCancel;
        }
        #endregion
    }
}
