using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace SurfaceComponents.AnalysisComponents
{
    public partial class Component_VolumeProperties
    {
        /// <summary>
        /// Routes the geometry input to the mesh or brep helper; other types set no output.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_GeometricGoo geometry = null;
            if (!DA.GetData(0, ref geometry)) { return; }

            Mesh mesh = null;
            Brep brep = null;
            if (GH_Convert.ToMesh(geometry, ref mesh, GH_Conversion.Primary))
                MeshVolume(mesh, DA);
            else if (GH_Convert.ToBrep(geometry, ref brep, GH_Conversion.Both))
                BrepVolume(brep, DA);
        }
    }
}
