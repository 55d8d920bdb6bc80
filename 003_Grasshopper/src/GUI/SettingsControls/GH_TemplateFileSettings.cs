/*
 * Shows a label above a .gh file browser and keeps the browser's path in step with the global
 * template file setting. Load copies the setting into the browser and subscribes to its change
 * event, and UnLoad unsubscribes. A path picked in the browser is written back to the setting.
 */
using System;
using Rhino.Runtime;
using Eto.Forms;
using Eto.Drawing;

namespace Grasshopper.GUI.SettingsControls
{
  public class GH_TemplateFileSettings : StackLayout
  {

    public GH_TemplateFileSettings()
    {
      this.UnLoad += GH_TemplateFileSettings_HandleDestroyed;
      this.Load += GH_TemplateFileSettings_Load;
      InitializeComponent();
    }


    private void GH_TemplateFileSettings_Load(object sender, EventArgs e)
    {
      // The current value is copied before subscribing, so the browser is filled even if the
      // setting never changes while the control is shown.
      TemplateFileChanged();
      CentralSettings.TemplateFileChanged += TemplateFileChanged;
    }

    private void GH_TemplateFileSettings_HandleDestroyed(object sender, EventArgs e)
    {
      CentralSettings.TemplateFileChanged -= TemplateFileChanged;
    }

    private void TemplateFileChanged()
    {
      PathBrowser.Path = CentralSettings.TemplateFile;
    }

    private void PathBrowser_PathChanged(GH_FolderPathBrowser sender, string nPath)
    {
      CentralSettings.TemplateFile = nPath;
    }
    private GH_FolderPathBrowser withEventsField_PathBrowser;
    /// <summary>
    /// The setter moves the PathChanged handler to the new browser; InitializeComponent assigns
    /// through it, which wires the handler.
    /// </summary>
    internal GH_FolderPathBrowser PathBrowser
    {
      get { return withEventsField_PathBrowser; }
      set
      {
        if (withEventsField_PathBrowser != null)
        {
          withEventsField_PathBrowser.PathChanged -= PathBrowser_PathChanged;
        }
        withEventsField_PathBrowser = value;
        if (withEventsField_PathBrowser != null)
        {
          withEventsField_PathBrowser.PathChanged += PathBrowser_PathChanged;
        }
      }
    }
    internal Label InfoLabel;
    private void InitializeComponent()
    {
      //layout the path browser
      PathBrowser = new GH_FolderPathBrowser();
      //layout a label
      InfoLabel = new Label();
      // 
      // PathBrowser
      // 
      PathBrowser.BrowseText = string.Empty;
      PathBrowser.Filter = "Grasshopper Files|*.gh";
      PathBrowser.Path = string.Empty;
      PathBrowser.RequireExisting = true;
      PathBrowser.Size = new Size(338, 22);
      // 
      // InfoLabel
      // 
      InfoLabel.Text = "Template to use when creating a new file.";

      // everything is laid out
      // now the control collections and format
      this.HorizontalContentAlignment = HorizontalAlignment.Stretch;
      this.Items.Add(InfoLabel);
      this.Items.Add(PathBrowser);

    }
  }
}
