/*
 * Keeps older static entry points working by forwarding them to the classes that now hold the
 * behaviour: Versioning, Instances, Tracing and Folders. Neither class keeps state of its own;
 * each property or method reads, writes or calls its replacement and passes the result back
 * unchanged. Each forwarding member carries Obsolete without the error flag, so existing callers
 * still build while being pointed at the replacement. Some names now share a target: both Regen
 * methods redraw, and both PluginDirectory and ToolsDirectory return the plugin folder.
 */
using System;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.MRU;
using Grasshopper.Plugin;

using GH_IO;
using GH_IO.Types;

namespace Grasshopper
{
  /// <summary>
  /// The whole class is marked obsolete; its two properties forward to Versioning and Instances.
  /// </summary>
  [Obsolete("This module is obsolete. Functionality has been moved into several class, including Instances, Versioning, Tracing and Folders.")]
  static public class Global_Proc
  {
    #region Global_Proc

    [Obsolete("This property is obsolete. It has been replaced by the Version property in the Versioning class")]
    static public GH_Version Version
    {
      get
      {
        return Versioning.Version;
      }
    }

    [Obsolete("This property is obsolete. It has been replaced by the Settings property in the Instances class")]
    static public Kernel.GH_SettingsServer Settings
    {
      get
      {
        return Instances.Settings;
      }
    }
    #endregion
  }

  public sealed class GH_InstanceServer
  {
    /// <summary>
    /// The private constructor means the type is used only through its static members.
    /// </summary>
    private GH_InstanceServer() { }

    #region UnloadAllObjects
    /// <summary>
    /// Forwards to Instances.UnloadAllObjects without adding work of its own.
    /// </summary>
    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public void UnloadAllObjects()
    {
      Instances.UnloadAllObjects();
    }
    #endregion

    #region DebugLog

    /// <summary>
    /// The three debug-log members pass their arguments straight to Tracing with no checks here, so
    /// a null name or message reaches Tracing as it is.
    /// </summary>
    [Obsolete("This method has been superceded by a method in the Tracing class")]
    static public void DebugLogBeginBlock( string name)
    {
      Tracing.DebugLogBeginBlock(name);
    }

    [Obsolete("This method has been superceded by a method in the Tracing class")]
    static public void DebugLogEndBlock()
    {
      Tracing.DebugLogEndBlock();
    }

    [Obsolete("This method has been superceded by a method in the Tracing class")]
    static public void DebugLogAddEntry(string message)
    {
      Tracing.DebugLogAddEntry(message);
    }
    #endregion

    #region Convenience Methods

    #region DocumentEditor

    /// <summary>
    /// Each Is* property forwards to the matching Instances check, and the paired getter to the
    /// matching instance, so both follow whatever Instances currently holds.
    /// </summary>
    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public bool IsDocumentEditor
    {
      get { return Instances.IsDocumentEditor; }
    }
    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public GUI.GH_DocumentEditor DocumentEditor
    {
      get { return Instances.DocumentEditor; }
    }
    /// <summary>
    /// The fade calls are forwarded as they are; any visual effect comes from Instances.
    /// </summary>
    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public void DocumentEditorFadeOut()
    {
      Instances.DocumentEditorFadeOut();
    }
    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public void DocumentEditorFadeIn()
    {
      Instances.DocumentEditorFadeIn();
    }
    #endregion

    #region CursorServer

    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public bool IsCursorServer
    {
      get { return Instances.IsCursorServer;}
    }
    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public GH_CursorServer CursorServer
    {
      get { return Instances.CursorServer; }
    }
    #endregion

    #region ComponentServer

    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public bool IsComponentServer
    {
      get { return Instances.IsComponentServer; }
    }
    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public GH_ComponentServer ComponentServer
    {
      get { return Instances.ComponentServer; }
    }
    /// <summary>
    /// Access to the Markov chain sits with the component-server members but forwards to Instances
    /// like the rest.
    /// </summary>
    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public bool IsMarkovChain
    {
      get { return Instances.IsMarkovChain; }
    }
    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public GH_MarkovChain MarkovChain
    {
      get { return Instances.MarkovChain; }
    }
    #endregion

    #region DocumentServer

    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public bool IsDocumentServer
    {
      get { return Instances.IsDocumentServer; }
    }
    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public GH_DocumentServer DocumentServer
    {
      get { return Instances.DocumentServer; }
    }
    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public bool IsDocumentAssociationServer
    {
      get { return Instances.IsDocumentAssociationServer; }
    }
    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public GH_DocumentAssociations DocumentAssociationServer
    {
      get { return Instances.DocumentAssociationServer; }
    }
    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public bool IsMruServer
    {
      get { return Instances.IsMruServer; }
    }
    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public GH_MRU_Server MruServer
    {
      get { return Instances.MruServer; }
    }
    /// <summary>
    /// Internal, so only this assembly can read or change the banner flag. Both accessors go to
    /// Instances.AutoShowBanner, so a value set here is visible through Instances.
    /// </summary>
    [Obsolete("This method has been superceded by a method in the Instances class")]
    static internal bool ShowBanner
    {
      get { return Instances.AutoShowBanner; }
      set { Instances.AutoShowBanner = value; }
    }
    #endregion

    #region Canvas

    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public GH_Canvas ActiveCanvas
    {
      get { return Instances.ActiveCanvas; }
    }
    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public void InvalidateCanvas()
    {
      Instances.InvalidateCanvas();
    }
    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public void RedrawCanvas()
    {
      Instances.RedrawCanvas();
    }
    /// <summary>
    /// Forwards to RedrawCanvas, so it behaves exactly like RedrawCanvas.
    /// </summary>
    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public void RegenCanvas()
    {
      Instances.RedrawCanvas();
    }
    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public void RedrawAll()
    {
      Instances.RedrawAll();
    }
    /// <summary>
    /// Forwards to RedrawAll, so it behaves exactly like RedrawAll.
    /// </summary>
    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public void RegenAll()
    {
      Instances.RedrawAll();
    }
    #endregion

    #region Paths

    [Obsolete("This method has been superceded by a method in the Folders class")]
    static public string PluginDirectory
    {
      get { return Folders.PluginFolder; }
    }
    /// <summary>
    /// Returns the same folder as PluginDirectory.
    /// </summary>
    [Obsolete("This method has been superceded by a method in the Folders class")]
    static public string ToolsDirectory
    {
      get { return Folders.PluginFolder; }
    }
    [Obsolete("This method has been superceded by a method in the Folders class")]
    static public string DesktopDirectory
    {
      get { return Folders.Desktop; }
    }
    [Obsolete("This method has been superceded by a method in the Folders class")]
    static public string SettingsDirectory
    {
      get { return Folders.SettingsFolder; }
    }

    #endregion

    #region Settings

    /// <summary>
    /// Reads the same Instances.Settings property as Global_Proc.Settings.
    /// </summary>
    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public GH_SettingsServer Settings
    {
      get { return Instances.Settings; }
    }

    #endregion

    /// <summary>
    /// Returns whatever array Instances.MyTypes gives.
    /// </summary>
    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public Type[] MyTypes()
    {
      return Instances.MyTypes();
    }

    /// <summary>
    /// Forwards to Instances.EnforceInvariantCulture; any change to the culture happens there.
    /// </summary>
    [Obsolete("This method has been superceded by a method in the Instances class")]
    static public void EnforceInvariantCulture()
    {
      Instances.EnforceInvariantCulture();
    }
    #endregion
  }

}
