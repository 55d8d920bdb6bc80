using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System.Diagnostics;

namespace Grasshopper.GUI.SettingsControls
{
  public partial class GH_ObjectMenuSettingsFrontEnd : System.Windows.Forms.UserControl
  {

    //UserControl overrides dispose to clean up the component list.
    [DebuggerNonUserCode()]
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

    //Required by the Windows Form Designer
    private System.ComponentModel.IContainer components;

    //NOTE: The following procedure is required by the Windows Form Designer
    //It can be modified using the Windows Form Designer.  
    //Do not modify it using the code editor.
    [DebuggerStepThrough()]
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.TableLayout = new System.Windows.Forms.TableLayoutPanel();
      this.checkShowParameterSubMenu = new System.Windows.Forms.CheckBox();
      this.IconPanel = new System.Windows.Forms.Panel();
      this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.TableLayout.SuspendLayout();
      this.SuspendLayout();
      //
      //TableLayout
      //
      this.TableLayout.ColumnCount = 2;
      this.TableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 28.0f));
      this.TableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
      this.TableLayout.Controls.Add(this.checkShowParameterSubMenu, 1, 0);
      this.TableLayout.Controls.Add(this.IconPanel, 0, 0);
      this.TableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
      this.TableLayout.Location = new System.Drawing.Point(0, 0);
      this.TableLayout.Name = "TableLayout";
      this.TableLayout.RowCount = 2;
      this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24.0f));
      this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
      this.TableLayout.Size = new System.Drawing.Size(278, 28);
      this.TableLayout.TabIndex = 2;
      //
      //checkShowParameterSubMenu
      //
      this.checkShowParameterSubMenu.Dock = System.Windows.Forms.DockStyle.Fill;
      this.checkShowParameterSubMenu.Location = new System.Drawing.Point(33, 1);
      this.checkShowParameterSubMenu.Margin = new System.Windows.Forms.Padding(5, 1, 1, 1);
      this.checkShowParameterSubMenu.Name = "checkShowParameterSubMenu";
      this.checkShowParameterSubMenu.Size = new System.Drawing.Size(244, 22);
      this.checkShowParameterSubMenu.TabIndex = 3;
      this.checkShowParameterSubMenu.Text = "Show Parameter submenus";
      this.ToolTip.SetToolTip(this.checkShowParameterSubMenu, "When checked, input and output parameter menus will be included in the component " + "menu");
      this.checkShowParameterSubMenu.UseVisualStyleBackColor = true;
      //
      //IconPanel
      //
      this.IconPanel.BackgroundImage = Grasshopper.Resources.Res_MainMenu.ComponentCascadeMenus_20x20;
      this.IconPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.IconPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.IconPanel.Location = new System.Drawing.Point(0, 0);
      this.IconPanel.Margin = new System.Windows.Forms.Padding(0);
      this.IconPanel.Name = "IconPanel";
      this.IconPanel.Size = new System.Drawing.Size(28, 24);
      this.IconPanel.TabIndex = 4;
      //
      //ToolTip
      //
      this.ToolTip.AutoPopDelay = 32000;
      this.ToolTip.InitialDelay = 500;
      this.ToolTip.ReshowDelay = 100;
      //
      //GH_ObjectMenuSettingsFrontEnd
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.TableLayout);
      this.Name = "GH_ObjectMenuSettingsFrontEnd";
      this.Size = new System.Drawing.Size(278, 28);
      this.TableLayout.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    internal System.Windows.Forms.TableLayoutPanel TableLayout;
    internal System.Windows.Forms.CheckBox checkShowParameterSubMenu
    {
      [DebuggerNonUserCode()]
      get
      {
        return withEventsField_checkShowParameterSubMenu;
      }
      [DebuggerNonUserCode()]
      set
      {
        if (withEventsField_checkShowParameterSubMenu != null)
        {
          withEventsField_checkShowParameterSubMenu.CheckedChanged -= checkShowParameterSubMenu_CheckedChanged;
        }
        withEventsField_checkShowParameterSubMenu = value;
        if (withEventsField_checkShowParameterSubMenu != null)
        {
          withEventsField_checkShowParameterSubMenu.CheckedChanged += checkShowParameterSubMenu_CheckedChanged;
        }
      }
    }
    private System.Windows.Forms.CheckBox withEventsField_checkShowParameterSubMenu;
    internal System.Windows.Forms.ToolTip ToolTip;
    internal System.Windows.Forms.Panel IconPanel;
  }
}
