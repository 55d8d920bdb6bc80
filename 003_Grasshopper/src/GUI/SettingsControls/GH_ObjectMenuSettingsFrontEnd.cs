/*
 * Binds one checkbox to the CentralSettings.ComponentCascadeMenus flag in both directions. Ticking
 * the box writes the flag, and the flag's change event sets the box again. Load subscribes and
 * syncs once, and Disposed drops the static subscription so the control is not kept alive.
 */
using System;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Canvas;

using System.Drawing;
using Rhino.Runtime;
using Drawing = System.Drawing;

namespace Grasshopper.GUI.SettingsControls
{
  public partial class GH_ObjectMenuSettingsFrontEnd : UserControl
  {
    public GH_ObjectMenuSettingsFrontEnd()
      : base()
    {
      Disposed += new EventHandler(GH_ObjectMenuSettingsFrontEnd_Disposed);
      this.Load += new EventHandler(GH_ObjectMenuSettingsFrontEnd_Load);
      InitializeComponent();
      if (HostUtils.RunningOnOSX) this.BackColor = Drawing.Color.Transparent;
    }

    void GH_ObjectMenuSettingsFrontEnd_Load(object sender, EventArgs e)
    {
      CentralSettings.ComponentCascadeMenusChanged += ComponentCascadeMenuChanged;
      // Initial sync so the box reflects the current setting before any change event arrives.
      ComponentCascadeMenuChanged();
    }

    void GH_ObjectMenuSettingsFrontEnd_Disposed(object sender, EventArgs e)
    {
      CentralSettings.ComponentCascadeMenusChanged -= ComponentCascadeMenuChanged;
    }

    private void checkShowParameterSubMenu_CheckedChanged(object sender, EventArgs e)
    {
      CentralSettings.ComponentCascadeMenus = checkShowParameterSubMenu.Checked;
    }

    private void ComponentCascadeMenuChanged()
    {
      // Assigning an unchanged Checked value raises no CheckedChanged, so a write from the box
      // does not echo back again.
      checkShowParameterSubMenu.Checked = CentralSettings.ComponentCascadeMenus;
    }
  }
}
