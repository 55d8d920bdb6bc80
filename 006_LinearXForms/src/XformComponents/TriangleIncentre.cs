/*
 * Computes the incentre by drawing each corner's angle bisector and stretching it to the opposite
 * edge. TripleMeet averages the bisectors' pairwise meeting points, and the component outputs that
 * point followed by the three bisectors.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel;
using System.Drawing;

namespace XformComponents {
    public class TriangleIncentre : AbstractTriangle {
        public TriangleIncentre() : base("Incentre", "ICentre", "Generate the triangle incentre from angle bisectors.") {
        }

        public override Guid ComponentGuid {
            get { return new Guid("{C3342EA2-E181-46AA-A9B9-E438CCBFB831}"); }
        }

        protected override Bitmap Icon {
            get { return Properties.Resources.InCentre_24x24; }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddPointParameter("Incentre", "I", "Incentre point for triangle", GH_ParamAccess.item);
            pManager.AddLineParameter("Bisector A", "A", "Perpendicular bisector line emanating from corner A", GH_ParamAccess.item);
            pManager.AddLineParameter("Bisector B", "B", "Perpendicular bisector line emanating from corner B", GH_ParamAccess.item);
            pManager.AddLineParameter("Bisector C", "C", "Perpendicular bisector line emanating from corner C", GH_ParamAccess.item);
        }

        protected override void SolveTriangle(IGH_DataAccess DA, Point3d a, Point3d b, Point3d c,
            Line ab, Line bc, Line ca, Plane plane) {
            Vector3d abv = new Vector3d(b - a);
            Vector3d bav = new Vector3d(a - b);
            Vector3d acv = new Vector3d(c - a);
            Vector3d cav = new Vector3d(a - c);
            Vector3d bcv = new Vector3d(c - b);
            Vector3d cbv = new Vector3d(b - c);

            // Both edge vectors at a corner must have unit length, so that their sum halves the
            // angle between them like the diagonal of a rhombus. The edges were already checked to
            // have non-zero length.
            abv.Unitize();
            bav.Unitize();
            acv.Unitize();
            cav.Unitize();
            bcv.Unitize();
            cbv.Unitize();

            Vector3d aBisecting = abv + acv;
            Vector3d bBisecting = bav + bcv;
            Vector3d cBisecting = cav + cbv;

            // This Line form ends at the corner plus the summed vector, which is shorter than two
            // units, so Extend is needed to reach the far edge.
            Line bisectorA = new Line(a, aBisecting);
            Line bisectorB = new Line(b, bBisecting);
            Line bisectorC = new Line(c, cBisecting);

            // For a=(0,0,0), b=(6,0,0), c=(0,6,0), the direction at a is (1,1,0) and this bisector
            // reaches BC at (3,3,0). The three bisectors meet near (1.76,1.76,0), which lies
            // (6+6-8.49)/2 from both legs.
            bisectorA = Extend(bisectorA, bc);
            bisectorB = Extend(bisectorB, ca);
            bisectorC = Extend(bisectorC, ab);

            DA.SetData(0, TripleMeet(bisectorA, bisectorB, bisectorC));
            DA.SetData(1, bisectorA);
            DA.SetData(2, bisectorB);
            DA.SetData(3, bisectorC);
        }
    }
}
