// Plain stand-in of the host's API (RhinoCommon), written from its callers: a prompt for a point, typed as x,y,z
// (or x,y). There is no mouse here: a typed point is where the pointer would be at the click, so MouseMove is raised
// there before Get returns; DynamicDraw is never raised.
using System;
using Rhino.Geometry;

namespace Rhino.Input.Custom
{
  public class GetPoint : GetBaseClass
  {
    Plane m_constraint = Plane.Unset;

    public GetPoint() { AcceptPoint(true); }

    public event EventHandler<GetPointMouseEventArgs> MouseMove;
    public event EventHandler<GetPointDrawEventArgs> DynamicDraw;

    public void SetBasePoint(Point3d basePoint, bool showDistanceInStatusBar) { }
    public void DrawLineFromPoint(Point3d startPoint, bool showDistanceInStatusBar) { }
    public void PermitObjectSnap(bool permit) { }
    public void EnableSnapToCurves(bool enable) { }
    public void EnableCurveSnapTangentBar(bool drawTangentBarAtSnapPoint, bool drawEndPoints) { }
    public void EnableCurveSnapPerpBar(bool drawPerpBarAtSnapPoint, bool drawEndPoints) { }
    public void EnableCurveSnapArrow(bool drawDirectionArrowAtSnapPoint, bool reverseArrow) { }
    /// <summary>Snapping follows the mouse, which is not here; typed points are taken as typed.</summary>
    public void AddSnapPoint(Point3d point) { }

    /// <summary>Typed points are moved onto the plane (straight down its normal).</summary>
    public bool Constrain(Plane plane, bool allowElevator) { m_constraint = plane; return plane.IsValid; }

    internal override bool TryAnswer(string answer, out GetResult result)
    {
      if (!base.TryAnswer(answer, out result)) return false;
      if (result == GetResult.Point && m_constraint.IsValid) SetPoint(m_constraint.ClosestPoint(Point()));
      return true;
    }

    /// <summary>Typed points are never picked on an object, so there is no object reference.</summary>
    public Rhino.DocObjects.ObjRef PointOnObject() { return null; }
    public GetResult Get()
    {
      GetResult result = Ask();
      if (result == GetResult.Point)
        MouseMove?.Invoke(this, new GetPointMouseEventArgs(RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport, Point()));
      return result;
    }
  }
}
