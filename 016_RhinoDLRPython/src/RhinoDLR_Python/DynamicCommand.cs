/*
 * Runs a Rhino command whose behaviour lives in a Python file on disk. The constructor stores the
 * command's id, name and script path and registers the command with the host. On each run,
 * RunCommand creates a script scope on first use and imports the module. On later runs it
 * re-imports the module only when the file's last write time has changed. It then calls the
 * module's RunCommand function and maps an integer 1 result to Cancel. IsCodeDefinition scans
 * source text for a __rhinocommand__ marker and pulls out the quoted command name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Rhino;
using Rhino.Commands;
using Rhino.PlugIns;
using Rhino.Runtime;
using RhinoPython;

namespace RhinoDLR_Python
{
  class DynamicCommand : Command, IScriptedCommand
  {
    readonly string m_english_name;
    readonly Guid m_id;
    readonly string m_scriptpath;
    /// <summary>
    /// Stays null until the first run. It is set back to null when an import or reload throws, so
    /// the next run builds a fresh scope and imports again.
    /// </summary>
    PythonScriptScope m_scriptscope;
    /// <summary>
    /// Starts at MinValue and is only compared once a scope exists, so the first run always imports
    /// rather than reloads.
    /// </summary>
    DateTime m_filetime = DateTime.MinValue;

    public DynamicCommand(PlugIn parentPlugin, Guid id, string name, string scriptPath)
    {
      m_id = id;
      m_english_name = name;
      m_scriptpath = scriptPath;
      HostUtils.RegisterDynamicCommand(parentPlugin, this);
    }

    public override Guid Id { get { return m_id; } }

    public override string EnglishName { get { return m_english_name; } }

    public string ScriptPath() { return m_scriptpath; }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      if (!File.Exists(m_scriptpath))
      {
        RhinoApp.WriteLine("Unable to locate script");
        // A missing file cancels the command and leaves the cached scope and timestamp untouched.
        return Result.Cancel;
      }

      DateTime filetime = File.GetLastWriteTime(m_scriptpath);
      bool reloadModule = false;
      bool importModule = false;
      if (m_scriptscope == null)
      {
        // scriptscope has not been created yet. Create one and set "output"
        // to RhinoApp.Write
        m_scriptscope = new PythonScriptScope();
        m_scriptscope.Output = RhinoApp.Write;
        // On initial module load, make sure to add the path to the command's script
        // to our search path
        var paths = IronPythonPlugIn.thePlugIn.SearchPaths;
        // The plugin's list is copied before the script's folder is added, so the shared
        // SearchPaths collection is not changed.
        var search_paths = new List<string>(paths);
        search_paths.Add(Path.GetDirectoryName(m_scriptpath));
        m_scriptscope.SetSearchPaths(search_paths);
        importModule = true;
      }
      else if (m_filetime != filetime)
      {
        reloadModule = true;
      }
      // The new time is recorded before the script runs. If the run then fails, the nulled scope
      // still forces a fresh import next time.
      m_filetime = filetime;
      m_scriptscope.SetupScriptContext(doc);

      Result rc = Result.Success;
      try
      {
        string modulename = Path.GetFileNameWithoutExtension(m_scriptpath);
        string runcommand = string.Format("{0}.RunCommand(True)", modulename);
        // Interactive runs pass True and scripted runs pass False to the module's RunCommand.
        if (mode == RunMode.Scripted)
          runcommand = string.Format("{0}.RunCommand(False)", modulename);
        // if import or reload, import module before running the command
        string initcommand = string.Empty;
        // For "foo.py" after an edit, this drops foo from sys.modules so "import foo" runs it
        // again (Python 3 has no builtin reload). That needs the module already imported, which
        // the first run guarantees.
        if (reloadModule)
          initcommand += "import sys\ndel sys.modules['" + modulename + "']\n";
        if (importModule || reloadModule)
          initcommand += "import " + modulename;
        // When there is nothing to import, initcommand is empty and only the RunCommand call is
        // evaluated.
        object rtn = m_scriptscope.EvaluateExpression(initcommand, runcommand);
        // Only an int result of 1 becomes Cancel; None, any other int or any other type leaves
        // Success.
        if (rtn != null && rtn is int)
        {
          int rcint = (int)rtn;
          if (rcint == 1) rc = Result.Cancel;
        }
      }
      catch(Exception ex)
      {
        RhinoApp.WriteLine(string.Format("Message: {0}\n\n{1}", ex.Message, PythonScriptScope.GetStackTrace(ex)));
        if (importModule || reloadModule)
          m_scriptscope = null;
        rc = Result.Failure;
      }

      return rc;
    }

    public static bool IsCodeDefinition(string code, out string commandName)
    {
      commandName = null;
      if (string.IsNullOrEmpty(code)) return false;
      // The marker counts only at the very start of the text or right after a newline, so an
      // indented or inline occurrence is not matched.
      int rhinocommand = code.StartsWith("__rhinocommand__") ? 0 : code.IndexOf("\n__rhinocommand__", StringComparison.Ordinal);
      if (rhinocommand < 0) return false;
      // The quote search is not limited to the marker's line and takes whichever quote comes first
      // after the marker. For "__rhinocommand__ = 'Foo'", the single quote is at 19, the name
      // starts at 20 and the closing quote is at 23, which gives "Foo".
      int singleQuote = code.IndexOf('\'', rhinocommand);
      int doubleQuote = code.IndexOf('"', rhinocommand);
      bool usingSingleQuote = (singleQuote > 0 && (doubleQuote < 0 || singleQuote < doubleQuote));
      rhinocommand = usingSingleQuote ? singleQuote : doubleQuote;
      if (rhinocommand < 0) return false;
      rhinocommand++;
      int end = usingSingleQuote ? code.IndexOf('\'', rhinocommand) : code.IndexOf('"', rhinocommand);
      // A missing closing quote gives -1, which is less than the start, so the text is rejected.
      if (end < rhinocommand) return false;
      commandName = code.Substring(rhinocommand, end - rhinocommand).Trim();
      // The name is trimmed and must still pass Rhino's command-name rules before true is
      // returned.
      return Command.IsValidCommandName(commandName);
    }
  }
}
