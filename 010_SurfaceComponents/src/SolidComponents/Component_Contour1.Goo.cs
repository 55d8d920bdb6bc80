using System.Collections.Generic;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace SurfaceComponents.SolidComponents
{
  public partial class Component_Contour1
  {
    /// <summary>
    /// Sections a Mesh or Brep shape with a plane; any other shape gives null.
    /// </summary>
    internal static List<GH_Curve> Contour(IGH_GeometricGoo geo, Plane plane)
    {
      Mesh mesh = null;
      Brep brep = null;
      if (GH_Convert.ToMesh(geo, ref mesh, GH_Conversion.Primary))
        return Contour(mesh, plane);
      if (GH_Convert.ToBrep(geo, ref brep, GH_Conversion.Both))
        return Contour(brep, plane);
      return null;
    }
  }
}
