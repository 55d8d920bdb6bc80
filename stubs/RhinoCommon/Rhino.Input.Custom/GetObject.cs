// Plain stand-in of the host's API (RhinoCommon), written from its callers: a prompt for document objects. The
// objects already selected are taken when pre-selection is on; else the answer holds object ids
// (separated by spaces or commas) of objects that pass the filter, or id:n for face or edge n of a mesh.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;

namespace Rhino.Input.Custom
{
  public class GetObject : GetBaseClass
  {
    readonly List<ObjRef> m_objects = new List<ObjRef>();
    bool m_preselect = true;
    int m_min = 1, m_max = 1;

    public ObjectType GeometryFilter { get; set; } = ObjectType.AnyObject;
    public bool SubObjectSelect { get; set; } = true;
    public bool GroupSelect { get; set; }
    public bool DeselectAllBeforePostSelect { get; set; } = true;
    public bool ObjectsWerePreselected { get; private set; }
    public void EnablePostSelect(bool enable) { }
    public void EnablePreSelect(bool enable, bool ignoreUnacceptablePreselectedObjects) { m_preselect = enable; }
    public void EnableClearObjectsOnEntry(bool enable) { }

    public int ObjectCount { get { return m_objects.Count; } }
    public ObjRef Object(int index) { return m_objects[index]; }
    public ObjRef[] Objects() { return m_objects.ToArray(); }

    bool Accepts(RhinoObject obj) { return obj != null && (obj.ObjectType & GeometryFilter) != 0; }

    /// <summary>The kind of mesh part the filter asks for (faces before edges); invalid when it asks for none or obj is no mesh.</summary>
    Rhino.Geometry.ComponentIndexType MeshPartType(RhinoObject obj)
    {
      if (!(obj?.Geometry is Rhino.Geometry.Mesh)) return Rhino.Geometry.ComponentIndexType.InvalidType;
      if ((GeometryFilter & ObjectType.MeshFace) != 0) return Rhino.Geometry.ComponentIndexType.MeshFace;
      if ((GeometryFilter & ObjectType.MeshEdge) != 0) return Rhino.Geometry.ComponentIndexType.MeshTopologyEdge;
      return Rhino.Geometry.ComponentIndexType.InvalidType;
    }

    internal override bool TryAnswer(string answer, out GetResult result)
    {
      result = GetResult.NoResult;
      var found = new List<ObjRef>();
      foreach (var word in answer.Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
      {
        // "id:n" names part n of a mesh: a face, or a topology edge, as the filter asks.
        int colon = word.IndexOf(':'), part = -1;
        if (colon > 0 && !int.TryParse(word.Substring(colon + 1), out part)) return base.TryAnswer(answer, out result);
        if (!Guid.TryParse(colon > 0 ? word.Substring(0, colon) : word, out var id)) return base.TryAnswer(answer, out result);
        var obj = RhinoDoc.ActiveDoc.Objects.Find(id);
        var partType = colon < 0 ? Rhino.Geometry.ComponentIndexType.InvalidType : MeshPartType(obj);
        if (colon < 0 ? !Accepts(obj) : partType == Rhino.Geometry.ComponentIndexType.InvalidType) { RhinoApp.WriteLine("Not an object of the right kind: " + word); return false; }
        found.Add(new ObjRef(obj) { GeometryComponentIndex = colon < 0 ? Rhino.Geometry.ComponentIndex.Unset : new Rhino.Geometry.ComponentIndex(partType, part) });
      }
      if (found.Count < m_min || (m_max > 0 && found.Count > m_max)) { RhinoApp.WriteLine("Wrong number of objects: " + found.Count); return false; }
      m_objects.Clear();
      m_objects.AddRange(found);
      result = GetResult.Object;
      return true;
    }

    public GetResult Get() { return GetMultiple(1, 1); }

    /// <summary>Between minimumNumber and maximumNumber objects (0: no upper limit).</summary>
    public GetResult GetMultiple(int minimumNumber, int maximumNumber)
    {
      m_min = minimumNumber; m_max = maximumNumber;
      m_objects.Clear();
      ObjectsWerePreselected = false;
      if (m_preselect)
      {
        var selected = RhinoDoc.ActiveDoc.Objects.GetSelectedObjects().Where(Accepts).ToList();
        if (selected.Count >= Math.Max(1, m_min) && (m_max <= 0 || selected.Count <= m_max))
        {
          m_objects.AddRange(selected.Select(o => new ObjRef(o)));
          ObjectsWerePreselected = true;
          return SetResult(GetResult.Object);
        }
      }
      return Ask();
    }
  }
}
