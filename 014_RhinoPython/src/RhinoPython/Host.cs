/*
 * Keeps one lazily built IronPython engine and its default scope as static state, and runs
 * expressions, statement blocks and script files through it. Engine creates the runtime on first
 * use, loads the Rhino, core, Windows Forms, drawing, Eto and extension assemblies, and routes
 * stdin, stdout and stderr through one shared RhinoStdInputOutputStream. A second scope holds an
 * imported scriptcontext module, and SetupScriptContext rewrites that module's doc, errorhandler
 * and id entries. The execute and evaluate methods set that module up with the active document if
 * its scope doesn't exist yet. Changing UseFrames or calling ShutDown drops the engine and
 * scriptcontext state, so the next Engine access rebuilds them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using IronPython.Hosting;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using Python = IronPython.Hosting.Python;

namespace RhinoPython
{
    public class Host
    {
        /// <summary>
        /// Read only when Engine builds a runtime, so a new value takes effect through the setter's
        /// engine reset.
        /// </summary>
        static bool m_bUseFrames;
        static ScriptScope m_scriptcontext_scope;
        /// <summary>
        /// The errorhandler value scriptcontext held right after its first import; it is written
        /// back each time SetupScriptContext switches documents, so a handler a script installed
        /// does not survive a document switch.
        /// </summary>
        static object m_default_error_handler;
        /// <summary>
        /// The document last written into scriptcontext.doc, compared by reference so that repeated
        /// setups for the same document return early.
        /// </summary>
        static object m_current_context_doc;
        /// <summary>
        /// Latched by OnEscapeKey; cleared at the start and end of ExecuteFile and by
        /// EscapePressed(true).
        /// </summary>
        static bool m_bEscapePressed;
        /// <summary>
        /// Static and readonly, so the same stream serves every rebuilt runtime; SetOutput only
        /// changes where it sends text.
        /// </summary>
        static readonly RhinoStdInputOutputStream m_io_stream = new RhinoStdInputOutputStream();
        static Microsoft.Scripting.Hosting.ScriptEngine m_engine;
        /// <summary>
        /// Default scope created with the runtime; the execute and evaluate methods use it when
        /// their caller passes a null scope.
        /// </summary>
        static Microsoft.Scripting.Hosting.ScriptScope m_scope;

        public static bool UseFrames
        {
            get
            {
                return m_bUseFrames;
            }
            // The Frames option is applied only when a runtime is created, so a real change shuts
            // the current runtime down and clears the engine and scriptcontext state for Engine to
            // rebuild.
            set
            {
                // Assigning the current value does nothing, so the running engine and its scopes
                // survive.
                if (value != m_bUseFrames)
                {
                    m_bUseFrames = value;
                    if (m_engine != null)
                        m_engine.Runtime.Shutdown();
                    m_engine = null;
                    m_scriptcontext_scope = null;
                    m_current_context_doc = null;
                    m_default_error_handler = null;
                }
            }
        }

        public static void ShutDown()
        {
            m_scope = null;
            if (m_engine != null)
                m_engine.Runtime.Shutdown();
            m_engine = null;
            m_scriptcontext_scope = null;
            m_current_context_doc = null;
            m_default_error_handler = null;
            // Forces a collection so that objects released with the runtime are reclaimed now.
            GC.Collect();
        }

        /// <summary>
        /// Each call returns a new empty scope on the current engine, building the engine first if
        /// needed.
        /// </summary>
        public static ScriptScope NewScope()
        {
            return Engine.CreateScope();
        }

        /// <summary>
        /// A null doc means the active document. Search paths are applied before the same-document
        /// check, so they still update when the document hasn't changed. A contextId of zero or
        /// less leaves any earlier scriptcontext.id in place.
        /// </summary>
        public static void SetupScriptContext(object doc, ICollection<string> search_paths, int contextId)
        {
            if (doc == null)
                doc = Rhino.RhinoDoc.ActiveDoc;

            if (search_paths != null && search_paths.Count > 0)
                Engine.SetSearchPaths(search_paths);

            if (m_current_context_doc == doc)
                return;

            if (m_scriptcontext_scope == null)
            {
                // Assigned before the import runs, so ExecuteStatements finds this scope non-null
                // and does not call back into SetupScriptContext.
                m_scriptcontext_scope = NewScope();
                ExecuteStatements( "import scriptcontext", false, m_scriptcontext_scope );
                var script_module = m_scriptcontext_scope.GetVariable("scriptcontext") as IronPython.Runtime.PythonModule;
                if (script_module != null)
                {
                    var dict = script_module.Get__dict__();
                    // Captured before any document is written, so it holds the module's own
                    // handler.
                    m_default_error_handler = dict["errorhandler"];
                }
            }

            var rhinoinside_module = m_scriptcontext_scope.GetVariable("scriptcontext") as IronPython.Runtime.PythonModule;
            if (rhinoinside_module != null)
            {
                var dict = rhinoinside_module.Get__dict__();
                dict["doc"] = doc;
                dict["errorhandler"] = m_default_error_handler;
                if( contextId > 0 )
                  dict["id"] = contextId;
                // Updated only after the module was found and written, so a later call retries if
                // the module was missing.
                m_current_context_doc = doc;
            }
        }

        /// <summary>
        /// Replaces scriptcontext.doc with the new document only when the current value is a
        /// RhinoDoc, so a value that is not a RhinoDoc, set by a script, is kept.
        /// </summary>
        static void RhinoDoc_DocumentChanged(object sender, Rhino.DocumentEventArgs e)
        {
            // If the user loads a new document while the script is running, we want
            // to make sure that when they come back to the script we are setting the
            // current document. This is a bit convoluted, but it appears to work.
            if (m_scriptcontext_scope != null)
            {
                var script_module = m_scriptcontext_scope.GetVariable("scriptcontext") as IronPython.Runtime.PythonModule;
                if (script_module != null)
                {
                    var dict = script_module.Get__dict__();
                    if (dict.ContainsKey("doc"))
                    {
                        object obj = dict["doc"];
                        if (obj is Rhino.RhinoDoc)
                        {
                            dict["doc"] = e.Document;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Must be paired with OnEndScript; each unmatched call adds the handler again, and it then
        /// runs once per subscription for each document event.
        /// </summary>
        public static void OnBeginScript()
        {
            Rhino.RhinoDoc.BeginOpenDocument += RhinoDoc_DocumentChanged;
            Rhino.RhinoDoc.NewDocument += RhinoDoc_DocumentChanged;
        }

        public static void OnEndScript()
        {
            Rhino.RhinoDoc.BeginOpenDocument -= RhinoDoc_DocumentChanged;
            Rhino.RhinoDoc.NewDocument -= RhinoDoc_DocumentChanged;
        }

        /// <summary>
        /// Returns null for a null or empty expression. The text is parsed as an expression, so a
        /// statement such as an assignment fails to parse; the result is the expression's value.
        /// </summary>
        public static object EvaluateExpression(string expression, Microsoft.Scripting.Hosting.ScriptScope scope)
        {
            if (Engine == null || string.IsNullOrEmpty(expression))
                return null;

            if (scope == null)
                scope = Scope;

            if (m_scriptcontext_scope == null)
                SetupScriptContext(null, null, -1);

            Microsoft.Scripting.Hosting.ScriptSource src = Engine.CreateScriptSourceFromString(expression, SourceCodeKind.Expression);
            var result = src.Execute(scope);
            return result;
        }

        /// <summary>
        /// With asFile, the code is written to TempScript.py in the temp folder, overwriting the
        /// same file on each call, and run from there. Otherwise it is compiled with the scope's
        /// compiler options. A true result means only that execution returned; errors propagate as
        /// exceptions.
        /// </summary>
        public static bool ExecuteStatements(string code, bool asFile, Microsoft.Scripting.Hosting.ScriptScope scope)
        {
            if (Engine == null)
                return false;

            if (scope == null)
                scope = Scope;

            if (m_scriptcontext_scope == null)
                SetupScriptContext(null, null, -1);
            if (asFile)
            {
                string temp_script_filename = System.IO.Path.GetTempPath();
                temp_script_filename = System.IO.Path.Combine(temp_script_filename, "TempScript.py");
                var tempFile = File.CreateText(temp_script_filename);
                tempFile.Write(code);
                tempFile.Close();
                Engine.ExecuteFile(temp_script_filename, scope);
                    return true;
            }
            Microsoft.Scripting.Hosting.ScriptSource source = Engine.CreateScriptSourceFromString(code, Microsoft.Scripting.SourceCodeKind.Statements);
            Microsoft.Scripting.Hosting.CompiledCode compiled = source.Compile(Engine.GetCompilerOptions(scope));
            compiled.Execute(scope);
            return true;
        }

        /// <summary>
        /// Presses are ignored while a Rhino get is running on the active document; once latched,
        /// later presses change nothing until the flag is reset.
        /// </summary>
        static void OnEscapeKey(object sender, EventArgs e)
        {
            if (!m_bEscapePressed)
            {
                if (!Rhino.Input.RhinoGet.InGet(Rhino.RhinoDoc.ActiveDoc))
                {
                    m_bEscapePressed = true;
                }
            }
        }

        /// <summary>
        /// RhinoApp.Wait processes pending events first, so an Escape press already queued reaches
        /// OnEscapeKey before the flag is read.
        /// </summary>
        public static bool EscapePressed(bool reset)
        {
            Rhino.RhinoApp.Wait();
            bool rc = m_bEscapePressed;
            if (reset)
                m_bEscapePressed = false;
            return rc;
        }

        /// <summary>
        /// Returns false without running anything for an empty path or a missing file. The working
        /// directory becomes the script's folder, so relative paths inside the script resolve
        /// there.
        /// </summary>
        public static bool ExecuteFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return false;

            if (m_scriptcontext_scope == null)
                SetupScriptContext(null, null, -1);

            string current = Directory.GetCurrentDirectory();
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
                Directory.SetCurrentDirectory(dir);                           

            // A fresh scope per file, with __name__ set to "__main__", so a script's `if __name__
            // == "__main__":` block runs; variables the file defines stay in this scope.
            Microsoft.Scripting.Hosting.ScriptScope scope = Engine.CreateScope();
            scope.SetVariable("__name__", "__main__");
            scope.SetVariable("__file__", path);
            Microsoft.Scripting.Hosting.ScriptSource script = Engine.CreateScriptSourceFromFile(path, System.Text.Encoding.Default, Microsoft.Scripting.SourceCodeKind.Statements);

            // The Escape handler is attached only for the run, and finally detaches it and clears
            // the flag even when the script throws.
            Rhino.RhinoApp.EscapeKeyPressed += OnEscapeKey;
            try
            {
                m_bEscapePressed = false;
                script.Execute(scope);
            }
            finally
            {
                Rhino.RhinoApp.EscapeKeyPressed -= OnEscapeKey;
                m_bEscapePressed = false;
            }

            Directory.SetCurrentDirectory(current);
            return true;
        }

        /// <summary>
        /// A null action makes the stream fall back to RhinoApp.Write.
        /// </summary>
        public static void SetOutput(Action<string> output)
        {
            m_io_stream.m_output = output;
        }

        public static Microsoft.Scripting.Hosting.ScriptEngine Engine
        {
            get
            {
                // Built once per runtime; m_scope comes from the same runtime, so the two stay
                // paired until ShutDown.
                if( m_engine == null )
                {
                var setup = Python.CreateRuntimeSetup(null);
                // True division, so 1/2 gives 0.5: Python 3 always divides so, there is no option.
                if (UseFrames)
                    setup.Options.Add("Frames", true);
                Microsoft.Scripting.Hosting.ScriptRuntime runtime = new Microsoft.Scripting.Hosting.ScriptRuntime(setup);

                m_scope = runtime.CreateScope();

                runtime.LoadAssembly(typeof(Rhino.RhinoApp).Assembly);
                runtime.LoadAssembly(typeof(int).Assembly);
                runtime.LoadAssembly(typeof(Form).Assembly);
                runtime.LoadAssembly(typeof(System.Drawing.Color).Assembly);
                // Loading this assembly lets the runtime see the ExtensionType attributes that add
                // len() and indexing to geometry types.
                runtime.LoadAssembly(typeof(LengthExtension).Assembly);
                runtime.LoadAssembly(typeof(Eto.Forms.AboutDialog).Assembly);

                // Attach the input / output handlers to our custom stream
                runtime.IO.SetErrorOutput(m_io_stream, System.Text.Encoding.Default);
                runtime.IO.SetOutput(m_io_stream, System.Text.Encoding.Default);
                runtime.IO.SetInput(m_io_stream, System.Text.Encoding.Default);
                m_engine = runtime.GetEngine("py");
                }
                return m_engine;
            }
        }

        /// <summary>
        /// Reading Engine here is done for its side effect, which creates m_scope along with the
        /// runtime.
        /// </summary>
        static Microsoft.Scripting.Hosting.ScriptScope Scope
        {
            get
            {
                if (m_scope == null)
                {
                    var e = Engine;
                }

                return m_scope;
            }
        }
    }
}
