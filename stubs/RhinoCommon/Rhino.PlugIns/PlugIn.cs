// Plain stand-in of the host's API (RhinoCommon), written from its callers: a plug-in of the host. Each
// plug-in created is kept in one list; its id is the [assembly: Guid] of its assembly; its settings
// are kept in a file under the host's data directory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Rhino.PlugIns
{
  public abstract class PlugIn
  {
    internal static readonly List<PlugIn> g_plugins = new List<PlugIn>();
    bool m_loaded;
    PersistentSettings m_settings;

    protected PlugIn()
    {
      g_plugins.Add(this);
    }

    public Assembly Assembly { get { return GetType().Assembly; } }
    public Guid Id
    {
      get
      {
        var attr = Assembly.GetCustomAttributes(typeof(GuidAttribute), false).OfType<GuidAttribute>().FirstOrDefault();
        return attr == null ? Guid.Empty : new Guid(attr.Value);
      }
    }
    internal string Name { get { return Assembly.GetName().Name; } }
    public virtual PlugInLoadTime LoadTime { get { return PlugInLoadTime.WhenNeeded; } }

    public string SettingsDirectory
    {
      get
      {
        string dir = Path.Combine(RhinoApp.GetDataDirectory(true, false), "Plug-ins", Name + " (" + Id + ")");
        Directory.CreateDirectory(dir);
        return dir;
      }
    }
    public PersistentSettings Settings
    {
      get
      {
        if (m_settings == null) m_settings = PersistentSettings.FromFile(Path.Combine(SettingsDirectory, "settings.txt"));
        return m_settings;
      }
    }

    protected virtual LoadReturnCode OnLoad(ref string errorMessage) { return LoadReturnCode.Success; }
    protected virtual void OnShutdown() { }
    /// <summary>The object this plug-in hands to scripts; none by default.</summary>
    public virtual object GetPlugInObject() { return null; }
    protected virtual bool ShouldCallWriteDocument(Rhino.FileIO.FileWriteOptions options) { return false; }
    protected virtual void WriteDocument(RhinoDoc doc, Rhino.FileIO.BinaryArchiveWriter archive, Rhino.FileIO.FileWriteOptions options) { }
    protected virtual void ReadDocument(RhinoDoc doc, Rhino.FileIO.BinaryArchiveReader archive, Rhino.FileIO.FileReadOptions options) { }
    /// <summary>The pages this plug-in adds to the host's options window; none by default.</summary>
    protected virtual void OptionsDialogPages(List<Rhino.UI.OptionsDialogPage> pages) { }
    /// <summary>The pages this plug-in adds to a document's properties window; none by default.</summary>
    protected virtual void DocumentPropertiesDialogPages(RhinoDoc doc, List<Rhino.UI.OptionsDialogPage> pages) { }

    /// <summary>The loaded plug-in whose assembly has that [assembly: Guid], or null.</summary>
    public static PlugIn Find(Guid pluginId) { return g_plugins.FirstOrDefault(p => p.Id == pluginId); }
    /// <summary>Each id once, with the first plug-in's name (those without an [assembly: Guid] share the empty id).</summary>
    public static Dictionary<Guid, string> GetInstalledPlugIns() { return g_plugins.GroupBy(p => p.Id).ToDictionary(g => g.Key, g => g.First().Name); }
    /// <summary>The loaded plug-in whose assembly has that name (case ignored), or null.</summary>
    internal static PlugIn Find(string name) { return g_plugins.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)); }
    internal static PlugIn FindForAssembly(Assembly assembly) { return g_plugins.FirstOrDefault(p => p.Assembly == assembly); }

    /// <summary>Runs OnLoad once; a failure is written out and false returned.</summary>
    internal bool EnsureLoaded()
    {
      if (m_loaded) return true;
      string message = "";
      var rc = OnLoad(ref message);
      if (rc != LoadReturnCode.Success)
      {
        RhinoApp.WriteLine("Unable to load " + Name + " plug-in: " + (string.IsNullOrEmpty(message) ? "initialization failed." : message));
        return false;
      }
      return m_loaded = true;
    }

    /// <summary>Calls OnShutdown of every loaded plug-in, last loaded first.</summary>
    internal static void ShutdownAll()
    {
      for (int i = g_plugins.Count - 1; i >= 0; i--)
        if (g_plugins[i].m_loaded) { g_plugins[i].m_loaded = false; g_plugins[i].OnShutdown(); }
    }
  }
}
