using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace SurfaceComponents.AnalysisComponents
{
    public partial class Component_AreaMoments
    {
        /// <summary>
        /// Routes the geometry input to the mesh, curve or brep helper; other types set no output.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_GeometricGoo geometry = null;
            if (!DA.GetData(0, ref geometry)) { return; }

            Mesh mesh = null;
            Curve curve = null;
            Brep brep = null;
            if (GH_Convert.ToMesh(geometry, ref mesh, GH_Conversion.Primary))
                MeshArea(mesh, DA);
            else if (GH_Convert.ToCurve(geometry, ref curve, GH_Conversion.Primary))
                CurveArea(curve, DA);
            else if (GH_Convert.ToBrep(geometry, ref brep, GH_Conversion.Both))
                BrepArea(brep, DA);
        }
    }
}
