/*
 * Changes the component's double-click on the canvas so that it runs the owner's parser menu
 * handler, with null sender and arguments, and then reports the event as handled.
 */
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using System.Windows.Forms;

namespace Grasshopper.Kernel.Components
{
  public class GH_ReadFileComponentAttributes : GH_ComponentAttributes
  {
    public GH_ReadFileComponentAttributes(GH_ReadFileComponent owner)
        : base(owner)
    {
    }

    public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      ((GH_ReadFileComponent)Owner).Menu_ParserClicked(null, null);
      return GH_ObjectResponse.Handled;
    }
  }
}
