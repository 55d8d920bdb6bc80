// Plain stand-in of the host's API (RhinoCommon), written from its callers: the named views of a document (none here).
namespace Rhino.DocObjects.Tables
{
  public class NamedViewTable
  {
    readonly RhinoDoc m_doc;
    internal NamedViewTable(RhinoDoc doc) { m_doc = doc; }
    public int Count { get { return 0; } }
  }
}
