using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Rhino;
using Rhino.DocObjects;
using Rhino.Runtime;

namespace BlockEdit
{
  class EditLinkedBlock
  {
    readonly Editor m_editor;

    public EditLinkedBlock(Editor editor)
    {
      if (null == editor)
        throw new ArgumentNullException("editor");
      m_editor = editor;
    }

    public bool EditLinkedFile(string fileName)
    {
      // Update the worksession database timestamp so Rhino's change watcher
      // will not see the edit below. Doing this before calling 
      // E.L.Block allows us to maintain a single model of worksession sharing.
      if (!m_editor.SetLastWriteTime(fileName, true))
        return false;

      // Seems unrelated, but this code, called while interogating a Mac Rhino
      // file works on windows too.  It does not work for Mac Rhino
      // asking Mac Rhino to edit a file.  When that is fixed, Mac Rhino could
      // work this way too.
      bool rc = HostUtils.RunningOnWindows
        ? EditInNewInstanceOfRhinoWindows(fileName)
        : MacRhinoEditLinkedBlock(fileName);
      // If the block edit failed return early so we not map the file to that doc
      if (rc && !m_editor.SetLastWriteTime(fileName, false))
        return false;

      return rc;
    }

    bool MacRhinoEditLinkedBlock(string fileName)
    {
      var save_doc = m_editor == null ? null : m_editor.Doc;
      if (null == save_doc)
        return false;
      var edit_doc = UI.ShellExecuteForm.OpenFile(fileName);
      if (null == edit_doc)
        return false;
      SuspendUntilDocumentIsClosed(save_doc, edit_doc);
      return true;
    }

    static void SuspendUntilDocumentIsClosed(RhinoDoc docToSuspend, RhinoDoc docToWaitFor)
    {
      if (null != SuspendMethod)
        SuspendMethod.Invoke(null, new object[] {docToSuspend, docToWaitFor});
    }

    static MethodInfo SuspendMethod
    {
      get
      {
        // The reflected method is cached. If no assembly defines the type, the search repeats on
        // every access and the suspend call does nothing.
        if (null != g_suspend_until_document_is_closed)
          return g_suspend_until_document_is_closed;
        var app_domain = AppDomain.CurrentDomain;
        var assemblies = app_domain.GetAssemblies();
        foreach(var assembly in assemblies)
        {
          var t = assembly.GetType("RhinoMac.Runtime.MacPlatformService");
          if (t == null)
            continue;
          g_suspend_until_document_is_closed = t.GetMethod("SuspendUntilDocumentIsClosed",
                                                           BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
          break;
        }
        return g_suspend_until_document_is_closed;
      }
    }

    static MethodInfo g_suspend_until_document_is_closed;

    static bool EditInNewInstanceOfRhinoWindows(string fileName)
    {
      var process_start_info = new ProcessStartInfo();
      var command_line_args = Environment.GetCommandLineArgs();
      // The first argument is taken as the path of the running executable to launch.
      if (command_line_args.Length < 1)
        return false;

      process_start_info.FileName = command_line_args[0];
      process_start_info.UseShellExecute = true;
      process_start_info.Arguments = "/NoSplash";
      process_start_info.Verb = "open";
      process_start_info.WorkingDirectory = Path.GetDirectoryName(fileName) ?? Directory.GetCurrentDirectory();
      for (int i = 1; i < command_line_args.Length; i++)
      {
        string s = command_line_args[i];
        // Only switch arguments are copied, without the old file argument. /NoSplash is already
        // present, so it is not copied twice.
        if (!s.StartsWith("/", StringComparison.Ordinal))
          continue;
        if (s.Equals("/nosplash", StringComparison.OrdinalIgnoreCase))
          continue;
        process_start_info.Arguments += " " + s;
      }
      // Quotes are trimmed and then added back, so a path with spaces arrives as a single
      // argument.
      process_start_info.Arguments += " \"" + fileName.Trim(new[] { '"' }) + "\"";

      var process = Process.Start(process_start_info); // null on failure
      // A process that exits at once counts as a failed launch.
      if (null == process || process.HasExited)
      {
        Editor.DisplayMessage(Rhino.UI.LOC.STR("Error launching Rhino"));
        return false;// Don't try to SetLastWriteTime
      }
      UI.ShellExecuteForm.ShowForm(process);

      return true;
    }
  }
}
