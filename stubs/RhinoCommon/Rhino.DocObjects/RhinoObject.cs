// Plain stand-in of the host's API (RhinoCommon), written from its callers: an object of the document: its
// geometry, attributes and selection state.
using System;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
  public class RhinoObject
  {
    static uint g_serial;
    int m_selected;

    public static uint NextRuntimeSerialNumber { get { return g_serial + 1; } }

    /// <summary>Render meshes come from the CAD kernel's meshing, which this stand-in does not do: null.</summary>
    public static ObjRef[] GetRenderMeshes(System.Collections.Generic.IEnumerable<RhinoObject> rhinoObjects, bool okToCreate, bool returnAllObjects) { return null; }

    internal RhinoObject(RhinoDoc doc, GeometryBase geometry, ObjectAttributes attributes)
    {
      Document = doc;
      Geometry = geometry;
      Attributes = attributes ?? new ObjectAttributes();
      Id = Guid.NewGuid();
      Attributes.ObjectId = Id;
      RuntimeSerialNumber = ++g_serial;
    }

    public Guid Id { get; internal set; }
    public uint RuntimeSerialNumber { get; }
    public RhinoDoc Document { get; }
    public GeometryBase Geometry { get; internal set; }
    public ObjectAttributes Attributes { get; set; }
    public bool IsValid { get { return Geometry == null || Geometry.IsValid; } }
    public bool IsSelectable(bool ignoreSelectionState, bool ignoreGripsState, bool ignoreLayerLocking, bool ignoreLayerVisibility) { return !IsDeleted && Visible && !IsLocked; }
    /// <summary>Selects the whole object; parts of objects are not tracked here.</summary>
    public int SelectSubObject(ComponentIndex componentIndex, bool select, bool syncHighlight) { return Select(select, syncHighlight); }
    internal bool IsDeleted { get; set; }
    public bool IsHidden { get { return Attributes.Mode == ObjectMode.Hidden; } }
    public bool IsLocked { get { return Attributes.Mode == ObjectMode.Locked; } }
    internal bool Visible { get { return !IsHidden; } }
    public virtual ObjectType ObjectType { get { return Geometry == null ? ObjectType.None : Geometry.ObjectType; } }

    /// <summary>0 not selected, 1 selected, 2 selected persistently.</summary>
    internal int IsSelected(bool checkSubObjects) { return m_selected; }
    public int Select(bool on) { return Select(on, true); }
    internal int Select(bool on, bool syncHighlight)
    {
      if (IsDeleted || !Visible) return 0;
      int was = m_selected;
      m_selected = on ? 2 : 0;
      if (was != m_selected) Document?.OnSelect(new[] { this }, on);
      return on ? 1 : 0;
    }
    internal void Unselect() { m_selected = 0; }


  }
}
