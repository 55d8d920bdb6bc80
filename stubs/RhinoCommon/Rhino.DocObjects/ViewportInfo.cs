// Plain stand-in of the host's API (RhinoCommon), written from its callers: the view settings
// a render is made with (the callers only pass it along).
namespace Rhino.DocObjects
{
  public class ViewportInfo
  {
  }
}
