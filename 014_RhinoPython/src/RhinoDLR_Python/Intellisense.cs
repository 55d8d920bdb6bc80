using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using IronPython.Runtime.Types;
using IronPython.Runtime;
using Microsoft.Scripting.Actions;

namespace RhinoDLR_Python
{
    /// <summary>
    /// Runs short Python snippets in a private PythonScriptScope to list modules and members and to
    /// capture help() output. Code being completed is executed for real in this scope.
    /// </summary>
    public class Intellisense
    {
        readonly RhinoPython.PythonScriptScope m_intellisense_scope;
        readonly StringBuilder m_sb = new StringBuilder();
        public Intellisense(string[] searchPaths)
        {
            m_intellisense_scope = new RhinoPython.PythonScriptScope();
            m_intellisense_scope.SetSearchPaths(searchPaths);
        }

        public static bool Enabled = true;

        public RhinoPython.PythonScriptScope Scope { get { return m_intellisense_scope; } }


        /// <summary>
        /// Built on the first GetModuleList call and shared after that. Callers get copies, so
        /// editing the returned list does not change the cache.
        /// </summary>
        List<string> m_autocomplete_modules; // cached module list. being exposed to IDE as far as it its concerned is immutable.

        /// <summary>
        /// This function serves to return a list of built in module names, which can get very very long.
        /// So there is a caching in place that retuns a copy of a list<string> made from a static cached
        /// list.
        /// </summary>
        /// <returns></returns>

        public List<string> GetModuleList()
        {
            // Code runs only once to build module name list
            if (m_autocomplete_modules == null)
            {
                // These four fixed names always come first and stay in the list even if querying
                // sys fails.
                m_autocomplete_modules = new List<string> { "rhinoscriptsyntax", "scriptcontext", "Rhino", "System" };
                try
                {
                    object builtin_modules = m_intellisense_scope.EvaluateExpression("import sys", "sys.builtin_module_names");
                    PythonTuple modules_tuple = builtin_modules as PythonTuple;
                    if (null != modules_tuple)
                    {
                        for (int i = 0; i < modules_tuple.Count; i++)
                        {
                            string module_name = modules_tuple[i].ToString();
                            // Builtin modules whose names start with "_" are left out of
                            // completion.
                            if (module_name.StartsWith("_")) continue;
                            m_autocomplete_modules.Add(module_name);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            // Build new module list each time, that copies all the cached builtin module names, but not the whole thing.
            return new List<string>(m_autocomplete_modules); // list can't be null (see above).
        }


        /// <summary>
        /// this piece essentially handles the case where you compile a dll on the fly, and want
        /// Intellisense to see this new dll right away, without initializing the editor all over.
        /// Actually, can also be used instead a different way of refreshing(full app init every time)
        /// </summary>
        /// <param name="moduleName"></param>
        public void AddToModuleAutocomplete(string moduleName)
        {
            // m_autocomplete_modules is null until GetModuleList has run once, so it is built
            // here first when needed.
            if (m_autocomplete_modules == null) GetModuleList();
            m_autocomplete_modules.Add(moduleName);
        }



        /// <summary>
        /// Imports the module and returns the names from dir(module) that don't start with
        /// an underscore, or null when there are none.
        /// </summary>
        /// <param name="modulename"></param>
        /// <returns></returns>
        public List<string> GetModuleItems(string modulename)
        {
            List<string> completion_data = null;
            if (!string.IsNullOrEmpty(modulename))
            {
                object module_items;
                try
                {
                    // The module name is pasted straight into Python source. Any import error or
                    // name error is caught and treated as having no members.
                    module_items = m_intellisense_scope.EvaluateExpression("import " + modulename, "dir(" + modulename + ")");
                }
                catch (Exception)
                {
                    module_items = null;
                }
                IronPython.Runtime.PythonList module_items_list = module_items as IronPython.Runtime.PythonList;
                if (null != module_items_list && module_items_list.Count > 0)
                {
                    completion_data = new List<string>();
                    for (int i = 0; i < module_items_list.Count; i++)
                    {
                        string item_name = module_items_list[i].ToString();
                        if (item_name.StartsWith("_")) continue;
                        completion_data.Add(item_name);
                    }

                    // If every member starts with "_", null is returned instead of an empty list,
                    // the same as for an unknown module.
                    if (completion_data.Count < 1) completion_data = null;
                }

            }
            return completion_data;
        }

        /// <summary>
        /// can this be replaced with generic GetModuleItems, since _api's are import whole
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool IsRhinoScriptSyntaxFunction(string name)
        {
            // Each call imports and lists rhinoscriptsyntax again. Nothing here caches the result.
            var rs = GetModuleItems("rhinoscriptsyntax");
            if (null == rs) return false;
            for (int i = 0; i < rs.Count;i++)
            {
                if (string.Compare(rs[i], name, StringComparison.OrdinalIgnoreCase) == 0)
                    return true;
            }
            return false;
        }



        /// <summary>
        /// Evaluates the item after the given statements, with the directory of the active
        /// document as current directory, and collects the names and icon indices of its members.
        /// </summary>
        /// <param name="activeDocFullPath"></param>
        /// <param name="statements"></param>
        /// <param name="evalItem"></param>
        /// <param name="names"></param>
        /// <param name="images"></param> 
        /// <returns></returns>
        public bool Evaluate(string activeDocFullPath, string statements, string evalItem, out List<string> names, out List<int> images)
        {
            names = new List<string>();
            images = new List<int>();
            bool return_state = false;
            string defaultPath = null;
            bool enteredDocPath = false;
            try
            {
                // The process-wide current directory is switched to the script's folder so that
                // relative imports resolve. The finally block always restores it, but only if it
                // was actually changed.
                defaultPath = Directory.GetCurrentDirectory();

                if (!string.IsNullOrEmpty(activeDocFullPath))
                {
                    string script_dir = Path.GetDirectoryName(activeDocFullPath);
                    Directory.SetCurrentDirectory(script_dir);
                    enteredDocPath = true;
                }

                // Imports and then the expression run in the same persistent scope. _evalresult_
                // stays defined after the call, and later calls overwrite it.
                m_intellisense_scope.ExecuteScript(statements + "\n_evalresult_ = " + evalItem);
                object _evalresult_ = m_intellisense_scope.GetVariable("_evalresult_");
                PythonModule pythonModule = _evalresult_ as PythonModule;
                NamespaceTracker nameSpaceTracker = _evalresult_ as NamespaceTracker;
                if (null != pythonModule)
                {
                    List<string> moduleNames = new List<string>();
                    IronPython.Runtime.PythonDictionary dict = pythonModule.Get__dict__();
                    List<object> items = dict.items().ToList();
                    for (int i = 0; i < items.Count; i++)
                    {
                        IronPython.Runtime.PythonTuple tuple = items[i] as IronPython.Runtime.PythonTuple;
                        if (null != tuple && tuple.Count > 1)
                        {
                            string itemName = tuple[0].ToString();
                            // Names starting with "_" are hidden here as well, like the
                            // module-list filtering.
                            if (itemName.StartsWith("_")) continue; //no one needs to be reminded of this in my intellisense anymore than they need to be reminded of patent law
                            object item = tuple[1];
                            // Submodules are held back and shown only when the module has no plain
                            // members. Namespaces and Python types are never listed from a module.
                            if (item is PythonModule)
                            {
                                moduleNames.Add(itemName);
                                continue;
                            }
                            if (item is NamespaceTracker)
                            {
                                //don't add namespaces, only direct function and class calls                                
                                continue;
                            }
                            if (item is PythonType)
                            {
                                continue;
                            }
                            // Icon 4 is used for Python and builtin functions. All other values
                            // get 3.
                            int img_index = 3;
                            if (item is PythonFunction || item is BuiltinFunction)
                            {
                                img_index = 4;
                            }
                            names.Add(itemName);
                            images.Add(img_index);
                        }
                    }
                    // Fallback for package-like modules that contain only submodules. Those
                    // submodule names are then listed with icon 3.
                    if (names.Count == 0 && moduleNames.Count > 0)
                    {
                        for (int i = 0; i < moduleNames.Count; i++)
                        {
                            names.Add(moduleNames[i]);
                            images.Add(3);
                        }
                    }
                    return_state = (names.Count > 0);
                }
                else if (null != nameSpaceTracker)
                {

                    foreach (KeyValuePair<string, object> keyValue in nameSpaceTracker)
                    {
                        int img_index = 3;
                        NestedTypeTracker nest_box_tracker = keyValue.Value as NestedTypeTracker;
                        // Nested enums get 5, other nested types 3, and child namespaces 2.
                        if (null != nest_box_tracker) img_index = (nest_box_tracker.Type.IsEnum) ? 5 : 3;
                        else if (keyValue.Value is NamespaceTracker) img_index = 2;
                        names.Add(keyValue.Key);
                        images.Add(img_index);
                    }
                    return_state = (names.Count > 0);

                }
                else
                {
                    //we could have a python type or a python instance(which has a true return on iscallable)

                    PythonType mytype = _evalresult_ as PythonType;
                    bool resolved = false;
                    if (null != mytype)
                    {
                        var type = mytype.__clrtype__();

                        // A .NET enum type lists its value names, all with icon 10. Any other type
                        // falls through to the dir() lookup below.
                        if (type.IsEnum)
                        {
                            var vals = Enum.GetNames(type);
                            resolved = true;

                            for (int i = 0; i < vals.Length; i++)
                            {
                                names.Add(vals[i]);
                                images.Add(10);
                            }
                        }
                    }

                    if (!resolved)
                    {
                        // No try here, unlike the per-member lookup. A failure jumps to the outer
                        // catch, which throws away names already collected and returns false.
                        object module_items = m_intellisense_scope.EvaluateExpression("dir(" + evalItem + ")");
                        IronPython.Runtime.PythonList module_items_list = module_items as IronPython.Runtime.PythonList;
                        if (null != module_items_list)
                        {
                            for (int i = 0; i < module_items_list.Count; i++)
                            {
                                string item_name = module_items_list[i].ToString();

                                if (item_name.StartsWith("_")) continue; //can this be reminded yet again?
                                try
                                {
                                    // Each member is looked up again through type(). A member
                                    // whose lookup throws is left out instead of stopping the
                                    // whole list.
                                    module_items = m_intellisense_scope.EvaluateExpression("type(" + evalItem + "." + item_name + ")");
                                }
                                catch (Exception)
                                {
                                    continue;
                                }
                                mytype = module_items as PythonType;
                                int img_index = 10;
                                if (null != mytype)
                                {
                                    // This explicit cast throws if the PythonType does not convert
                                    // to a TypeTracker. That exception goes to the outer catch,
                                    // and the whole result is discarded.
                                    TypeTracker t = (TypeTracker)mytype;
                                    NestedTypeTracker n = t as NestedTypeTracker;
                                    if (null != n)
                                    {
                                        var typ = n.Type;
                                        // Icons by member type: 9 for events, 4 for methods, 8 for
                                        // other nested types, and 10 when type() did not give a
                                        // PythonType.
                                        if (typ == typeof(ReflectedEvent) || typ == typeof(ReflectedEvent.BoundEvent))
                                            img_index = 9; // event
                                        else if (typ == typeof(BuiltinMethodDescriptor) || typ == typeof(BuiltinFunction))
                                            img_index = 4; // method/function                                        
                                        else img_index = 8;// property
                                    }
                                }
                                names.Add(item_name);
                                images.Add(img_index);
                            }
                        }
                    }

                    return_state = (names.Count > 0);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (enteredDocPath)
                {
                    Directory.SetCurrentDirectory(defaultPath);
                }
            }

            return return_state;
        }


        /// <summary>
        /// Output sink while help() runs. Text is appended to m_sb, which EvaluateHelp clears
        /// before each call.
        /// </summary>
        void LocalStringCallback(string text)
        {            
            m_sb.Append(text);
        }


        /// <summary>
        /// Evaluates helps, copies it to buffer(if needed) and returns it as string
        /// </summary>
        /// <param name="statements"></param>
        /// <param name="evalItem"></param>
        /// <returns></returns>
        public string EvaluateHelp(string statements, string evalItem)
        {
            string help = null;
            try
            {                
                // The buffer is cleared so that help text from an earlier call does not leak into
                // this result.
                m_sb.Length = 0; // empty it out

                {
                    // The scope's output is redirected and never restored, so any later output
                    // from this scope also goes into m_sb.
                    m_intellisense_scope.Output = LocalStringCallback;
                    m_intellisense_scope.EvaluateExpression(statements, "help(" + evalItem + ")");
                    help = m_sb.ToString();
                }
            }
            catch (Exception e)
            {
                // On an exception, help stays null and any text already captured is discarded.
                Console.WriteLine(String.Format("Exception::: {0}", e.Message));
            }
            return help;
        }
    }
}
