// Plain stand-in of the host's API type Rhino.Geometry.GeometryBase, written from the callers.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Rhino.Geometry;

/// <summary>
/// Base of every geometry class. Each class lists the points it holds (HeldPoints) and moves
/// them in TransformHeld; bounding boxes and transforms are done on those points.
/// </summary>
[Serializable]
public abstract class GeometryBase : Rhino.Runtime.CommonObject
{
  NameValueCollection m_user_strings = new NameValueCollection();

  internal abstract IEnumerable<Point3d> HeldPoints();
  internal abstract bool TransformHeld(Transform xform);
  internal abstract GeometryBase DuplicateCore();

  public virtual GeometryBase Duplicate()
  {
    GeometryBase g = DuplicateCore();
    if (g != null)
      foreach (string key in m_user_strings.AllKeys)
        g.m_user_strings[key] = m_user_strings[key];
    return g;
  }

  /// <summary>The document object kind of this geometry.</summary>
  public Rhino.DocObjects.ObjectType ObjectType
  {
    get
    {
      switch (this)
      {
        case Point _: return Rhino.DocObjects.ObjectType.Point;
        case PointCloud _: return Rhino.DocObjects.ObjectType.PointSet;
        case Curve _: return Rhino.DocObjects.ObjectType.Curve;
        case Brep _: return Rhino.DocObjects.ObjectType.Brep;
        case Extrusion _: return Rhino.DocObjects.ObjectType.Extrusion;
        case Surface _: return Rhino.DocObjects.ObjectType.Surface;
        case Mesh _: return Rhino.DocObjects.ObjectType.Mesh;
        case TextDot _: return Rhino.DocObjects.ObjectType.TextDot;
        default: return Rhino.DocObjects.ObjectType.None;
      }
    }
  }

  public GeometryBase DuplicateShallow()
  {
    return Duplicate();
  }

  public virtual bool Transform(Transform xform)
  {
    if (!xform.IsValid) return false;
    return TransformHeld(xform);
  }

  public bool Translate(Vector3d translationVector)
  {
    return Transform(Rhino.Geometry.Transform.Translation(translationVector));
  }

  public bool Translate(double x, double y, double z)
  {
    return Translate(new Vector3d(x, y, z));
  }

  public bool Rotate(double angleRadians, Vector3d rotationAxis, Point3d rotationCenter)
  {
    return Transform(Rhino.Geometry.Transform.Rotation(angleRadians, rotationAxis, rotationCenter));
  }

  public BoundingBox GetBoundingBox(bool accurate)
  {
    return GeoMath.Box(HeldPoints());
  }

  public BoundingBox GetBoundingBox(Transform xform)
  {
    return GeoMath.Box(HeldPoints(), xform);
  }

  public BoundingBox GetBoundingBox(Plane plane)
  {
    return GeoMath.Box(HeldPoints(), plane);
  }

  /// <summary>Whether MorphHeld can move this object's held points.</summary>
  internal virtual bool CanMorph { get { return false; } }

  /// <summary>Moves each held point through the morph (classes that can, override).</summary>
  internal virtual bool MorphHeld(SpaceMorph morph)
  {
    return false;
  }

  public virtual bool IsDeformable { get { return true; } }
  public virtual bool MakeDeformable() { return true; }

  public bool SetUserString(string key, string value)
  {
    if (key == null) return false;
    if (value == null) m_user_strings.Remove(key);
    else m_user_strings[key] = value;
    return true;
  }

  public string GetUserString(string key)
  {
    return key == null ? null : m_user_strings[key];
  }

}
