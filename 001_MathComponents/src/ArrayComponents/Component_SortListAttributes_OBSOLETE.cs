using Grasshopper.Kernel.Attributes;

namespace MathComponents.ArrayComponents
{
  /// <summary>
  /// Canvas attributes of the obsolete Sort List component.
  /// </summary>
  public class Component_SortListAttributes_OBSOLETE : GH_ComponentAttributes
  {
    public Component_SortListAttributes_OBSOLETE(Component_SortList_OBSOLETE2 owner)
      : base(owner)
    {
    }
  }
}
