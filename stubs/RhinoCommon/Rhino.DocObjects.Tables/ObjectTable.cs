// Plain stand-in of the host's API (RhinoCommon), written from its callers: the objects of a document, kept in
// memory. Each object added, changed or deleted writes one line to standard output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace Rhino.DocObjects.Tables
{
  public class ObjectTable : IEnumerable<RhinoObject>
  {
    readonly RhinoDoc m_doc;
    readonly List<RhinoObject> m_objects = new List<RhinoObject>();

    internal ObjectTable(RhinoDoc doc) { m_doc = doc; }

    public RhinoDoc Document { get { return m_doc; } }
    public int Count { get { return m_objects.Count(o => !o.IsDeleted); } }
    public IEnumerator<RhinoObject> GetEnumerator() { return m_objects.Where(o => !o.IsDeleted).ToList().GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

    static void Report(string what, RhinoObject obj)
    {
      string kind = obj.Geometry != null ? obj.Geometry.GetType().Name : obj.GetType().Name;
      RhinoApp.WriteLine(what + " " + kind + " " + obj.Id + (string.IsNullOrEmpty(obj.Attributes.Name) ? "" : " \"" + obj.Attributes.Name + "\""));
    }

    internal Guid AddObject(RhinoObject obj)
    {
      m_objects.Add(obj);
      Report("Added", obj);
      m_doc.OnAdd(obj);
      return obj.Id;
    }

    /// <summary>Adds a copy of the geometry; Guid.Empty when there is none.</summary>
    public Guid Add(GeometryBase geometry) { return Add(geometry, null); }
    public Guid Add(GeometryBase geometry, ObjectAttributes attributes)
    {
      if (geometry == null) return Guid.Empty;
      return AddObject(new RhinoObject(m_doc, geometry.Duplicate(), attributes?.Duplicate()));
    }
    public Guid AddPoint(Point3d point) { return Add(new Point(point), null); }
    public Guid AddPoint(Point3d point, ObjectAttributes attributes) { return Add(new Point(point), attributes); }
    public Guid AddPointCloud(IEnumerable<Point3d> points) { return Add(new PointCloud(points), null); }
    public Guid AddPointCloud(IEnumerable<Point3d> points, ObjectAttributes attributes) { return Add(new PointCloud(points), attributes); }
    public Guid AddLine(Point3d from, Point3d to) { return Add(new LineCurve(from, to), null); }
    public Guid AddLine(Point3d from, Point3d to, ObjectAttributes attributes) { return Add(new LineCurve(from, to), attributes); }
    public Guid AddLine(Line line) { return Add(new LineCurve(line), null); }
    public Guid AddLine(Line line, ObjectAttributes attributes) { return Add(new LineCurve(line), attributes); }
    public Guid AddPolyline(IEnumerable<Point3d> points) { return Add(new PolylineCurve(points), null); }
    public Guid AddPolyline(IEnumerable<Point3d> points, ObjectAttributes attributes) { return Add(new PolylineCurve(points), attributes); }
    public Guid AddArc(Arc arc) { return Add(new ArcCurve(arc), null); }
    public Guid AddArc(Arc arc, ObjectAttributes attributes) { return Add(new ArcCurve(arc), attributes); }
    public Guid AddCircle(Circle circle) { return Add(new ArcCurve(circle), null); }
    public Guid AddCircle(Circle circle, ObjectAttributes attributes) { return Add(new ArcCurve(circle), attributes); }
    public Guid AddCurve(Curve curve) { return Add(curve, null); }
    public Guid AddCurve(Curve curve, ObjectAttributes attributes) { return Add(curve, attributes); }
    public Guid AddSurface(Surface surface) { return Add(surface, null); }
    public Guid AddSurface(Surface surface, ObjectAttributes attributes) { return Add(surface, attributes); }
    public Guid AddBrep(Brep brep) { return Add(brep, null); }
    public Guid AddBrep(Brep brep, ObjectAttributes attributes) { return Add(brep, attributes); }
    public Guid AddMesh(Mesh mesh) { return Add(mesh, null); }
    public Guid AddMesh(Mesh mesh, ObjectAttributes attributes) { return Add(mesh, attributes); }
    public Guid AddTextDot(TextDot dot) { return Add(dot, null); }
    public Guid AddTextDot(TextDot dot, ObjectAttributes attributes) { return Add(dot, attributes); }
    public Guid AddTextDot(string text, Point3d location) { return Add(new TextDot(text, location), null); }
    public Guid AddTextDot(string text, Point3d location, ObjectAttributes attributes) { return Add(new TextDot(text, location), attributes); }

    /// <summary>A block instance of the definition at that index, placed by the transform.</summary>
    public Guid AddInstanceObject(int instanceDefinitionIndex, Transform instanceXform) { return AddInstanceObject(instanceDefinitionIndex, instanceXform, null); }
    public Guid AddInstanceObject(int instanceDefinitionIndex, Transform instanceXform, ObjectAttributes attributes)
    {
      var idef = m_doc.InstanceDefinitions.FindIndex(instanceDefinitionIndex);
      if (idef == null) return Guid.Empty;
      return AddObject(new InstanceObject(m_doc, idef, instanceXform, attributes?.Duplicate()));
    }

    public RhinoObject Find(Guid objectId) { return FindId(objectId); }
    public RhinoObject FindId(Guid id) { return m_objects.FirstOrDefault(o => o.Id == id && !o.IsDeleted); }
    public RhinoObject Find(uint runtimeSerialNumber) { return m_objects.FirstOrDefault(o => o.RuntimeSerialNumber == runtimeSerialNumber && !o.IsDeleted); }
    public RhinoObject[] FindByUserString(string key, string value, bool caseSensitive)
    {
      var cmp = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
      return this.Where(o => string.Equals(o.Attributes.GetUserString(key), value, cmp)).ToArray();
    }
    public RhinoObject[] FindByLayer(Layer layer) { return this.Where(o => o.Attributes.LayerIndex == layer.Index).ToArray(); }

    public IEnumerable<RhinoObject> GetObjectList(ObjectType typeFilter)
    {
      return this.Where(o => (o.ObjectType & typeFilter) != 0).ToList();
    }
    public IEnumerable<RhinoObject> GetObjectList(ObjectEnumeratorSettings settings) { return this.Where(settings.Takes).ToList(); }
    public int ObjectCount(ObjectEnumeratorSettings filter) { return this.Count(filter.Takes); }
    /// <summary>Grips are not shown in this host: there is nothing to update.</summary>
    public bool GripUpdate(RhinoObject obj, bool deleteOriginal) { return obj != null; }
    public IEnumerable<RhinoObject> GetSelectedObjects(bool includeLights, bool includeGrips)
    {
      return this.Where(o => o.IsSelected(false) > 0).ToList();
    }

    public bool Delete(RhinoObject obj, bool quiet)
    {
      if (obj == null || obj.IsDeleted || obj.Document != m_doc) return false;
      obj.Unselect();
      obj.IsDeleted = true;
      Report("Deleted", obj);
      m_doc.OnDelete(obj);
      return true;
    }
    public bool Delete(Guid objectId, bool quiet) { return Delete(FindId(objectId), quiet); }
    public bool Delete(ObjRef objref, bool quiet) { return objref != null && Delete(objref.ObjectId, quiet); }
    public int Delete(IEnumerable<Guid> objectIds, bool quiet) { return objectIds.Count(id => Delete(id, quiet)); }
    public bool Undelete(RhinoObject obj)
    {
      if (obj == null || !obj.IsDeleted || obj.Document != m_doc) return false;
      obj.IsDeleted = false;
      Report("Undeleted", obj);
      m_doc.OnUndelete(obj);
      return true;
    }

    /// <summary>Puts a copy of the geometry in place of the object's, keeping its id and attributes.</summary>
    public bool Replace(Guid objectId, GeometryBase geometry)
    {
      var old = FindId(objectId);
      if (old == null || geometry == null) return false;
      var replacement = new RhinoObject(m_doc, geometry.Duplicate(), old.Attributes) { Id = old.Id };
      old.IsDeleted = true;
      m_objects[m_objects.IndexOf(old)] = replacement;
      Report("Replaced", replacement);
      m_doc.OnReplace(old, replacement);
      return true;
    }
    public bool Replace(ObjRef objref, GeometryBase geometry) { return objref != null && Replace(objref.ObjectId, geometry); }
    public bool Replace(Guid objectId, Point3d point) { return Replace(objectId, new Point(point)); }
    public bool Replace(Guid objectId, Line line) { return Replace(objectId, new LineCurve(line)); }
    public bool Replace(Guid objectId, Polyline polyline) { return Replace(objectId, new PolylineCurve(polyline)); }
    public bool Replace(Guid objectId, Circle circle) { return Replace(objectId, new ArcCurve(circle)); }
    public bool Replace(Guid objectId, Arc arc) { return Replace(objectId, new ArcCurve(arc)); }
    public bool Replace(ObjRef objref, Curve curve) { return Replace(objref, (GeometryBase)curve); }
    public bool Replace(ObjRef objref, Brep brep) { return Replace(objref, (GeometryBase)brep); }
    public bool Replace(ObjRef objref, Mesh mesh) { return Replace(objref, (GeometryBase)mesh); }
    public bool Replace(Guid objectId, Curve curve) { return Replace(objectId, (GeometryBase)curve); }
    public bool Replace(Guid objectId, Brep brep) { return Replace(objectId, (GeometryBase)brep); }
    public bool Replace(Guid objectId, Mesh mesh) { return Replace(objectId, (GeometryBase)mesh); }

    /// <summary>Moves the object's geometry by the transform, or adds a moved copy and keeps the original.</summary>
    public Guid Transform(Guid objectId, Transform xform, bool deleteOriginal)
    {
      var obj = FindId(objectId);
      if (obj == null || obj.Geometry == null) return Guid.Empty;
      var moved = obj.Geometry.Duplicate();
      if (!moved.Transform(xform)) return Guid.Empty;
      if (deleteOriginal) return Replace(objectId, moved) ? objectId : Guid.Empty;
      return Add(moved, obj.Attributes);
    }
    public Guid Transform(ObjRef objref, Transform xform, bool deleteOriginal) { return objref == null ? Guid.Empty : Transform(objref.ObjectId, xform, deleteOriginal); }
    public Guid Transform(RhinoObject obj, Transform xform, bool deleteOriginal) { return obj == null ? Guid.Empty : Transform(obj.Id, xform, deleteOriginal); }

    public bool ModifyAttributes(RhinoObject obj, ObjectAttributes newAttributes, bool quiet)
    {
      if (obj == null || obj.IsDeleted || newAttributes == null) return false;
      var old = obj.Attributes;
      obj.Attributes = newAttributes.Duplicate();
      obj.Attributes.ObjectId = obj.Id;
      Report("Changed", obj);
      m_doc.OnModifyAttributes(obj, old, obj.Attributes);
      return true;
    }
    public bool ModifyAttributes(Guid objectId, ObjectAttributes newAttributes, bool quiet) { return ModifyAttributes(FindId(objectId), newAttributes, quiet); }
    public bool ModifyAttributes(ObjRef objref, ObjectAttributes newAttributes, bool quiet) { return objref != null && ModifyAttributes(objref.ObjectId, newAttributes, quiet); }

    public bool Select(Guid objectId) { return Select(objectId, true); }
    public bool Select(Guid objectId, bool select) { var o = FindId(objectId); return o != null && o.Select(select) > 0 == select; }
    public bool Select(ObjRef objref) { return objref != null && Select(objref.ObjectId, true); }
    public bool Select(ObjRef objref, bool select) { return objref != null && Select(objref.ObjectId, select); }
    public int Select(IEnumerable<Guid> objectIds) { return objectIds.Count(id => Select(id, true)); }
    public int UnselectAll() { return UnselectAll(false); }
    public int UnselectAll(bool ignorePersistentSelections)
    {
      int count = 0;
      foreach (var o in this) if (o.IsSelected(false) > 0) { o.Unselect(); count++; }
      if (count > 0) m_doc.OnDeselectAll(count);
      return count;
    }

    public bool Hide(Guid objectId, bool ignoreLayerMode) { return SetMode(FindId(objectId), ObjectMode.Hidden); }
    public bool Show(Guid objectId, bool ignoreLayerMode) { return SetMode(FindId(objectId), ObjectMode.Normal); }
    public bool Show(RhinoObject obj, bool ignoreLayerMode) { return obj != null && Show(obj.Id, ignoreLayerMode); }
    public bool Lock(Guid objectId, bool ignoreLayerMode) { return SetMode(FindId(objectId), ObjectMode.Locked); }
    public bool Unlock(Guid objectId, bool ignoreLayerMode) { return SetMode(FindId(objectId), ObjectMode.Normal); }
    bool SetMode(RhinoObject obj, ObjectMode mode)
    {
      if (obj == null) return false;
      var attributes = obj.Attributes.Duplicate();
      attributes.Mode = mode;
      return ModifyAttributes(obj, attributes, true);
    }
  }
}
