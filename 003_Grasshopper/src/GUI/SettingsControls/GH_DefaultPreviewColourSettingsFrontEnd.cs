/*
 * Keeps two colour swatches in two-way sync with the document-wide default preview colours for
 * unselected and selected geometry. Load seeds both swatches from GH_Document, subscribes to its
 * static change events and to the template-file event, and UnLoad removes those subscriptions. A
 * right click on a swatch opens a colour-picker menu that sets that swatch's colour, and the
 * swatch's ColourChanged handler then stores the colour as the new default. A warning row is
 * visible while a template file is assigned, and its tooltip explains that these settings are then
 * ignored.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;

using System.Drawing;
using Eto.Forms;
using Eto.Drawing;

namespace Grasshopper.GUI.SettingsControls
{
  public partial class GH_DefaultPreviewColourSettingsFrontEnd : Eto.Forms.Panel
  {
    public GH_DefaultPreviewColourSettingsFrontEnd()
      : base()
    {
      // The GH_Document and CentralSettings events are static, so without this unsubscribe they
      // would keep this panel referenced and keep updating it after it is unloaded.
      UnLoad += GH_DefaultPreviewColourSettingsFrontEnd_HandleDestroyed;

      Load += GH_PreviewColourSettingsFrontEnd_Load;

      InitializeComponent();
    }

    void GH_PreviewColourSettingsFrontEnd_Load(object sender, EventArgs e)
    {
      // Seeding before subscribing means the panel starts out showing the defaults already in
      // force.
      NormalPreview.Colour = GH_Document.DefaultPreviewColour;
      SelectedPreview.Colour = GH_Document.DefaultSelectedPreviewColour;

      GH_Document.DefaultPreviewColourChanged += DefaultColourChanged;
      GH_Document.DefaultSelectedPreviewColourChanged += DefaultSelectedColourChanged;

      CentralSettings.TemplateFileChanged += TemplateFileChanged;
      // Called once directly so the warning row matches the current template state on first load,
      // not only after the next template change.
      TemplateFileChanged();
    }
    void GH_DefaultPreviewColourSettingsFrontEnd_HandleDestroyed(object sender, EventArgs e)
    {
      GH_Document.DefaultPreviewColourChanged -= DefaultColourChanged;
      GH_Document.DefaultSelectedPreviewColourChanged -= DefaultSelectedColourChanged;

      CentralSettings.TemplateFileChanged -= TemplateFileChanged;
    }

    void TemplateFileChanged()
    {
      TemplateWarningLabel.Visible = (CentralSettings.IsTemplateFile);
    }

    void GHTooltip_PopulateTooltip(object sender, GH_TooltipDisplayEventArgs e)
    {
      // With no template assigned the warning row is hidden, so the tooltip is left unpopulated.
      if (!TemplateWarningLabel.Visible)
        return;

     e.Icon = Resources.Res_SignalIcons.Warning_24x24;
     e.Title = "Template file warning";
     e.Text = "These settings will be ignored since a template file has been assigned." + Environment.NewLine +
              "Preview material settings for new documents will be inherited from" + Environment.NewLine +
              "this template." + Environment.NewLine +
              "You can change the template file preferences in the Files category.";
     e.Description = string.Format("Template: {0}", CentralSettings.TemplateFile);
    }
    /// <summary>
    /// Follows default changes made elsewhere, so the swatch never shows a stale colour.
    /// </summary>
    void DefaultColourChanged(System.Drawing.Color colour)
    {
      NormalPreview.Colour = colour;
    }

    void DefaultSelectedColourChanged(System.Drawing.Color colour)
    {
      SelectedPreview.Colour = colour;
    }

    void NormalPreview_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Right)
      {
        // The menu holds a title item and a colour picker seeded with the swatch's current colour;
        // only a right click opens it.
        ToolStripDropDown menu = new ToolStripDropDown();
        
        GH_DocumentObject.Menu_AppendItem(menu, "Unselected Geometry", null, false);
        GH_DocumentObject.Menu_AppendColourPicker(menu, NormalPreview.Colour, Menu_NormalColourChanged);

        menu.Show(NormalPreview, e.Location);
      }
    }

    void SelectedPreview_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Right)
      {
        ToolStripDropDown menu = new ToolStripDropDown();
        
        GH_DocumentObject.Menu_AppendItem(menu, "Selected Geometry", null, false);
        GH_DocumentObject.Menu_AppendColourPicker(menu, SelectedPreview.Colour, Menu_SelectedColourChanged);

        menu.Show(SelectedPreview, e.Location);
      }
    }

    /// <summary>
    /// Changes only the swatch; NormalPreview_ColourChanged then carries the colour into
    /// GH_Document.
    /// </summary>
    void Menu_NormalColourChanged(GH_ColourPicker sender, EventArgs e)
    {
      NormalPreview.Colour = sender.Colour;
    }

    void Menu_SelectedColourChanged(GH_ColourPicker sender, EventArgs e)
    {
      SelectedPreview.Colour = sender.Colour;
    }

    /// <summary>
    /// Every change to the Normal swatch, from the menu or any other source, ends here and becomes
    /// the stored default.
    /// </summary>
    void NormalPreview_ColourChanged(object sender, EventArgs e)
    {
      GH_Document.DefaultPreviewColour = NormalPreview.Colour;
    }

    void SelectedPreview_ColourChanged(object sender, EventArgs e)
    {
      GH_Document.DefaultSelectedPreviewColour = SelectedPreview.Colour;
    }
  }
}
