using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Rhino;
using Rhino.PlugIns;
using RhinoPython;

[assembly: Guid("ff17cb95-b027-4c6c-be83-e6d02a69fd0d")]

namespace RhinoDLR_Python
{
  /// <summary>
  /// The Python scripting plug-in: the module search paths, the port of the editor listener and
  /// the folders scripts live in, kept in the plug-in's settings. Loaded at start so the commands
  /// that scripts define are there from the first prompt.
  /// </summary>
  public class IronPythonPlugIn : PlugIn
  {
    const string SEARCH_PATHS_KEY = "SearchPaths";
    const string HTTP_PORT_KEY = "HttpPort";
    const string LAST_DIRECTORY_KEY = "ScriptLastSavedOrOpenedDirectory";

    public IronPythonPlugIn()
    {
      thePlugIn = this;
    }

    public static IronPythonPlugIn thePlugIn { get; private set; }

    public override PlugInLoadTime LoadTime { get { return PlugInLoadTime.AtStartup; } }

    /// <summary>
    /// Each script in the user script folder that names a command with __rhinocommand__ becomes
    /// that command.
    /// </summary>
    protected override LoadReturnCode OnLoad(ref string errorMessage)
    {
      Utility.MRUFileServer.InitializeMRUFileServer();
      foreach (var file in Directory.GetFiles(UserScriptDirectory(), "*.py"))
      {
        string name;
        if (DynamicCommand.IsCodeDefinition(File.ReadAllText(file), out name))
          new DynamicCommand(this, Guid.NewGuid(), name, file);
      }
      return LoadReturnCode.Success;
    }

    /// <summary>
    /// The folders the engine looks in first: the user script folder, the script library beside
    /// this plug-in and the standard library when one is found.
    /// </summary>
    public string[] DefaultSearchPaths
    {
      get
      {
        var paths = new List<string> { UserScriptDirectory(), PythonScriptScope.GetRssLibPath(), PythonScriptScope.GetStandardLibPath() };
        return paths.Where(p => !string.IsNullOrEmpty(p)).ToArray();
      }
    }

    /// <summary>The default paths until others are set.</summary>
    public string[] SearchPaths
    {
      get
      {
        string paths = Settings.GetString(SEARCH_PATHS_KEY, null);
        if (paths == null)
          return DefaultSearchPaths;
        return paths.Split(new[] { Path.PathSeparator }, StringSplitOptions.RemoveEmptyEntries);
      }
      set
      {
        Settings.SetString(SEARCH_PATHS_KEY, string.Join(Path.PathSeparator.ToString(), value));
      }
    }

    /// <summary>The local port the editor listener answers on.</summary>
    public int HttpPort
    {
      get { return Settings.GetInteger(HTTP_PORT_KEY, 8080); }
      set { Settings.SetInteger(HTTP_PORT_KEY, value); }
    }

    /// <summary>Null until a script was saved or opened from another folder.</summary>
    public string ScriptLastSavedOrOpenedDirectory
    {
      get { return Settings.GetString(LAST_DIRECTORY_KEY, null); }
      set { Settings.SetString(LAST_DIRECTORY_KEY, value); }
    }

    /// <summary>The "scripts" folder in the host's data folder; created when missing.</summary>
    public string UserScriptDirectory()
    {
      string dir = Path.Combine(RhinoApp.GetDataDirectory(true, false), "scripts");
      Directory.CreateDirectory(dir);
      return dir;
    }

    /// <summary>Where the plug-in keeps its own files, such as the recent script list.</summary>
    public string ConfigDirectory()
    {
      return SettingsDirectory;
    }

    /// <summary>
    /// Writes the sample scripts embedded in this plug-in (resources ending in ".py") to the
    /// folder; a sample already there is left as it is.
    /// </summary>
    public void WriteSamplesTo(string path)
    {
      Directory.CreateDirectory(path);
      var assembly = GetType().Assembly;
      foreach (var name in assembly.GetManifestResourceNames().Where(n => n.EndsWith(".py", StringComparison.OrdinalIgnoreCase)))
      {
        string file = Path.Combine(path, name.Substring(name.LastIndexOf('.', name.Length - 4) + 1));
        if (File.Exists(file)) continue;
        using (var stream = assembly.GetManifestResourceStream(name))
        using (var target = File.Create(file))
          stream.CopyTo(target);
      }
    }

    /// <summary>Raised each time RunPythonScript ends.</summary>
    public event EventHandler CommandComplete;

    public void FireCommandCompleteCallback()
    {
      CommandComplete?.Invoke(this, EventArgs.Empty);
    }
  }
}
