using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;

using Grasshopper.Kernel;

using Rhino;
using Rhino.PlugIns;
using Rhino.Runtime;

namespace Grasshopper
{
  /// <summary>
  /// Static class that holds all folders available to Grasshopper.
  /// </summary>
  public sealed class Folders
  {
    static string m_appdataFolder;
    static string m_pluginFolder = null;

    /// <summary>
    /// Ensure no Folders object is ever created.
    /// </summary>
    private Folders()
    {
    }
    
    /// <summary>
    /// Opens the requested folder in Windows File Explorer
    /// </summary>
    public static void ShowFolderInExplorer(string folder)
    {
      try
      {
        if (Directory.Exists(folder))
        {
          Process.Start(folder);
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Gets the AppData folder where custom Grasshopper files are to be stored.
    /// </summary>
    public static string AppDataFolder
    {
      [DebuggerStepThrough]
      get
      {
        if (m_appdataFolder == null)
        {
          var plugin = PlugIn.Find(Instances.GrasshopperPluginId);
          if (plugin != null)
          {
            var di = new DirectoryInfo(plugin.SettingsDirectory);
            // The app data folder is the parent of the plug-in's settings directory.
            m_appdataFolder = di.Parent.FullName;
          }
          else
          {
            m_appdataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            m_appdataFolder = Path.Combine(m_appdataFolder, "Grasshopper");
          }          

          // Make sure the app data folder name ends with a directory separator.
          m_appdataFolder += Path.DirectorySeparatorChar;
        }
        return m_appdataFolder;
      }
    }

    /// <summary>
    /// Gets the subfolder where the Grasshopper plugin executable resides.
    /// </summary>
    public static string PluginFolder
    {
      [DebuggerStepThrough]
      get
      {
        if(m_pluginFolder == null)
        {
          try
          {
            // If this throws, the field may stay null and resolution is retried on the next
            // access.
            m_pluginFolder = Assembly.GetExecutingAssembly().Location;
            m_pluginFolder = Path.GetDirectoryName(m_pluginFolder);

            // The separator is added only when missing, so the result always ends with one and
            // names can be appended.
            if (m_pluginFolder != null && !m_pluginFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
              m_pluginFolder += Path.DirectorySeparatorChar;
          }
          catch(Exception)
          {
          }
        }
        return m_pluginFolder;
      }
    }

    /// <summary>
    /// Gets the user's desktop folder.
    /// </summary>
    public static string Desktop
    {
      [DebuggerStepThrough]
      get
      {
        return Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
      }
    }

    /// <summary>
    /// Gets all tutorial files in the tutorial folder.
    /// Valid file types are *.ghx and *.gh.
    /// </summary>
    public static string[] TutorialFiles
    {
      get
      {
        try
        {
          List<string> filenames = new List<string>();
          // Both patterns are gathered into one list and sorted together, so .gh and .ghx files
          // interleave by name.
          string[] filenames1 = Directory.GetFiles(TutorialFolder, "*.gh");
          string[] filenames2 = Directory.GetFiles(TutorialFolder, "*.ghx");

          if (filenames1 != null) filenames.AddRange(filenames1);
          if (filenames2 != null) filenames.AddRange(filenames2);

          // No matches or any error yields null rather than an empty array.
          if (filenames.Count == 0) return null;
          
          filenames.Sort();
          return filenames.ToArray();
        }
        catch (Exception)
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Gets the File Viewer application if it is in the tools folder.
    /// If it is not available then a <c>null</c> reference is returned.
    /// </summary>
    public static string FileViewerApplication
    {
      get
      {
        string toolpath = Folders.PluginFolder + "FileViewer.exe";
        if (!File.Exists(toolpath)) return null;
        return toolpath;
      }
    }

    /// <summary>
    /// Gets the Image Stitcher application if it is in the tools folder.
    /// If it is not available then a <c>null</c> reference is returned.
    /// </summary>
    public static string ImageStitcherApplication
    {
      get
      {
        string toolpath = Folders.PluginFolder + "ImageStitcher.exe";
        if (!File.Exists(toolpath)) return null;
        return toolpath;
      }
    }

    /// <summary>
    /// Gets the Grasshopper components downloader application if it is in the tools folder.
    /// If it is not available then a <c>null</c> reference is returned.
    /// </summary>
    public static string DownloaderApplication
    {
      get
      {
        string toolpath = PluginFolder + "Downloader.exe";
        if (!File.Exists(toolpath)) return null;
        return toolpath;
      }
    }

    /// <summary>
    /// Gets the Grasshopper .NET sdk code downloader application if it is in the tools folder.
    /// If it is not available then a <c>null</c> reference is returned.
    /// </summary>
    public static string SDKDownloaderApplication
    {
      get
      {
        string toolpath = PluginFolder + "SDKDownloader.exe";
        if (!File.Exists(toolpath)) return null;
        return toolpath;
      }
    }

    /// <summary>
    /// Gets the address of the Grasshopper update history text file.
    /// This file contains all released and upcoming software versions.
    /// </summary>
    public static string VersionHistoryUrl
    { get { return "http://download.example/grasshopper/1.0/docs/en/gh_update_history.txt"; } }

    /// <summary>
    /// Gets the full path to the locally cached version of the Grasshopper update history.
    /// </summary>
    public static string VersionHistoryFile
    { get { return AppDataFolder + "VersionHistory.txt"; } }

    /// <summary>
    /// Gets the Settings folder in Grasshopper. This is the same folder as the <see cref="AppDataFolder"/>.
    /// </summary>
    public static string SettingsFolder
    {
      [DebuggerStepThrough]
      get
      {
        return AppDataFolder;
      }
    }

    /// <summary>
    /// Gets the subfolder where the Tools are installed. This is the
    /// same folder as the <see cref="PluginFolder"/>.
    /// </summary>
    [Obsolete("There no longer is a Tools folder, all tools are now directly in the PluginFolder")]
    public static string ToolsFolder
    {
      [DebuggerStepThrough]
      get
      {
        return PluginFolder;
      }
    }

    /// <summary>
    /// Gets the subfolder where all Grasshopper icons are installed.
    /// </summary>
    public static string IconFolder
    {
      [DebuggerStepThrough]
      get
      {
        string plugin = PluginFolder;
        if (plugin == null) return null;
        return plugin + "Icons" + Path.DirectorySeparatorChar;
      }
    }

    /// <summary>
    /// Gets the subfolder where all Grasshopper cursors are installed.
    /// </summary>
    public static string CursorFolder
    {
      [DebuggerStepThrough]
      get
      {
        string plugin = PluginFolder;
        if (plugin == null) return null;
        return plugin + "Cursors" + Path.DirectorySeparatorChar;
      }
    }

    /// <summary>
    /// Gets the subfolder where all Grasshopper tutorial files are installed.
    /// </summary>
    public static string TutorialFolder
    {
      [DebuggerStepThrough]
      get
      {
        string plugin = PluginFolder;
        if (plugin == null) return null;
        return plugin + "Tutorials" + Path.DirectorySeparatorChar;
      }
    }

    /// <summary>
    /// Gets the subfolder where all Grasshopper autosave files are created.
    /// This folder is part of the <see cref="AppDataFolder"/>, making its
    /// default full path somthing like:
    /// C:/Documents and Settings/UserName/Application Data/Grasshopper/AutoSave/
    /// </summary>
    public static string AutoSaveFolder
    {
      get
      {
        // The folder is created on demand at each access. A creation failure is swallowed and the
        // path is returned anyway.
        string path = AppDataFolder + "AutoSave" + Path.DirectorySeparatorChar;
        try
        {
          if (!Directory.Exists(path)) Directory.CreateDirectory(path);
        }
        catch (Exception)
        {
        }
        return path;
      }
    }

    /// <summary>
    /// Gets the subfolder where all user supplied assemblies are stored.
    /// This folder is part of the <see cref="AppDataFolder"/>, making its
    /// default full path somthing like:
    /// C:/Documents and Settings/UserName/Application Data/Grasshopper/Libraries/
    /// </summary>
    public static string DefaultAssemblyFolder
    {
      get
      {
        string path = AppDataFolder + "Libraries" + Path.DirectorySeparatorChar;
        try
        {
          if (!Directory.Exists(path)) Directory.CreateDirectory(path);
        }
        catch (Exception)
        {
        }
        return path;
      }
    }

    /// <summary>
    /// Gets the subfolder where all <see cref="GH_UserObject"/>s are stored.
    /// This folder is part of the <see cref="AppDataFolder"/>, making its
    /// default full path somthing like:
    /// C:/Documents and Settings/UserName/Application Data/Grasshopper/UserObjects/
    /// </summary>
    public static string DefaultUserObjectFolder
    {
      get
      {
        string path = AppDataFolder + "UserObjects" + Path.DirectorySeparatorChar;
        try
        {
          if (!Directory.Exists(path)) Directory.CreateDirectory(path);
        }
        catch (Exception)
        {
        }
        return path;
      }
    }

    /// <summary>
    /// Gets the subfolder where all <see cref="GH_Cluster"/>s are stored.
    /// This folder is part of the <see cref="AppDataFolder"/>, making its
    /// default full path somthing like:
    /// C:/Documents and Settings/UserName/Application Data/Grasshopper/Clusters/
    /// </summary>
    public static string DefaultClusterFolder
    {
      get
      {
        string path = AppDataFolder + "Clusters" + Path.DirectorySeparatorChar;
        try
        {
          if (!Directory.Exists(path)) Directory.CreateDirectory(path);
        }
        catch (Exception)
        {
        }
        return path;
      }
    }

    /// <summary>
    /// Gets the subfolder where all templates are stored.
    /// This folder is part of the <see cref="AppDataFolder"/>, making its
    /// default full path somthing like:
    /// C:/Documents and Settings/UserName/Application Data/Grasshopper/Templates/
    /// </summary>
    public static string DefaultTemplateFolder
    {
      get
      {
        string path = AppDataFolder + "Templates" + Path.DirectorySeparatorChar;
        try
        {
          if (!Directory.Exists(path)) Directory.CreateDirectory(path);
        }
        catch (Exception)
        {
        }
        return path;
      }
    }
    
    /// <summary>
    /// Gets all custom assembly folders.
    /// Folders are only included if they are unique.
    /// </summary>
    public static List<string> CustomAssemblyFolders
    {
      get
      {
        List<string> folders = new List<string>();
        try
        {
          // Folders are stored as one '|'-separated string under "Assemblies:Folders".
          string folderstr = Grasshopper.Instances.Settings.GetValue("Assemblies:Folders", string.Empty);
          if (string.IsNullOrEmpty(folderstr)) return folders;

          // Empty segments such as "a||b" are dropped by RemoveEmptyEntries.
          string[] folder_array = folderstr.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
          if (folder_array != null)
          {
            foreach (string folder in folder_array)
            {
              string fold2 = folder;
              if (string.IsNullOrEmpty(fold2)) continue; // empty string?
              // Each entry is normalised to end with a separator so that duplicates compare equal,
              // e.g. "C:\Lib" and "C:\Lib\".
              if (!fold2.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase))
                fold2 += Path.DirectorySeparatorChar; // Add ending backslash
              folders.Add(fold2); // Add to list
            }
          }

          // Remove all duplicate entries.
          RemoveDuplicateEntries(folders);

          return folders;
        }
        catch (Exception)
        {
          return new List<string>();
        }
      }
      set
      {
        // A null value stores an empty string.
        if (value == null)
          value = new List<string>();

        // Remove all duplicate entries.
        RemoveDuplicateEntries(value);

        // The caller's list is deduplicated in place before joining.
        string path = string.Join("|", value.ToArray());
        Grasshopper.Instances.Settings.SetValue("Assemblies:Folders", path);
      }
    }

    /// <summary>
    /// Gets all assembly folders.
    /// </summary>
    public static List<GH_AssemblyFolderInfo> AssemblyFolders
    {
      get
      {
        IgnoreCaseComparer comparer = new IgnoreCaseComparer();
        List<GH_AssemblyFolderInfo> folders = new List<GH_AssemblyFolderInfo>();

        // Always add the library folder and the components folder
        folders.Add(new GH_AssemblyFolderInfo(PluginFolder + "Components" + Path.DirectorySeparatorChar, GH_PluginFolderType.Core));
        folders.Add(new GH_AssemblyFolderInfo(DefaultAssemblyFolder, GH_PluginFolderType.Default));

        // Add all added custom folders
        foreach (string folder in CustomAssemblyFolders)
          folders.Add(new GH_AssemblyFolderInfo(folder, GH_PluginFolderType.UserFolder));

        // Add all paths listed in *.ghlink files
        string[] rhilinks = Directory.GetFiles(DefaultAssemblyFolder, "*.ghlink");
        if (rhilinks != null)
          foreach (string rhilink in rhilinks)
          {
            try
            {
              string[] links = File.ReadAllLines(rhilink);
              if (links != null)
                foreach (string link in links)
                {
                  // Lines are trimmed first, so indented comment lines are also skipped.
                  string linkdoc = link.Trim();
                  if (String.IsNullOrWhiteSpace(linkdoc)) continue; // Skip this empty/white line.
                  if (linkdoc.StartsWith("#")) continue; // Well, it's just a hashtag.
                  if (linkdoc.StartsWith("//")) continue; // We support other styles of comments as well.

                  // We have a valid path here!
                  if (Directory.Exists(linkdoc))
                    folders.Add(new GH_AssemblyFolderInfo(linkdoc, GH_PluginFolderType.RhiFolder));
                  else if (File.Exists(linkdoc))
                    folders.Add(new GH_AssemblyFolderInfo(Path.GetDirectoryName(linkdoc), GH_PluginFolderType.RhiFolder));
                }
            }
            catch (Exception) { }
          }

        // Purge folders that don't contain any *.gha files or *.gha subfolders.
        for (int i = folders.Count - 1; i >= 0; i--)
        {
          if (ContainsFiles(folders[i].Folder, "*.gha", folders[i].SearchOption)) continue;

          string folderDirectory = folders[i].Folder;
          if (string.IsNullOrEmpty(folderDirectory)) continue;
          if (!Directory.Exists(folderDirectory)) continue;

          // A folder with no .gha files is still kept if it has subdirectories named *.gha.
          string[] subfolders = Directory.GetDirectories(folderDirectory, "*.gha", folders[i].SearchOption);
          if (subfolders == null || subfolders.Length == 0)
            folders.RemoveAt(i);
        }

        // Add all rhino search paths
        var paths = Rhino.Runtime.HostUtils.GetAssemblySearchPaths();
        foreach(var path in paths)
        {
          if (ContainsFiles(path, "*.gha", SearchOption.TopDirectoryOnly))
            folders.Add(new GH_AssemblyFolderInfo(path, GH_PluginFolderType.RhiFolder));
          else
          {
            DirectoryInfo parent = Directory.GetParent(path);
            if (parent == null) continue;
            string parentPath = parent.FullName;
            if (ContainsFiles(parentPath, "*.gha", SearchOption.TopDirectoryOnly))
              folders.Add(new GH_AssemblyFolderInfo(parentPath, GH_PluginFolderType.RhiFolder));
          }
        }

        // Remove case-insensitive duplicates
        for (int i = folders.Count - 1; i >= 1; i -= 1)
        {
          for (int j = 0; j <= i - 1; j++)
          {
            if (folders[i].Folder.Equals(folders[j].Folder, StringComparison.OrdinalIgnoreCase))
            {
              folders.RemoveAt(i);
              break;
            }
          }
        }

        return folders;
      }
    }

    /// <summary>
    /// Gets all UserObject folders.
    /// </summary>
    public static List<string> UserObjectFolders
    {
      get
      {
        List<string> list = new List<string> { DefaultUserObjectFolder };
        return list;
      }
    }

    /// <summary>
    /// Gets all Cluster folders.
    /// </summary>
    public static List<string> ClusterFolders
    {
      get
      {
        List<string> list = new List<string> { DefaultClusterFolder };
        return list;
      }
    }
    
    /// <summary>
    /// Gets all Template folders.
    /// </summary>
    public static List<string> TemplateFolders
    {
      get
      {
        List<string> list = new List<string> { DefaultTemplateFolder };
        return list;
      }
    }

    /// <summary>
    /// Null or empty arguments, a missing folder and any IO error all yield false.
    /// </summary>
    static bool ContainsFiles(string folder, string mask, SearchOption search)
    {
      if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) return false;
      if (string.IsNullOrEmpty(mask)) return false;

      try
      {
        string[] files = Directory.GetFiles(folder, mask, search);
        if (files == null) return false;
        if (files.Length == 0) return false;
        return true;
      }
      catch(Exception)
      {
        return false;
      }
    }

    /// <summary>
    /// Removes case-insensitive duplicates in place, keeping the first occurrence, and returns the
    /// number removed. The cost is quadratic in the list length.
    /// </summary>
    static int RemoveDuplicateEntries(List<string> list)
    {
      int removed = 0;

      // Remove case-insensitive duplicates, keeping the first occurrence.
      for (int i = list.Count - 1; i >= 1; i -= 1)
      {
        for (int j = 0; j <= i - 1; j++)
        {
          if (list[i].Equals(list[j], StringComparison.OrdinalIgnoreCase))
          {
            list.RemoveAt(i);
            removed += 1;
            break;
          }
        }
      }

      return removed;
    }

    /// <summary>
    /// Ordinal, case-insensitive string equality, with a hash that is consistent with it.
    /// </summary>
    class IgnoreCaseComparer : System.Collections.Generic.IEqualityComparer<string>
    {
      public bool Equals1(string x, string y)
      {
        return x.Equals(y, StringComparison.OrdinalIgnoreCase);
      }

      bool System.Collections.Generic.IEqualityComparer<string>.Equals(string x, string y)
      {
        return Equals1(x, y);
      }

      public int GetHashCode1(string obj)
      {
        return StringComparer.OrdinalIgnoreCase.GetHashCode(obj);
      }

      int System.Collections.Generic.IEqualityComparer<string>.GetHashCode(string obj)
      {
        return GetHashCode1(obj);
      }
    }
  }
}
