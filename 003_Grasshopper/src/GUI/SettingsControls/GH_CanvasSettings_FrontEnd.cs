/*
 * Shows one "Legacy menu" checkbox that holds the inverse of CentralSettings.CanvasRadialMenu.
 * When it is ticked, the radial canvas menu is off and the pop-up menu is used. The Load handler
 * copies the current setting into the box and then subscribes to CanvasRadialMenuChanged, and
 * HandleDestroyed unsubscribes. This way the box follows changes made elsewhere while the control
 * has a window handle. Toggling the box writes the negated value straight back to the setting.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.GUI.Ribbon;

namespace Grasshopper.GUI.SettingsControls
{
  public class GH_CanvasSettings_FrontEnd : System.Windows.Forms.UserControl
  {
    private System.ComponentModel.IContainer components;
    internal System.Windows.Forms.TableLayoutPanel TableLayoutPanel1;
    internal System.Windows.Forms.CheckBox checkLegacyMenu;
    internal System.Windows.Forms.Panel RibbonIconPanel;
    internal System.Windows.Forms.ToolTip ToolTip;

    public GH_CanvasSettings_FrontEnd ()
    {
      HandleDestroyed += GH_CanvasSettings_FrontEnd_HandleDestroyed;
      Load += GH_RibbonSettingsFrontEnd_Load;
      InitializeComponent();
    }

    void GH_RibbonSettingsFrontEnd_Load (object sender, EventArgs e)
    {
      // The first sync happens before subscribing, so the box is correct even if the setting never
      // changes while the panel is open.
      CanvasRadialMenuChanged();
      CentralSettings.CanvasRadialMenuChanged += CanvasRadialMenuChanged;
    }

    void GH_CanvasSettings_FrontEnd_HandleDestroyed (object sender, EventArgs e)
    {
      // Pairs with the subscription in the Load handler; otherwise the settings event would keep
      // calling into a control whose handle is gone.
      CentralSettings.CanvasRadialMenuChanged -= CanvasRadialMenuChanged;
    }

    private void checkLegacyMenu_CheckedChanged (object sender, EventArgs e)
    {
      // The mapping is inverted: Checked = true stores CanvasRadialMenu = false.
      CentralSettings.CanvasRadialMenu = !checkLegacyMenu.Checked;
    }

    private void CanvasRadialMenuChanged()
    {
      // Example: CanvasRadialMenu true gives Checked false. Setting Checked raises
      // checkLegacyMenu_CheckedChanged only if the value differs, and that handler then writes
      // back the same setting value.
      checkLegacyMenu.Checked = !CentralSettings.CanvasRadialMenu;
    }

    [System.Diagnostics.DebuggerNonUserCode]
    protected override void Dispose (bool disposing)
    {
      try
      {
        if (disposing && components != null)
          components.Dispose();
      }
      finally
      {
        // The finally block ensures base.Dispose runs even if disposing the container, which owns
        // the ToolTip, throws.
        base.Dispose(disposing);
      }
    }

    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent ( )
    {
      this.components = new System.ComponentModel.Container();
      this.TableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.checkLegacyMenu = new System.Windows.Forms.CheckBox();
      this.RibbonIconPanel = new System.Windows.Forms.Panel();
      this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.checkLegacyMenu.CheckedChanged += checkLegacyMenu_CheckedChanged;
      this.TableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();

      this.TableLayoutPanel1.ColumnCount = 2;
      // Uses the same icon-plus-label grid: a 28 px icon column, with the rest (244 - 28 = 216 px)
      // for the checkbox.
      this.TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 28f));
      this.TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
      this.TableLayoutPanel1.Controls.Add(this.checkLegacyMenu, 1, 0);
      this.TableLayoutPanel1.Controls.Add(this.RibbonIconPanel, 0, 0);
      this.TableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.TableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
      this.TableLayoutPanel1.Name = "TableLayoutPanel1";
      this.TableLayoutPanel1.RowCount = 4;
      // Only row 0 receives controls, and its 28 px fits inside the 33 px design height.
      this.TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28f));
      this.TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28f));
      this.TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28f));
      this.TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
      this.TableLayoutPanel1.Size = new System.Drawing.Size(244, 33);
      this.TableLayoutPanel1.TabIndex = 4;

      this.checkLegacyMenu.Dock = System.Windows.Forms.DockStyle.Fill;
      this.checkLegacyMenu.Location = new System.Drawing.Point(33, 0);
      // The 216 px column minus 5 px and 1 px margins gives the 210 px width, and x = 28 + 5 = 33.
      this.checkLegacyMenu.Margin = new System.Windows.Forms.Padding(5, 0, 1, 0);
      this.checkLegacyMenu.Name = "checkLegacyMenu";
      this.checkLegacyMenu.Size = new System.Drawing.Size(210, 28);
      this.checkLegacyMenu.TabIndex = 2;
      this.checkLegacyMenu.Text = "Legacy menu";
      this.ToolTip.SetToolTip(this.checkLegacyMenu, "Use legacy pop-up menu for the Canvas. Use this option if you don't have a middle mouse button");
      this.checkLegacyMenu.UseVisualStyleBackColor = true;

      this.RibbonIconPanel.BackgroundImage = Grasshopper.Resources.Res_MainMenu.CanvasRadialMenu_20x20;
      this.RibbonIconPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.RibbonIconPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.RibbonIconPanel.Location = new System.Drawing.Point(0, 0);
      this.RibbonIconPanel.Margin = new System.Windows.Forms.Padding(0);
      this.RibbonIconPanel.Name = "RibbonIconPanel";
      this.RibbonIconPanel.Size = new System.Drawing.Size(28, 28);
      this.RibbonIconPanel.TabIndex = 3;

      // Delays are in milliseconds: the tooltip shows after 0.5 s and hides after 32 s.
      this.ToolTip.AutoPopDelay = 32000;
      this.ToolTip.InitialDelay = 500;
      this.ToolTip.ReshowDelay = 100;

      // Font autoscaling from a 6x13 base keeps the fixed pixel layout proportional under other
      // system fonts.
      this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.TableLayoutPanel1);
      this.Name = "GH_CanvasSettings_FrontEnd";
      this.Size = new System.Drawing.Size(244, 33);
      this.TableLayoutPanel1.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
