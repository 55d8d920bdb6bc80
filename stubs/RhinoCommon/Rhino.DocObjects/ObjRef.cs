// Plain stand-in of the host's API (RhinoCommon), written from its callers: a reference to a document object (or
// its geometry), as the prompts return it.
using System;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
  public class ObjRef : IDisposable
  {
    readonly RhinoObject m_object;
    readonly Guid m_id;

    internal ObjRef(RhinoObject rhinoObject) { m_object = rhinoObject; m_id = rhinoObject == null ? Guid.Empty : rhinoObject.Id; }
    public ObjRef(Guid id) { m_id = id; m_object = RhinoDoc.ActiveDoc.Objects.Find(id); }

    public void Dispose() { }

    public Guid ObjectId { get { return m_id; } }
    public RhinoObject Object() { return m_object; }
    public GeometryBase Geometry() { return m_object?.Geometry; }
    public Curve Curve() { return Geometry() as Curve; }
    public Point Point() { return Geometry() as Point; }
    public Brep Brep() { return Geometry() as Brep; }
    public Mesh Mesh() { return Geometry() as Mesh; }
    public PointCloud PointCloud() { return Geometry() as PointCloud; }
    public ComponentIndex GeometryComponentIndex { get; internal set; } = ComponentIndex.Unset;
    public BrepEdge Edge() { return Geometry() as BrepEdge; }
    /// <summary>The referenced curve and the parameter picked on it (unset: nothing was picked on it).</summary>
    public Curve CurveParameter(out double parameter) { parameter = RhinoMath.UnsetValue; return Curve(); }
  }
}
