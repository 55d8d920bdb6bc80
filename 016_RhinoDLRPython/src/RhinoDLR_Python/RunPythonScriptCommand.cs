/*
 * Implements the RunPythonScript command. RunCommand wraps a helper with host begin and end script
 * notifications and the plugin's completion callback, and turns view redraw back on if a script
 * left it off. In interactive mode the helper picks a .py file from a dialog and remembers its
 * folder. In scripted mode it reads a string from the command line, offers a ResetEngine option,
 * strips surrounding parentheses and quotes, and resolves a single-line dotted name to a file in
 * the search paths. The result then runs either as a file or as inline code in a script scope that
 * persists between runs. The last code or path is kept as the next prompt default.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Runtime;
using Rhino.UI;
using RhinoPython;

namespace RhinoDLR_Python
{
  [CommandStyle(Style.ScriptRunner)]
  [System.Runtime.InteropServices.Guid("BFE3F21F-66B1-4c7d-8B1F-EB8BC93507E7")]
  public class RunPythonScriptCommand : Command
  {
    /// <summary>
    /// Holds either a file path or inline code. It survives between runs, so pressing Enter at the
    /// prompt reruns the previous entry.
    /// </summary>
    string m_codeToExecute;
    /// <summary>
    /// Samples are written at most once per command instance, on its first interactive run.
    /// </summary>
    bool m_samples_created;
    /// <summary>
    /// Created lazily and reused, so Python state carries over from one run to the next until
    /// ResetEngine replaces it.
    /// </summary>
    PythonScriptScope m_script;

    public override string EnglishName { get { return LOC.COMMANDNAME("RunPythonScript"); } }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      RhinoPython.Host.OnBeginScript();
      Result rc = RunCommandHelper(doc, mode);
      RhinoPython.Host.OnEndScript();
      IronPythonPlugIn.thePlugIn.FireCommandCompleteCallback();
      // Redraw is re-enabled after every run, including cancelled and failed ones, so a script
      // that switches it off cannot leave the views frozen.
      if (!doc.Views.RedrawEnabled)
      {
        doc.Views.RedrawEnabled = true;
        doc.Views.Redraw();
      }
      return rc;
    }

    Result RunCommandHelper(RhinoDoc doc, RunMode mode)
    {
      HostUtils.DebugString("RunPythonScript [start]");

      if( !m_samples_created && mode == RunMode.Interactive )
      {
        string path = Path.Combine(IronPythonPlugIn.thePlugIn.UserScriptDirectory(), "samples");
        IronPythonPlugIn.thePlugIn.WriteSamplesTo(path);
        m_samples_created = true;
      }

      if( m_script == null )
      {
        m_script = new PythonScriptScope();
        // The first context setup imports scriptcontext, so the engine needs the paths by then.
        m_script.SetSearchPaths(IronPythonPlugIn.thePlugIn.SearchPaths);
      }

      if( mode == RunMode.Interactive )
      {
        OpenFileDialog ofd = new OpenFileDialog();
        ofd.InitialDirectory = IronPythonPlugIn.thePlugIn.ScriptLastSavedOrOpenedDirectory ?? IronPythonPlugIn.thePlugIn.UserScriptDirectory();
        ofd.Title = "Run python script";
        ofd.Filter = "Python Script (*.py)|*.py";
        if( !ofd.ShowDialog() )
          return Result.Cancel;
        // The remembered folder is updated only when the chosen file sits somewhere else. Both the
        // old remembered folder and the user script folder are printed first.
        if( Path.GetDirectoryName(ofd.FileName) != ( IronPythonPlugIn.thePlugIn.ScriptLastSavedOrOpenedDirectory ?? IronPythonPlugIn.thePlugIn.UserScriptDirectory() ) )
        {
          RhinoApp.WriteLine(IronPythonPlugIn.thePlugIn.ScriptLastSavedOrOpenedDirectory);
          RhinoApp.WriteLine(IronPythonPlugIn.thePlugIn.UserScriptDirectory());
          IronPythonPlugIn.thePlugIn.ScriptLastSavedOrOpenedDirectory = Path.GetDirectoryName(ofd.FileName);
        }
        m_codeToExecute = ofd.FileName;
      }
      else
      {
        GetString gs = new GetString();
        gs.SetCommandPrompt("Python Script");
        gs.AddOption("ResetEngine");
        gs.AcceptNothing(true);
        // AcceptNothing lets the user press Enter, which falls through to the break below with
        // m_codeToExecute unchanged.
        if( !string.IsNullOrEmpty(m_codeToExecute) )
          gs.SetCommandPromptDefault(m_codeToExecute);

        while( true )
        {
          var rc = gs.Get();
          if( gs.CommandResult() != Result.Success )
            return gs.CommandResult();

          if( rc == GetResult.Option )
          {
            // ResetEngine shuts down the host and builds a fresh scope with the default search
            // paths, then prompts again.
            RhinoPython.Host.ShutDown();
            m_script = new PythonScriptScope();
            m_script.SetSearchPaths(IronPythonPlugIn.thePlugIn.SearchPaths);
            continue;
          }
          if( rc == GetResult.String )
            m_codeToExecute = gs.StringResult().Trim();
          break;
        }
        if( string.IsNullOrEmpty(m_codeToExecute) )
          return Result.Cancel;

        // If the user typed in the command surrounded by parentheses, strip them out.
        if( m_codeToExecute.StartsWith("(") && m_codeToExecute.EndsWith(")") )
        {
          m_codeToExecute = m_codeToExecute.Substring(1, m_codeToExecute.Length - 2);
          m_codeToExecute = m_codeToExecute.Trim();
        }
        // If the string is quoted, remove the quotes
        if( m_codeToExecute.StartsWith("\"") && m_codeToExecute.EndsWith("\"") )
        {
          m_codeToExecute = m_codeToExecute.Substring(1, m_codeToExecute.Length - 2);
          m_codeToExecute = m_codeToExecute.Trim();
        }
        // If the string is a file name with directories in it, look for a file
        // with that name in our search paths
        if( m_codeToExecute.IndexOf('\n') == -1 )
        {
          string filename = m_codeToExecute;
          if( !filename.EndsWith(".py") )
            filename = m_codeToExecute + ".py";
          // try to find the file in our search paths
          List<string> paths = new List<string>(IronPythonPlugIn.thePlugIn.SearchPaths);
          foreach( string path in paths)
          {
            string rest = filename;
            string currentpath = path;
            while( true )
            {
              int period = rest.IndexOf('.');
              // The loop stops when there is no period or when the text starts with a period.
              if( period < 1 ) break;
              string token = rest.Substring(0, period);
              string checkpath = Path.Combine(currentpath, token);
              if( Directory.Exists(checkpath) )
              {
                currentpath = checkpath;
                rest = rest.Substring(period + 1);
                continue;
              }
              break;
            }
            rest = Path.Combine(currentpath, rest);
            if( File.Exists(rest) )
            {
              m_codeToExecute = rest;
              break;
            }
          }
        }
      }

      if( string.IsNullOrEmpty(m_codeToExecute) )
        return Result.Cancel;

      m_script.Output = RhinoApp.Write;
      bool executingFile = false;
      // The extension check ignores case and decides between running a file and running inline
      // code. Inline code gets a trailing newline appended.
      if( m_codeToExecute.EndsWith(".py", StringComparison.InvariantCultureIgnoreCase) )
      {
        executingFile = true;
      }
      else
      {
        m_codeToExecute += "\n";
      }

      try
      {
        m_script.SetupScriptContext(doc);
        if( executingFile )
        {
          HostUtils.DebugString("Executing File");
          string path = Path.GetDirectoryName(m_codeToExecute);
          List<string> paths = new List<string>(IronPythonPlugIn.thePlugIn.SearchPaths);
          // The script's own folder goes first so its sibling modules are found before anything
          // else in the search paths.
          paths.Insert(0, path);
          m_script.SetSearchPaths(paths);
          // The file is also opened in the script editor before it runs.
          ScriptEditor.Model.Documents.Open(m_codeToExecute);
          m_script.ExecuteFile(m_codeToExecute);
        }
        else
        {
          HostUtils.DebugString("Executing Script (no file)");
          // Resetting to the plugin's paths drops any script folder that an earlier file run
          // inserted into this reused scope.
          m_script.SetSearchPaths(IronPythonPlugIn.thePlugIn.SearchPaths);
          m_script.ExecuteScript(m_codeToExecute);
        }
      }
      catch( Exception ex )
      {
        string traceback = PythonScriptScope.GetStackTrace(ex);
        string msg = string.Format("Message: {0}\n\n{1}", ex.Message, traceback);
        // Errors are shown in a dialog with the message and stack trace rather than on the command
        // line.
        Dialogs.ShowMessage(msg, "Exception Occured", ShowMessageButton.OK, ShowMessageIcon.Exclamation);
      }

      // Success is returned even when the script threw, since the exception has already been
      // reported.
      return Result.Success;
    }
  }
}
