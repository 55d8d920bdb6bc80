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

    public IEnumerator<RhinoObject> GetEnumerator() { return m_objects.Where(o => !o.IsDeleted).ToList().GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

    static void Report(string what, RhinoObject obj)
    {
      string kind = obj.Geometry != null ? obj.Geometry.GetType().Name : obj.GetType().Name;
      RhinoApp.WriteLine(what + " " + kind + " " + obj.Id + (string.IsNullOrEmpty(obj.Attributes.Name) ? "" : " \"" + obj.Attributes.Name + "\""));
    }

    /// <summary>Adds a copy of the geometry with a copy of the attributes; Guid.Empty when there is no geometry.</summary>
    public Guid Add(GeometryBase geometry, ObjectAttributes attributes)
    {
      if (geometry == null) return Guid.Empty;
      var obj = new RhinoObject(m_doc, geometry.Duplicate(), attributes?.Duplicate());
      m_objects.Add(obj);
      Report("Added", obj);
      m_doc.OnAdd(obj);
      return obj.Id;
    }
    public Guid AddPoint(Point3d point, ObjectAttributes attributes) { return Add(new Point(point), attributes); }
    public Guid AddPointCloud(IEnumerable<Point3d> points, ObjectAttributes attributes) { return Add(new PointCloud(points), attributes); }
    public Guid AddLine(Point3d from, Point3d to, ObjectAttributes attributes) { return Add(new LineCurve(from, to), attributes); }
    public Guid AddLine(Line line, ObjectAttributes attributes) { return Add(new LineCurve(line), attributes); }
    public Guid AddPolyline(IEnumerable<Point3d> points) { return Add(new PolylineCurve(points), null); }
    public Guid AddPolyline(IEnumerable<Point3d> points, ObjectAttributes attributes) { return Add(new PolylineCurve(points), attributes); }
    public Guid AddArc(Arc arc, ObjectAttributes attributes) { return Add(new ArcCurve(arc), attributes); }
    public Guid AddCircle(Circle circle, ObjectAttributes attributes) { return Add(new ArcCurve(circle), attributes); }
    public Guid AddCurve(Curve curve, ObjectAttributes attributes) { return Add(curve, attributes); }
    public Guid AddSurface(Surface surface, ObjectAttributes attributes) { return Add(surface, attributes); }
    public Guid AddBrep(Brep brep, ObjectAttributes attributes) { return Add(brep, attributes); }
    public Guid AddMesh(Mesh mesh, ObjectAttributes attributes) { return Add(mesh, attributes); }
    public Guid AddLinearDimension(LinearDimension dimension, ObjectAttributes attributes) { return Add(dimension, attributes); }
    public Guid AddAngularDimension(AngularDimension dimension, ObjectAttributes attributes) { return Add(dimension, attributes); }
    public Guid AddLeader(string text, Plane plane, IEnumerable<Point2d> points, ObjectAttributes attributes) { return Add(new Leader(text, plane, points), attributes); }
    public Guid AddTextDot(TextDot dot, ObjectAttributes attributes) { return Add(dot, attributes); }
    public Guid AddTextDot(string text, Point3d location) { return Add(new TextDot(text, location), null); }
    public Guid AddTextDot(string text, Point3d location, ObjectAttributes attributes) { return Add(new TextDot(text, location), attributes); }

    /// <summary>The text is kept as a text dot at the origin of its plane.</summary>
    public Guid AddText(Rhino.Display.Text3d text3d, ObjectAttributes attributes) { return Add(new TextDot(text3d.Text, text3d.TextPlane.Origin), attributes); }
    /// <summary>A block instance of the definition at that index, placed by the transform.</summary>
    public Guid AddInstanceObject(int instanceDefinitionIndex, Transform instanceXform) { return AddInstanceObject(instanceDefinitionIndex, instanceXform, null); }
    public Guid AddInstanceObject(int instanceDefinitionIndex, Transform instanceXform, ObjectAttributes attributes)
    {
      var idef = m_doc.InstanceDefinitions[instanceDefinitionIndex];
      if (idef == null || !instanceXform.IsValid) return Guid.Empty;
      var obj = new InstanceObject(m_doc, idef, instanceXform, attributes?.Duplicate());
      m_objects.Add(obj);
      Report("Added", obj);
      m_doc.OnAdd(obj);
      return obj.Id;
    }
    public RhinoObject Find(Guid objectId) { return m_objects.FirstOrDefault(o => o.Id == objectId && !o.IsDeleted); }
    public RhinoObject Find(uint runtimeSerialNumber) { return m_objects.FirstOrDefault(o => o.RuntimeSerialNumber == runtimeSerialNumber && !o.IsDeleted); }
    /// <summary>Objects with a user string under the key whose value matches (* and ? are wildcards), on the
    /// object attributes and/or the geometry, of the filtered types (None: all types).</summary>
    public RhinoObject[] FindByUserString(string key, string value, bool caseSensitive, bool searchGeometry, bool searchAttributes, ObjectType filter)
    {
      var pattern = new System.Text.RegularExpressions.Regex("^" + System.Text.RegularExpressions.Regex.Escape(value ?? "").Replace("\\*", ".*").Replace("\\?", ".") + "$",
        caseSensitive ? System.Text.RegularExpressions.RegexOptions.None : System.Text.RegularExpressions.RegexOptions.IgnoreCase);
      Func<string, bool> match = v => v != null && pattern.IsMatch(v);
      return this.Where(o => (filter == ObjectType.None || (o.ObjectType & filter) != 0) &&
        ((searchAttributes && match(o.Attributes.GetUserString(key))) || (searchGeometry && o.Geometry != null && match(o.Geometry.GetUserString(key))))).ToArray();
    }

    public IEnumerable<RhinoObject> GetObjectList(ObjectEnumeratorSettings settings) { return this.Where(settings.Takes).ToList(); }
    public int ObjectCount(ObjectEnumeratorSettings filter) { return this.Count(filter.Takes); }
    internal IEnumerable<RhinoObject> GetSelectedObjects() { return this.Where(o => o.IsSelected(false) > 0).ToList(); }
    /// <summary>Grips are not shown in this host: there is nothing to update.</summary>
    public bool GripUpdate(RhinoObject obj, bool deleteOriginal) { return obj != null; }

    /// <summary>
    /// quiet is ignored here. In Rhino, when it is false, a message box tells why an object cannot
    /// be deleted.
    /// </summary>
    public bool Delete(RhinoObject obj, bool quiet)
    {
      if (obj == null || obj.IsDeleted || obj.Document != m_doc) return false;
      obj.Unselect();
      obj.IsDeleted = true;
      Report("Deleted", obj);
      m_doc.OnDelete(obj);
      return true;
    }
    public bool Delete(Guid objectId, bool quiet) { return Delete(Find(objectId), quiet); }

    /// <summary>Puts a copy of the geometry in place of the object's, keeping its id and attributes.</summary>
    internal bool Replace(Guid objectId, GeometryBase geometry)
    {
      var old = Find(objectId);
      if (old == null || geometry == null) return false;
      var replacement = new RhinoObject(m_doc, geometry.Duplicate(), old.Attributes) { Id = old.Id };
      replacement.Attributes.ObjectId = old.Id;
      old.IsDeleted = true;
      m_objects[m_objects.IndexOf(old)] = replacement;
      Report("Replaced", replacement);
      m_doc.OnReplace(old, replacement);
      return true;
    }
    public bool Replace(Guid objectId, Point3d point) { return Replace(objectId, new Point(point)); }
    public bool Replace(Guid objectId, Line line) { return Replace(objectId, new LineCurve(line)); }
    public bool Replace(Guid objectId, Polyline polyline) { return Replace(objectId, new PolylineCurve(polyline)); }
    public bool Replace(Guid objectId, Circle circle) { return Replace(objectId, new ArcCurve(circle)); }
    public bool Replace(Guid objectId, Arc arc) { return Replace(objectId, new ArcCurve(arc)); }
    public bool Replace(Guid objectId, Curve curve) { return Replace(objectId, (GeometryBase)curve); }
    public bool Replace(Guid objectId, Brep brep) { return Replace(objectId, (GeometryBase)brep); }
    public bool Replace(Guid objectId, Mesh mesh) { return Replace(objectId, (GeometryBase)mesh); }
    public bool Replace(ObjRef objref, Mesh mesh) { return objref != null && Replace(objref.ObjectId, mesh); }

    /// <summary>Moves the object's geometry by the transform, or adds a moved copy and keeps the original.</summary>
    public Guid Transform(RhinoObject obj, Transform xform, bool deleteOriginal)
    {
      if (obj is InstanceObject instance && deleteOriginal && !obj.IsDeleted && xform.IsValid)
      {
        instance.InstanceXform = xform * instance.InstanceXform;
        Report("Changed", obj);
        m_doc.OnReplace(obj, obj);
        return obj.Id;
      }
      if (obj == null || obj.IsDeleted || obj.Geometry == null) return Guid.Empty;
      var moved = obj.Geometry.Duplicate();
      if (!moved.Transform(xform)) return Guid.Empty;
      if (deleteOriginal) return Replace(obj.Id, moved) ? obj.Id : Guid.Empty;
      return Add(moved, obj.Attributes);
    }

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

    /// <summary>Makes a hidden object normal again.</summary>
    public bool Show(RhinoObject obj, bool ignoreLayerMode)
    {
      if (obj == null) return false;
      var attributes = obj.Attributes.Duplicate();
      attributes.Mode = ObjectMode.Normal;
      return ModifyAttributes(obj, attributes, true);
    }

    public bool Select(Guid objectId) { var o = Find(objectId); return o != null && o.Select(true) > 0; }
    public int UnselectAll()
    {
      int count = 0;
      foreach (var o in this) if (o.IsSelected(false) > 0) { o.Unselect(); count++; }
      if (count > 0) m_doc.OnDeselectAll();
      return count;
    }
  }
}
