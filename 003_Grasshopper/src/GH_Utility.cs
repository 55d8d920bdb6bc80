/*
 * Static helpers used across Grasshopper. Utility calls members by name through reflection,
 * matches VB-style patterns, starts an external downloader process and passes delegates to the Eto
 * UI thread. Tracing shows an assert dialog built from a stack trace and keeps a table, for the
 * session, of assert ids the user chose to ignore. It also writes an indented debug log file on
 * the desktop. The debug log entry points switch to the document editor's thread before touching
 * the shared writer and depth counter, and CloseDebugLog ends the log and opens the file.
 */
namespace Grasshopper
{
  using System;
  using System.Collections.Generic;
  using System.Reflection;
  using System.Runtime.InteropServices;
  using System.Linq;
  using System.Threading;
  using System.Diagnostics;
  using Grasshopper.Kernel;
  using Grasshopper.Kernel.Data;
  using Grasshopper.Kernel.Types;
  using Grasshopper.GUI;
  using Grasshopper.GUI.Canvas;
  using Grasshopper.GUI.Script;
  using Grasshopper.Documentation;

  using Microsoft.VisualBasic;
  using Microsoft.VisualBasic.CompilerServices;

  using Rhino;
  using Rhino.Runtime.InProcess;
  using Rhino.Geometry;

  using System.IO;

  using IO_GH_Version = GH_IO.Types.GH_Version;
  using Forms = System.Windows.Forms;

  public sealed class Utility
  {
    Utility()
    {
    }

    public static T TernaryIf<T>(bool condition, T A, T B)
    {
      // The caller evaluates both A and B before the call, unlike the conditional operator written
      // inline.
      return (condition) ? A : B;
    }

    public static bool LikeOperator(string text, string pattern)
    {
      // Binary comparison makes matching case-sensitive. The pattern uses Visual Basic Like
      // syntax, so "a*" matches "abc" but not "Abc".
      return StringType.StrLike(text, pattern, Microsoft.VisualBasic.CompareMethod.Binary);
    }

    public static object InvokeMethod(object target, string method)
    {
      if (target == null) throw new System.ArgumentNullException("target");
      if (method == null) throw new System.ArgumentNullException("method");
      // An empty method name is rejected the same way as a null one.
      if (method.Length == 0) throw new System.ArgumentNullException("method");

      // Finds a public method by name and calls it with no arguments, returning whatever it
      // returns. If the type has several overloads of that name, GetMethod throws
      // AmbiguousMatchException.
      return target.GetType().GetMethod(method).Invoke(target, null);
    }
    public static object InvokeMethod(object target, string method, params object[] @params)
    {
      if (target == null) throw new System.ArgumentNullException("target");
      if (method == null) throw new System.ArgumentNullException("method");
      if (method.Length == 0) throw new System.ArgumentNullException("method");

      return target.GetType().GetMethod(method).Invoke(target, @params);
    }

    /// <summary>
    /// Uses the same lookup as InvokeMethod, but bad arguments, a missing or ambiguous method, and
    /// any exception from the called method all return null. So a null result cannot tell a failure
    /// apart from a method that returned null or void.
    /// </summary>
    public static object InvokeMethodSafe(object target, string method)
    {
      if (target == null) return null;
      if (method == null) return null;
      if (method.Length == 0) return null;

      try
      {
        return target.GetType().GetMethod(method).Invoke(target, null);
      }
      catch (System.Exception)
      {
        return null;
      }
    }
    public static object InvokeMethodSafe(object target, string method, params object[] @params)
    {
      if (target == null) return null;
      if (method == null) return null;
      if (method.Length == 0) return null;

      try
      {
        return target.GetType().GetMethod(method).Invoke(target, @params);
      }
      catch (System.Exception)
      {
        return null;
      }
    }
    public static object InvokeGetter(object target, string property)
    {
      if (target == null) throw new System.ArgumentNullException("target");
      if (property == null) throw new System.ArgumentNullException("property");
      if (property.Length == 0) throw new System.ArgumentNullException("property");

      // No index arguments are passed, so this reads ordinary properties only, not indexers.
      return target.GetType().GetProperty(property).GetValue(target);
    }
    public static object InvokeGetterSafe(object target, string property)
    {
      if (target == null) return null;
      if (property == null) return null;
      if (property.Length == 0) return null;

      try
      {
        return target.GetType().GetProperty(property).GetValue(target);
      }
      catch (System.Exception)
      {
        return null;
      }
    }
    public static void InvokeSetter(object target, string property, object value)
    {
      if (target == null) throw new System.ArgumentNullException("target");
      if (property == null) throw new System.ArgumentNullException("property");
      if (property.Length == 0) throw new System.ArgumentNullException("property");

      target.GetType().GetProperty(property).SetValue(target, value);
    }
    /// <summary>
    /// Unlike InvokeSetter, this searches all public methods for one named "set_" plus the property
    /// name, ignoring case, and calls the first match. A missing setter does nothing.
    /// </summary>
    public static void InvokeSetterSafe(object target, string property, object value)
    {
      if (target == null) return;
      if (property == null) return;
      if (property.Length == 0) return;

      try
      {
        MethodInfo[] collection = target.GetType().GetMethods();
        MethodInfo setter = null;
        foreach (MethodInfo item in collection)
        {
          if (item.Name.Equals("set_" + property, StringComparison.OrdinalIgnoreCase))
          {
            setter = item;
            break;
          }
        }

        if (setter != null)
          setter.Invoke(target, new object[] { value });
      }
      catch (System.Exception ex)
      {
        // Failures are shown as the exception message on the Rhino command line and then dropped.
        RhinoApp.WriteLine(ex.Message);
        return;
      }
    }

    public static void InvokeDownloader(string sourceUri, string targetUri, bool silent)
    {
      // Both arguments must contain non-whitespace text. If no downloader application is
      // configured, or the process fails to start, the method returns silently, and it never waits
      // for the download to finish.
      if (string.IsNullOrWhiteSpace(sourceUri)) throw new System.ArgumentNullException("sourceUri must be a valid online identifier");
      if (string.IsNullOrWhiteSpace(targetUri)) throw new System.ArgumentNullException("targetUri must be a valid local identifier");

      try
      {
        string application = Folders.DownloaderApplication;
        if (application == null)
          return;

        string prefix = string.Empty;
        if (silent) prefix = "Silent ";

        // Quotes in the source are percent-encoded and quotes in the target are removed, so
        // neither can close its quoted argument early. Example: silent with source A"B and target
        // C:\x"y.txt gives Silent "A%22B" "C:\xy.txt".
        string arguments = string.Format("{0}\"{1}\" \"{2}\"", prefix, sourceUri.Replace("\"", "%22"), targetUri.Replace("\"", string.Empty));

        ProcessStartInfo proc_info = new ProcessStartInfo(application, arguments);
        // Silent mode hides the process window as well as sending the Silent prefix to the
        // downloader.
        if (silent)
          proc_info.WindowStyle = ProcessWindowStyle.Hidden;
        Process.Start(proc_info);
      }
      catch (System.Exception)
      {
        return;
      }
    }

    public static void Invoke(Action method)
    {
      // Eto's Invoke runs the delegate on the UI thread and waits for it; AsyncInvoke below queues
      // it and returns at once.
      Eto.Forms.Application.Instance.Invoke(method);
    }

    public static void AsyncInvoke(Action method)
    {
      Eto.Forms.Application.Instance.AsyncInvoke(method);
    }
  }

  ///<summary>Tracing helps during debugging.</summary>
  public sealed class Tracing
  {
    private Tracing()
    {
    }

    public static void Assert(Guid assert_id)
    {
      Assert(assert_id, null, null);
    }
    public static void Assert(Guid assert_id, string message)
    {
      Assert(assert_id, message, null);
    }
    public static void Assert(Guid assert_id, Exception exception)
    {
      Assert(assert_id, null, exception);
    }
    public static void Assert(Guid assert_id, string message, Exception exception)
    {
      // Ids already ignored return at once. When called off the thread of the first open Windows
      // Forms form, the method re-posts itself to that thread with BeginInvoke and returns, so the
      // caller does not wait for the dialog.
      if (m_assertIgnoreTable.ContainsKey(assert_id))
        return;

      Forms.Form owner = Forms.Application.OpenForms.OfType<System.Windows.Forms.Form>().FirstOrDefault();
      if (owner != null)
      {
        if (owner.InvokeRequired == true)
        {
          owner.BeginInvoke((Forms.MethodInvoker)delegate { Tracing.Assert(assert_id, message, exception); });
          return;
        }
      }

      // Uses a per-thread Random. On each of the two draws there is about a 1 in 1000 chance that
      // a fixed extra line is put in front of the message.
      Random rnd = static_Assert_rnd.Value;
      if (rnd.Next(1000000) < 1000)
        message = "One of the cross beams has gone out askew on the treadle." + Environment.NewLine + message;
      else if (rnd.Next(1000000) < 1000)
        message = "Zulus! Thousands of them!" + Environment.NewLine + message;

      if (message == null)
        message = string.Empty;

      // The exception and its inner exceptions follow, each as "Type: Message" on its own line,
      // after a blank line that separates them from any text message.
      if (exception != null)
      {
        if (message.Length > 0)
        {
          message += Environment.NewLine;
          message += Environment.NewLine;
        }

        for (System.Exception ex = exception; ex != null; ex = ex.InnerException)
        {
          if (message.Length > 0)
            message += Environment.NewLine;

          message += string.Format("{0}: {1}", ex.GetType(), ex.Message);
        }
      }

      // Uses the exception's own trace when there is one, otherwise the current call stack with
      // file and line details. An empty trace ends the call without a dialog.
      StackTrace trace = (exception == null) ? new StackTrace(true) : new StackTrace(exception, true);
      if (trace.FrameCount == 0)
        return;

      bool bReachedAssertInvocationPoint = true;
      GH_ASSERT_DIALOG dialog = new GH_ASSERT_DIALOG();
      dialog.Message = message;
      dialog.GUID = assert_id;

      for (int i = 0; i <= (trace.FrameCount - 1); i++)
      {
        StackFrame frame = trace.GetFrame(i);
        string szMethodName = string.Empty;
        string szClassName = string.Empty;
        string szFileName = string.Empty;
        string szLineNumber = string.Empty;

        // Each frame detail falls back to a placeholder when it is missing or reading it throws,
        // so one bad frame does not stop the dialog from being built.
        try
        {
          szMethodName = frame.GetMethod().Name;
          if (string.IsNullOrEmpty(szMethodName))
            throw new Exception("Unknown type");
        }
        catch (System.Exception)
        {
          szMethodName = "<Unknown>";
        }

        try
        {
          szClassName = frame.GetMethod().DeclaringType.Name;
          if (string.IsNullOrEmpty(szClassName))
            throw new Exception("Unknown type");
        }
        catch (System.Exception)
        {
          szClassName = "..";
        }

        try
        {
          szFileName = frame.GetFileName();
          if (string.IsNullOrEmpty(szFileName))
            throw new Exception("Unknown file");
        }
        catch (System.Exception)
        {
          szFileName = "Remote file";
        }

        try
        {
          // A line number of zero means no line information was available for the frame.
          if (frame.GetFileLineNumber() == 0)
            throw new Exception("Unknown line number");

          szLineNumber = string.Format(" (line: {0})", frame.GetFileLineNumber().ToString());
        }
        catch (System.Exception)
        {
          szLineNumber = " (line: <unknown>)";
        }

        // Frames named ASSERT are left out of the dialog.
        if (szMethodName == "ASSERT")
        {
          bReachedAssertInvocationPoint = true;
          continue;
        }

        if (bReachedAssertInvocationPoint == false)
          continue;

        dialog.AddFrame(szMethodName, szClassName, szFileName, szLineNumber);
      }

      GH_EtoUtil.CenterFormOnScreen(dialog, true);
      // The dialog is shown modally over the document editor's Eto window, or over Rhino's main
      // window when there is no editor. The waits afterwards let pending Rhino and Windows Forms
      // messages run before the result is read.
      Eto.Forms.Window owner_eto = Instances.DocumentEditor.ToEto();
      if (owner_eto == null)
        owner_eto = Rhino.UI.RhinoEtoApp.MainWindow;

      dialog.ShowModal(owner_eto);
      RhinoApp.Wait();
      Forms.Application.DoEvents();

      // The id is read back from the dialog after it closes. An empty id is never added to the
      // ignore table, so asserts with an empty id keep showing.
      if (dialog.GUID != Guid.Empty)
      {
        if (dialog.chkIgnore.Checked == true)
        {
          if (!m_assertIgnoreTable.ContainsKey(dialog.GUID))
            m_assertIgnoreTable.Add(dialog.GUID, true);
        }
      }
    }

    #region Debug Log
    public static void DebugLogBeginBlock(string name)
    {
      // Like the other public log calls, this does nothing without a document editor. Otherwise it
      // runs on the editor's thread and waits, so log writes and the depth counter are always
      // touched from that one thread.
      if (Instances.IsDocumentEditor)
        Instances.DocumentEditor.Invoke(new Action<string>(DebugLogBeginBlockThreadSafe), new object[] { name });
    }
    private static void DebugLogBeginBlockThreadSafe(string name)
    {
      DebugLogAddLine(name);
      // Writes the block name, then an opening brace with the time and the current millisecond.
      // Indentation deepens only afterwards, so the brace sits at the outer level and the block's
      // contents sit two spaces further in.
      DebugLogAddLine(string.Format("{{ //{0} ({1}ms)", DateTime.Now.ToLongTimeString(), DateTime.Now.Millisecond));
      m_debugLogBlockDepth++;
    }

    public static void DebugLogEndBlock()
    {
      if (Instances.IsDocumentEditor)
        Instances.DocumentEditor.Invoke(new Action(DebugLogEndBlockThreadSafe));
    }
    private static void DebugLogEndBlockThreadSafe()
    {
      // An unmatched end block resets the depth to zero and writes nothing.
      if (m_debugLogBlockDepth <= 0)
      {
        m_debugLogBlockDepth = 0;
        return;
      }

      // Depth is lowered before writing, so the closing brace lines up with its opening brace; a
      // blank line follows it.
      m_debugLogBlockDepth--;
      DebugLogAddLine(string.Format("}} //{0} ({1}ms)", DateTime.Now.ToLongTimeString(), DateTime.Now.Millisecond));
      DebugLogAddLine(string.Empty);
    }

    public static void DebugLogAddEntry(string message)
    {
      if (Instances.IsDocumentEditor)
        Instances.DocumentEditor.Invoke(new Action<string>(DebugLogAddEntryThreadSafe), new object[] { message });
    }
    private static void DebugLogAddEntryThreadSafe(string message)
    {
      if (message == null) message = string.Empty;
      DebugLogAddLine(message);
    }

    internal static void CloseDebugLog()
    {
      // Flushes and disposes the writer, then asks the shell to open the file with its default
      // program, ignoring any failure to open it. The next log call starts a new file.
      if (m_debugLog == null)
        return;

      string logfile = null;
      if (m_debugLog.BaseStream is FileStream)
        logfile = ((FileStream)m_debugLog.BaseStream).Name;

      m_debugLog.Flush();
      m_debugLog.Dispose();
      m_debugLog = null;

      if (logfile != null)
      {
        try
        {
          Process.Start(logfile);
        }
        catch (Exception)
        {
          return;
        }
      }
    }

    /// <summary>
    /// Created lazily by DebugLogAddLine and kept open until CloseDebugLog.
    /// </summary>
    static StreamWriter m_debugLog = null;
    /// <summary>
    /// Gives two spaces per open block, so a depth of 3 gives six spaces.
    /// </summary>
    static string DebugLogPadding()
    {
      string rc = string.Empty;
      if (m_debugLogBlockDepth > 0)
        rc = new string(' ', (m_debugLogBlockDepth * 2));
      return rc;
    }
    static void DebugLogAddLine(string text)
    {
      try
      {
        // Picks the first desktop file name that does not exist yet: grasshopper_debug_log.txt,
        // then grasshopper_debug_log (1).txt, (2) and so on, so earlier logs are not overwritten.
        if (m_debugLog == null)
        {
          for (int i = 0; i <= int.MaxValue; i++)
          {
            string path = null;
            if (i == 0)
              path = string.Format(@"{0}\grasshopper_debug_log.txt", Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            else
              path = string.Format(@"{0}\grasshopper_debug_log ({1}).txt", Environment.GetFolderPath(Environment.SpecialFolder.Desktop), i);

            if (System.IO.File.Exists(path) == false)
            {
              m_debugLog = new StreamWriter(path, false);
              break;
            }
          }
        }

        m_debugLog.WriteLine(DebugLogPadding() + text);
      }
      catch (Exception)
      {
        // Any I/O failure drops the line without notice.
        return;
      }
    }
    #endregion

    #region Diagnostics
    /// <summary>
    /// Holds the ids the user chose to ignore for the rest of the session; the bool value is never
    /// read.
    /// </summary>
    static SortedDictionary<Guid, bool> m_assertIgnoreTable = new SortedDictionary<Guid, bool>();
    static int m_debugLogBlockDepth = 0;
    /// <summary>
    /// Gives one Random per thread, because a Random instance must not be shared across threads.
    /// </summary>
    static ThreadLocal<Random> static_Assert_rnd = new ThreadLocal<Random>(new Func<Random>(() => { return new Random(); }));
    #endregion
  }
}
