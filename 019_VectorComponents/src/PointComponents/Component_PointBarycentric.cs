/*
 * Grasshopper component that builds a point as a weighted blend of three anchor points, using
 * barycentric weights U, V and W. SolveInstance reads all six inputs, rejects weights that sum to
 * zero, and rescales the weights so they sum to one. It then returns u*A + v*B + w*C. With the
 * default weights of 1 each, rescaling turns them into thirds and the result is the centroid of
 * triangle ABC.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace VectorComponents.PointComponents
{
    public class Component_PointBarycentric : GH_Component
    {
        #region Public constructors

        public Component_PointBarycentric() : base
        (
            "Barycentric",
            "BCentric",
            "Create a point from barycentric {u,v,w} coordinates",
            "Vector",
            "Point"
        )
        { }

        #endregion Public constructors

        #region Event handlers

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Point A", "A",
                "First anchor point",
                GH_ParamAccess.item
                );

            pManager.AddPointParameter("Point B", "B",
                "Second anchor point",
                GH_ParamAccess.item
                );

            pManager.AddPointParameter("Point C", "C",
                "Third anchor point",
                GH_ParamAccess.item
                );

            pManager.AddNumberParameter("Coordinate U", "U",
                "First barycentric coordinate",
                GH_ParamAccess.item, 1.0
                );

            pManager.AddNumberParameter("Coordinate V", "V",
                "Second barycentric coordinate",
                GH_ParamAccess.item, 1.0
                );

            pManager.AddNumberParameter("Coordinate W", "W",
                "Third barycentric coordinate",
                GH_ParamAccess.item, 1.0
                );
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "P",
                "Barycentric point coordinate",
                GH_ParamAccess.item
                );
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Point3d a = Point3d.Origin;
            Point3d b = Point3d.Origin;
            Point3d c = Point3d.Origin;
            double u = 0.0;
            double v = 0.0;
            double w = 0.0;

            // Any missing input ends the solve with the output left empty.
            if (! DA.GetData(0, ref a)) { return; }
            if (! DA.GetData(1, ref b)) { return; }
            if (! DA.GetData(2, ref c)) { return; }
            if (! DA.GetData(3, ref u)) { return; }
            if (! DA.GetData(4, ref v)) { return; }
            if (! DA.GetData(5, ref w)) { return; }

            // The sum is the divisor for normalization, so zero must be refused; for example 1, -1
            // and 0 sum to zero.
            double sum = u+v+w;
            if (sum==0.0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The sum of the barycentric coordinates must not be zero");
                return;
            }

            // Weights are divided by their sum so only their ratios matter; 2, 1, 1 sum to 4 and
            // become 0.5, 0.25, 0.25.
            if (sum!=1.0)
            {
                u /= sum;
                v /= sum;
                w /= sum;
            }

            // Point3d scaling and addition treat the points as position vectors, so the normalized
            // weights make this an affine combination; a negative weight places the result outside
            // the triangle.
            Point3d point = (u*a)+(v*b)+(w*c);
            DA.SetData(0, point);
        }
        #endregion Event handlers

        #region IGH_Component Members

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.BarycentricPoint_24x24; }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{9ADFFD61-F5D1-4e9e-9572-E8D9145730DC}"); }
        }

        #endregion IGH_Component Members
    }
}
