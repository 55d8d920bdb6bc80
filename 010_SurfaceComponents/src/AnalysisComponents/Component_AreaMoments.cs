/*
 * Computes area mass properties of a brep, mesh or planar closed curve with RhinoCommon's
 * AreaMassProperties, and outputs area, centroid and centroid-based inertia data on seven outputs.
 * BrepArea, MeshArea and CurveArea all follow the same steps. Each returns quietly on null input
 * and computes the properties. If the computation returns null, it reports an error and leaves the
 * outputs unset; otherwise it sets outputs 0 to 6. The indices in these SetData calls depend on
 * the order in RegisterOutputParams, so the two must change together. CurveArea also rejects open
 * or non-planar curves before computing.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel;

namespace SurfaceComponents.AnalysisComponents
{
    public partial class Component_AreaMoments : GH_Component
    {
        public Component_AreaMoments()
          : base("Area Moments", "AMoments", "Solve area moments for breps, meshes and planar closed curves.", "Surface", "Analysis" )
        { }
        
        /// <summary>
        /// The generic geometry input accepts any geometry type, while the helpers below each take
        /// one of the three supported kinds.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Brep, mesh or planar closed curve for area computation", GH_ParamAccess.item);
        }

        /// <summary>
        /// This order fixes the indices 0 to 6 used by every SetData call in the helpers; inserting
        /// an output shifts every later index.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Area", "A", "Area of geometry", GH_ParamAccess.item);
            pManager.AddPointParameter("Centroid", "C", "Area centroid of geometry", GH_ParamAccess.item);
            pManager.AddVectorParameter("Inertia", "I", "Moments of inertia around the centroid", GH_ParamAccess.item);
            pManager.AddVectorParameter("Inertia (error)", "I±", "Errors on Moments of inertia", GH_ParamAccess.item);
            pManager.AddVectorParameter("Secondary", "S", "Secondary moments of inertia around the centroid", GH_ParamAccess.item);
            pManager.AddVectorParameter("Secondary (error)", "S±", "Errors on Secondary moments", GH_ParamAccess.item);
            pManager.AddVectorParameter("Gyration", "G", "Radii of gyration", GH_ParamAccess.item);
        }

        /// <summary>
        /// A null brep gives no output and no message. A null result from Compute is reported as an
        /// error and also leaves every output unset.
        /// </summary>
        void BrepArea(Brep brep, IGH_DataAccess DA)
        {
            if (brep == null)
                return;
            var amp = AreaMassProperties.Compute(brep);
            if (amp == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Brep area mass properties could not be solved.");
                return;
            }

            DA.SetData(0, amp.Area);
            DA.SetData(1, amp.Centroid);
            DA.SetData(2, amp.CentroidCoordinatesMomentsOfInertia);
            DA.SetData(3, amp.CentroidCoordinatesMomentsOfInertiaError);
            DA.SetData(4, amp.CentroidCoordinatesSecondMoments);
            DA.SetData(5, amp.CentroidCoordinatesSecondMomentsError);
            DA.SetData(6, amp.CentroidCoordinatesRadiiOfGyration);
        }

        /// <summary>
        /// Works the same way as BrepArea, but the properties are computed from the mesh.
        /// </summary>
        void MeshArea(Mesh mesh, IGH_DataAccess DA)
        {
            if (mesh == null)
                return;
            var amp = AreaMassProperties.Compute(mesh);
            if (amp == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Mesh area mass properties could not be solved.");
                return;
            }

            DA.SetData(0, amp.Area);
            DA.SetData(1, amp.Centroid);
            DA.SetData(2, amp.CentroidCoordinatesMomentsOfInertia);
            DA.SetData(3, amp.CentroidCoordinatesMomentsOfInertiaError);
            DA.SetData(4, amp.CentroidCoordinatesSecondMoments);
            DA.SetData(5, amp.CentroidCoordinatesSecondMomentsError);
            DA.SetData(6, amp.CentroidCoordinatesRadiiOfGyration);
        }

        void CurveArea(Curve curve, IGH_DataAccess DA)
        {
            if (curve == null)
                return;

            // An open curve encloses no area, so it is rejected before any computation.
            if (!curve.IsClosed)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve must be closed for Area calculation");
                return;
            }
            // The planarity test uses ten times the document tolerance, a looser bound than the
            // tolerance itself. With a tolerance of 0.01, a curve that deviates up to 0.1 from its
            // plane still passes.
            if (!curve.IsPlanar(10 * DocumentTolerance()))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve must be planar for Area calculation");
                return;
            }

            var amp = AreaMassProperties.Compute(curve);
            if (amp == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve area mass properties could not be solved.");
                return;
            }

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
            get { return GH_Exposure.obscure | GH_Exposure.tertiary; }
        }

        public override Guid ComponentGuid
        {
            // Grasshopper identifies saved instances by this GUID, so it must stay unchanged for
            // existing definitions to load.
            get { return new Guid("{C98C1666-5F29-4bb8-AAFD-BB5A708E8A95}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.AreaMoments_24x24; }
        }
    }
}
