/*
 * Lets the user choose from a WinForms settings panel whether obsolete objects are marked on the
 * canvas, and keeps a checkbox and the shared CentralSettings.CanvasObsoleteTags flag in step in
 * both directions. On Load the checkbox is first set from the setting and then subscribed to
 * CanvasObsoleteTagsChanged, so changes made elsewhere flow back into it. HandleDestroyed removes
 * that subscription again. Ticking the box writes the setting and invalidates the canvas so the
 * overlay is repainted. InitializeComponent runs in the constructor, before Load can fire, so the
 * checkbox already exists when the handlers read it.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Ribbon;


namespace Grasshopper.GUI.SettingsControls
{
  public class GH_CanvasOverlaySettingsFrontEnd : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// Owns the ToolTip built in InitializeComponent, because the ToolTip is constructed with this
    /// container, so disposing it in Dispose also releases the tooltip.
    /// </summary>
    private System.ComponentModel.IContainer components;
    internal System.Windows.Forms.TableLayoutPanel TableLayout;
    internal System.Windows.Forms.CheckBox checkDisplayIncompatible;
    internal System.Windows.Forms.Panel Panel1;
    internal System.Windows.Forms.CheckBox checkDisplayObsolete;
    internal System.Windows.Forms.Panel IconLock;
    internal GH_HorizontalSeparator Separator;
    internal System.Windows.Forms.ToolTip ToolTip;

    public GH_CanvasOverlaySettingsFrontEnd ()
    {
      HandleDestroyed += GH_CanvasOverlaySettingsFrontEnd_HandleDestroyed;
      Load += GH_CanvasOverlaySettingsFrontEnd_Load;
      InitializeComponent();

      // On macOS the background is set to transparent so the hosting panel's colour shows through;
      // other platforms keep the default UserControl colour.
      if (Rhino.Runtime.HostUtils.RunningOnOSX)
        BackColor = System.Drawing.Color.Transparent;
    }

    void GH_CanvasOverlaySettingsFrontEnd_Load (object sender, EventArgs e)
    {
      // Syncing before subscribing means the box shows the current value even if no change
      // notification is ever raised while the panel is open.
      Canvas_ObsoleteTagsChanged();
      CentralSettings.CanvasObsoleteTagsChanged += Canvas_ObsoleteTagsChanged;
    }

    void GH_CanvasOverlaySettingsFrontEnd_HandleDestroyed (object sender, EventArgs e)
    {
      // Pairs with the subscription made on Load; without it the settings event would keep a
      // reference to this control and call into it after its handle is gone.
      CentralSettings.CanvasObsoleteTagsChanged -= Canvas_ObsoleteTagsChanged;
    }

    private void checkDisplayObsolete_CheckedChanged (object sender, EventArgs e)
    {
      // This also runs when Canvas_ObsoleteTagsChanged sets Checked from code, but WinForms raises
      // CheckedChanged only when the value actually differs, so echoing the setting back stops
      // once both agree.
      CentralSettings.CanvasObsoleteTags = checkDisplayObsolete.Checked;
      // Without this the canvas keeps showing the old markers until something else repaints it.
      Instances.InvalidateCanvas();
    }
    private void Canvas_ObsoleteTagsChanged ( )
    {
      // Called once on Load and then on every CanvasObsoleteTagsChanged notification.
      checkDisplayObsolete.Checked = CentralSettings.CanvasObsoleteTags;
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
        // The finally block ensures base.Dispose runs even if disposing the container throws.
        base.Dispose(disposing);
      }
    }

    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent ( )
    {
      this.components = new System.ComponentModel.Container();
      this.TableLayout = new System.Windows.Forms.TableLayoutPanel();
      this.checkDisplayIncompatible = new System.Windows.Forms.CheckBox();
      this.Panel1 = new System.Windows.Forms.Panel();
      this.checkDisplayObsolete = new System.Windows.Forms.CheckBox();
      this.IconLock = new System.Windows.Forms.Panel();
      this.Separator = new GH_HorizontalSeparator();
      this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.checkDisplayObsolete.CheckedChanged += checkDisplayObsolete_CheckedChanged;
      // Layout is suspended while rows, columns and children are configured and resumed at the
      // end, so the table is not laid out again after each step.
      this.TableLayout.SuspendLayout();
      this.SuspendLayout();

      this.TableLayout.ColumnCount = 2;
      // Column 0 is a fixed 28 px icon column, and column 1 takes the remaining width, which is
      // 300 - 28 = 272 px at the design size.
      this.TableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 28f));
      this.TableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
      // Controls.Add takes (control, column, row): row 0 holds the obsolete icon and its checkbox,
      // row 1 the separator, and row 2 Panel1 and the Display Incompatible box.
      this.TableLayout.Controls.Add(this.checkDisplayIncompatible, 1, 2);
      this.TableLayout.Controls.Add(this.Panel1, 0, 2);
      this.TableLayout.Controls.Add(this.checkDisplayObsolete, 1, 0);
      this.TableLayout.Controls.Add(this.IconLock, 0, 0);
      this.TableLayout.Controls.Add(this.Separator, 0, 1);
      this.TableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
      this.TableLayout.Location = new System.Drawing.Point(0, 0);
      this.TableLayout.Name = "TableLayout";
      this.TableLayout.RowCount = 4;
      // Row heights are 28 + 5 + 22 = 55 px, so at the 58 px design height the 100% fourth row
      // receives the remaining 3 px.
      this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28f));
      this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5f));
      this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22f));
      this.TableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
      this.TableLayout.Size = new System.Drawing.Size(300, 58);
      this.TableLayout.TabIndex = 1;

      this.checkDisplayIncompatible.Dock = System.Windows.Forms.DockStyle.Fill;
      this.checkDisplayIncompatible.Enabled = false;
      this.checkDisplayIncompatible.Location = new System.Drawing.Point(33, 33);
      // A 5 px left and 1 px right margin inside the 272 px column gives the 266 px width, and x =
      // 28 + 5 = 33.
      this.checkDisplayIncompatible.Margin = new System.Windows.Forms.Padding(5, 0, 1, 0);
      this.checkDisplayIncompatible.Name = "checkDisplayIncompatible";
      this.checkDisplayIncompatible.Size = new System.Drawing.Size(266, 22);
      this.checkDisplayIncompatible.TabIndex = 6;
      this.checkDisplayIncompatible.Text = "Display Incompatible";
      this.checkDisplayIncompatible.UseVisualStyleBackColor = true;

      this.Panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.Panel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.Panel1.Location = new System.Drawing.Point(0, 33);
      this.Panel1.Margin = new System.Windows.Forms.Padding(0);
      this.Panel1.Name = "Panel1";
      this.Panel1.Size = new System.Drawing.Size(28, 22);
      this.Panel1.TabIndex = 5;

      this.checkDisplayObsolete.Dock = System.Windows.Forms.DockStyle.Fill;
      this.checkDisplayObsolete.Location = new System.Drawing.Point(33, 0);
      this.checkDisplayObsolete.Margin = new System.Windows.Forms.Padding(5, 0, 1, 0);
      this.checkDisplayObsolete.Name = "checkDisplayObsolete";
      this.checkDisplayObsolete.Size = new System.Drawing.Size(266, 28);
      this.checkDisplayObsolete.TabIndex = 3;
      this.checkDisplayObsolete.Text = "Display Obsolete";
      this.ToolTip.SetToolTip(this.checkDisplayObsolete, "If checked, Obsolete objects will be marked as such on the canvas.");
      this.checkDisplayObsolete.UseVisualStyleBackColor = true;

      this.IconLock.BackgroundImage = Grasshopper.Resources.Res_Overlay.Obsolete_Overlay_24x24;
      this.IconLock.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.IconLock.Dock = System.Windows.Forms.DockStyle.Fill;
      this.IconLock.Location = new System.Drawing.Point(0, 0);
      this.IconLock.Margin = new System.Windows.Forms.Padding(0);
      this.IconLock.Name = "IconLock";
      this.IconLock.Size = new System.Drawing.Size(28, 28);
      this.IconLock.TabIndex = 0;

      // Spanning both columns lets the separator run across the full 300 px width, under the icon
      // as well as the label.
      this.TableLayout.SetColumnSpan(this.Separator, 2);
      this.Separator.DisplayMode = GH_SeparatorDisplay.EtchedFading;
      this.Separator.Dock = System.Windows.Forms.DockStyle.Fill;
      this.Separator.Location = new System.Drawing.Point(0, 28);
      this.Separator.Margin = new System.Windows.Forms.Padding(0);
      this.Separator.Name = "Separator";
      this.Separator.Size = new System.Drawing.Size(300, 5);
      this.Separator.TabIndex = 4;

      // Delays are in milliseconds: tooltips appear after 0.5 s and stay visible for up to 32 s.
      this.ToolTip.AutoPopDelay = 32000;
      this.ToolTip.InitialDelay = 500;
      this.ToolTip.ReshowDelay = 100;

      // Font-based autoscaling against a 6x13 reference font rescales the fixed pixel sizes above
      // when the system font differs.
      this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.TableLayout);
      this.Name = "GH_CanvasOverlaySettingsFrontEnd";
      this.Size = new System.Drawing.Size(300, 58);
      this.TableLayout.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
