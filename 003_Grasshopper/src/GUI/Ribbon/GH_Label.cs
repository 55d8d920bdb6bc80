using System.Windows.Forms;

namespace Grasshopper.GUI.Ribbon
{
  /// <summary>
  /// The label of one object in a ribbon dropdown. It is a plain label; the dropdown tells its own
  /// object labels apart from other controls by this type.
  /// </summary>
  public class GH_Label : Label
  {
  }
}
