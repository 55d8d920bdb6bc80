/*
 * Adapts Host to Rhino's PythonScript and PythonCompiledCode abstractions. PythonScriptScope owns
 * one engine scope and a filtered list of search paths. Its execute and evaluate methods take a
 * static lock, point Host's output at the scope's Output, apply the search paths or the
 * scriptcontext document, then delegate to Host. Compile returns a PyCompiledCode, which repeats
 * that setup at run time against whichever PythonScriptScope it is given. Static helpers find a
 * standard-library Lib folder and format exception tracebacks through the engine's
 * ExceptionOperations.
 */
using Rhino;
using Rhino.Runtime;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using System.IO;
using System.Linq;
using System.Text;

using Microsoft.Scripting.Runtime;
using IronPython.Runtime.Operations;
using IronPython.Runtime.Types;

using IronPython;
using IronPython.Runtime;
using IronPython.Compiler;

namespace RhinoPython
{
    /// <summary>
    /// Compiled without a scope, so one instance can run in any PythonScriptScope; given another
    /// kind of scope, or null code, Execute does nothing.
    /// </summary>
    class PyCompiledCode : PythonCompiledCode
    {
        readonly CompiledCode m_code;
        public PyCompiledCode(CompiledCode code)
        {
            m_code = code;
        }

        public override void Execute(PythonScript scope)
        {
            PythonScriptScope pss = scope as PythonScriptScope;
            if (pss != null && m_code != null)
            {

                Host.SetOutput(pss.Output);
                // Search paths and the document are applied only when the scope has a document;
                // otherwise the code runs with whatever paths the engine already has.
                if (pss.ScriptContextDoc != null)
                {
                    Host.SetupScriptContext(pss.ScriptContextDoc, pss.GetSearchPathsThatWillBeAdded(), pss.ContextId);
                }
                m_code.Execute(pss.m_scope);
            }
        }
    }

    public class PythonScriptScope : PythonScript
    {
        public readonly ScriptScope m_scope;
        /// <summary>
        /// Null until SetSearchPaths runs, and after that it holds only directories that existed at
        /// that moment.
        /// </summary>
        List<string> m_search_paths;

        public PythonScriptScope()
        {
            m_scope = Host.NewScope();
        }

        /// <summary>
        /// Takes no lock and sets no output; syntax errors surface as exceptions from Compile.
        /// </summary>
        public override PythonCompiledCode Compile(string script)
        {
            ScriptSource source = Host.Engine.CreateScriptSourceFromString(script, SourceCodeKind.Statements);
            CompiledCode run = source.Compile();
            if (run != null)
                return new PyCompiledCode(run);
            return null;
        }

        public override bool ContainsVariable(string name)
        {
            return m_scope.ContainsVariable(name);
        }

        public override IEnumerable<string> GetVariableNames()
        {
            return m_scope.GetVariableNames();
        }

        /// <summary>
        /// A missing name and a variable holding Python None both come back as null.
        /// </summary>
        public override object GetVariable(string name)
        {
            object rc;
            return m_scope.TryGetVariable(name, out rc) ? rc : null;
        }

        public override void SetVariable(string name, object value)
        {
            m_scope.SetVariable(name, value);
        }

        /// <summary>
        /// The bool that ScriptScope.RemoveVariable returns is discarded, so removing an absent
        /// name is silent.
        /// </summary>
        public override void RemoveVariable(string name)
        {
            m_scope.RemoveVariable(name);
        }

        public object EvaluateExpression(string expression)
        {
            return EvaluateExpression(null, expression);
        }



        public override string GetStackTraceFromException(Exception ex)
        {
            return PythonScriptScope.GetStackTrace(ex);
        }

        /// <summary>
        /// Static because Host's output target and search paths are process-wide, so every
        /// PythonScriptScope instance shares this one lock.
        /// </summary>
        private static readonly object m_lock_object = new object();
        /// <summary>
        /// The pre-statements run first in the same scope, so they can define names the expression
        /// uses. The expression must not be null.
        /// </summary>
        public override object EvaluateExpression(string preExpressionStatements, string expression)
        {
          lock (m_lock_object)
          {
            Host.SetOutput(Output);
            if (m_search_paths != null && m_search_paths.Count > 0)
                Host.Engine.SetSearchPaths(m_search_paths);

            if (!string.IsNullOrEmpty(preExpressionStatements))
                Host.ExecuteStatements(preExpressionStatements, false, m_scope);
            expression = expression.Trim();
            return Host.EvaluateExpression(expression, m_scope);
          }
        }

        /// <summary>
        /// With a document, SetupScriptContext applies the search paths and the document. Without
        /// one, a file run puts the file's folder first in the search paths. File runs go through
        /// Host.ExecuteFile, which uses its own fresh scope, so names the file defines do not
        /// appear in m_scope.
        /// </summary>
        private bool Execute(string s, bool asFile)
        {
          lock (m_lock_object)
          {
            Host.SetOutput(Output);
            if (ScriptContextDoc != null)
            {
                Host.SetupScriptContext(ScriptContextDoc, m_search_paths, ContextId);
            }
            else
            {
                if (m_search_paths != null && m_search_paths.Count > 0)
                {
                    if (asFile)
                    {
                        // push the current working directory to the front of the module search path
                        List<string> module_search_paths = new List<string>();
                        // For s = "scripts/a.py" with stored paths P1 and P2, the engine searches
                        // "scripts", P1, then P2, so modules beside the script win; with no stored
                        // paths this step is skipped.
                        module_search_paths.Add(Path.GetDirectoryName(s));
                        module_search_paths.AddRange(m_search_paths);
                        Host.Engine.SetSearchPaths(module_search_paths);
                    }
                    else
                        Host.Engine.SetSearchPaths(m_search_paths);
                }
            }
            return asFile ? Host.ExecuteFile(s) : Host.ExecuteStatements(s, false, m_scope);
          }
        }

        public override bool ExecuteFile(string path)
        {
            return Execute(path, true);
        }

        public override bool ExecuteScript(string script)
        {
            return Execute(script, false);
        }

    public override void SetupScriptContext(object doc)
    {
        Host.SetupScriptContext(doc, m_search_paths, ContextId);
    }


    /// <summary>
    /// The RssLib folder beside this assembly; whether it exists is not checked.
    /// </summary>
    public static string GetRssLibPath()
    {
        string path = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "RssLib");
        return path;
    }

    /// <summary>
    /// Null means not searched yet and empty means searched but not found; it is set to empty
    /// before the search, so a failed search is not retried.
    /// </summary>
    static string m_standard_lib_path;
    public static string GetStandardLibPath()
    {
        if (m_standard_lib_path == null)
        {
            m_standard_lib_path = string.Empty;

            // First, look up (parent) directory structure to see if we can find the standard Python library
            // starting from the location of this assembly...
            try
            {
                string path = System.Reflection.Assembly.GetExecutingAssembly().Location;
                path = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(path))
                {
                    // Walks from the assembly's folder toward the root. For an assembly in A/B/C,
                    // the checks are A/B/C/Lib, then A/B/Lib, then A/Lib. The first Lib with at
                    // least one .py file directly inside it wins, and the walk stops when
                    // GetParent returns null.
                    while (string.IsNullOrEmpty(m_standard_lib_path))
                    {
                        string lib_path = Path.Combine(path, "Lib");
                        if (Directory.Exists(lib_path))
                        {
                            string[] files = Directory.GetFiles(lib_path, "*.py");
                            if (files != null && files.Length > 0)
                            {
                                m_standard_lib_path = lib_path;
                                break;
                            }
                        }
                        var di = Directory.GetParent(path);
                        if (di == null)
                            break;
                        path = di.FullName;
                    }
                }

                // Otherwise, if we're running on windows, look in the registry for the Python install path...
                if (string.IsNullOrEmpty(m_standard_lib_path) && HostUtils.RunningOnWindows)
                {
                    const string key_name = @"Software\Python\PythonCore\2.7\InstallPath";
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key_name);
                    if (key != null)
                    {
                        // Reads the key's default value and appends Lib; the result is used only
                        // if that folder exists.
                        string install_path = key.GetValue(string.Empty).ToString();
                        install_path = Path.Combine(install_path, "Lib");
                        if (Directory.Exists(install_path))
                        {
                            m_standard_lib_path = install_path;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from either lookup is reported and leaves the cached empty string.
                HostUtils.ExceptionReport(ex);
            }
        }
        return m_standard_lib_path;
    }

    /// <summary>
    /// Replaces the previous list, and a null argument clears it. Empty entries, "." and
    /// directories that do not exist now are dropped, so a folder created later is not included
    /// until this is called again.
    /// </summary>
    public void SetSearchPaths(IEnumerable<string> paths)
    {
        m_search_paths = null;
        if (paths != null)
        {
            m_search_paths = new List<string>(6);
            foreach (string path in paths)
            {
                if (string.IsNullOrEmpty(path) || path == ".") continue;
                if (!Directory.Exists(path)) continue;
                m_search_paths.Add(path);
            }
        }
    }

    /// <summary>
    /// A read-only view of the current list, not a copy; SetSearchPaths builds a new list, so views
    /// handed out earlier keep the old paths.
    /// </summary>
    internal ICollection<string> GetSearchPathsThatWillBeAdded()
    {
        if (m_search_paths == null) return null;
        return new ReadOnlyCollection<string>(m_search_paths);
    }

    public static string GetStackTrace(Exception ex)
    {
        StringBuilder sb = new StringBuilder();
        var eo = Host.Engine.GetService<ExceptionOperations>();
        string exceptionFormatted = eo.FormatException(ex);
        IList<DynamicStackFrame> stackFrames = eo.GetStackFrames(ex);
        if (stackFrames != null && stackFrames.Count > 0)
        {
            sb.AppendLine("Traceback:");
            for (int i = 0; i < stackFrames.Count; i++)
            {
                    string method_name = stackFrames[i].GetMethodName();
                    int line_num = stackFrames[i].GetFileLineNumber();
                    string filename = stackFrames[i].GetFileName();
                    string trace_msg =
                        string.Format("  line {1}, in {2}, \"{0}\"", filename, line_num == 0 ? "unknown" : line_num.ToString(), method_name);
                    sb.AppendLine(trace_msg);
            }

        }
        else
        {
            sb.Append(exceptionFormatted);
        }
        return sb.ToString();
    }

    public override object CreateTextEditorControl(string script, System.Action<string> helpcallback)
    {
        throw new System.NotImplementedException();
    }
  }
}
