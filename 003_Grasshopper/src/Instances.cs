using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Reflection;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.MRU;
using Grasshopper.GUI.RemotePanel;
using Grasshopper.Kernel;

using Rhino;
using Rhino.Display;
using Rhino.UI;

namespace Grasshopper
{
  /// <summary>
  /// Defines an access point for all Grasshopper instances.
  /// </summary>
  public sealed class Instances
  {

    #region Grasshopper objects

    static GUI.RemotePanel.RemoteControlPanel m_rcpControl;
    static GH_DocumentAssociations m_docAssociations;
    static GH_MarkovChain m_markovChain;
    static GH_DocumentEditor m_docEditor;
    static GH_DocumentServer m_docServer;
    static GH_MRU_Server m_mruServer;
    static GH_CursorServer m_curServer;
    static GH_ComponentServer m_comServer;
    static GH_SettingsServer m_setServer;

    /// <summary>
    /// Ensure no Instances object is ever created.
    /// </summary>
    private Instances()
    {
    }

    /// <summary>
    /// Releases all existing Grasshopper objects.
    /// </summary>
    public static void UnloadAllObjects()
    {
      // Teardown order matters: the document is detached from the canvas before the editor is
      // closed, and only then is the editor released, which also raises CanvasDestroyed.
      if (IsDocumentEditor)
      {
        DocumentEditor.Canvas.Document = null;
        DocumentEditor.CloseForReal();
        SetDocumentEditor(null);
      }
      if (m_docServer != null)
      {
        // Autosave files are destroyed per document before RemoveAllDocuments, because the
        // documents can no longer be reached through the server once they are removed.
        for (int i = 0; i <= m_docServer.DocumentCount - 1; i++)
        {
          m_docServer[i].DestroyAutoSaveFiles();
        }
        m_docServer.RemoveAllDocuments();
        m_docServer = null;
      }

      // Clearing and then nulling the server means the next ComponentServer access builds a new
      // one and loads external files again.
      if (m_comServer != null)
      {
        m_comServer.Clear();
        m_comServer = null;
      }
      if (m_markovChain != null)
      {
        m_markovChain.Clear();
        m_markovChain = null;
      }
      if (m_mruServer != null)
      {
        m_mruServer = null;
      }
    }

    #endregion

    #region Remote Control methods

    /// <summary>
    /// Gets the PlugIn Id that corresponds to Grasshopper.
    /// </summary>
    public static Guid GrasshopperPluginId
    { get { return new Guid("B45A29B1-4343-4035-989E-044E8580D9CF"); } }

    /// <summary>
    /// Gets the RCP document information server used to poll for documents.
    /// </summary>
    public static GUI.RemotePanel.RemoteControlPanel RcpPanel
    {
      [DebuggerStepThrough]
      get 
      {
        // Created on first access and reused afterwards.
        if (m_rcpControl == null) m_rcpControl = new GUI.RemotePanel.RemoteControlPanel();
        return m_rcpControl;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the RCP panel is visible.
    /// </summary>
    public static bool IsRemotePanelVisible
    { get { return Panels.IsPanelVisible(Grasshopper.Instances.GrasshopperPluginId); } }

    /// <summary>
    /// Shows the RCP docking panel if it is hidden.
    /// Panel will not be docked, only visible.
    /// </summary>
    public static bool ShowRemotePanel()
    {
      Panels.OpenPanel(GrasshopperPluginId);
      return true;
    }

    /// <summary>
    /// Hides the RCP docking panel if it is visible.
    /// Panel will not lose its docking location, only visibility.
    /// </summary>
    public static bool HideRemotePanel()
    {
      Panels.ClosePanel(GrasshopperPluginId);
      return true;
    }

    #endregion

    #region Document Editor methods

    /// <summary>
    /// Gets a value which indicates whether the Grasshopper editor exists.
    /// </summary>
    public static bool IsDocumentEditor
    { [DebuggerStepThrough] get { return (m_docEditor != null); } }

    /// <summary>
    /// Gets access to the Grasshopper document editor.
    /// May return <c>null</c> if there is no editor defined.
    /// </summary>
    public static GUI.GH_DocumentEditor DocumentEditor
    { [DebuggerStepThrough] get { return m_docEditor; } }

    /// <summary>
    /// Gets the Etoform wrapper of the Grasshopper document editor.
    /// </summary>
    public static Eto.Forms.Window EtoDocumentEditor
    {
      get
      {
        return m_docEditor.ToEto();
      }
    }

    /// <summary>
    /// Replaces the current editor. The old editor raises CanvasDestroyed while its canvas is still
    /// alive, and only then is closed and disposed. Passing null just tears down the current
    /// editor.
    /// </summary>
    internal static void SetDocumentEditor(GUI.GH_DocumentEditor editor)
    {
      if (m_docEditor != null)
      {
        if (CanvasDestroyed != null) CanvasDestroyed(m_docEditor.Canvas);
        m_docEditor.Close();
        m_docEditor.Dispose();
        m_docEditor = null;
      }

      m_docEditor = editor;

      // CanvasCreated fires only when a non-null editor was installed.
      if (DocumentEditor != null && CanvasCreated != null)
        CanvasCreated(DocumentEditor.Canvas);
    }

    /// <summary>
    /// Gets a value indicating whether the document editor is on top of any Rhino virwports.
    /// Window-focus information is also used in this calculation.
    /// </summary>
    public static bool IsDocumentEditorOnTopOfViewports
    {
      get
      {
        if (!IsDocumentEditor) return false;
        if (!DocumentEditor.Visible) return false;

        // The editor and every form in its FormShepard are tested, so an overlapping child window
        // also counts.
        List<Form> wnds = new List<Form>();
        wnds.Add(DocumentEditor);
        foreach (Form wnd in DocumentEditor.FormShepard.Sheep)
          wnds.Add(wnd);

        // Returns true at the first view and window pair that overlap; false if nothing overlaps.
        foreach (RhinoView view in ActiveRhinoDoc.Views)
        {
          Rectangle view_rect = view.ScreenRectangle;
          // Shrinking by 5 on every side turns an 800x600 view at (0,0) into 790x590 at (5,5).
          view_rect.Inflate(-5, -5); // So windows don't intercept the mouse when the user just grazes a corner.

          foreach (Form wnd in wnds)
          {
            // Full-screen windows are skipped, so they never count as lying on top of a viewport.
            if (WinFormsExtensions.IsFullScreen(wnd))
              continue; // Hmm, this window is a full-screen window.
            
            if (view_rect.IntersectsWith(wnd.DesktopBounds))
              return true;
          }
        }

        return false;
      }
    }

    /// <summary>
    /// Fades out all existing Grasshopper windows if any exist.
    /// </summary>
    public static void DocumentEditorFadeOut()
    {
      if (!IsDocumentEditor) return;
      DocumentEditor.FadeOut();
    }

    /// <summary>
    /// Fades all existing Grasshopper windows in (meaning up to 100% visibility) if any exist.
    /// </summary>
    public static void DocumentEditorFadeIn()
    {
      if (!IsDocumentEditor) return;
      DocumentEditor.FadeIn();
    }

    /// <summary>
    /// Gets a value indicating whether the Grasshopper Cursor server exists.
    /// </summary>
    public static bool IsCursorServer
    { [DebuggerStepThrough] get { return (m_curServer != null); } }

    /// <summary>
    /// Gets access to the Grasshopper cursor server.
    /// This method will never return <c>null</c>.
    /// </summary>
    public static GUI.GH_CursorServer CursorServer
    {
      [DebuggerStepThrough]
      get
      {
        if (m_curServer == null)
          m_curServer = new GUI.GH_CursorServer();
        return m_curServer;
      }
    }

    #endregion

    #region Component Server methods

    /// <summary>
    /// Gets a value which indicates whether a Component Dictionary has been created.
    /// </summary>
    public static bool IsComponentServer
    { [DebuggerStepThrough] get { return (m_comServer != null); } }

    /// <summary>
    /// Gets (or initializes the first time around) the global Component Dictionary.
    /// This method will never return <c>null</c>.
    /// </summary>
    public static GH_ComponentServer ComponentServer
    {
      get
      {
        // Lazy creation. A failure in LoadExternalFiles does not abort: the server is kept and the
        // short names and icons below are still registered.
        if (m_comServer != null) return m_comServer;

        m_comServer = new GH_ComponentServer();

        try
        {
          m_comServer.LoadExternalFiles();
        }
        catch (Exception ex)
        {
          List<string> all_msg = new List<string>();
          // Walks the whole inner-exception chain, one "Source: Message" line per level, outermost
          // first.
          while (ex != null)
          {
            all_msg.Add(string.Format("{0}: {1}", ex.Source, ex.Message) + Environment.NewLine);
            ex = ex.InnerException;
          }

          MessageBox.Show("An error occured during Assembly Parsing." + Environment.NewLine +
            "Plugin may not function as expected." + Environment.NewLine + Environment.NewLine +
            string.Join(Environment.NewLine, all_msg.ToArray()),
            "Grasshopper Loading Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        // Add some category short names
        m_comServer.AddCategoryShortName("Params", "Prm");
        m_comServer.AddCategoryShortName("Maths", "Math");
        m_comServer.AddCategoryShortName("Sets", "Set");
        m_comServer.AddCategoryShortName("Vector", "Vec");
        m_comServer.AddCategoryShortName("Curve", "Crv");
        m_comServer.AddCategoryShortName("Surface", "Srf");
        m_comServer.AddCategoryShortName("Mesh", "Msh");
        m_comServer.AddCategoryShortName("Intersect", "Int");
        // Intersect gets a single-character symbol in addition to its short name.
        m_comServer.AddCategorySymbolName("Intersect", 'X');
        m_comServer.AddCategoryShortName("Transform", "Trns");
        m_comServer.AddCategoryShortName("Display", "Dis");

        // Add some category icons
        m_comServer.AddCategoryIcon("Params", Resources.Res_CategoryIcons.Category_Params_16x16);
        m_comServer.AddCategoryIcon("Maths", Resources.Res_CategoryIcons.Category_Maths_16x16);
        m_comServer.AddCategoryIcon("Sets", Resources.Res_CategoryIcons.Category_Sets_16x16);
        m_comServer.AddCategoryIcon("Vector", Resources.Res_CategoryIcons.Category_Vector_16x16);
        m_comServer.AddCategoryIcon("Curve", Resources.Res_CategoryIcons.Category_Curve_16x16);
        m_comServer.AddCategoryIcon("Surface", Resources.Res_CategoryIcons.Category_Surfaces_16x16);
        m_comServer.AddCategoryIcon("Mesh", Resources.Res_CategoryIcons.Category_Mesh_16x16);
        m_comServer.AddCategoryIcon("Intersect", Resources.Res_CategoryIcons.Category_Intersect_16x16);
        m_comServer.AddCategoryIcon("Transform", Resources.Res_CategoryIcons.Category_Transform_16x16);
        m_comServer.AddCategoryIcon("Display", Resources.Res_CategoryIcons.Category_Display_16x16);

        return m_comServer;
      }
    }

    #endregion

    #region Markov Chain Server methods

    /// <summary>
    /// Gets a value which indicates whether a markov chain has been constructed.
    /// </summary>
    public static bool IsMarkovChain
    { [DebuggerStepThrough] get { return (m_markovChain != null); } }

    /// <summary>
    /// Gets (or initializes the first time around) the Markov Chain.
    /// This method will never return <c>null</c>.
    /// </summary>
    public static GH_MarkovChain MarkovChain
    {
      [DebuggerStepThrough]
      get
      {
        // ReadFromDisc runs only when the chain is first created, not on every access.
        if (m_markovChain == null)
        {
          m_markovChain = new GH_MarkovChain();
          m_markovChain.ReadFromDisc();
        }
        return m_markovChain;
      }
    }

    #endregion

    #region Document Server methods

    /// <summary>
    /// Gets a value which indicates whether a document server exists.
    /// </summary>
    public static bool IsDocumentServer
    { [DebuggerStepThrough] get { return (m_docServer != null); } }

    /// <summary>
    /// Gets access to the Grasshopper document server.
    /// This method will never return <c>null</c>.
    /// </summary>
    public static GH_DocumentServer DocumentServer
    {
      [DebuggerStepThrough]
      get
      {
        if (m_docServer == null) m_docServer = new GH_DocumentServer();
        return m_docServer;
      }
    }

    /// <summary>
    /// Gets a value which indicates whether a document association server exists.
    /// </summary>
    public static bool IsDocumentAssociationServer
    { [DebuggerStepThrough] get { return (m_docAssociations != null); } }

    /// <summary>
    /// Gets access to the Grasshopper document association server.
    /// This method will never return <c>null</c>.
    /// </summary>
    public static GH_DocumentAssociations DocumentAssociationServer
    {
      [DebuggerStepThrough]
      get
      {
        if (m_docAssociations == null) m_docAssociations = new GH_DocumentAssociations();
        return m_docAssociations;
      }
    }

    #endregion

    #region MRU Server methods

    /// <summary>
    /// Gets a value which indicates whether the MRU Server has been initialized.
    /// </summary>
    public static bool IsMruServer
    { [DebuggerStepThrough] get { return (m_mruServer != null); } }

    /// <summary>
    /// Gets (or initializes on the first run) the Most Recently Used file list.
    /// This method will never return <c>null</c>.
    /// </summary>
    public static GH_MRU_Server MruServer
    {
      [DebuggerStepThrough]
      get
      {
        // ReadList runs only on first creation; later accesses return the list already in memory.
        if (m_mruServer == null)
        {
          m_mruServer = new GH_MRU_Server();
          m_mruServer.ReadList();
        }
        return m_mruServer;
      }
    }

    #endregion

    #region Other methods

    /// <summary>
    /// Gets or sets a boolean value indicating whether the banner should automatically be
    /// shown when a document is opened by default.
    /// </summary>
    public static bool AutoShowBanner { get; set; }

    /// <summary>
    /// Gets or sets a boolean value indicating whether the banner should automatically be
    /// hidden when a document is opened by default.
    /// </summary>
    public static bool AutoHideBanner { get; set; }

    /// <summary>
    /// Defines a delegate for the <see cref="CanvasCreated"/> event.
    /// </summary>
    /// <param name="canvas"></param>
    public delegate void CanvasCreatedEventHandler(GH_Canvas canvas);
    /// <summary>
    /// Defines a delegate for the <see cref="CanvasDestroyed"/> event.
    /// </summary>
    /// <param name="canvas"></param>
    public delegate void CanvasDestroyedEventHandler(GH_Canvas canvas);

    /// <summary>
    /// Occurs when the Grasshopper Document Editor is initialized.
    /// </summary>
    public static event CanvasCreatedEventHandler CanvasCreated;

    /// <summary>
    /// Occurs when the Grasshopper Document Editor is destroyed.
    /// </summary>
    public static event CanvasDestroyedEventHandler CanvasDestroyed;

    // Document centric methods

    /// <summary>
    /// Gets a value which corresponds to the currently loaded and focused Grasshopper
    /// Canvas. When no focused canvas exists, this property returns <c>null</c>.
    /// </summary>
    public static GH_Canvas ActiveCanvas
    {
      [DebuggerStepThrough]
      get
      {
        if (DocumentEditor == null) return null;
        return DocumentEditor.Canvas;
      }
    }

    /// <summary>
    /// Gets a value which corresponds to the currently loaded and focused Grasshopper
    /// document. When no focused canvas exists, this property returns <c>null</c>.
    /// </summary>
    public static GH_Document ActiveDocument
    {
      get
      {
        GH_Canvas canvas = ActiveCanvas;
        if (canvas == null) return null;
        return canvas.Document;
      }
    }

    /// <summary>
    /// Gets a value which corresponds to the document linked with the currently loaded and focused
    /// Grasshopper document.
    /// When the currently active Grasshopper document cannot be resolved, <see cref="Rhino.RhinoDoc.ActiveDoc"/>
    /// is returned instead.
    /// </summary>
    public static RhinoDoc ActiveRhinoDoc
    {
      get
      {
        GH_Document doc = ActiveDocument;
        // With no active Grasshopper document, this falls back to Rhino's own active document.
        if (doc == null) return RhinoDoc.ActiveDoc;
        return doc.RhinoDocument;
      }
    }

    /// <summary>
    /// Invalidates all Grasshopper canvas instances.
    /// </summary>
    public static void InvalidateCanvas()
    {
      foreach(var canvas in GH_Canvas.Canvases)
        canvas.Invalidate();
    }

    /// <summary>
    /// Redraws all Grasshopper canvas instances.
    /// </summary>
    public static void RedrawCanvas()
    {
      foreach (var canvas in GH_Canvas.Canvases)
        canvas.Refresh();
    }

    /// <summary>
    /// Redraws Grasshopper canvas instances as well as the Rhino viewports.
    /// </summary>
    public static void RedrawAll()
    {
      RedrawCanvas();
      RhinoDoc doc = ActiveRhinoDoc;
      // ActiveRhinoDoc can be null, in which case only the canvases are redrawn.
      doc?.Views.Redraw();
    }

    /// <summary>
    /// Gets (or initializes the first time around) the Grasshopper host application settings.
    /// This method will never return <c>null</c>.
    /// </summary>
    public static GH_SettingsServer Settings
    {
      [DebuggerStepThrough]
      get
      {
        // Every access shares the one "grasshopper_kernel" settings store.
        if (m_setServer == null) m_setServer = new GH_SettingsServer("grasshopper_kernel");
        return m_setServer;
      }
    }

    /// <summary>
    /// Gets a list of .NET Types for all types contained in this Assembly/DLL.
    /// </summary>
    /// <returns>A list of Type objects.</returns>
    public static Type[] MyTypes()
    {
      Assembly myAssembly = Assembly.GetAssembly(typeof(Instances));
      // Tracing.Assert does not stop execution here; GetTypes may also throw
      // ReflectionTypeLoadException when some types cannot be loaded.
      if (myAssembly == null)
        Tracing.Assert(new Guid("{7C15A956-3B87-46a7-BEA8-783ECB7F07C8}"), "GH_Assembly could not be constructed");
      return myAssembly.GetTypes();
    }

    /// <summary>
    /// Quick way to ensure an invariant culture on the current thread.
    /// </summary>
    [DebuggerStepThrough]
    public static void EnforceInvariantCulture()
    {
      // The setting defaults to true. Only CurrentCulture of the calling thread changes;
      // CurrentUICulture and other threads are left alone.
      if (!Settings.GetValue("Culture:Invariant", true)) return;
      Thread thread = Thread.CurrentThread;
      thread.CurrentCulture = CultureInfo.InvariantCulture;
    }

    #endregion
  }
}
