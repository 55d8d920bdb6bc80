// Plain stand-in of the host's API (RhinoCommon), written from its callers: the base of a command that moves
// or copies objects by a transform.
namespace Rhino.Commands
{
  public abstract class TransformCommand : Command
  {
    /// <summary>Moves each listed object by the transform (adds moved copies when copy is set).</summary>
    protected void TransformObjects(Rhino.Collections.TransformObjectList list, Rhino.Geometry.Transform xform, bool copy, bool autoHistory)
    {
      var doc = RhinoDoc.ActiveDoc;
      foreach (var obj in list.NonGrips)
        doc.Objects.Transform(obj, xform, !copy);
    }
  }
}
