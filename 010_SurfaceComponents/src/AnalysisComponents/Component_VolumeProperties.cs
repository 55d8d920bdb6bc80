/*
 * Computes the volume and volume centroid of a brep or mesh with VolumeMassProperties. BrepVolume
 * and MeshVolume skip null input and warn, but keep computing, when the geometry is not closed. If
 * the computation returns null, they report an error and set nothing. Otherwise they write outputs
 * 0 and 1 in the order RegisterOutputParams defines.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
    public partial class Component_VolumeProperties : GH_Component
    {
        public Component_VolumeProperties()
          : base("Volume", "Volume", "Solve volume properties for closed breps and meshes.", "Surface", "Analysis" )
        { }
        
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Closed brep or mesh for volume computation", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Volume", "V", "Volume of geometry", GH_ParamAccess.item);
            pManager.AddPointParameter("Centroid", "C", "Volume centroid of geometry", GH_ParamAccess.item);
        }

        void BrepVolume(Brep brep, IGH_DataAccess DA)
        {
            if (brep == null)
                return;
            // An open brep only raises a warning; the volume is still computed and output, so a
            // result can appear next to the warning.
            if (!brep.IsSolid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Brep is not closed, volume results are not to be trusted");
            }
            var vmp = VolumeMassProperties.Compute(brep);
            if (vmp == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Brep volume mass properties could not be solved.");
                return;
            }

            DA.SetData(0, vmp.Volume);
            DA.SetData(1, vmp.Centroid);
        }

        void MeshVolume(Mesh mesh, IGH_DataAccess DA)
        {
            if (mesh == null)
                return;
            // Closure is checked with Mesh.IsClosed, the mesh counterpart of the brep solid test;
            // an open mesh still gets a volume along with a warning.
            if (!mesh.IsClosed)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Mesh is not closed, volume results are not to be trusted");
            }
            var vmp = VolumeMassProperties.Compute(mesh);
            if (vmp == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Mesh volume mass properties could not be solved.");
                return;
            }

            DA.SetData(0, vmp.Volume);
            DA.SetData(1, vmp.Centroid);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary; }
        }

        public override Guid ComponentGuid
        {
            // Saved definitions find this component by this GUID, so it must not change.
            get { return new Guid("{224F7648-5956-4b26-80D9-8D771F3DFD5D}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.VolumeProperties_24x24; }
        }
    }
}
