// Plain stand-in of the host's API type Rhino.Geometry.InstanceReferenceGeometry, written from the callers:
// a block instance as geometry (the definition it places and its transform), as a definition holds nested blocks.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

[Serializable]
public class InstanceReferenceGeometry : GeometryBase
{
  public InstanceReferenceGeometry(Guid instanceDefinitionId, Transform transform)
  {
    ParentIdefId = instanceDefinitionId;
    Xform = transform;
  }

  public Guid ParentIdefId { get; }
  public Transform Xform { get; private set; }

  internal override IEnumerable<Point3d> HeldPoints() { return new[] { Xform * Point3d.Origin }; }

  internal override bool TransformHeld(Transform xform)
  {
    Xform = xform * Xform;
    return true;
  }

  internal override GeometryBase DuplicateCore() { return new InstanceReferenceGeometry(ParentIdefId, Xform); }
}
