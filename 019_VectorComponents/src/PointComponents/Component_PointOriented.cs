/*
 * Grasshopper component that maps U, V and W values to a world point by treating them as
 * coordinates in a chosen plane's axis system. SolveInstance reads the plane and three numbers and
 * stops on any missing, invalid or non-finite value. It hands the rest to Plane.PointAt, which
 * adds u along the X axis, v along the Y axis and w along the Z axis to the plane origin.
 */
using System;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace VectorComponents.PointComponents
{
    /// <summary>
    /// Constructs a point from oriented parameters.
    /// </summary>
    public class Component_PointOriented : GH_Component
    {
        // Instance constructor
        public Component_PointOriented() : base
        (
            "Point Oriented",
            "Pt",
            "Create a point from plane {u,v,w} coordinates.",
            "Vector",
            "Point"
        )
        {
        }

        #region IGH_Component Overrides

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // WorldXY as the default makes unconnected U, V and W equal world X, Y and Z.
            pManager.AddPlaneParameter("Base plane", "P",
                "Plane defining coordinate space",
                GH_ParamAccess.item, Plane.WorldXY
                );

            pManager.AddNumberParameter("U component", "U",
                "U parameter on plane",
                GH_ParamAccess.item, 0.0
                );

            pManager.AddNumberParameter("V component", "V",
                "V parameter on plane",
                GH_ParamAccess.item, 0.0
                );

            pManager.AddNumberParameter("W component", "W",
                "W parameter on plane (elevation)",
                GH_ParamAccess.item, 0.0
                );
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "Pt",
                "Oriented point coordinate",
                GH_ParamAccess.item
                );
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Plane plane = Plane.Unset;
            double u = double.NaN;
            double v = double.NaN;
            double w = double.NaN;

            if (! DA.GetData(0, ref plane)) { return; }
            if (! DA.GetData(1, ref u)) { return; }
            if (! DA.GetData(2, ref v)) { return; }
            if (! DA.GetData(3, ref w)) { return; }
            if (! plane.IsValid) { return; }
            // IsValidDouble screens out NaN, infinities and RhinoMath.UnsetValue before the point
            // is built.
            if (! RhinoMath.IsValidDouble(u)) { return; }
            if (! RhinoMath.IsValidDouble(v)) { return; }
            if (! RhinoMath.IsValidDouble(w)) { return; }

            // For a plane at origin (1,0,0) with world axes, u=2, v=3 and w=4 give the point
            // (3,3,4).
            DA.SetData(0, plane.PointAt(u, v, w));
        }
        #endregion IGH_Component Overrides

        #region IGH_DocumentObject Overrides

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }

        protected override Bitmap Icon
        {
            get { return Resources.PlanePoint_24x24; }
        }

        public override Guid ComponentGuid
        {
            // Saved definitions find this component by this GUID, so it must stay unchanged.
            get { return new Guid("{AA333235-5922-424c-9002-1E0B866A854B}"); }
        }
        #endregion IGH_DocumentObject Overrides
    }
}
