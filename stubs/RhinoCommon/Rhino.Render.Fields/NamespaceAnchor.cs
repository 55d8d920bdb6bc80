// Plain stand-in of the host's API (RhinoCommon), written from its callers: the parts name the
// namespaces Rhino.Render and Rhino.Render.Fields in using directives and use nothing of them; this
// type only makes both exist.
namespace Rhino.Render.Fields
{
  internal static class NamespaceAnchor
  {
  }
}
