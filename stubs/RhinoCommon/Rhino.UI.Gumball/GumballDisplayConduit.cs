// Plain stand-in of the host's API (RhinoCommon), written from its callers: the conduit that shows
// a gumball and drags it. Nothing is on screen here, so a pick never hits it, and an update without
// a picked part moves nothing.
using System;
using Rhino.Geometry;

namespace Rhino.UI.Gumball
{
  public class GumballDisplayConduit : IDisposable
  {
    public bool Enabled { get; set; }
    public GumballObject Gumball { get; private set; } = new GumballObject();
    public GumballPickResult PickResult { get; } = new GumballPickResult();

    public void SetBaseGumball(GumballObject gumball, GumballAppearanceSettings appearanceSettings)
    {
      Gumball = new GumballObject { Frame = new GumballFrame { Plane = gumball.Frame.Plane } };
    }

    public bool PickGumball(Rhino.Input.Custom.PickContext pickContext, Rhino.Input.Custom.GetPoint getPoint)
    {
      PickResult.Mode = GumballMode.None;
      return false;
    }
    public void CheckShiftAndControlKeys() { }
    public bool UpdateGumball(Point3d point, Line worldLine) { return PickResult.Mode != GumballMode.None; }
    public void Dispose() { }
  }
}
