namespace Grasshopper.GUI.SettingsControls
{
    partial class GH_RecentFilesSettingsFrontEnd
    {
        private System.ComponentModel.IContainer components;
        internal GH_DigitScroller RecentCount;
        internal GH_HorizontalSeparator GH_HorizontalSeparator1;
        internal System.Windows.Forms.TableLayoutPanel ButtonTable;
        internal System.Windows.Forms.Button RemoveMissingFiles;
        internal System.Windows.Forms.Button RemoveAllFiles;
        internal System.Windows.Forms.ToolTip ToolTip;
        internal System.Windows.Forms.Label InfoLabel;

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
            components = new System.ComponentModel.Container();
            RecentCount = new GH_DigitScroller();
            GH_HorizontalSeparator1 = new GH_HorizontalSeparator();
            ButtonTable = new System.Windows.Forms.TableLayoutPanel();
            RemoveAllFiles = new System.Windows.Forms.Button();
            RemoveMissingFiles = new System.Windows.Forms.Button();
            ToolTip = new System.Windows.Forms.ToolTip(components);
            InfoLabel = new System.Windows.Forms.Label();
            ButtonTable.SuspendLayout();
            SuspendLayout();
            //
            // RecentCount
            //
            RecentCount.AllowRadixDrag = false;
            RecentCount.AllowTextInput = true;
            RecentCount.DecimalPlaces = 0;
            RecentCount.Digits = 4;
            RecentCount.Dock = System.Windows.Forms.DockStyle.Top;
            RecentCount.Location = new System.Drawing.Point(0, 0);
            RecentCount.Margin = new System.Windows.Forms.Padding(0);
            RecentCount.MaximumValue = new decimal(new int[] { 1000, 0, 0, 0 });
            RecentCount.MinimumValue = new decimal(new int[] { 0, 0, 0, 0 });
            RecentCount.Name = "RecentCount";
            RecentCount.Prefix = "Show";
            RecentCount.Radix = -1;
            RecentCount.ShowTextInputOnDoubleClick = true;
            RecentCount.ShowTextInputOnKeyDown = true;
            RecentCount.Size = new System.Drawing.Size(288, 22);
            RecentCount.Suffix = "recently used files";
            RecentCount.TabIndex = 2;
            ToolTip.SetToolTip(RecentCount, "Set how many of the remembered Recent Files are visible in the menu");
            RecentCount.Value = new decimal(new int[] { 100, 0, 0, 0 });
            RecentCount.ValueChanged += RecentCount_ValueChanged;
            //
            // GH_HorizontalSeparator1
            //
            GH_HorizontalSeparator1.DisplayMode = GH_SeparatorDisplay.EtchedFading;
            GH_HorizontalSeparator1.Dock = System.Windows.Forms.DockStyle.Top;
            GH_HorizontalSeparator1.Location = new System.Drawing.Point(0, 48);
            GH_HorizontalSeparator1.Margin = new System.Windows.Forms.Padding(0);
            GH_HorizontalSeparator1.Name = "GH_HorizontalSeparator1";
            GH_HorizontalSeparator1.Size = new System.Drawing.Size(288, 10);
            GH_HorizontalSeparator1.TabIndex = 3;
            //
            // ButtonTable
            //
            ButtonTable.ColumnCount = 1;
            ButtonTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50f));
            ButtonTable.Controls.Add(RemoveAllFiles, 0, 1);
            ButtonTable.Controls.Add(RemoveMissingFiles, 0, 0);
            ButtonTable.Dock = System.Windows.Forms.DockStyle.Top;
            ButtonTable.Location = new System.Drawing.Point(0, 58);
            ButtonTable.Name = "ButtonTable";
            ButtonTable.RowCount = 2;
            ButtonTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50f));
            ButtonTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50f));
            ButtonTable.Size = new System.Drawing.Size(288, 55);
            ButtonTable.TabIndex = 4;
            //
            // RemoveAllFiles
            //
            RemoveAllFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            RemoveAllFiles.Location = new System.Drawing.Point(1, 28);
            RemoveAllFiles.Margin = new System.Windows.Forms.Padding(1);
            RemoveAllFiles.Name = "RemoveAllFiles";
            RemoveAllFiles.Size = new System.Drawing.Size(286, 26);
            RemoveAllFiles.TabIndex = 1;
            RemoveAllFiles.Text = "Remove all files";
            ToolTip.SetToolTip(RemoveAllFiles, "Clear the entire Recent Files list");
            RemoveAllFiles.UseVisualStyleBackColor = true;
            RemoveAllFiles.Click += RemoveAllFiles_Click;
            //
            // RemoveMissingFiles
            //
            RemoveMissingFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            RemoveMissingFiles.Location = new System.Drawing.Point(1, 1);
            RemoveMissingFiles.Margin = new System.Windows.Forms.Padding(1);
            RemoveMissingFiles.Name = "RemoveMissingFiles";
            RemoveMissingFiles.Size = new System.Drawing.Size(286, 25);
            RemoveMissingFiles.TabIndex = 0;
            RemoveMissingFiles.Text = "Remove missing files";
            ToolTip.SetToolTip(RemoveMissingFiles, "Remove all files from the Recent Files list that no longer exist on the disk");
            RemoveMissingFiles.UseVisualStyleBackColor = true;
            RemoveMissingFiles.Click += RemoveMissingFiles_Click;
            //
            // ToolTip
            //
            ToolTip.AutoPopDelay = 32000;
            ToolTip.InitialDelay = 500;
            ToolTip.ReshowDelay = 100;
            //
            // InfoLabel
            //
            InfoLabel.Dock = System.Windows.Forms.DockStyle.Top;
            InfoLabel.ForeColor = System.Drawing.SystemColors.ControlDark;
            InfoLabel.Location = new System.Drawing.Point(0, 22);
            InfoLabel.Name = "InfoLabel";
            InfoLabel.Size = new System.Drawing.Size(288, 26);
            InfoLabel.TabIndex = 5;
            InfoLabel.Text = "---";
            InfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // GH_RecentFilesSettingsFrontEnd
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(ButtonTable);
            Controls.Add(GH_HorizontalSeparator1);
            Controls.Add(InfoLabel);
            Controls.Add(RecentCount);
            Name = "GH_RecentFilesSettingsFrontEnd";
            Size = new System.Drawing.Size(288, 115);
            ButtonTable.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
