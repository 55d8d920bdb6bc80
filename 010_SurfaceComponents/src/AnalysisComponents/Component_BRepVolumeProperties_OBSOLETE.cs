/*
 * Reads one brep and, only if it is solid, computes VolumeMassProperties to output the volume and
 * volume centroid. Hidden exposure keeps it off the toolbar, while its fixed GUID still lets saved
 * definitions load it.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
    public class Component_BRepVolumeProperties_OBSOLETE : GH_Component
    {
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBrepParameter("Brep", "B", "Base Brep", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Volume", "V", "Volume of Brep", GH_ParamAccess.item);
            pManager.AddPointParameter("Centroid", "C", "Volume centroid of Brep", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess iData)
        {
            Brep brp = null;
            if (!iData.GetData(0, ref brp)) { return; }

            // A non-solid brep ends the solve with a warning and no outputs, rather than computing
            // a volume from an open shell.
            if (!brp.IsSolid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Brep geometry is not solid. It has no volumetric properties.");
                return;
            }

            var vmp = VolumeMassProperties.Compute(brp);
            // A null result is reported as an error, unlike the warning above, and also leaves
            // both outputs unset.
            if (vmp == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Brep volumetric mass properties could not be solved.");
                return;
            }

            iData.SetData(0, vmp.Volume);
            iData.SetData(1, vmp.Centroid);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        public override Guid ComponentGuid
        {
            // Must stay unchanged so saved definitions keep resolving to this class.
            get { return new Guid("{C72D0184-BB99-4af4-A629-4662E1C3D428}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.VolumeProperties_24x24; }
        }

        public Component_BRepVolumeProperties_OBSOLETE()
            : base("Brep Volume", "Volume", "Solve Brep volume properties.", "Surface", "Analysis" )
        {}
    }
}
