/*
 * Adds the MoveUVN command, which works together with the MoveUvnDlg panel. The constructor
 * publishes itself through the static Instance and registers the panel with its icon. A run opens
 * the panel unless an object list has been set through ObjList and the panel is visible. In that
 * case the run instead pushes grip changes back to the grip owners and clears the list.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.DocObjects;
using Rhino.UI;

namespace Commands.Commands
{
  public class MoveUvnCommand : Command
  {
    public MoveUvnCommand()
    {
      Instance = this;
      var icon = CommandsPlugIn.GetIcon("Commands.Resources.MoveUVN.ico");
      Panels.RegisterPanel(PlugIn, typeof(MoveUvnDlg), "MoveUVN", icon);
    }

    public static MoveUvnCommand Instance { get; private set; }

    public MoveUvnDlg Panel { get; set; } 

    /// <summary>
    /// This field is set only from outside through the write-only ObjList. Once set, it is cleared
    /// but never reset to null.
    /// </summary>
    private Rhino.Collections.TransformObjectList m_oblist;
    public Rhino.Collections.TransformObjectList ObjList
    {
      set
      {
        m_oblist = value;
      }
    }

    public override string EnglishName
    {
      get { return LOC.COMMANDNAME("MoveUVN"); }
    }

    private void ReplaceOwnerSurfaces(RhinoDoc doc)
    {
      if (null == doc || null == m_oblist)
        return;

      var owners = m_oblist.GripOwnerArray();

      for (var ix = 0; ix < owners.Length; ix++)
      {
        var ob = owners[ix];
        // Only brep, mesh, curve and morph-control owners are updated; owners of any other type
        // are skipped.
        if (ob.ObjectType == Rhino.DocObjects.ObjectType.Brep ||
          ob.ObjectType == Rhino.DocObjects.ObjectType.Mesh ||
          ob.ObjectType == Rhino.DocObjects.ObjectType.Curve ||
          ob.ObjectType == Rhino.DocObjects.ObjectType.MorphControl)
        {
          // Passing true asks that the original owner be deleted and the updated object take its
          // place.
          doc.Objects.GripUpdate(ob, true);
        }
      }

      m_oblist.Clear();
    }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      // After a commit the list stays non-null. Later runs with the panel visible therefore take
      // this branch with an empty list.
      if (null != m_oblist && Panels.IsPanelVisible(MoveUvnDlg.PanelId))
      {
        ReplaceOwnerSurfaces(doc);
      }
      else
      {
        Panels.OpenPanel(MoveUvnDlg.PanelId);
      }

      return Result.Success;
    }
  }
}
