// Plain stand-in of the host's API (RhinoCommon), written from its callers: the list of objects (and grips) a
// transforming command moves.
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;

namespace Rhino.Collections
{
  public class TransformObjectList
  {
    readonly List<RhinoObject> m_objects = new List<RhinoObject>();

    public int Count { get { return m_objects.Count; } }
    public void Clear() { m_objects.Clear(); }
    public void Add(RhinoObject rhinoObject) { if (rhinoObject != null) m_objects.Add(rhinoObject); }

    /// <summary>Adds the objects the getter picked; grips only when allowed.</summary>
    public int AddObjects(Rhino.Input.Custom.GetObject go, bool allowGrips)
    {
      int before = m_objects.Count;
      foreach (var objref in go.Objects())
      {
        var obj = objref.Object();
        if (obj is GripObject && !allowGrips) continue;
        Add(obj);
      }
      return m_objects.Count - before;
    }

    /// <summary>The plain objects of the list (grips left out).</summary>
    internal IEnumerable<RhinoObject> NonGrips { get { return m_objects.Where(o => !(o is GripObject)); } }

    public GripObject[] GripArray() { return m_objects.OfType<GripObject>().ToArray(); }

    /// <summary>The objects that own the listed grips, each once.</summary>
    public RhinoObject[] GripOwnerArray()
    {
      var doc = RhinoDoc.ActiveDoc;
      return GripArray().Select(g => doc.Objects.Find(g.OwnerId)).Where(o => o != null).Distinct().ToArray();
    }
  }
}
