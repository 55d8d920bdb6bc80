namespace Grasshopper.GUI.SettingsControls
{
  partial class GH_RibbonSettingsFrontEnd
  {
    private System.ComponentModel.IContainer components;
    internal System.Windows.Forms.CheckBox checkShowAll;
    internal System.Windows.Forms.CheckBox checkShowSeparators;
    internal System.Windows.Forms.CheckBox checkShowRibbon;
    internal System.Windows.Forms.ToolTip ToolTip;
    internal System.Windows.Forms.TableLayoutPanel TableLayoutPanel1;
    internal System.Windows.Forms.Panel RibbonIconPanel;
    internal System.Windows.Forms.Panel ShowAllIconPanel;
    internal System.Windows.Forms.Panel SeparatorIconPanel;
    internal System.Windows.Forms.Panel IconIconPanel;
    internal System.Windows.Forms.CheckBox checkShowIcons;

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
      checkShowAll = new System.Windows.Forms.CheckBox();
      checkShowSeparators = new System.Windows.Forms.CheckBox();
      checkShowRibbon = new System.Windows.Forms.CheckBox();
      ToolTip = new System.Windows.Forms.ToolTip(components);
      checkShowIcons = new System.Windows.Forms.CheckBox();
      TableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      IconIconPanel = new System.Windows.Forms.Panel();
      ShowAllIconPanel = new System.Windows.Forms.Panel();
      SeparatorIconPanel = new System.Windows.Forms.Panel();
      RibbonIconPanel = new System.Windows.Forms.Panel();
      TableLayoutPanel1.SuspendLayout();
      SuspendLayout();
      //
      // checkShowAll
      //
      checkShowAll.Dock = System.Windows.Forms.DockStyle.Fill;
      checkShowAll.Location = new System.Drawing.Point(33, 84);
      checkShowAll.Margin = new System.Windows.Forms.Padding(5, 0, 1, 0);
      checkShowAll.Name = "checkShowAll";
      checkShowAll.Size = new System.Drawing.Size(180, 28);
      checkShowAll.TabIndex = 0;
      checkShowAll.Text = "Show obscure components";
      ToolTip.SetToolTip(checkShowAll, "Show obscure components on the top level panels");
      checkShowAll.UseVisualStyleBackColor = true;
      checkShowAll.CheckedChanged += checkShowAll_CheckedChanged;
      //
      // checkShowSeparators
      //
      checkShowSeparators.Dock = System.Windows.Forms.DockStyle.Fill;
      checkShowSeparators.Location = new System.Drawing.Point(33, 56);
      checkShowSeparators.Margin = new System.Windows.Forms.Padding(5, 0, 1, 0);
      checkShowSeparators.Name = "checkShowSeparators";
      checkShowSeparators.Size = new System.Drawing.Size(180, 28);
      checkShowSeparators.TabIndex = 1;
      checkShowSeparators.Text = "Show icon separators";
      ToolTip.SetToolTip(checkShowSeparators, "Display separators between icon groups");
      checkShowSeparators.UseVisualStyleBackColor = true;
      checkShowSeparators.CheckedChanged += checkShowSeparators_CheckedChanged;
      //
      // checkShowRibbon
      //
      checkShowRibbon.Dock = System.Windows.Forms.DockStyle.Fill;
      checkShowRibbon.Location = new System.Drawing.Point(33, 0);
      checkShowRibbon.Margin = new System.Windows.Forms.Padding(5, 0, 1, 0);
      checkShowRibbon.Name = "checkShowRibbon";
      checkShowRibbon.Size = new System.Drawing.Size(180, 28);
      checkShowRibbon.TabIndex = 2;
      checkShowRibbon.Text = "Show component tabs";
      ToolTip.SetToolTip(checkShowRibbon, "Show the component tabs");
      checkShowRibbon.UseVisualStyleBackColor = true;
      checkShowRibbon.CheckedChanged += checkShowRibbon_CheckedChanged;
      //
      // ToolTip
      //
      ToolTip.AutoPopDelay = 32000;
      ToolTip.InitialDelay = 500;
      ToolTip.ReshowDelay = 100;
      //
      // checkShowIcons
      //
      checkShowIcons.Dock = System.Windows.Forms.DockStyle.Fill;
      checkShowIcons.Location = new System.Drawing.Point(33, 28);
      checkShowIcons.Margin = new System.Windows.Forms.Padding(5, 0, 1, 0);
      checkShowIcons.Name = "checkShowIcons";
      checkShowIcons.Size = new System.Drawing.Size(180, 28);
      checkShowIcons.TabIndex = 7;
      checkShowIcons.Text = "Show tab icons";
      ToolTip.SetToolTip(checkShowIcons, "Show the component tabs");
      checkShowIcons.UseVisualStyleBackColor = true;
      checkShowIcons.CheckedChanged += checkShowIcons_CheckedChanged;
      //
      // TableLayoutPanel1
      //
      TableLayoutPanel1.ColumnCount = 2;
      TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 28f));
      TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
      TableLayoutPanel1.Controls.Add(checkShowIcons, 1, 1);
      TableLayoutPanel1.Controls.Add(IconIconPanel, 0, 1);
      TableLayoutPanel1.Controls.Add(ShowAllIconPanel, 0, 3);
      TableLayoutPanel1.Controls.Add(SeparatorIconPanel, 0, 2);
      TableLayoutPanel1.Controls.Add(checkShowSeparators, 1, 2);
      TableLayoutPanel1.Controls.Add(checkShowRibbon, 1, 0);
      TableLayoutPanel1.Controls.Add(checkShowAll, 1, 3);
      TableLayoutPanel1.Controls.Add(RibbonIconPanel, 0, 0);
      TableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      TableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
      TableLayoutPanel1.Name = "TableLayoutPanel1";
      TableLayoutPanel1.RowCount = 5;
      TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28f));
      TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28f));
      TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28f));
      TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28f));
      TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
      TableLayoutPanel1.Size = new System.Drawing.Size(214, 114);
      TableLayoutPanel1.TabIndex = 3;
      //
      // IconIconPanel
      //
      IconIconPanel.BackgroundImage = Grasshopper.Resources.Res_CategoryIcons.Category_Params_16x16;
      IconIconPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      IconIconPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      IconIconPanel.Location = new System.Drawing.Point(0, 28);
      IconIconPanel.Margin = new System.Windows.Forms.Padding(0);
      IconIconPanel.Name = "IconIconPanel";
      IconIconPanel.Size = new System.Drawing.Size(28, 28);
      IconIconPanel.TabIndex = 6;
      //
      // ShowAllIconPanel
      //
      ShowAllIconPanel.BackgroundImage = Grasshopper.Resources.Res_MainMenu.ShowAllComponents_20x20;
      ShowAllIconPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      ShowAllIconPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      ShowAllIconPanel.Location = new System.Drawing.Point(0, 84);
      ShowAllIconPanel.Margin = new System.Windows.Forms.Padding(0);
      ShowAllIconPanel.Name = "ShowAllIconPanel";
      ShowAllIconPanel.Size = new System.Drawing.Size(28, 28);
      ShowAllIconPanel.TabIndex = 5;
      //
      // SeparatorIconPanel
      //
      SeparatorIconPanel.BackgroundImage = Grasshopper.Resources.Res_MainMenu.ExposureSeparators_20x20;
      SeparatorIconPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      SeparatorIconPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      SeparatorIconPanel.Location = new System.Drawing.Point(0, 56);
      SeparatorIconPanel.Margin = new System.Windows.Forms.Padding(0);
      SeparatorIconPanel.Name = "SeparatorIconPanel";
      SeparatorIconPanel.Size = new System.Drawing.Size(28, 28);
      SeparatorIconPanel.TabIndex = 4;
      //
      // RibbonIconPanel
      //
      RibbonIconPanel.BackgroundImage = Grasshopper.Resources.Res_MainMenu.ComponentTabs_20x20;
      RibbonIconPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      RibbonIconPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      RibbonIconPanel.Location = new System.Drawing.Point(0, 0);
      RibbonIconPanel.Margin = new System.Windows.Forms.Padding(0);
      RibbonIconPanel.Name = "RibbonIconPanel";
      RibbonIconPanel.Size = new System.Drawing.Size(28, 28);
      RibbonIconPanel.TabIndex = 3;
      //
      // GH_RibbonSettingsFrontEnd
      //
      AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      Controls.Add(TableLayoutPanel1);
      Name = "GH_RibbonSettingsFrontEnd";
      Size = new System.Drawing.Size(214, 114);
      TableLayoutPanel1.ResumeLayout(false);
      ResumeLayout(false);
    }
  }
}
