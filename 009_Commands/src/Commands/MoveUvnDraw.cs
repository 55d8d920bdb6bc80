/*
 * Display conduit that marks every grip in the view model's list as a size-2 control point, drawn
 * over the scene in the grip's document draw color.
 */
using Rhino.Display;
using Rhino.DocObjects;

#nullable enable

namespace Commands.Commands
{
  class MoveUvnDraw : DisplayConduit
  {
    private readonly MoveUvnViewModel? m_vm;

    public MoveUvnDraw(MoveUvnViewModel vm)
    {
      m_vm = vm;
    }

    protected override void DrawOverlay(DrawEventArgs e)
    {
      if (m_vm is not null)
      {
        // Reading ObjList here prompts for grip selection whenever the list is empty.
        GripObject[] gripArray = m_vm.ObjList.GripArray();
        foreach (GripObject gripObject in gripArray)
        {
          e.Display.DrawPoint(
            gripObject.CurrentLocation,
            PointStyle.ControlPoint,
            2,
            gripObject.Attributes.DrawColor(m_vm.Doc!)
            );
        }
      }
    }
  }
}
