/*
 * Shows a dialog that lists two component proxies sharing one ID side by side and records how the
 * user wants the clash resolved. Callers construct it, call SetupDialog with the loaded and the
 * conflicting proxy to fill the title and both groups of labels, then show it. Each click handler
 * stores a GH_GuidConflictSolution and closes the dialog, and callers read that choice through
 * Solution.
 */
using System;

using Grasshopper.Kernel;
using System.IO;
using System.Reflection;

using Eto.Forms;
using Eto.Drawing;


namespace Grasshopper.GUI
{
  public class GH_ComponentGuidConflictDialog : Dialog<bool>
  {
    protected IGH_ObjectProxy m_loaded;
    protected IGH_ObjectProxy m_conflict;
    protected GH_GuidConflictSolution m_solution;

    public GH_ComponentGuidConflictDialog ()
    {
      InitializeComponent ();
    }

    public void SetupDialog(IGH_ObjectProxy cLoaded, IGH_ObjectProxy cConflicted)
    {
      m_loaded = cLoaded;
      m_conflict = cConflicted;
      
      // Doubled braces give literal braces, so the title ends with the Guid wrapped in { }.
      Title = string.Format("Component ID conflict  {{{0}}}", cLoaded.Guid);

      SetupProxyInfo(cLoaded, lblLoadedName, lblLoadedIcon, lblLoadedType, lblLoadedVersion, lblLoadedAssembly);
      SetupProxyInfo(cConflicted, lblConflictingName, lblConflictingIcon, lblConflictingType, lblConflictingVersion, lblConflictingAssembly);
    }

    /// <summary>
    /// Fills one group's labels from a proxy; when the proxy has no icon, the image view keeps
    /// whatever it held before.
    /// </summary>
    protected static void SetupProxyInfo(IGH_ObjectProxy proxy, Label name_label, ImageView icon_label, Label type_label, Label version_label, Label assembly_label)
    {
      name_label.Text = proxy.Desc.Name;
      if (proxy.Icon != null)
      {
        icon_label.Image = proxy.Icon.ToEto();
      }
      type_label.Text = proxy.Type.FullName;
      Assembly assembly = proxy.Type.Assembly;

      string location = null;
      string modified_s = null;

      // If the proxy's location is not an existing file, placeholder text goes into both the
      // assembly label and the date part of the version label.
      if (File.Exists(proxy.Location))
      {
        location = proxy.Location;
        modified_s = string.Format("{0} {1}", File.GetLastWriteTime(location).ToShortDateString(), File.GetLastWriteTime(location).ToLongTimeString());

        // Paths with more than six segments are shortened to the first segment, an ellipsis and
        // the last four, so C:\a\b\c\d\e\f.dll (upper bound 6) becomes C:\…\c\d\e\f.dll, always
        // rejoined with backslashes.
        string[] parts = location.Split(Path.DirectorySeparatorChar);
        int maxpart = parts.GetUpperBound(0);
        if (maxpart > 5)
        {
          location = string.Format("{0}\\…\\{1}\\{2}\\{3}\\{4}", parts[0], parts[maxpart - 3], parts[maxpart - 2], parts[maxpart - 1], parts[maxpart]);
        }
      }
      else
      {
        location = "Assembly manifest could not be resolved…";
        modified_s = "Assembly date could not be resolved…";
      }

      // The version label shows the file date first, then the assembly version in braces.
      version_label.Text = string.Format("{0}    {{{1}}}", modified_s, assembly.GetName().Version);
      assembly_label.Text = location;
    }

    public IGH_ObjectProxy LoadedProxy { get { return m_loaded; } }
    public IGH_ObjectProxy ConflictingProxy { get { return m_conflict; } }
    public GH_GuidConflictSolution Solution { get { return m_solution; } }

    private void btnReplace_Click(object sender, EventArgs e)
    {
      m_solution = GH_GuidConflictSolution.Replace;
      // Every handler closes with true, so the dialog result never tells the choices apart; only
      // Solution does.
      Close(true);
    }
    private void btnReplaceAll_Click(object sender, EventArgs e)
    {
      m_solution = GH_GuidConflictSolution.ReplaceAll;
      Close(true);
    }
    private void btnSkip_Click(object sender, EventArgs e)
    {
      m_solution = GH_GuidConflictSolution.Skip;
      Close(true);
    }
    private void btnSkipAll_Click(object sender, EventArgs e)
    {
      m_solution = GH_GuidConflictSolution.SkipAll;
      Close(true);
    }

    private void InitializeComponent()
    {
      lblLoadedNameTag = new Label();
      lblLoadedTypeTag = new Label();
      lblLoadedAssemblyTag = new Label();
      lblLoadedVersionTag = new Label();
      lblConflictingVersionTag = new Label();
      lblConflictingAssemblyTag = new Label();
      lblConflictingTypeTag = new Label();
      lblConflictingNameTag = new Label();
      btnSkipAll = new Button();
      btnSkipAll.Click += btnSkipAll_Click;
      btnReplaceAll = new Button();
      btnReplaceAll.Click += btnReplaceAll_Click;
      lblConflictInfo = new Label();
      lblIcon = new ImageView();
      grpNewInfo = new GroupBox();
      lblConflictingName = new Label();
      lblConflictingIcon = new ImageView();
      lblConflictingVersion = new Label();
      lblConflictingAssembly = new Label();
      lblConflictingType = new Label();
      grpLoadedInfo = new GroupBox();
      lblLoadedName = new Label();
      lblLoadedIcon = new ImageView();
      lblLoadedVersion = new Label();
      lblLoadedAssembly = new Label();
      lblLoadedType = new Label();

      lblLoadedNameTag.Text = "Name:";
      lblLoadedNameTag.VerticalAlignment = VerticalAlignment.Center;

      lblLoadedTypeTag.Text = "Type:";
      lblLoadedTypeTag.VerticalAlignment = VerticalAlignment.Center;

      lblLoadedAssemblyTag.Text = "Assembly:";
      lblLoadedAssemblyTag.VerticalAlignment = VerticalAlignment.Center;

      lblLoadedVersionTag.Text = "Version:";
      lblLoadedVersionTag.VerticalAlignment = VerticalAlignment.Center;

      lblConflictingVersionTag.Text = "Version:";
      lblConflictingVersionTag.VerticalAlignment = VerticalAlignment.Center;

      lblConflictingAssemblyTag.Text = "Assembly:";
      lblConflictingAssemblyTag.VerticalAlignment = VerticalAlignment.Center;

      lblConflictingTypeTag.Text = "Type:";
      lblConflictingTypeTag.VerticalAlignment = VerticalAlignment.Center;

      lblConflictingNameTag.Text = "Name:";
      lblConflictingNameTag.VerticalAlignment = VerticalAlignment.Center;

      btnSkipAll.Text = "Skip All";

      btnReplaceAll.Text = "Replace All";

      lblConflictInfo.Text = "Grasshopper has been asked to load multiple components that share the same ID. These components cannot co-exist and one of them must be discarded.\r\n\r\nThis error most commonly happens when you have the same plug-in (or different versions of the same plug-in) installed more than once.\r\n\r\nYou will not be asked again for this component library.";

      lblIcon.Image = EtoResources.Res_SignalIcons.Error_40x40;

      grpNewInfo.Padding = new Eto.Drawing.Padding(2, 3, 2, 3);
      grpNewInfo.Text = "Conflicting Component";
      lblConflictingName.Text = "<Name>";
      lblConflictingName.VerticalAlignment = VerticalAlignment.Center;
      lblConflictingVersion.Text = "<Version>";
      lblConflictingVersion.VerticalAlignment = VerticalAlignment.Center;
      lblConflictingAssembly.Text = "<Assembly>";
      lblConflictingAssembly.VerticalAlignment = VerticalAlignment.Center;
      lblConflictingType.Text = "<Type>";
      lblConflictingType.VerticalAlignment = VerticalAlignment.Center;

      grpLoadedInfo.Padding = new Eto.Drawing.Padding(2, 3, 2, 3);
      grpLoadedInfo.Text = "Loaded Component";
      lblLoadedName.Text = "<Name>";
      lblLoadedName.VerticalAlignment = VerticalAlignment.Center;
      lblLoadedVersion.Text = "<Version>";
      lblLoadedVersion.VerticalAlignment = VerticalAlignment.Center;
      lblLoadedAssembly.Text = "<Assembly>";
      lblLoadedAssembly.VerticalAlignment = VerticalAlignment.Center;
      lblLoadedType.Text = "<Type>";
      lblLoadedType.VerticalAlignment = VerticalAlignment.Center;

      ClientSize = new Eto.Drawing.Size (575, -1);
      Padding = (Eto.Drawing.Padding) 5;
      Title = "Component ID conflict";

	  grpLoadedInfo.Content = new TableLayout{ Spacing = new Eto.Drawing.Size (4, 4), Rows = {
		new TableRow(lblLoadedNameTag, lblLoadedName),
		new TableRow(lblLoadedTypeTag, lblLoadedType),
		new TableRow(lblLoadedAssemblyTag, lblLoadedAssembly),
		new TableRow(lblLoadedVersionTag, lblLoadedVersion),
	  } };

      grpNewInfo.Content = new TableLayout { Spacing = new Eto.Drawing.Size (4, 4), Rows = {
        new TableRow(lblConflictingNameTag, lblConflictingName),
        new TableRow(lblConflictingTypeTag, lblConflictingType),
        new TableRow(lblConflictingAssemblyTag, lblConflictingAssembly),
        new TableRow(lblConflictingVersionTag, lblConflictingVersion),
      }};
      Content = new TableLayout { Spacing = new Eto.Drawing.Size (4, 4), Rows = {
        new TableRow(TableLayout.Horizontal(4, lblIcon, lblConflictInfo)) { ScaleHeight = true },
        grpLoadedInfo,
        grpNewInfo,
        TableLayout.Horizontal(btnReplaceAll, null, btnSkipAll),
      }};
      DefaultButton = btnSkipAll;
    }

    internal Button btnSkipAll;
    internal Button btnReplaceAll;
    internal GroupBox grpLoadedInfo;
    internal GroupBox grpNewInfo;
    internal Label lblLoadedName;
    internal Label lblLoadedType;
    internal Label lblLoadedAssembly;
    internal Label lblLoadedVersion;
    internal Label lblConflictingVersion;
    internal Label lblConflictingAssembly;
    internal Label lblConflictingType;
    internal ImageView lblLoadedIcon;
    internal Label lblConflictingName;
    internal ImageView lblConflictingIcon;
    internal Label lblConflictInfo;
    internal Label lblLoadedNameTag;
    internal Label lblLoadedTypeTag;
    internal Label lblLoadedAssemblyTag;
    internal Label lblLoadedVersionTag;
    internal Label lblConflictingVersionTag;
    internal Label lblConflictingAssemblyTag;
    internal Label lblConflictingTypeTag;
    internal Label lblConflictingNameTag;
    internal ImageView lblIcon;
  }
}
