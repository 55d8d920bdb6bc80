// Plain stand-in of the host's API (RhinoCommon), written from its callers: the conduit that shows a gumball and
// drags it. Nothing is on screen here, so a pick never hits it; an update moves the frame to the
// dragged point when a translation was picked.
using System;
using Rhino.Geometry;

namespace Rhino.UI.Gumball
{
  public class GumballDisplayConduit : IDisposable
  {
    Point3d m_pick_point = Point3d.Unset;
    public bool Enabled { get; set; }
    public GumballObject BaseGumball { get; private set; } = new GumballObject();
    public GumballObject Gumball { get; private set; } = new GumballObject();
    public GumballPickResult PickResult { get; } = new GumballPickResult();
    public bool InRelocate { get { return false; } }
    public Transform TotalTransform { get; private set; } = Transform.Identity;
    public Transform PreTransform { get; private set; } = Transform.Identity;
    public Transform GumballTransform { get { return TotalTransform; } }

    public void SetBaseGumball(GumballObject gumball, GumballAppearanceSettings appearanceSettings)
    {
      BaseGumball = gumball;
      Gumball = new GumballObject { Frame = new GumballFrame { Plane = gumball.Frame.Plane } };
    }
    public void SetBaseGumball(GumballObject gumball) { SetBaseGumball(gumball, null); }

    public bool PickGumball(Rhino.Input.Custom.PickContext pickContext, Rhino.Input.Custom.GetPoint getPoint)
    {
      PickResult.Mode = GumballMode.None;
      return false;
    }
    public void CheckShiftAndControlKeys() { }

    public bool UpdateGumball(Point3d point, Line worldLine)
    {
      if (PickResult.Mode == GumballMode.None || !point.IsValid) return false;
      if (!m_pick_point.IsValid) m_pick_point = point;
      TotalTransform = Transform.Translation(point - m_pick_point);
      var plane = BaseGumball.Frame.Plane;
      plane.Transform(TotalTransform);
      Gumball.Frame = new GumballFrame { Plane = plane };
      return true;
    }
    public void Dispose() { }
  }
}
