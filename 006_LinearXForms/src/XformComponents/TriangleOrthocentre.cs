/*
 * Computes the orthocentre by dropping an altitude from each corner onto the line of the opposite
 * edge. TripleMeet averages the altitudes' pairwise meeting points, and the component outputs that
 * point followed by the three altitudes.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel;
using System.Drawing;

namespace XformComponents {
    public class TriangleOrthocentre : AbstractTriangle {
        public TriangleOrthocentre() : base("Orthocentre", "OCentre", "Generate the triangle orthocentre from altitudes.") {
        }

        public override Guid ComponentGuid {
            get { return new Guid("{36DD5551-B6BD-4246-BD2F-1FD91EB2F02D}"); }
        }

        protected override Bitmap Icon {
            get { return Properties.Resources.TriangleOrthoCentre_24x24; }
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddPointParameter("Orthocentre", "C", "Orthocentre point for triangle", GH_ParamAccess.item);
            pManager.AddLineParameter("Altitude AB", "AB", "Altitude line connecting edge AB with corner C", GH_ParamAccess.item);
            pManager.AddLineParameter("Altitude BC", "BC", "Altitude line connecting edge BC with corner A", GH_ParamAccess.item);
            pManager.AddLineParameter("Altitude CA", "CA", "Altitude line connecting edge CA with corner B", GH_ParamAccess.item);
        }

        protected override void SolveTriangle(IGH_DataAccess DA, Point3d a, Point3d b, Point3d c,
            Line ab, Line bc, Line ca, Plane plane) {
            // ClosestPoint with false projects onto the unbounded line, so in an obtuse triangle
            // the foot can lie beyond the edge. For a=(0,0,0), b=(6,0,0), c=(0,6,0), the feet from
            // c and from b are both a, so the orthocentre is the right-angle corner a.
            Line altitudeAb = new Line(ab.ClosestPoint(c, false), c);
            Line altitudeBc = new Line(bc.ClosestPoint(a, false), a);
            Line altitudeCa = new Line(ca.ClosestPoint(b, false), b);

            DA.SetData(0, TripleMeet(altitudeAb, altitudeBc, altitudeCa));
            DA.SetData(1, altitudeAb);
            DA.SetData(2, altitudeBc);
            DA.SetData(3, altitudeCa);
        }
    }
}
