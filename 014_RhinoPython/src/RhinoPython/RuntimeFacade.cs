/*
 * Runs Python script files through one shared script scope that is built with a list of module
 * search paths. GetInstance must be given search paths on its first call. Running a file puts its
 * folder into the shared path list, wraps execution in the host's begin and end calls, and returns
 * a status string that is also sent to an optional output callback.
 */
using Rhino;
using System;
using System.Collections.Generic;
using System.IO;

namespace RhinoPython
{
  public class RuntimeFacade
  {
    private static RuntimeFacade m_runtime_facade;
    List<string> m_search_paths;
    PythonScriptScope m_script;
    RuntimeFacade(List<string> searchPaths)
    {
      m_search_paths = searchPaths;
      m_script = new PythonScriptScope();
      m_script.SetSearchPaths(m_search_paths);
    }

    public static RuntimeFacade GetInstance(List<string> searchPaths = null)
    {
      // Any non-null list replaces the stored instance, so the scope is rebuilt with those paths;
      // null only reuses the stored instance.
      if (searchPaths != null)
        m_runtime_facade = new RuntimeFacade(searchPaths);
      if (m_runtime_facade == null)
      {
        if (searchPaths == null)
          throw new Exception("searchPaths have to be passed to RuntimeFacade.GetInstance(searchPaths) the first time it is called.");
        else
          m_runtime_facade = new RuntimeFacade(searchPaths);
      }
      return m_runtime_facade;
    }

    public string RunPythonScriptFile(string fullFileName, Action<string> output = null)
    {
      var result = string.Empty;

      if (!File.Exists(fullFileName))
      {
        result = string.Format("file name: \"{0}\" does not exist.", fullFileName);
        if (output != null)
          output(result);
        return result;
      }

      fullFileName = fullFileName.ToLower();

      var dirPath = Path.GetDirectoryName(fullFileName);
      if (!m_search_paths.Contains(dirPath))
      {
        // Index 0 makes the script's own folder searched before every other path; the list is the
        // same object the constructor received, so the caller's list changes too.
        m_search_paths.Insert(0, dirPath);
        m_script.SetSearchPaths(m_search_paths);
      }

      RhinoPython.Host.OnBeginScript();
      if (m_script.ExecuteFile(fullFileName))
      {
        result = string.Format("Successfully ran script");
      }
      else
        result = string.Format("Could not successfully run script");

      RhinoPython.Host.OnEndScript();
      if (output != null)
        output(result);
      return result;
    }
  }
}
