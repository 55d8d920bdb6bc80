// Plain stand-in of the host's API (RhinoCommon), written from its callers: the parts name the
// namespace Rhino.Render.Fields in a using directive and use nothing of it; this type only makes it exist.
namespace Rhino.Render.Fields
{
  internal static class NamespaceAnchor
  {
  }
}
