/*
 * Holds a fixed pair of indices, a group and an item, which the constructor stores unchecked and
 * the properties expose read-only.
 */
namespace Grasshopper.GUI.RemotePanel
{
  public class RcpIndex
  {
    private readonly int _group;
    private readonly int _item;

    public RcpIndex(int groupIndex, int itemIndex)
    {
      _group = groupIndex;
      _item = itemIndex;
    }

    public int Group
    {
      get
      {
        return _group;
      }
    }
    public int Item
    {
      get
      {
        return _item;
      }
    }
  }
}
