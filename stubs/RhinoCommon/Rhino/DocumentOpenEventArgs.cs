// Plain stand-in of the host's API (RhinoCommon), written from its callers: what the open-document events tell.
namespace Rhino
{
  public class DocumentOpenEventArgs : DocumentEventArgs
  {
    internal DocumentOpenEventArgs(RhinoDoc doc, string fileName, bool merge, bool reference) : base(doc)
    {
      FileName = fileName; Merge = merge; Reference = reference;
    }
    public string FileName { get; }
    public bool Merge { get; }
    public bool Reference { get; }
  }
}
