/*
 * Computes the triangle's centroid by building its three medians, each running from an edge
 * midpoint to the opposite corner. TripleMeet averages the medians' pairwise meeting points, and
 * the component outputs that point followed by the medians.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel;
using System.Drawing;

namespace XformComponents {
    public class TriangleCentroid : AbstractTriangle {

        public TriangleCentroid() : base("Centroid", "Centroid", "Generate the triangle centroid from medians.") {
        }

        public override Guid ComponentGuid {
            get { return new Guid("{AFBCBAD4-2A2A-4954-8040-D999E316D2BD}"); }
        }

        protected override Bitmap Icon {
            get { return Properties.Resources.TriangleCentroid_24x24; }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddPointParameter("Centroid", "C", "Centroid point for triangle", GH_ParamAccess.item);
            pManager.AddLineParameter("Median AB", "AB", "Median line connecting edge AB with corner C", GH_ParamAccess.item);
            pManager.AddLineParameter("Median BC", "BC", "Median line connecting edge BC with corner A", GH_ParamAccess.item);
            pManager.AddLineParameter("Median CA", "CA", "Median line connecting edge CA with corner B", GH_ParamAccess.item);
        }

        protected override void SolveTriangle(IGH_DataAccess DA, Point3d a, Point3d b, Point3d c,
            Line ab, Line bc, Line ca, Plane plane) {
            // For a=(0,0,0), b=(6,0,0), c=(0,6,0), this median runs from (3,0,0) to c. One third
            // of the way along it passes (2,2,0), which is the centroid (a+b+c)/3.
            Line medianAb = new Line(ab.PointAt(0.5), c);
            Line medianBc = new Line(bc.PointAt(0.5), a);
            Line medianCa = new Line(ca.PointAt(0.5), b);

            // Output indices follow the order registered in RegisterOutputParams.
            DA.SetData(0, TripleMeet(medianAb, medianBc, medianCa));
            DA.SetData(1, medianAb);
            DA.SetData(2, medianBc);
            DA.SetData(3, medianCa);
        }
    }
}
