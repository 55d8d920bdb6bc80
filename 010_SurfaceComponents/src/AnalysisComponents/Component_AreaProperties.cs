/*
 * Computes the area and area centroid of a brep, mesh or planar closed curve with
 * AreaMassProperties, and writes them to two outputs. BrepArea, MeshArea and CurveArea share one
 * pattern. Each skips null input and computes the properties. If the result is null, it reports an
 * error and sets nothing; otherwise it sets outputs 0 and 1. CurveArea first requires a curve that
 * is closed and planar within ten times the document tolerance.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel;

namespace SurfaceComponents.AnalysisComponents
{
    public partial class Component_AreaProperties : GH_Component
    {
        public Component_AreaProperties()
          : base("Area", "Area", "Solve area properties for breps, meshes and planar closed curves.", "Surface", "Analysis" )
        { }
        
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Brep, mesh or planar closed curve for area computation", GH_ParamAccess.item);
        }

        /// <summary>
        /// Index 0 is area and index 1 is centroid; the helpers' SetData indices depend on this
        /// order.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Area", "A", "Area of geometry", GH_ParamAccess.item);
            pManager.AddPointParameter("Centroid", "C", "Area centroid of geometry", GH_ParamAccess.item);
        }

        void BrepArea(Brep brep, IGH_DataAccess DA)
        {
            if (brep == null)
                return;
            var amp = AreaMassProperties.Compute(brep);
            // A null result means the properties could not be solved; the outputs are left unset
            // rather than filled with defaults.
            if (amp == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Brep area mass properties could not be solved.");
                return;
            }

            DA.SetData(0, amp.Area);
            DA.SetData(1, amp.Centroid);
        }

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
        }

        void CurveArea(Curve curve, IGH_DataAccess DA)
        {
            if (curve == null)
                return;

            if (!curve.IsClosed)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve must be closed for Area calculation");
                return;
            }
            // Uses ten times the document tolerance. With a tolerance of 0.001, deviations up to
            // 0.01 are still accepted as planar.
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
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary; }
        }

        public override Guid ComponentGuid
        {
            // Saved definitions refer to this component by this GUID, so changing it stops them
            // from loading it.
            get { return new Guid("{2E205F24-9279-47b2-B414-D06DCD0B21A7}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.AreaProperties_24x24; }
        }
    }
}
