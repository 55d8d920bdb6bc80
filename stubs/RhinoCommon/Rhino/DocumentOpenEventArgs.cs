// Plain stand-in of the host's API (RhinoCommon), written from its callers: what the open-document events tell.
namespace Rhino
{
  public class DocumentOpenEventArgs : DocumentEventArgs
  {
    internal DocumentOpenEventArgs(RhinoDoc doc, bool merge, bool reference) : base(doc)
    {
      Merge = merge; Reference = reference;
    }
    public bool Merge { get; }
    public bool Reference { get; }
  }
}
