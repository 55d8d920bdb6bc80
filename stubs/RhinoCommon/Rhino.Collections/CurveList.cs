// Plain stand-in of the host's API (RhinoCommon), written from its callers: a list of curves.
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.Collections
{
  public class CurveList : List<Curve>
  {
    public CurveList() { }
    public CurveList(int initialCapacity) : base(initialCapacity) { }
  }
}
