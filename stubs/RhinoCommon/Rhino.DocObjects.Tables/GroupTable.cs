// Plain stand-in of the host's API (RhinoCommon), written from its callers: the groups of a document
// (numbered as they are made).
namespace Rhino.DocObjects.Tables
{
  public class GroupTable
  {
    int m_count;
    internal GroupTable() { }

    /// <summary>A new, empty group; its index.</summary>
    public int Add() { return m_count++; }
  }
}
