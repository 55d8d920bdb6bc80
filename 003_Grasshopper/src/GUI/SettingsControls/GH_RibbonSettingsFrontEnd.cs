/*
 * Mirrors four ribbon display settings from CentralSettings into check boxes. On Load each box is
 * synced from its setting, then handlers subscribe to the matching change events so that changes
 * made elsewhere update the boxes; HandleDestroyed removes those subscriptions. Toggling a box
 * writes its setting back. For obscure components, separators and tab icons, the document editor's
 * ribbon is then laid out again and repainted, while ribbon visibility is only written.
 */
using System;
using System.Windows.Forms;
using Grasshopper.GUI.Ribbon;

using Rhino.Runtime;

namespace Grasshopper.GUI.SettingsControls
{
  public partial class GH_RibbonSettingsFrontEnd : UserControl
  {
    public GH_RibbonSettingsFrontEnd()
      : base()
    {
      Load += GH_RibbonSettingsFrontEnd_Load;
      HandleDestroyed += GH_RibbonSettingsFrontEnd_HandleDestroyed;

      #region OSX fixes
      InitializeComponent();
      if (HostUtils.RunningOnOSX)
      {
        BackColor = System.Drawing.Color.Transparent;
      }
      #endregion
    }

    void GH_RibbonSettingsFrontEnd_Load(object sender, EventArgs e)
    {
      // Each box starts unchecked, so seeding a true setting raises CheckedChanged. That writes
      // the same value back and, for three of the boxes, lays out and repaints the ribbon once
      // during Load.
      IgnoreDropDownChanged();
      DrawSeparatorsChanged();
      ShowRibbonChanged();
      DrawIconsChanged();

      CentralSettings.RibbonVisibleChanged += ShowRibbonChanged;
      CentralSettings.RibbonAllIconsChanged += IgnoreDropDownChanged;
      CentralSettings.RibbonSeparatorsChanged += DrawSeparatorsChanged;
      CentralSettings.RibbonDrawTabIconsChanged += DrawIconsChanged;
    }
    /// <summary>
    /// These static subscriptions would otherwise keep this control alive and updating after its
    /// window is gone.
    /// </summary>
    void GH_RibbonSettingsFrontEnd_HandleDestroyed(object sender, EventArgs e)
    {
      CentralSettings.RibbonVisibleChanged -= ShowRibbonChanged;
      CentralSettings.RibbonAllIconsChanged -= IgnoreDropDownChanged;
      CentralSettings.RibbonSeparatorsChanged -= DrawSeparatorsChanged;
      CentralSettings.RibbonDrawTabIconsChanged -= DrawIconsChanged;
    }

    void ShowRibbonChanged()
    {
      checkShowRibbon.Checked = CentralSettings.RibbonVisible;
    }
    void IgnoreDropDownChanged()
    {
      checkShowAll.Checked = CentralSettings.RibbonShowObscure;
    }
    void DrawSeparatorsChanged()
    {
      checkShowSeparators.Checked = CentralSettings.RibbonSeparators;
    }

    void DrawIconsChanged()
    {
      checkShowIcons.Checked = CentralSettings.RibbonDrawTabIcons;
    }

    /// <summary>
    /// Unlike the other three boxes, this one only stores the setting; it triggers no ribbon
    /// relayout or repaint.
    /// </summary>
    void checkShowRibbon_CheckedChanged(object sender, EventArgs e)
    {
      CentralSettings.RibbonVisible = checkShowRibbon.Checked;
    }

    void checkShowAll_CheckedChanged(object sender, EventArgs e)
    {
      CentralSettings.RibbonShowObscure = checkShowAll.Checked;
      // Layout runs before Refresh so that the repaint draws the newly computed arrangement rather
      // than the old one.
      Instances.DocumentEditor.Ribbon.LayoutRibbon();
      Instances.DocumentEditor.Ribbon.Refresh();
    }

    void checkShowSeparators_CheckedChanged(object sender, EventArgs e)
    {
      CentralSettings.RibbonSeparators = checkShowSeparators.Checked;
      Instances.DocumentEditor.Ribbon.LayoutRibbon();
      Instances.DocumentEditor.Ribbon.Refresh();
    }

    void checkShowIcons_CheckedChanged(object sender, EventArgs e)
    {
      CentralSettings.RibbonDrawTabIcons = checkShowIcons.Checked;
      Instances.DocumentEditor.Ribbon.LayoutRibbon();
      Instances.DocumentEditor.Ribbon.Refresh();
    }
  }
}
