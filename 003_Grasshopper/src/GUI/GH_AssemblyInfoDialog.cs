/*
 * Shows one GHA library, set through the Assembly property, in an Eto dialog and lets the user
 * change how that library is loaded. The constructor hooks PreLoad before the controls are built.
 * When PreLoad fires, the labels are filled from Assembly, blank values get placeholder text, and
 * the library's object proxies are sorted into three icon grids. A hosted WinForms panel draws an
 * icon for the current loading demand. Clicking it opens a menu whose handlers write through
 * CentralSettings and repaint the panel. Assembly is read only at PreLoad, so it has to be set
 * before the dialog is shown.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Grasshopper.Kernel;
using System.IO;
using Grasshopper.Resources;
using System.Collections.Generic;
using Grasshopper.GUI.EtoControls;

namespace Grasshopper.GUI
{
  public class GH_AssemblyInfoDialog : Eto.Forms.Dialog
  {

    /// <summary>
    /// Set by the panel's MouseEnter and MouseLeave handlers and read by its Paint handler to
    /// decide whether to draw the highlight box.
    /// </summary>
    private bool m_overrideButtonHover;
    private global::Grasshopper.GUI.EtoControls.IconGridLayout parametersGrid;
    private global::Grasshopper.GUI.EtoControls.IconGridLayout componentsGrid;
    private global::Grasshopper.GUI.EtoControls.IconGridLayout otherGrid;
    internal Eto.Forms.Button btnClose;
    internal Eto.Forms.Label lblName;
    internal Eto.Forms.GroupBox grpAssembly;
    internal Eto.Forms.ImageView lblIcon;
    internal Eto.Forms.Label lblVersion;
    internal Eto.Forms.Label lblDescription;
    internal Eto.Forms.GroupBox grpAuthor;
    internal Eto.Forms.Label lblAuthorName;
    internal Eto.Forms.TextArea txtAuthorContact;
    internal Eto.Forms.Label lblLicense;
    internal Eto.Forms.Scrollable lstComponents;
    internal Eto.Forms.Label lblLoadMechanism;

    public GH_AssemblyInfoDialog()
    {
      // The handler runs at PreLoad, after InitializeComponent has created every control it writes
      // to.
      PreLoad += GH_AssemblyInfoDialog_Load;

      InitializeComponent();
    }

    private void GH_AssemblyInfoDialog_Load(object sender, EventArgs e)
    {
      if (Assembly != null)
      {
        lblIcon.Image = Assembly.Icon.ToEto();
        // A single "&" would be taken as an access-key marker, so "&&" makes the label show a
        // literal ampersand.
        lblName.Text = Assembly.Name.Replace("&", "&&");
        lblVersion.Text = Assembly.Version.Replace("&", "&&");
        lblDescription.Text = Assembly.Description.Replace("&", "&&");

        // Any other enum value sets nothing here, which leaves the label empty so the fallback
        // below fills it in.
        switch (Assembly.LoadingMechanism)
        {
          case GH_LoadingMechanism.Unknown:
            lblLoadMechanism.Text = "Unknown loading mechanism";
            break;

          case GH_LoadingMechanism.Direct:
            lblLoadMechanism.Text = "Loaded from file data";
            break;

          case GH_LoadingMechanism.COFF:
            lblLoadMechanism.Text = "Loaded from COFF data";
            break;
        }

        lblLicense.Text = GH_AssemblyInfo.LicenseToString(Assembly.License).Replace("&", "&&");
        lblAuthorName.Text = Assembly.AuthorName.Replace("&", "&&");
        // Not escaped because a TextArea does not treat "&" as a mnemonic.
        txtAuthorContact.Text = Assembly.AuthorContact;

        RegisterProxies(Instances.ComponentServer.FindObjects(Assembly.Id));
      }

      // These fallbacks also run when Assembly is null, but only the icon changes then: the
      // "<description>"-style placeholders from InitializeComponent are not whitespace, so they
      // stay.
      if (lblIcon.Image == null)
      {
        lblIcon.Image = Grasshopper.EtoResources.Res_FileIcons.GH_Assembly_24;
      }
      if (String.IsNullOrWhiteSpace(lblDescription.Text))
      {
        lblDescription.Text = "No description available";
      }
      if (String.IsNullOrWhiteSpace(lblAuthorName.Text))
      {
        lblAuthorName.Text = "No author data available";
      }
      if (String.IsNullOrWhiteSpace(txtAuthorContact.Text))
      {
        txtAuthorContact.Text = "No author contact available";
      }
      if (String.IsNullOrWhiteSpace(lblLoadMechanism.Text))
      {
        lblLoadMechanism.Text = "Unknown loading mechanism";
      }
    }

    public void RegisterProxies(IEnumerable<IGH_ObjectProxy> proxies)
    {
      // Items are sorted by display name, so each grid lists them alphabetically; hidden proxies
      // never appear.
      foreach (IGH_ObjectProxy p in proxies.OrderBy(r => r.Desc.Name))
      {
        if (p.Exposure == GH_Exposure.hidden) continue;
        
        // Proxies with no icon get the generic unknown-object image.
        var image = p.Icon.ToEto() ?? Grasshopper.EtoResources.Res_ComponentIcons.Obj_Unknown_24x24;

        var item = new IconItem
        {
          Text = p.Desc.Name.Replace("&", "&&"),
          ToolTip = p.Desc.Description,
          Image = image
        };
        

        // The item has already been built, but it is dropped when the type is missing or abstract.
        if (p.Type == null) continue;
        if (p.Type.IsAbstract) continue;

        // Parameters are tested first, so a type that matches both tests lands in the Parameters
        // grid.
        if (typeof(IGH_Param).IsAssignableFrom(p.Type))
        { 
          parametersGrid.Items.Add(item);
          continue; 
        }
        
        if (typeof(GH_Component).IsAssignableFrom(p.Type))
        { 
          componentsGrid.Items.Add(item);
          continue; 
        }
        
        // Whatever is neither a parameter nor a component, such as other object kinds, goes under
        // "Other".
        otherGrid.Items.Add(item);
      }
    }

    public GH_AssemblyInfo Assembly { get; set; }

    private void pnlLoadOverride_MouseEnter(object sender, EventArgs e)
    {
      m_overrideButtonHover = true;
      // Forces a repaint so the highlight box appears or disappears.
      pnlLoadOverride.Invalidate();
    }

    private void pnlLoadOverride_MouseLeave(object sender, EventArgs e)
    {
      m_overrideButtonHover = false;
      pnlLoadOverride.Invalidate();
    }

    private void pnlLoadOverride_Paint(object sender, PaintEventArgs e)
    {
      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

      // The panel is only cleared on Windows before drawing; elsewhere the transparent background
      // is left as it is.
      if (Rhino.Runtime.HostUtils.RunningOnWindows) e.Graphics.Clear(pnlLoadOverride.BackColor);

      // With no assembly, nothing beyond the background is drawn.
      if (Assembly == null) return;

      Rectangle r = new Rectangle(0, 0, pnlLoadOverride.Width, pnlLoadOverride.Height);
      if (m_overrideButtonHover)
      {
        // The box is shrunk by one pixel so its right and bottom edges fall inside the panel, for
        // example 24x24 becomes 23x23, and is restored so the icon centres in the full area.
        r.Width--;
        r.Height--;
        GH_GraphicsUtil.RenderHighlightBox(e.Graphics, r, 2);
        r.Width++;
        r.Height++;
      }

      Bitmap icon = null;
      // Settings are keyed by the file name without extension. ForceDirect falls to the default
      // branch, whose icon matches the "Force Direct" menu item.
      switch (CentralSettings.GetLoadMechanism(Path.GetFileNameWithoutExtension(Assembly.Location)))
      {
        case GH_LoadingDemand.None:
          icon = Res_MainMenu.GHAPluginLoading_20x20;
          break;
        case GH_LoadingDemand.Default:
          icon = Res_MainMenu.GHADefaultLoading_20x20;
          break;
        case GH_LoadingDemand.ForceCOFF:
          icon = Res_MainMenu.GHAMemoryLoading_20x20;
          break;
        default:
          icon = Res_MainMenu.GHALoadingOptions_20x20;
          break;
      }

      GH_GraphicsUtil.RenderCenteredIcon(e.Graphics, r, icon);
      // Disposed once drawn; the next paint fetches the resource again.
      icon.Dispose();
    }

    private void Tooltip_PopulateTooltip(object sender, GH_TooltipDisplayEventArgs e)
    {
      // Leaves the tooltip empty when there is no library to configure.
      if (Assembly == null) return;

      e.Title = "GHA Loading options";
      e.Text = "Click here to set loading options for this GHA library";
    }

    private void pnlLoadOverride_MouseDown(object sender, MouseEventArgs e)
    {
      if (Assembly == null) return;

      ToolStripDropDownMenu menu = new ToolStripDropDownMenu();

      string file = Path.GetFileNameWithoutExtension(Assembly.Location);

      // The core assembly gets a single item with no click handler instead of the loading options.
      if (file == "Grasshopper")
      {
        GH_DocumentObject.Menu_AppendItem(menu, "Loading options are not" + Environment.NewLine + "available for Grasshopper core", null, false);
        menu.Show(pnlLoadOverride, e.Location);
        return;
      }

      bool loadProtected = CentralSettings.IsLoadProtected(file);
      GH_LoadingDemand demand = CentralSettings.GetLoadMechanism(file);

      ToolStripMenuItem itProtect = null;

      // The two branches differ only in the lock icon and the final flag, which mirrors the
      // current protect state.
      if (loadProtected)
      {
        itProtect = GH_DocumentObject.Menu_AppendItem(menu, "Load Protect", Menu_LoadProtectClicked, Res_GUI.Locked_20x20, true, true);
      }
      else
      {
        itProtect = GH_DocumentObject.Menu_AppendItem(menu, "Load Protect", Menu_LoadProtectClicked, Res_GUI.Unlocked_20x20, true, false);
      }

      GH_DocumentObject.Menu_AppendSeparator(menu);

      // The last argument checks only the item that matches the stored demand, so at most one of
      // the four is checked.
      ToolStripMenuItem itPlugin = GH_DocumentObject.Menu_AppendItem(menu, "Plugin Default", Menu_LoadPluginClicked, Res_MainMenu.GHAPluginLoading_20x20, true, demand == GH_LoadingDemand.None);
      ToolStripMenuItem itGh = GH_DocumentObject.Menu_AppendItem(menu, "Grasshopper Default", Menu_LoadApplicationClicked, Res_MainMenu.GHADefaultLoading_20x20, true, demand == GH_LoadingDemand.Default);
      ToolStripMenuItem itDirect = GH_DocumentObject.Menu_AppendItem(menu, "Force Direct", Menu_LoadDirectClicked, Res_MainMenu.GHALoadingOptions_20x20, true, demand == GH_LoadingDemand.ForceDirect);
      ToolStripMenuItem itCOFF = GH_DocumentObject.Menu_AppendItem(menu, "Force COFF", Menu_LoadCOFFClicked, Res_MainMenu.GHAMemoryLoading_20x20, true, demand == GH_LoadingDemand.ForceCOFF);

      itProtect.ToolTipText = "Ask for permission before loading this GHA in the future";
      itPlugin.ToolTipText = "Let the GHA plug-in decide for itself how it wants to be loaded";
      itGh.ToolTipText = "Use the Grasshopper Application default loading setting";
      itDirect.ToolTipText = "Load this GHA directly from the disk";
      itCOFF.ToolTipText = "Copy this GHA into memory prior to loading it";

      menu.Show(pnlLoadOverride, e.Location);
    }

    private void Menu_LoadProtectClicked(object sender, EventArgs e)
    {
      // Assembly is not null here because MouseDown shows the menu only when an assembly is set.
      // No Invalidate is needed since the panel icon depends only on the load mechanism.
      string name = Path.GetFileNameWithoutExtension(Assembly.Location);

      bool loadProtected = CentralSettings.IsLoadProtected(name);
      CentralSettings.SetLoadProtected(name, !loadProtected);
    }

    private void Menu_LoadPluginClicked(object sender, EventArgs e)
    {
      string name = Path.GetFileNameWithoutExtension(Assembly.Location);
      CentralSettings.SetLoadMechanism(name, GH_LoadingDemand.None);
      // Repaints so the panel icon shows the newly chosen demand.
      pnlLoadOverride.Invalidate();
    }

    private void Menu_LoadApplicationClicked(object sender, EventArgs e)
    {
      string name = Path.GetFileNameWithoutExtension(Assembly.Location);
      CentralSettings.SetLoadMechanism(name, GH_LoadingDemand.Default);
      pnlLoadOverride.Invalidate();
    }

    private void Menu_LoadDirectClicked(object sender, EventArgs e)
    {
      string name = Path.GetFileNameWithoutExtension(Assembly.Location);
      CentralSettings.SetLoadMechanism(name, GH_LoadingDemand.ForceDirect);
      pnlLoadOverride.Invalidate();
    }

    private void Menu_LoadCOFFClicked(object sender, EventArgs e)
    {
      string name = Path.GetFileNameWithoutExtension(Assembly.Location);
      CentralSettings.SetLoadMechanism(name, GH_LoadingDemand.ForceCOFF);
      pnlLoadOverride.Invalidate();
    }


    /// <summary>
    /// The "&lt;name&gt;"-style texts are placeholders that PreLoad overwrites. Assigning
    /// pnlLoadOverride and Tooltip through their properties is what wires their event handlers. The
    /// WinForms panel is wrapped with ToEto to sit in the Eto layout. A null item before btnClose
    /// pushes it to the right, and making it both the Default and Abort button lets Enter and
    /// Escape close the dialog.
    /// </summary>
    private void InitializeComponent()
    {
      this.btnClose = new Eto.Forms.Button();
      this.btnClose.Click += (sender, e) => { Close(); };
      this.btnClose.Text = "OK";
      this.lblLicense = new Eto.Forms.Label();
      this.lblLicense.TextColor = Eto.Drawing.Colors.DarkGray;
      this.lblLicense.Text = "<license>";
      this.lblLicense.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
      this.lblLicense.TextAlignment = Eto.Forms.TextAlignment.Center;
      this.lblLicense.Width = 1;
      this.lblDescription = new Eto.Forms.Label();
      this.lblDescription.Font = new Eto.Drawing.Font(Eto.Drawing.SystemFonts.Default().Family, Eto.Drawing.SystemFonts.Default().Size, Eto.Drawing.FontStyle.Italic);
      this.lblDescription.Text = "<description>";
      this.lblDescription.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
      this.lblDescription.Width = 1;
      this.lblVersion = new Eto.Forms.Label();
      this.lblVersion.Text = "<version>";
      this.lblVersion.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
      this.lblVersion.TextAlignment = Eto.Forms.TextAlignment.Right;
      this.lblIcon = new Eto.Forms.ImageView();
      this.lblName = new Eto.Forms.Label();
      this.lblName.Text = "<name>";
      this.lblName.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
      this.lblName.Width = 1;
      this.lstComponents = new Eto.Forms.Scrollable();
      this.lblLoadMechanism = new Eto.Forms.Label();
      this.lblLoadMechanism.Font = new Eto.Drawing.Font(Eto.Drawing.SystemFonts.Default().Family, Eto.Drawing.SystemFonts.Default().Size, Eto.Drawing.FontStyle.Italic);
      this.lblLoadMechanism.TextColor = Eto.Drawing.Colors.DarkGray;
      this.lblLoadMechanism.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
      this.pnlLoadOverride = new global::Grasshopper.GUI.GH_DoubleBufferedPanel();
      this.pnlLoadOverride.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.pnlLoadOverride.Dock = global::System.Windows.Forms.DockStyle.Right;
      this.pnlLoadOverride.Location = new global::System.Drawing.Point(285, 0);
      this.pnlLoadOverride.Name = "pnlLoadOverride";
      this.pnlLoadOverride.Size = new global::System.Drawing.Size(24, 24);
      this.pnlLoadOverride.TabIndex = 7;
      this.pnlLoadOverride.BackColor = System.Drawing.Color.Transparent;

      this.grpAssembly = new Eto.Forms.GroupBox();
      this.grpAssembly.Padding = new Eto.Drawing.Padding(5);
      this.grpAssembly.Text = "Library";
      this.grpAuthor = new Eto.Forms.GroupBox();
      this.grpAuthor.Padding = new Eto.Drawing.Padding(5);
      this.grpAuthor.Text = "Author";
      this.lblAuthorName = new Eto.Forms.Label();
      this.lblAuthorName.Text = "<name>";
      this.lblAuthorName.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
      this.lblAuthorName.Width = 1;
      this.txtAuthorContact = new Eto.Forms.TextArea();
      this.txtAuthorContact.ReadOnly = true;
      this.txtAuthorContact.Size = new Eto.Drawing.Size(309, 67);
      this.txtAuthorContact.Text = "<contact>";
      this.Tooltip = new global::Grasshopper.GUI.GH_TooltipComponent();
      this.Tooltip.Tag = null;
      this.Tooltip.Target = this.pnlLoadOverride;
      this.lstComponents.Size = new Eto.Drawing.Size(404, 190);
      this.lstComponents.BackgroundColor = Eto.Drawing.SystemColors.ControlBackground;

      parametersGrid = new IconGridLayout();
      componentsGrid = new IconGridLayout();
      otherGrid = new IconGridLayout();
      var headerFont = Eto.Drawing.SystemFonts.Bold(Eto.Drawing.SystemFonts.Default().Size * 1.5f);

      lstComponents.Content = new Eto.Forms.StackLayout
      {
        HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
        Width = 1,
        Spacing = 10,
        Items =
        {
          new Eto.Forms.StackLayout
          {
            HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
            Spacing = 5,
            Items =
            {
              new Eto.Forms.Label { TextAlignment = Eto.Forms.TextAlignment.Center, Text = "Parameters", Font = headerFont },
              parametersGrid
            }
          },
          new Eto.Forms.StackLayout
          {
            HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
            Spacing = 5,
            Items =
            {
              new Eto.Forms.Label { TextAlignment = Eto.Forms.TextAlignment.Center, Text = "Components", Font = headerFont },
              componentsGrid
            }
          },
          new Eto.Forms.StackLayout
          {
            HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
            Spacing = 5,
            Items =
            {
              new Eto.Forms.Label { TextAlignment = Eto.Forms.TextAlignment.Center, Text = "Other", Font = headerFont },
              otherGrid
            }
          }
        }
      };

      this.MinimumSize = new Eto.Drawing.Size(280, 350);
      this.Padding = new Eto.Drawing.Padding(2);
      this.Title = "GHA Information";
      this.Resizable = true;
      this.grpAssembly.Content = new Eto.Forms.StackLayout
      {
        HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
        Spacing = 2,
        Items =
        {
          new Eto.Forms.StackLayout
          {
            Orientation = Eto.Forms.Orientation.Horizontal,
            Spacing = 2,
            Items =
            {
              lblIcon,
              new Eto.Forms.StackLayoutItem (lblName, expand: true),
              lblVersion
            }
          },
          lblLicense,
          lblDescription,
          new Eto.Forms.StackLayout
          {
            Orientation = Eto.Forms.Orientation.Horizontal,
            Spacing = 2,
            Items =
            {
              new Eto.Forms.StackLayoutItem (lblLoadMechanism, expand: true),
              pnlLoadOverride.ToEto ()
            }
          },
          new Eto.Forms.StackLayoutItem (lstComponents, expand: true)
        }
      };
      this.grpAuthor.Content = new Eto.Forms.StackLayout
      {
        HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
        Spacing = 2,
        Items =
        {
          lblAuthorName,
          txtAuthorContact
        }
      };
      this.Content = new Eto.Forms.StackLayout
      {
        HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
        Spacing= 10,
        Items =
        {
          new Eto.Forms.StackLayoutItem(grpAssembly, expand: true),
          grpAuthor,
          new Eto.Forms.StackLayout {
            Orientation = Eto.Forms.Orientation.Horizontal,
            Spacing = 2,
            Items =
            {
              null,
              btnClose
            }
          }
        }
      };

      this.DefaultButton = this.btnClose;
      this.AbortButton = this.btnClose;
    }

    /// <summary>
    /// The setter moves the four mouse and paint handlers from the old panel to the new one, so
    /// replacing the panel never leaves handlers attached to both or to neither.
    /// </summary>
    internal GH_DoubleBufferedPanel pnlLoadOverride
    {
      get { return withEventsField_pnlLoadOverride; }
      set
      {
        if (withEventsField_pnlLoadOverride != null)
        {
          withEventsField_pnlLoadOverride.MouseEnter -= pnlLoadOverride_MouseEnter;
          withEventsField_pnlLoadOverride.MouseLeave -= pnlLoadOverride_MouseLeave;
          withEventsField_pnlLoadOverride.Paint -= pnlLoadOverride_Paint;
          withEventsField_pnlLoadOverride.MouseDown -= pnlLoadOverride_MouseDown;
        }

        withEventsField_pnlLoadOverride = value;
        if (withEventsField_pnlLoadOverride != null)
        {
          withEventsField_pnlLoadOverride.MouseEnter += pnlLoadOverride_MouseEnter;
          withEventsField_pnlLoadOverride.MouseLeave += pnlLoadOverride_MouseLeave;
          withEventsField_pnlLoadOverride.Paint += pnlLoadOverride_Paint;
          withEventsField_pnlLoadOverride.MouseDown += pnlLoadOverride_MouseDown;
        }
      }
    }

    private GH_DoubleBufferedPanel withEventsField_pnlLoadOverride;
    /// <summary>
    /// Works like pnlLoadOverride: the PopulateTooltip handler follows whichever tooltip component
    /// is assigned.
    /// </summary>
    internal GH_TooltipComponent Tooltip
    {
      get { return withEventsField_Tooltip; }
      set
      {
        if (withEventsField_Tooltip != null)
        {
          withEventsField_Tooltip.PopulateTooltip -= Tooltip_PopulateTooltip;
        }

        withEventsField_Tooltip = value;
        if (withEventsField_Tooltip != null)
        {
          withEventsField_Tooltip.PopulateTooltip += Tooltip_PopulateTooltip;
        }
      }
    }

    private GH_TooltipComponent withEventsField_Tooltip;

  }
}
