/*
 * Builds a browsable tree of names for two sources: the public types of a .NET assembly and the
 * functions in the IronPython builtins module, with docstrings fetched only when asked for. Each
 * Package subclass fills m_items, keyed by dotted path, during Build, and hangs every item under a
 * parent through AddItem. Build sets State to Building before the work and to Built after it. Doc
 * looks up an item by that same path and caches the text in the item, so Build must have run
 * before Doc can return anything but null. DotNetModule gets its text by importing and evaluating
 * Python in its own scope, while BuiltInPythonModule reads it straight from the engine's builtins.
 */
using System;
using System.Text;
using System.Reflection;

using IronPython.Hosting;
using IronPython.Runtime;
using IronPython.Runtime.Types;
using Microsoft.Scripting.Hosting;
using RhinoPython;

namespace RhinoDLR_Python
{
  /// <summary>
  /// Kind of a tree entry; the builders in this file use Package for the root and namespaces,
  /// Module or Enum for types, and Function, Property or Event for members.
  /// </summary>
  internal enum ModuleItemType
  {
    Unknown,
    Package,
    Module,
    Property,
    Enum,
    Function,
    Event
  }

  /// <summary>
  /// Event data that pairs a newly added item with the package that owns it.
  /// </summary>
  internal class ModuleItemAddedEventArgs : EventArgs
  {
    private readonly Package m_package;
    private readonly ModuleItem m_item;

    public ModuleItemAddedEventArgs(Package pkg, ModuleItem item)
    {
      m_package = pkg;
      m_item = item;
    }

    public ModuleItem Item { get { return m_item; } }
    public Package Package { get { return m_package; } }
  }

  /// <summary>
  /// Build progress of a package; the Build methods here move it from Building to Built.
  /// </summary>
  internal enum ModuleState
  {
    NotBuilt,
    Building,
    Built,
    Dirty
  }

  internal class DotNetModule : Package
  {
    private readonly Assembly m_asm;
    /// <summary>
    /// Scope shared by every Doc call, so imports run for one item stay loaded for later ones.
    /// </summary>
    private readonly PythonScriptScope m_scope = new PythonScriptScope();

    public DotNetModule(string name, string root, Assembly assembly)
      : base(name)
    {
      // The root node only groups the namespace nodes and is not entered in m_items here.
      this.Root = new ModuleItem()
      {
        Name = root,
        Path = root,
        Type = ModuleItemType.Package
      };
      this.m_scope.Output = null;
      this.m_asm = assembly;
    }

    public override string Doc(string moduleName)
    {
      ModuleItem item;
      if (!m_items.TryGetValue(moduleName, out item))
        return null;

      // A docstring found once is kept in the item; an empty result is not cached, so a failed
      // lookup is retried on the next call.
      if (!string.IsNullOrEmpty(item.Doc))
        return item.Doc;

      try
      {
        string import_statement = item.BuildImportStatement();
        m_scope.ExecuteScript(import_statement);

        string expr = string.Format("getattr({0},'__doc__')", item.Path);
        bool is_property = false;
        if (item.Type == ModuleItemType.Property)
        {
          // special handling needed for property docstring
          var path = item.Path;
          // For a property the docstring is read from the class dictionary entry instead of
          // through getattr, e.g. path A.B.C.X becomes A.B.C.__dict__['X'].__doc__.
          expr = string.Format("{0}.__dict__['{1}'].__doc__", path.Substring(0, path.LastIndexOf('.')), path.Substring(path.LastIndexOf('.') + 1));
          is_property = true;
        }
        var res = m_scope.EvaluateExpression(expr);
        if (res != null)
        {
          string doc = res.ToString().Trim();
          // Removes a line break followed by seven spaces, joining wrapped lines into one; for
          // properties, remaining runs of six or four spaces become line breaks.
          doc = doc.Replace("\r\n       ", string.Empty);
          if (is_property)
          {
            doc = doc.Replace("      ", "\n");
            doc = doc.Replace("    ", "\n");
          }
          item.Doc = doc;
        }
      }
      catch { }

      // Any failure in the import or evaluation is swallowed, leaving item.Doc as it was, possibly
      // null.
      return item.Doc;
    }

    public override void Build()
    {
      // Returns early while a build is already running or when there is no assembly to read.
      if (IsBuilding || m_asm == null)
        return;

      State = ModuleState.Building;
      var types = m_asm.GetExportedTypes();
      foreach (var t in types)
      {
        var name = t.FullName;
        string ns = t.Namespace;
        // Types in the global namespace are skipped; the duplicate check compares FullName against
        // the keys stored as paths.
        if (string.IsNullOrEmpty(ns) || string.IsNullOrEmpty(name) || m_items.ContainsKey(name))
          continue;

        ModuleItem ns_item;
        // One package node per namespace, created the first time a type from that namespace is
        // seen and hung under Root.
        if (m_items.ContainsKey(ns))
          ns_item = m_items[ns];
        else
        {
          ns_item = new ModuleItem()
          {
            Name = t.Namespace,
            Path = t.Namespace,
            Type = ModuleItemType.Package,
            Package = this
          };
          m_items[ns] = ns_item;
          this.Root.Add(ns_item);
        }

        var type_item = new ModuleItem()
          {
            Name = t.Name,
          };
        // A type's path is its namespace plus its simple name, e.g. N.Outer, and this path is also
        // its key in m_items.
        type_item.Path = string.Format("{0}.{1}", ns_item.Path, type_item.Name);
        type_item.Type = ModuleItemType.Module;
        if (t.IsEnum)
          type_item.Type = ModuleItemType.Enum;
        type_item.Parent = ns_item;
        type_item.Package = this;
        AddItem(ns_item, type_item);
        m_items[type_item.Path] = type_item;

        if (t.IsEnum)
        {
          // set enum doc-string
          StringBuilder sb = new StringBuilder();
          // The enum docstring is built here instead of being fetched through Python, e.g. for an
          // enum E with members A and B: a header line naming the type, then '  A' and '  B'.
          sb.AppendLine("Values for enum " + t);
          var names = Enum.GetNames(t);
          for (int i = 0; i < names.Length; i++)
            sb.AppendLine("  " + names[i]);
          type_item.Doc = sb.ToString();
        }
        else
        {

          // public methods and properties
          var methods = t.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
          foreach (var method in methods)
          {
            var method_name = method.Name;
            // Members that every type inherits from object are left out of the tree.
            if (method_name == "ToString" || method_name == "Equals" || method_name == "GetHashCode" || method_name == "ReferenceEquals" || method_name == "GetType")
              continue;

            // Accessor and event methods are folded into one entry named after the member, e.g.
            // get_Length and set_Length both become Length, tagged Property.
            bool is_accessor = method_name.StartsWith("get_") || method_name.StartsWith("set_");
            bool is_event = false;
            if (is_accessor)
              method_name = method_name.Substring(4);
            else
            {
              if(method_name.StartsWith("add_"))
              {
                method_name = method_name.Substring(4);
                is_event = true;
              }
              else if (method_name.StartsWith("remove_"))
              {
                method_name = method_name.Substring("remove_".Length);
                is_event = true;
              }
            }

            var method_path = string.Format("{0}.{1}", type_item.Path, method_name);
            // Keying by path keeps only the first method of a name, so overloads and the second
            // accessor of a pair add nothing.
            if (m_items.ContainsKey(method_path))
              continue;
            var method_item = new ModuleItem()
              {
                Name = method_name,
                Path = method_path,
              };
            if (is_accessor)
              method_item.Type = ModuleItemType.Property;
            else if (is_event)
              method_item.Type = ModuleItemType.Event;
            else
              method_item.Type = ModuleItemType.Function;
            method_item.Parent = type_item;
            method_item.Package = this;
            m_items[method_path] = method_item;
            AddItem(type_item, method_item);
          }
        }
      }

      State = ModuleState.Built;
    }
  }

  internal class BuiltInPythonModule : Package
  {
    public BuiltInPythonModule()
      : base("<python>")
    {
      this.Root = new ModuleItem()
      {
        Name = "__builtins__",
        Path = "__builtins__",
        Type = ModuleItemType.Package
      };
    }

    public override string Doc(string moduleName)
    {
      ModuleItem item;
      if (!m_items.TryGetValue(moduleName, out item))
        return null;

      if (!string.IsNullOrEmpty(item.Doc))
        return item.Doc;

      // The docstring is taken from the live builtin object; for anything that is not a
      // BuiltinFunction the text is empty and only the help pointer remains.
      ScriptScope builtins = IronPython.Hosting.Python.GetBuiltinModule(RhinoPython.Host.Engine);
      object obj = builtins.GetVariable(item.Name);
      string doc = string.Empty;
      BuiltinFunction func = obj as BuiltinFunction;
      if (func != null)
        doc = func.__doc__;

      // Appending the help pointer makes the cached text non-empty, so this lookup runs only once
      // per item.
      string builtin_doc = doc + string.Format("\n\nmore help on {0} can be found at:\n{1}{0}", item.Name, "http://docs.python.org/library/functions.html#");
      item.Doc = builtin_doc;
      return item.Doc;
    }

    public override void Build()
    {
      // Guards against re-entry while a build is in progress.
      if (IsBuilding)
        return;

      State = ModuleState.Building;

      ScriptScope builtins = IronPython.Hosting.Python.GetBuiltinModule(RhinoPython.Host.Engine);
      var items = builtins.GetItems();
      foreach (var item in items)
      {
        var obj = item.Value;
        // Only builtin functions are listed; types and constants in the builtins module are
        // skipped.
        if (!(obj is BuiltinFunction))
          continue;

        // Paths take the form __builtins__.len and serve as the keys in m_items.
        string path = string.Format("{0}.{1}", this.Root.Name, item.Key);
        var func = new ModuleItem()
        {
          Name = item.Key,
          Path = path,
          Type = ModuleItemType.Function,
          Parent = this.Root,
          Package = this
        };
        m_items[path] = func;
        this.AddItem(this.Root, func);
      }

      State = ModuleState.Built;
    }
  }
}
