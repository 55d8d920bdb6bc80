// Plain stand-in of the host's API (RhinoCommon), written from its callers: a grip (an editing point) of an
// object. This host turns on no grips, so none is ever made; the members answer from the grip's points.
using System;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
  public class GripObject : RhinoObject
  {
    internal GripObject(RhinoDoc doc, Guid ownerId, Point3d location) : base(doc, new Point(location), null)
    {
      OwnerId = ownerId;
      OriginalLocation = CurrentLocation = location;
    }

    public Guid OwnerId { get; }
    public Point3d OriginalLocation { get; }
    public Point3d CurrentLocation { get; set; }
    public void Move(Point3d newLocation) { CurrentLocation = newLocation; }
    public void Move(Vector3d delta) { CurrentLocation = CurrentLocation + delta; }

    // The directions, parameters and neighbours come from the owner's grip layout, which this host has not.
    public bool GetGripDirections(out Vector3d u, out Vector3d v, out Vector3d normal) { u = v = normal = Vector3d.Unset; return false; }
    public bool GetCurveParameters(out double t) { t = RhinoMath.UnsetValue; return false; }
    public bool GetSurfaceParameters(out double u, out double v) { u = v = RhinoMath.UnsetValue; return false; }
    public bool GetCageParameters(out double u, out double v, out double w) { u = v = w = RhinoMath.UnsetValue; return false; }
    public GripObject NeighborGrip(int directionR, int directionS, int directionT, bool wrap) { return null; }
  }
}
