/*
 * Reads one brep, computes its AreaMassProperties, and outputs the area and area centroid. Hidden
 * exposure keeps it off the toolbar, while the fixed GUID still lets saved definitions load it.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
    public class Component_BRepAreaProperties_OBSOLETE : GH_Component
    {
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBrepParameter("Brep", "B", "Base Brep", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Area", "A", "Area of Brep", GH_ParamAccess.item);
            pManager.AddPointParameter("Centroid", "C", "Area centroid of Brep", GH_ParamAccess.item);
        }

        /// <summary>
        /// If the brep input gives no data, the solve ends quietly. If Compute returns null, an
        /// error is reported and neither output is set.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess iData)
        {
            Brep brp = null;
            if (!iData.GetData(0, ref brp)) { return; }

            var amp = AreaMassProperties.Compute(brp);
            if (amp == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Brep area mass properties could not be solved.");
                return;
            }

            iData.SetData(0, amp.Area);
            iData.SetData(1, amp.Centroid);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        public override Guid ComponentGuid
        {
            // Saved definitions locate this component by this GUID, so it must not change.
            get { return new Guid("{AB766B01-A3F5-4257-831A-FC84D7B288B4}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.AreaProperties_24x24; }
        }

        public Component_BRepAreaProperties_OBSOLETE()
            : base("Brep Area", "Area", "Solve Brep area properties.", "Surface", "Analysis" )
        {}
    }
}
