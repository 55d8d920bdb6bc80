using System;
using System.Drawing;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.Kernel.Attributes
{
  /// <summary>
  /// Attributes for a parameter that belongs to a component. The component's attributes lay out
  /// its pivot and bounds and draw its label and state tags; this object draws only the incoming
  /// wires of an input and answers the grip and tooltip questions.
  /// </summary>
  public class GH_LinkedParamAttributes : GH_Attributes<IGH_Param>
  {
    /// <summary>
    /// State tags laid out and rendered by the parent component; null when there are none.
    /// </summary>
    internal GH_StateTagList m_renderTags;

    public GH_LinkedParamAttributes(IGH_Param param, IGH_Attributes parent) : base(param)
    {
      Parent = parent;
    }

    /// <summary>
    /// Only inputs can be wired into.
    /// </summary>
    public override bool HasInputGrip
    {
      get { return Owner.Kind == GH_ParamKind.input; }
    }
    /// <summary>
    /// Only outputs can be wired from.
    /// </summary>
    public override bool HasOutputGrip
    {
      get { return Owner.Kind == GH_ParamKind.output; }
    }

    /// <summary>
    /// The parent component sets the bounds, so there is nothing to lay out here.
    /// </summary>
    protected override void Layout()
    {
    }

    /// <summary>
    /// State tags get the first chance at the tooltip.
    /// </summary>
    public override void SetupTooltip(PointF point, GH_TooltipDisplayEventArgs e)
    {
      if (m_renderTags != null)
      {
        m_renderTags.TooltipSetup(point, e);
        if (e.Valid)
          return;
      }
      base.SetupTooltip(point, e);
    }

    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      if (channel == GH_CanvasChannel.Wires && Owner.SourceCount > 0)
        RenderIncomingWires(canvas.Painter, Owner.Sources, Owner.WireDisplay);
    }
  }
}
