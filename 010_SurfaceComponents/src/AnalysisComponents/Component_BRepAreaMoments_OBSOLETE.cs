/*
 * Reads one brep, computes its AreaMassProperties, and outputs seven values: area, centroid,
 * centroid-coordinate moments of inertia, second moments, their error estimates and radii of
 * gyration. Hidden exposure keeps the component off the toolbar, while its fixed GUID still lets
 * saved definitions that contain it load.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
    public class Component_BRepAreaMoments_OBSOLETE : GH_Component
    {
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBrepParameter("Brep", "B", "Base Brep", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Area", "A", "Area of Brep", GH_ParamAccess.item);
            pManager.AddPointParameter("Centroid", "C", "Area centroid of Brep", GH_ParamAccess.item);
            pManager.AddVectorParameter("Inertia", "I", "Moments of inertia around the centroid", GH_ParamAccess.item);
            pManager.AddVectorParameter("Inertia (error)", "I±", "Errors on Moments of inertia", GH_ParamAccess.item);
            pManager.AddVectorParameter("Secondary", "S", "Secondary moments of inertia around the centroid", GH_ParamAccess.item);
            pManager.AddVectorParameter("Secondary (error)", "S±", "Errors on Secondary moments", GH_ParamAccess.item);
            pManager.AddVectorParameter("Gyration", "G", "Radii of gyration", GH_ParamAccess.item);
        }

        /// <summary>
        /// If GetData returns false, the solve stops before computing. A null Compute result
        /// reports an error and leaves all seven outputs empty.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Brep brp = null;
            if (!DA.GetData(0, ref brp)) { return; }

            var amp = AreaMassProperties.Compute(brp);
            if (amp == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Brep area mass properties could not be solved.");
                return;
            }

            // Indices 0 to 6 follow the order registered in RegisterOutputParams. The error
            // vectors at 3 and 5 belong to the values at 2 and 4.
            DA.SetData(0, amp.Area);
            DA.SetData(1, amp.Centroid);
            DA.SetData(2, amp.CentroidCoordinatesMomentsOfInertia);
            DA.SetData(3, amp.CentroidCoordinatesMomentsOfInertiaError);
            DA.SetData(4, amp.CentroidCoordinatesSecondMoments);
            DA.SetData(5, amp.CentroidCoordinatesSecondMomentsError);
            DA.SetData(6, amp.CentroidCoordinatesRadiiOfGyration);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        public override Guid ComponentGuid
        {
            // Must stay constant so that existing definitions still resolve to this class.
            get { return new Guid("{5D2FB801-2905-4a55-9D48-BBB22C73AD13}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.AreaMoments_24x24; }
        }

        public Component_BRepAreaMoments_OBSOLETE()
            : base("Brep Area Moments", "AMoments", "Solve Brep area moments.", "Surface", "Analysis")
        {}
    }
}
