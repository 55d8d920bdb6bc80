using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Serves as a base class for ZUI actions.
  /// </summary>
  public abstract class GH_ZuiAction : IGH_ZuiAction, Grasshopper.GUI.Canvas.IGH_TooltipAwareObject
  {
    public abstract void SetupTooltip(PointF canvasPoint, GH_TooltipDisplayEventArgs e);

    private string m_name;

    /// <summary>
    /// Constructs a new ZUI action.
    /// </summary>
    protected GH_ZuiAction(string name)
    {
      m_name = name;
    }

    public abstract void Perform();

    public string Name
    {
      get { return m_name; }
    }

    /// <summary>
    /// The whole action area counts as a tooltip region, whatever the point.
    /// </summary>
    public bool IsTooltipRegion(PointF canvasPoint)
    {
      return true;
    }

    public bool TooltipEnabled
    {
      // Tooltips are always on; derived classes provide the content through SetupTooltip.
      get { return true; }
    }
  }
}
