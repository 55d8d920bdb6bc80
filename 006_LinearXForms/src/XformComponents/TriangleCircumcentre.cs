/*
 * Computes the circumcentre from each edge's perpendicular bisector, built in the triangle plane.
 * Each bisector is stretched to the nearer of the other two edges, and TripleMeet averages their
 * pairwise meeting points. The component outputs that point followed by the bisectors.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel;
using System.Drawing;

namespace XformComponents {
    public class TriangleCircumcentre : AbstractTriangle {
        public TriangleCircumcentre() : base("Circumcentre", "CCentre", "Generate the triangle circumcentre from perpendicular bisectors.") {
        }

        public override Guid ComponentGuid {
            get { return new Guid("{21D0767C-5340-4087-AA09-398D0E706908}"); }
        }

        protected override Bitmap Icon {
            get { return Properties.Resources.CircumCentre_24x24; }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddPointParameter("Circumcentre", "C", "Circumcentre point for triangle", GH_ParamAccess.item);
            pManager.AddLineParameter("Bisector AB", "AB", "Perpendicular bisector line emanating from edge AB", GH_ParamAccess.item);
            pManager.AddLineParameter("Bisector BC", "BC", "Perpendicular bisector line emanating from edge AB", GH_ParamAccess.item);
            pManager.AddLineParameter("Bisector CA", "CA", "Perpendicular bisector line emanating from edge AB", GH_ParamAccess.item);
        }

        protected override void SolveTriangle(IGH_DataAccess DA, Point3d a, Point3d b, Point3d c,
            Line ab, Line bc, Line ca, Plane plane) {
            // Each line starts as the second half of its edge, from the midpoint to the edge end.
            // Rotating it 90 degrees about the midpoint then gives a perpendicular half as long as
            // the edge.
            Line bisectorAb = new Line(ab.PointAt(0.5), ab.To);
            Line bisectorBc = new Line(bc.PointAt(0.5), bc.To);
            Line bisectorCa = new Line(ca.PointAt(0.5), ca.To);

            // The plane's normal runs along (b-a)×(c-a). For a=(0,0,0), b=(6,0,0), c=(0,6,0) the
            // normal is +Z, and the AB line (3,0,0)→(6,0,0) turns to (3,0,0)→(3,3,0), pointing
            // into the triangle.
            bisectorAb.Transform(Transform.Rotation(Math.PI / 2.0, plane.ZAxis, bisectorAb.From));
            bisectorBc.Transform(Transform.Rotation(Math.PI / 2.0, plane.ZAxis, bisectorBc.From));
            bisectorCa.Transform(Transform.Rotation(Math.PI / 2.0, plane.ZAxis, bisectorCa.From));

            // Extend
            bisectorAb = Extend(bisectorAb, bc, ca);
            // Each bisector is measured only against the two edges it does not start from.
            bisectorBc = Extend(bisectorBc, ab, ca);
            bisectorCa = Extend(bisectorCa, ab, bc);

            DA.SetData(0, TripleMeet(bisectorAb, bisectorBc, bisectorCa));
            DA.SetData(1, bisectorAb);
            DA.SetData(2, bisectorBc);
            DA.SetData(3, bisectorCa);
        }
    }
}
