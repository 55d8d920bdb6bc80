/*
 * Runs the Rhino command entry points for Grasshopper: showing, hiding and toggling the editor
 * window, a scripted option menu, developer settings, unloading, help export, fetching the SDK
 * documentation, baking and opening folders. Most entry points first pass a cached
 * operating-system check. The help export builds one GH_HelpTopic per visible component, writing
 * its HTML page and icon. It then hands the topics to GH_HelpTopicSummary, which writes an indexed
 * summary page. The SDK download shares static progress and state fields between a polling loop
 * and WebClient event handlers. Baking consumes a document or object stored earlier through the
 * BakeDocument or BakeObject properties.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.GUI.HTML;
using Grasshopper.Kernel.Data;
using Rhino;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Runtime;
using System;
using System.Net;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Diagnostics;
using Rhino.UI;

namespace Grasshopper.Plugin
{
  public static partial class Commands
  {
    #region Members
    /// <summary>
    /// Minimum macOS version that CheckOperatingSystemVersion compares against; its Major and Minor
    /// values also fill the warning message.
    /// </summary>
    private static readonly MacHelpers.NSOperatingSystemVersion s_requiredVersion = new MacHelpers.NSOperatingSystemVersion { Major = 10, Minor = 11 };
    /// <summary>
    /// Cached result of the operating-system check; null means the check has not run yet, so the
    /// native version query happens at most once per session.
    /// </summary>
    private static bool? s_IsValidOperatingSystem;

    /// <summary>
    /// Stores a binary blob containing a zipped up Grasshopper SDK Help collection.
    /// </summary>
    static byte[] m_sdkdocs_data;

    /// <summary>
    /// A progress indicator showing the SDK downloading progress. 0 means no downloading progress has been made, 100 means the downloading is
    /// complete.
    /// </summary>
    static int m_sdkdocs_progress = 0;

    /// <summary>
    /// Tracks the state of the background SDK downloader.
    /// </summary>
    static GH_SDKDocDownloadState m_sdkdocs_state = GH_SDKDocDownloadState.None;

    /// <summary>
    /// Pending bake targets, set through the BakeDocument and BakeObject properties before the bake
    /// command runs. Run_GrasshopperBake reads them and clears both once it has handled them.
    /// </summary>
    static GH_Document m_bake_doc;
    static IGH_ActiveObject m_bake_obj;
    #endregion

    #region Class Methods
    /// <summary>
    /// Creates the editor on first use, then either clamps an already visible window onto the
    /// screen or re-enables and shows a hidden one. It returns false only when the component server
    /// is missing. With showUponLoad false, a hidden editor is prepared and its document enabled
    /// but the window is not shown, which is how the scripted "Load" and "Open" options use it.
    /// </summary>
    internal static bool ShowGrasshopperEditor(bool showUponLoad)
    {
      // Only Windows gets an owner window; elsewhere the editor is shown without an owner.
      IWin32Window parent = HostUtils.RunningOnWindows ? Win32.MainRhinoWindow() : null;
      if (Instances.ComponentServer == null)
      {
        Dialogs.ShowMessage("Component server failed to load.\nThe Grasshopper command will not run.", "Grasshopper Error", ShowMessageButton.OK, ShowMessageIcon.Warning);
        return false;
      }

      if (!Instances.IsDocumentEditor)
      {
        //This is our first instance of the editor!
        Instances.SetDocumentEditor(new GH_DocumentEditor());

        // The close handler clears the shared editor instance, so after the window closes the null
        // checks in Hide and Toggle send the next request back through this method.
        Instances.DocumentEditor.FormClosed += EditorCloseHandler;

        //Force the current rhino document to become the active gh editor document
        Instances.DocumentServer.SetActiveDocument(RhinoDoc.ActiveDoc.RuntimeSerialNumber);

        // Runs only once per editor instance, right after the editor is created and bound to the
        // active Rhino document.
        Versioning.SyncVersionHistoryData();
      }

      //If the editor is already visible, we make sure it fits on the screen...
      if (Instances.DocumentEditor.Visible)
      {
        // Clamps the window so it lies on the screen that holds Rhino's main window. Example:
        // screen 0,0 1920x1080 and editor at X -50, Y 100, 800x1200 gives X 0 and height 1080; the
        // bottom is then 1180, past 1080, so Y moves to 1080 - 1080 = 0.
        Rectangle editorBounds = Instances.DocumentEditor.Bounds;
        Rectangle screenBounds = Screen.FromHandle(RhinoApp.MainWindowHandle()).Bounds;

        if (editorBounds.X < screenBounds.X)
          editorBounds.X = screenBounds.X;
        if (editorBounds.Y < screenBounds.Y)
          editorBounds.Y = screenBounds.Y;
        if (editorBounds.Width > screenBounds.Width)
          editorBounds.Width = screenBounds.Width;
        if (editorBounds.Height > screenBounds.Height)
          editorBounds.Height = screenBounds.Height;
        // The right and bottom checks come after the size clamps, so a window that now fits in
        // size is shifted back inside instead of being cropped again.
        if (editorBounds.Right > screenBounds.Right)
          editorBounds.X = screenBounds.Right - editorBounds.Width;
        if (editorBounds.Bottom > screenBounds.Bottom)
          editorBounds.Y = screenBounds.Bottom - editorBounds.Height;

        Instances.DocumentEditor.Bounds = editorBounds;
      }
      //Otherwise we enable the document and show it.
      else
      {
        // Some plug-ins change the culture to their liking
        // this can cause issues in the editor sometimes
        // so fix it up here to be sure.
        Instances.EnforceInvariantCulture();

        // A canvas may have no document loaded, so Enabled is only set when one exists.
        if (Instances.DocumentEditor.Canvas.IsDocument)
          Instances.DocumentEditor.Canvas.Document.Enabled = true;

        if (showUponLoad)
        {
          Instances.DocumentEditor.Show(parent);
          // Focus goes back to Rhino's main window after the editor appears.
          RhinoApp.SetFocusToMainWindow();
        }
      }

      // Reached on both the visible and the hidden path; only the early return for a missing
      // component server skips it.
      Instances.ComponentServer.DestroyLoadingUI();

      return true;
    }
    /// <summary>
    /// Returns true only when a visible editor was actually closed; a missing or already hidden
    /// editor gives false.
    /// </summary>
    internal static bool HideGrasshopperEditor()
    {
      if (Instances.DocumentEditor == null)
        return false;

      if (Instances.DocumentEditor.Visible)
      {
        Instances.DocumentEditor.Close();
        return true;
      }

      return false;
    }
    /// <summary>
    /// A missing editor counts as hidden, so toggling then creates and shows one.
    /// </summary>
    internal static bool ToggleGrasshopperEditor()
    {
      if (Instances.DocumentEditor == null)
        return ShowGrasshopperEditor(true);

      if (Instances.DocumentEditor.Visible)
        return HideGrasshopperEditor();
      else
        return ShowGrasshopperEditor(true);
    }
    /// <summary>
    /// Shows the update message on every call while the check fails, but the version query itself
    /// is cached in s_IsValidOperatingSystem. Non-macOS hosts always pass.
    /// </summary>
    private static bool CheckOperatingSystemVersion()
    {
      if (s_IsValidOperatingSystem == null)
      {
        s_IsValidOperatingSystem = !HostUtils.RunningOnOSX || MacHelpers.IsOperatingSystemAtLeastVersion(MonoMac.Foundation.NSProcessInfo.ProcessInfo, s_requiredVersion);
      }
      if (s_IsValidOperatingSystem.HasValue && !s_IsValidOperatingSystem.Value)
      {
        String message = LOC.STR(String.Format("Grasshopper requires macOS {0}.{1} (El Capitan) or later. Please update your system.", s_requiredVersion.Major, s_requiredVersion.Minor));
        System.Windows.Forms.MessageBox.Show(message);
      }

      return s_IsValidOperatingSystem.Value;
    }
    #endregion

    #region Class entries
    /// <summary>
    /// Plain command entry: the banner is set to appear and not to hide on its own before the
    /// editor is shown.
    /// </summary>
    public static bool Run_Grasshopper()
    {
      if (!CheckOperatingSystemVersion())
        return false;

      Instances.AutoShowBanner = true;
      Instances.AutoHideBanner = false;
      return ShowGrasshopperEditor(true);
    }

    /// <summary>
    /// Command-line variant that loops on the top-level prompt so several actions can be chained.
    /// Pressing Enter (AcceptNothing) or cancelling ends the loop, and the command returns true
    /// whatever the sub-actions returned.
    /// </summary>
    public static bool Run_GrasshopperScripted()
    {
      if (!CheckOperatingSystemVersion())
        return false;

      GetOption go = new GetOption();
      go.SetCommandPrompt("Grasshopper option");
      go.AcceptNothing(true);
      go.AddOption("Window");
      go.AddOption("Document");
      go.AddOption("Solver");
      go.AddOption("Banner");

      GetOption sub;
      while (go.Get() == GetResult.Option)
      {
        // Options are matched by EnglishName, so localized option labels still select the same
        // branch.
        switch (go.Option().EnglishName)
        {
          case "Window":
            sub = new GetOption();
            sub.SetCommandPrompt("Grasshopper Window");
            sub.AcceptNothing(true);
            sub.AddOption("Load");
            sub.AddOption("Show");
            sub.AddOption("Hide");
            sub.AddOption("Toggle");

            if (sub.Get() == GetResult.Option)
            {
              switch (sub.Option().EnglishName)
              {
                case "Load":
                  // "Load" prepares the editor without showing it, while "Show" also opens the
                  // window.
                  Commands.ShowGrasshopperEditor(false);
                  break;
                case "Show":
                  Commands.ShowGrasshopperEditor(true);
                  break;
                case "Hide":
                  Commands.HideGrasshopperEditor();
                  break;
                case "Toggle":
                  Commands.ToggleGrasshopperEditor();
                  break;
              }
            }
            break;

          case "Solver":
            sub = new GetOption();
            sub.SetCommandPrompt("Grasshopper Solver");
            sub.AcceptNothing(true);
            sub.AddOption("Enable");
            sub.AddOption("Disable");
            sub.AddOption("Toggle");

            if (sub.Get() == GetResult.Option)
            {
              switch (sub.Option().EnglishName)
              {
                case "Enable":
                  // EnableSolutions is a static flag on GH_Document, so these choices affect every
                  // Grasshopper document, not only the active one.
                  GH_Document.EnableSolutions = true;
                  break;
                case "Disable":
                  GH_Document.EnableSolutions = false;
                  break;
                case "Toggle":
                  GH_Document.EnableSolutions = !GH_Document.EnableSolutions;
                  break;
              }
            }
            break;

          case "Document":
            sub = new GetOption();
            sub.SetCommandPrompt("Grasshopper Document");
            sub.AcceptNothing(true);
            sub.AddOption("Open");
            sub.AddOption("Save");
            sub.AddOption("SaveAs");
            sub.AddOption("Close");
            sub.AddOption("CloseAll");

            if (sub.Get() == GetResult.Option)
            {
              switch (sub.Option().EnglishName)
              {
                case "Open":
                  // Open makes sure an editor exists before calling into it; the other document
                  // actions do nothing when no editor exists.
                  Commands.ShowGrasshopperEditor(false);
                  Instances.DocumentEditor.ScriptAccess_OpenDocument();
                  break;
                case "Close":
                  if (Instances.DocumentEditor != null)
                    Instances.DocumentEditor.ScriptAccess_CloseDocument();
                  break;
                case "CloseAll":
                  if (Instances.DocumentEditor != null)
                    Instances.DocumentEditor.ScriptAccess_CloseAllDocuments();
                  break;
                case "Save":
                  if (Instances.DocumentEditor != null)
                    Instances.DocumentEditor.ScriptAccess_SaveDocument();
                  break;
                case "SaveAs":
                  if (Instances.DocumentEditor != null)
                    Instances.DocumentEditor.ScriptAccess_SaveDocumentAs();
                  break;
              }
            }
            break;

          case "Banner":
            sub = new GetOption();
            sub.SetCommandPrompt("Grasshopper Banner");
            sub.AcceptNothing(true);
            sub.AddOption("Enable");
            sub.AddOption("Disable");

            if (sub.Get() == GetResult.Option)
            {
              switch (sub.Option().EnglishName)
              {
                case "Enable":
                  // Banner options only set AutoShowBanner; AutoHideBanner is left as it is.
                  Instances.AutoShowBanner = true;
                  break;
                case "Disable":
                  Instances.AutoShowBanner = false;
                  break;
              }
            }
            break;
        }
      }

      return true;
    }
    /// <summary>
    /// Unsubscribes before clearing the instance, so the closed form is no longer referenced
    /// through this handler.
    /// </summary>
    static void EditorCloseHandler(object sender, FormClosedEventArgs e)
    {
      Instances.DocumentEditor.FormClosed -= EditorCloseHandler;
      Instances.SetDocumentEditor(null);
    }

    public static bool Run_GrasshopperDeveloperSettings()
    {
      // Comparing the nullable Visible with true turns a missing Eto editor (null) into false, so
      // the dialog falls back to Rhino's main window as owner.
      bool flag_TRUE = true;

      if (!CheckOperatingSystemVersion())
        return false;

      GH_DeveloperSettings settings = new GH_DeveloperSettings();
      return settings.ShowModal(Instances.EtoDocumentEditor?.Visible == flag_TRUE ? Instances.EtoDocumentEditor : RhinoEtoApp.MainWindow);
    }

    public static bool Run_GrasshopperUnloadPlugin()
    {
      if (!CheckOperatingSystemVersion())
        return false;

      Instances.UnloadAllObjects();
      return true;
    }

    /// <summary>
    /// Asks for a folder (prefilled with the last one used), writes one HTML page and icon per
    /// visible component into it, then writes and opens a summary page. It returns false if the
    /// dialog is cancelled or the chosen folder does not exist.
    /// </summary>
    public static bool Run_GrasshopperExportHelp()
    {
      if (!CheckOperatingSystemVersion())
        return false;

      string old_path = Instances.Settings.GetValue("Help:ExportFolder", string.Empty);
      FolderBrowserDialog fb = new FolderBrowserDialog();
      fb.ShowNewFolderButton = true;
      fb.SelectedPath = old_path;
      fb.Description = "Folder for Grasshopper helpfile dump";
      IWin32Window owner = Instances.DocumentEditor;
      if (owner == null)
        owner = Win32.MainRhinoWindow();

      if (fb.ShowDialog(owner) != DialogResult.OK)
        return false;

      if (!Directory.Exists(fb.SelectedPath))
        return false;

      // The folder is remembered only after it has been confirmed to exist.
      Instances.Settings.SetValue("Help:ExportFolder", fb.SelectedPath);
      List<GH_HelpTopic> topics = new List<GH_HelpTopic>();
      foreach (IGH_ObjectProxy proxy in Instances.ComponentServer.ObjectProxies)
      {
        // Hidden components are left out, as are proxies that fail to create an instance and
        // objects whose topic could not be written.
        if (proxy.Exposure == GH_Exposure.hidden)
          continue;

        IGH_DocumentObject obj = proxy.CreateInstance();
        if (obj == null)
          continue;

        GH_HelpTopic topic = new GH_HelpTopic();
        if (topic.CreateTopic(obj, fb.SelectedPath))
        {
          topics.Add(topic);
        }
      }

      GH_HelpTopicSummary summary = new GH_HelpTopicSummary(topics);
      summary.WriteTopicSummary(fb.SelectedPath);

      try
      {
        // Opens the summary in the system's default handler; any failure to launch is ignored
        // because the files are already written.
        Process.Start(summary.SummaryPath);
      }
      catch (Exception)
      {
      }

      return true;
    }
    /// <summary>
    /// Tries the external downloader application first and falls back to the in-process
    /// command-line download only if that application cannot be started.
    /// </summary>
    public static bool Run_GrasshopperGetSDKDocumentation()
    {
      if (!CheckOperatingSystemVersion())
        return false;

      if (DownloadSDKDocsViaExternalApp())
        return true;

      if (DownloadSDKDocsViaCommandLine())
        return true;

      return false;
    }
    /// <summary>
    /// Returns false when the downloader application is missing or cannot be started, so the caller
    /// moves on to the fallback.
    /// </summary>
    static bool DownloadSDKDocsViaExternalApp()
    {
      try
      {
        string exepath = Folders.SDKDownloaderApplication;
        if (!File.Exists(exepath))
          return false;

        Process.Start(exepath);
      }
      catch (Exception)
      {
        return false;
      }

      return true;
    }
    /// <summary>
    /// Downloads the SDK help collection in the background while the command line shows the
    /// progress, then stores it in the settings folder. The address comes from the setting
    /// "SDK:DocumentationUrl".
    /// </summary>
    static bool DownloadSDKDocsViaCommandLine()
    {
      string url = Instances.Settings.GetValue("SDK:DocumentationUrl", "http://download.example/grasshopper/1.0/docs/en/GrasshopperSDK.zip");
      // Resetting the shared fields is required because the loop below runs only while the state
      // is Downloading; a Completed state or data left from an earlier run would otherwise end it
      // at once or be saved by mistake.
      m_sdkdocs_data = null;
      m_sdkdocs_progress = 0;
      m_sdkdocs_state = GH_SDKDocDownloadState.Downloading;

      try
      {
        using (WebClient client = new WebClient())
        {
          client.DownloadProgressChanged += WebClientProgressChanged;
          client.DownloadDataCompleted += WebClientDownloadCompleted;
          // The asynchronous call returns immediately; completion is detected only through the
          // state field that WebClientDownloadCompleted sets.
          client.DownloadDataAsync(new Uri(url));

          // Starting at -1 makes the first pass always write the prompt, including 0%.
          int shown = -1;
          while (m_sdkdocs_state == GH_SDKDocDownloadState.Downloading)
          {
            if (m_sdkdocs_progress != shown)
            {
              shown = m_sdkdocs_progress;
              RhinoApp.CommandPrompt = string.Format("Downloading SDK documentation… {0}%", shown);
            }
            // Yields to Rhino and sleeps 50 ms between polls, so the prompt only updates when the
            // percentage has changed.
            RhinoApp.Wait();
            System.Threading.Thread.Sleep(50);
          }
        }
      }
      catch (Exception ex)
      {
        RhinoApp.WriteLine("SDK documentation download failed: {0}", ex.Message);
        m_sdkdocs_state = GH_SDKDocDownloadState.Cancelled;
        return false;
      }

      // Covers the completion handler reporting an error or cancellation, which leaves the state
      // Cancelled and the data null.
      if (m_sdkdocs_state != GH_SDKDocDownloadState.Completed || m_sdkdocs_data == null)
      {
        RhinoApp.WriteLine("SDK documentation download failed.");
        return false;
      }

      // The file always goes to the same name in the settings folder, replacing any earlier
      // download.
      string path = Path.Combine(Folders.SettingsFolder, "GrasshopperSDK.zip");
      File.WriteAllBytes(path, m_sdkdocs_data);
      RhinoApp.WriteLine("SDK documentation saved to {0}", path);
      return true;
    }
    /// <summary>
    /// Clamps reported progress to 1..99 so the display leaves 0 once bytes arrive and reaches 100
    /// only when the completion handler sets it. Example: a report of 0 shows 1, and a report of
    /// 100 shows 99.
    /// </summary>
    static void WebClientProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
      int progress = e.ProgressPercentage;
      progress = Math.Min(progress, 99);
      progress = Math.Max(progress, 1);

      m_sdkdocs_progress = progress;
    }
    /// <summary>
    /// Setting the state here is what ends the polling loop in DownloadSDKDocsViaCommandLine; the
    /// data is kept only on success.
    /// </summary>
    static void WebClientDownloadCompleted(object sender, DownloadDataCompletedEventArgs e)
    {
      if (e.Cancelled || e.Error != null)
      {
        m_sdkdocs_state = GH_SDKDocDownloadState.Cancelled;
        m_sdkdocs_data = null;
      }
      else
      {
        m_sdkdocs_state = GH_SDKDocDownloadState.Completed;
        m_sdkdocs_data = e.Result;
      }

      m_sdkdocs_progress = 100;
    }
    /// <summary>
    /// A pending document takes precedence: every selected bake-aware object in it is baked with
    /// its own default attributes and the IDs it returns are dropped. Otherwise a single pending
    /// object is baked with attributes chosen in a modal editor. When neither is set, it reports
    /// that and returns false.
    /// </summary>
    public static bool Run_GrasshopperBake()
    {
      if (!CheckOperatingSystemVersion())
        return false;

      if (m_bake_doc != null)
      {
        //Bake all selected objects in the document...
        foreach (var obj in m_bake_doc.ActiveObjects())
        {
          // Only objects selected on the canvas are baked; objects that are not bake-aware are
          // skipped silently.
          if (!obj.Attributes.Selected)
            continue;

          if (obj is IGH_BakeAwareObject)
          {
            List<Guid> obj_ids = new List<Guid>();
            ((IGH_BakeAwareObject)obj).BakeGeometry(Instances.ActiveRhinoDoc, obj_ids);
          }
        }

        m_bake_doc = null;
        m_bake_obj = null;
        return true;
      }
      else if (m_bake_obj != null)
      {
        if (m_bake_obj is IGH_BakeAwareObject)
        {
          GH_RhAttributesEditor attributeEditor = new GH_RhAttributesEditor();
          attributeEditor.SetDefaultAttributes();
          GH_EtoUtil.CenterFormOnCursor(attributeEditor, true);

          // The editor's Eto form is used as owner when there is one; otherwise Rhino's main
          // window is.
          Eto.Forms.Window parent = Instances.DocumentEditor.ToEto() ?? RhinoEtoApp.MainWindow;
          // Cancelling the attribute dialog returns false before the pending fields are cleared.
          if (!attributeEditor.ShowModal(parent))
            return false;

          List<Guid> obj_ids = new List<Guid>();
          Rhino.DocObjects.ObjectAttributes attributes = attributeEditor.GetAttributes();
          ((IGH_BakeAwareObject)m_bake_obj).BakeGeometry(Instances.ActiveRhinoDoc, attributes, obj_ids);

          m_bake_doc = null;
          m_bake_obj = null;
          return true;
        }
        else
        {
          m_bake_doc = null;
          m_bake_obj = null;
          // This is reached when the pending object does not support baking.
          RhinoApp.WriteLine("Neither the document nor the active object have been set. This Bake operation was pointless.");
          return false;
        }
      }

      m_bake_doc = null;
      m_bake_obj = null;
      RhinoApp.WriteLine("Neither the document nor the active object have been set. This Bake operation was pointless.");
      return false;
    }

    /// <summary>
    /// Opens one of four Grasshopper folders in the system file browser. Any other result, such as
    /// pressing Enter or cancelling, returns false.
    /// </summary>
    public static bool Run_GrasshopperFolders()
    {
      if (!CheckOperatingSystemVersion())
        return false;

      GetOption go = new GetOption();
      go.SetCommandPrompt("Select folders to open");
      go.AddOption("Settings");
      go.AddOption("UserObjects");
      go.AddOption("Clusters");
      go.AddOption("Components");

      GetResult res = go.Get();
      switch (res)
      {
        case GetResult.Option:

          switch (go.Option().EnglishName)
          {
            case "Settings":
              Folders.ShowFolderInExplorer(Folders.SettingsFolder);
              return true;
            case "UserObjects":
              Folders.ShowFolderInExplorer(Folders.DefaultUserObjectFolder);
              return true;
            case "Clusters":
              Folders.ShowFolderInExplorer(Folders.DefaultClusterFolder);
              return true;
            case "Components":
              Folders.ShowFolderInExplorer(Folders.DefaultAssemblyFolder);
              return true;
            default:
              break;
          }

          break;
        default:
          break;
      }

      return false;
    }
    #endregion

    #region Properties
    public static GH_Document BakeDocument
    {
      get { return m_bake_doc; }
      set { m_bake_doc = value; }
    }
    public static IGH_ActiveObject BakeObject
    {
      get { return m_bake_obj; }
      set { m_bake_obj = value; }
    }
    #endregion

    #region Internal classes
    /// <summary>
    /// Writes one component's help page and icon into the export folder and keeps the file names
    /// used for links in the summary. Sorting compares topics by Name.
    /// </summary>
    class GH_HelpTopic : IComparable<GH_HelpTopic>
    {
      #region members
      protected string m_icon_path;
      protected string m_html_path;
      protected string m_name;
      protected string m_uuid;
      protected string m_category;
      protected string m_subcategory;
      #endregion

      #region constructors
      public GH_HelpTopic()
      {
      }
      #endregion

      /// <summary>
      /// Returns false when the object has no help source or when any file operation throws. Paths
      /// are built from category, subcategory and component GUID, so two components share a file
      /// only if those three match.
      /// </summary>
      public bool CreateTopic(IGH_DocumentObject obj, string root_folder)
      {
        try
        {
          // The cast throws for objects that do not derive from GH_DocumentObject; the catch below
          // turns that into a false result.
          string html = ((GH_DocumentObject)obj).HtmlHelp_Source();
          if (string.IsNullOrEmpty(html))
            return false;

          m_name = obj.Name;
          m_uuid = obj.ComponentGuid.ToString();
          m_category = obj.Category;
          m_subcategory = obj.SubCategory;
          // Empty name, category or subcategory is replaced with "unspecified" so file names and
          // summary groups never have blank parts.
          if (string.IsNullOrEmpty(m_name))
            m_name = "unspecified";
          if (string.IsNullOrEmpty(m_category))
            m_category = "unspecified";
          if (string.IsNullOrEmpty(m_subcategory))
            m_subcategory = "unspecified";

          m_html_path = string.Format("{0}" + Path.DirectorySeparatorChar + "{1}.{2}.{3}.htm", root_folder, m_category, m_subcategory, m_uuid);
          m_html_path = this.StripInvalidPathChars(m_html_path);
          // An existing file of the same name is deleted before writing, so a repeated export
          // overwrites earlier output.
          if (File.Exists(m_html_path))
            File.Delete(m_html_path);
          File.WriteAllText(m_html_path, html);

          if (obj.Icon_24x24 != null)
          {
            m_icon_path = string.Format("{0}" + Path.DirectorySeparatorChar + "{1}.{2}.{3}.png", root_folder, m_category, m_subcategory, m_uuid);
            m_icon_path = this.StripInvalidPathChars(m_icon_path);
            if (File.Exists(m_icon_path))
              File.Delete(m_icon_path);
            obj.Icon_24x24.Save(m_icon_path);
          }

          // Once the files are written, the stored paths are reduced to bare file names so that
          // links in the summary page, which is written to the same folder, are relative.
          m_html_path = string.Format("{0}.{1}.{2}.htm", m_category, m_subcategory, m_uuid);
          m_html_path = this.StripInvalidPathChars(m_html_path);
          m_icon_path = string.Format("{0}.{1}.{2}.png", m_category, m_subcategory, m_uuid);
          m_icon_path = this.StripInvalidPathChars(m_icon_path);
          return true;
        }
        catch (Exception)
        {
          return false;
        }
      }
      /// <summary>
      /// Keeps letters, digits, the listed punctuation and the platform separator, and drops
      /// everything else. It runs on the whole path, so the colon and backslash in a Windows drive
      /// path survive. Example: on Windows a subcategory "A/B" ends up as "AB" because '/' is not
      /// in the list.
      /// </summary>
      private string StripInvalidPathChars(string path)
      {
        List<char> charlist = new List<char>();
        foreach (char c in path)
        {
          if (char.IsLetterOrDigit(c))
            charlist.Add(c);
          else if (("\\.: (){}[]_+-#&" + Path.DirectorySeparatorChar).IndexOf(c) >= 0)
            charlist.Add(c);
        }
        return new string(charlist.ToArray());
      }

      #region properties
      public string HTML_Path
      {
        get { return m_html_path; }
      }
      public string ICON_Path
      {
        get { return m_icon_path; }
      }
      public string Name
      {
        get { return m_name; }
      }
      public string UUID
      {
        get { return m_uuid; }
      }
      public string Category
      {
        get { return m_category; }
      }
      public string SubCategory
      {
        get { return m_subcategory; }
      }
      #endregion

      #region IComparable Implementation
      /// <summary>
      /// Compares names with the default culture-aware string comparison, so topics in one
      /// subcategory sort alphabetically by name.
      /// </summary>
      public int CompareTo(GH_HelpTopic other)
      {
        return Name.CompareTo(other.Name);
      }
      #endregion
    }
    /// <summary>
    /// Saves a resource image as gh_help_&lt;name&gt;.png in the export folder and keeps only the
    /// file name for use in relative links. Errors are swallowed.
    /// </summary>
    class GH_HelpImage
    {
      protected string m_icon_path;
      public GH_HelpImage(Image img, string root_folder, string name)
      {
        try
        {
          m_icon_path = string.Format("{0}" + Path.DirectorySeparatorChar + "gh_help_{1}.png", root_folder, name);
          if (File.Exists(m_icon_path))
            File.Delete(m_icon_path);
          img.Save(m_icon_path);

          m_icon_path = string.Format("gh_help_{0}.png", name);
        }
        catch (Exception)
        {

        }
      }
      public string IconPath
      {
        get { return m_icon_path; }
      }
    }
    /// <summary>
    /// Builds the single summary page: a table of contents and a body grouped by category and then
    /// subcategory, with each group linking to the topic pages.
    /// </summary>
    class GH_HelpTopicSummary
    {
      protected List<GH_HelpTopic> m_topics;
      protected string m_path;
      public GH_HelpTopicSummary(List<GH_HelpTopic> topics)
      {
        if (topics == null)
          throw new ArgumentNullException();
        m_topics = topics;
      }

      /// <summary>
      /// Returns false if anything throws; on success SummaryPath holds the full path of the
      /// written page.
      /// </summary>
      public bool WriteTopicSummary(string root_folder)
      {
        try
        {
          StringBuilder sb_topics = new StringBuilder();
          StringBuilder sb_body = new StringBuilder();
          GH_HelpImage img_top = new GH_HelpImage(Grasshopper.Resources.Res_MainMenu.Arrange_MoveToTop_20x20, root_folder, "top");
          GH_HelpImage img_back = new GH_HelpImage(Grasshopper.Resources.Res_MainMenu.Arrange_MoveUp_20x20, root_folder, "cat");

          // Categories are sorted before iteration, so they appear alphabetically in both the
          // contents and the body.
          List<string> categories = FindAllCategories(m_topics);
          foreach (string cat in categories)
          {
            sb_topics.AppendFormat("~~●~~<a href=\"#{0}\">{0}</a><BR>", cat);
            sb_body.AppendFormat("<h3><a name=\"{0}\">{0}</a></h3>", cat);

            // ExtractCategory removes the matched topics from m_topics, so the list is empty once
            // every category has been processed.
            List<GH_HelpTopic> subtopics = ExtractCategory(m_topics, cat);
            List<string> subcategories = FindAllSubCategories(subtopics);
            foreach (string subcat in subcategories)
            {
              List<GH_HelpTopic> current = ExtractSubCategory(subtopics, subcat);
              // The anchor name is category and subcategory joined without a separator, matching
              // the link target written on the line below.
              sb_topics.AppendFormat("~~~~~~●~~<a href=\"#{0}{1}\">{1}</a><BR>", cat, subcat);
              sb_body.AppendFormat("<h4><a name=\"{0}{1}\">{0}.{1}</a></h4>", cat, subcat);

              // Two columns: icon and linked name. Column 0 is given width 1 so the icon column
              // stays narrow.
              GH_HtmlTable tbl = new GH_HtmlTable(current.Count, 2, false);
              tbl.Border = 0;
              tbl.SetColumnWidth(0, 1);
              for (int i = 0; i < current.Count; i++)
              {
                if (!string.IsNullOrEmpty(current[i].ICON_Path))
                  tbl.SetContent(i, 0, string.Format("<img src=\"{0}\">", current[i].ICON_Path));
                tbl.SetContent(i, 1, string.Format("<a href=\"{0}\">{1}</a>", current[i].HTML_Path, current[i].Name));
              }
              sb_body.Append(tbl.FormatHtml() + "<BR>");

              sb_body.Append("<p style=\"text-align:center\">" + Environment.NewLine);
              // Each subcategory block ends with links back to its category heading and to the
              // page top anchor set in the title.
              sb_body.AppendFormat("<a href=\"#{0}\"><sub><img src=\"{1}\" title=\"Back to {0}\" alt=\"Back to {0}\"></sub></a> ", cat, img_back.IconPath);
              sb_body.AppendFormat("<a href=\"#help_summary_top\"><sub><img src=\"{0}\" title=\"Back to top\" alt=\"Back to top\"></sub></a>", img_top.IconPath);
              sb_body.Append("</p>");
              sb_body.Append("<HR><BR>");
            }
          }

          GH_HelpImage img_title = new GH_HelpImage(Grasshopper.Resources.Res_ContextMenu.Help_16x16, root_folder, "help");
          GH_HtmlFormatter formatter = new GH_HtmlFormatter();
          formatter.Title = "<a name=\"help_summary_top\">" + string.Format("<img src=\"{0}\">", img_title.IconPath) + " Grasshopper Help Topics</a>";
          formatter.Description = "Welcome to the collected help topics for Grasshopper (" + Versioning.VersionString + "). Grasshopper is a plug-in for Rhinoceros 4+ which exposes " +
                             "parametric and algorithmic modeling functionality. " + Environment.NewLine +
                             "We prefer to think of Grasshopper as a Logical Modeler because adjectives such as Parameteric, " +
                              "Generative, Algorithmic and Programmatic carry widespread connotations which have a tendency to confuse. <BR><BR><BR>";
          formatter.Description += "Because Grasshopper is a highly modular program, we decided against a centralised help system since that would impose " +
                              "limitations on newly developed components. Instead, each component part of Grasshopper carries around its own help topic. " +
                              "These topics are accessible via the individual context menus and by double clicking component icons on the toolbars. <BR>" + Environment.NewLine +
                              "The upshot of such a decentralized system is that it is no longer possible to navigate or search the entire Help database. <BR><BR> " + Environment.NewLine +
                              "To overcome this limitation, Grasshopper has the ability to collect all Help topics and store them in a centralised fashion. " +
                              "This page is the root of that collection. It represents an evanescent instance of correctness in the turmoil that is Grasshopper development. " +
                              "You can generate a help collection yourself by running the _GrasshopperExportHelp command. <BR><BR> " + Environment.NewLine;
          formatter.Description += "Below you will find all the components and parameters available in Grasshopper (" + Versioning.VersionString + "). They are assembled in " +
                              "categories and groups similar to the Tab and Panel layout in the Grasshopper interface (though not in the same order). <BR><BR><HR>";
          // ReplaceBoxDrawingCodes converts the markers used in the contents entries before they
          // are inserted into the page.
          formatter.Description += "<h3>Table Of Contents</h3>" + Environment.NewLine + GH_HtmlFormatter.ReplaceBoxDrawingCodes(sb_topics.ToString()) + "<BR><BR><HR>" + Environment.NewLine + sb_body.ToString();

          // The file name includes the version string, so exports for different versions can share
          // a folder without overwriting each other.
          m_path = string.Format("{0}" + Path.DirectorySeparatorChar + "Grasshopper({1}) Help Summary.htm", root_folder, Versioning.VersionString);
          if (File.Exists(m_path))
            File.Delete(m_path);
          File.WriteAllText(m_path, formatter.HtmlFormat());
          return true;
        }
        catch (Exception)
        {
          return false;
        }
      }
      /// <summary>
      /// Collects distinct categories with List.Contains (ordinal equality) and then sorts them
      /// with the default comparer.
      /// </summary>
      private List<string> FindAllCategories(List<GH_HelpTopic> topics)
      {
        List<string> categories = new List<string>();
        foreach (GH_HelpTopic topic in topics)
        {
          if (categories.Contains(topic.Category))
            continue;

          categories.Add(topic.Category);
        }

        categories.Sort();
        return categories;
      }
      private List<string> FindAllSubCategories(List<GH_HelpTopic> topics)
      {
        List<string> subcategories = new List<string>();
        foreach (GH_HelpTopic topic in topics)
        {
          if (subcategories.Contains(topic.SubCategory))
            continue;

          subcategories.Add(topic.SubCategory);
        }

        subcategories.Sort();
        return subcategories;
      }
      /// <summary>
      /// Walks backwards so RemoveAt does not shift indices still to be visited; matched topics
      /// move from the input list into the result, which is then sorted by name.
      /// </summary>
      private List<GH_HelpTopic> ExtractCategory(List<GH_HelpTopic> topics, string category)
      {
        List<GH_HelpTopic> subtopics = new List<GH_HelpTopic>();
        for (int i = topics.Count - 1; i >= 0; i--)
        {
          if (topics[i].Category.Equals(category, StringComparison.Ordinal))
          {
            subtopics.Add(topics[i]);
            topics.RemoveAt(i);
          }
        }

        subtopics.Sort();
        return subtopics;
      }
      /// <summary>
      /// Same backward extract-and-remove as ExtractCategory, applied to the subcategory list of
      /// one category.
      /// </summary>
      private List<GH_HelpTopic> ExtractSubCategory(List<GH_HelpTopic> topics, string subcategory)
      {
        List<GH_HelpTopic> subtopics = new List<GH_HelpTopic>();
        for (int i = topics.Count - 1; i >= 0; i--)
        {
          if (topics[i].SubCategory.Equals(subcategory, StringComparison.Ordinal))
          {
            subtopics.Add(topics[i]);
            topics.RemoveAt(i);
          }
        }

        subtopics.Sort();
        return subtopics;
      }

      #region properties
      public string SummaryPath
      {
        get { return m_path; }
      }
      #endregion
    }

    /// <summary>
    /// Download lifecycle: None before any run, Downloading while the polling loop waits, then
    /// Completed or Cancelled as set by the completion handler or by the exception path.
    /// </summary>
    enum GH_SDKDocDownloadState
    {
      None,
      Downloading,
      Completed,
      Cancelled
    }
    #endregion
  }
}
