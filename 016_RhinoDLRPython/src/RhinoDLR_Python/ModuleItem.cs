using System.Collections.Generic;

namespace RhinoDLR_Python
{
  /// <summary>
  /// One entry of a Package: a namespace, type, member or builtin, named by its dotted Path.
  /// </summary>
  internal class ModuleItem
  {
    readonly List<ModuleItem> m_children = new List<ModuleItem>();

    public string Name { get; set; }
    public string Path { get; set; }
    public ModuleItemType Type { get; set; }
    public Package Package { get; set; }
    public ModuleItem Parent { get; set; }
    /// <summary>Null or empty until looked up.</summary>
    public string Doc { get; set; }

    public void Add(ModuleItem child)
    {
      m_children.Add(child);
    }

    /// <summary>
    /// Imports the nearest package (namespace) this item sits in, e.g. "import System.IO" for
    /// "System.IO.File.Exists"; empty when it sits in none.
    /// </summary>
    public string BuildImportStatement()
    {
      var item = this;
      while (item != null && item.Type != ModuleItemType.Package)
        item = item.Parent;
      return item == null ? string.Empty : "import " + item.Path;
    }
  }
}
