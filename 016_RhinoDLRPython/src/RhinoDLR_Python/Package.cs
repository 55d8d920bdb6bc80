using System;
using System.Collections.Generic;

namespace RhinoDLR_Python
{
  /// <summary>
  /// A tree of module items under one Root, each also kept in m_items by its dotted path. Build
  /// fills the tree; Doc gives the doc string of one item by its path.
  /// </summary>
  internal abstract class Package
  {
    protected readonly Dictionary<string, ModuleItem> m_items = new Dictionary<string, ModuleItem>();

    protected Package(string name)
    {
      Name = name;
      State = ModuleState.NotBuilt;
    }

    public string Name { get; private set; }
    public ModuleItem Root { get; protected set; }
    public ModuleState State { get; protected set; }
    public bool IsBuilding { get { return State == ModuleState.Building; } }

    public event EventHandler<ModuleItemAddedEventArgs> ItemAdded;

    /// <summary>Puts the item under its parent and tells the ItemAdded handlers.</summary>
    protected void AddItem(ModuleItem parent, ModuleItem item)
    {
      parent.Add(item);
      if (ItemAdded != null)
        ItemAdded(this, new ModuleItemAddedEventArgs(this, item));
    }

    public abstract string Doc(string moduleName);
    public abstract void Build();
  }
}
