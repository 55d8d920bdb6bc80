/*
 * Grasshopper parameter that holds GH_MeshPoint values and adds only a name, icon, exposure and
 * fixed GUID to the generic GH_Param behaviour.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace SurfaceComponents.MeshComponents
{
    public class GH_MeshPointParameter : GH_Param<GH_MeshPoint>
    {
        public GH_MeshPointParameter() : base(new GH_InstanceDescription("Mesh Point", "MPoint", "Contains a collection of mesh points", "Params", "Geometry")) { }
        protected override Bitmap Icon { get { return Resources.Parameter_MeshPoint_24x24; } }
        /// <summary>
        /// With hidden exposure, the parameter has no toolbar button.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        public override Guid ComponentGuid { get { return new Guid("{FA20FE95-5775-417b-92FF-B77C13CBF40C}"); } }
    }
}
