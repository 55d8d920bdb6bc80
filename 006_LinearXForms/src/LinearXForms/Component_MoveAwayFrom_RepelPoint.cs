using System;

using Rhino.Geometry;
using Grasshopper.Kernel.Types;

namespace LinearXForms
{
  public partial class Component_MoveAwayFrom
  {
    /// <summary>
    /// Finds the point on the emitter closest to the centre of the moving geometry; geometry moves
    /// straight away from that point.
    /// </summary>
    private Point3d FindRepelPoint(IGH_GeometricGoo emitter, Point3d center)
    {
      if (emitter is GH_Point point)
        return point.Value;
      if (emitter is GH_Curve curve && curve.Value != null)
      {
        double t;
        if (curve.Value.ClosestPoint(center, out t))
          return curve.Value.PointAt(t);
      }
      if (emitter is GH_Surface surface && surface.Value != null)
        return surface.Value.ClosestPoint(center);
      if (emitter is GH_Brep brep && brep.Value != null)
        return brep.Value.ClosestPoint(center);
      if (emitter is GH_Mesh mesh && mesh.Value != null)
        return mesh.Value.ClosestPoint(center);

      // Any other geometry repels from the centre of its bounding box.
      return emitter.Boundingbox.Center;
    }
  }
}
