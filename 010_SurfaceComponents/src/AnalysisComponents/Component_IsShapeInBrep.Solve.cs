using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
  public partial class Component_IsShapeInBrep
  {
    /// <summary>
    /// Routes the shape to the test for its type and writes the relation code.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Brep brep = null;
      IGH_GeometricGoo shape = null;
      // With either input missing the component ends without output or message.
      if (!DA.GetData(0, ref brep)) return;
      if (!DA.GetData(1, ref shape)) return;

      BoundingBox bbox = brep.GetBoundingBox(true);
      Relation relation = Relation.None;

      Point3d point = Point3d.Unset;
      Plane plane = Plane.Unset;
      Mesh mesh = null;
      Curve curve = null;
      Brep other = null;
      // Tried in this order with primary conversion only, so a shape reaches the brep test only
      // when none of the earlier conversions succeeds.
      if (GH_Convert.ToPoint3d(shape, ref point, GH_Conversion.Primary))
        relation = BrepPoint(brep, bbox, point);
      else if (GH_Convert.ToPlane(shape, ref plane, GH_Conversion.Primary))
        relation = BrepPlane(brep, bbox, plane);
      else if (GH_Convert.ToMesh(shape, ref mesh, GH_Conversion.Primary))
        relation = BrepMesh(brep, bbox, mesh);
      else if (GH_Convert.ToCurve(shape, ref curve, GH_Conversion.Primary))
        relation = BrepCurve(brep, bbox, curve);
      else if (GH_Convert.ToBrep(shape, ref other, GH_Conversion.Both))
        relation = BrepBrep(brep, bbox, other);

      // None covers both an unconvertible shape and a test that returned no relation.
      if (relation == Relation.None)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The relationship of this shape to the brep could not be determined");
        return;
      }
      DA.SetData(0, (int)relation);
    }
  }
}
