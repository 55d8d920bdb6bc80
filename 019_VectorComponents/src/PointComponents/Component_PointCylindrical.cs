/*
 * Grasshopper component that turns cylindrical coordinates into a point placed in a chosen plane.
 * The angle and radius give planar offsets x = r·cos(a) and y = r·sin(a) along the plane's X and Y
 * axes. The elevation is applied along the plane's Z axis through Plane.PointAt. Non-finite inputs
 * are screened out before any trigonometry runs.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace VectorComponents.PointComponents
{
    public class Component_PointCylindrical : GH_Component
    {
        #region Public constructors

        public Component_PointCylindrical() : base
        (
            "Point Cylindrical",
            "Pt",
            "Create a point from cylindrical {angle,radius,elevation} coordinates.",
            "Vector",
            "Point"
        )
        { }

        #endregion Public constructors

        #region Event handlers
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Base plane", "P",
                "Plane defining cylindrical coordinate space",
                GH_ParamAccess.item, Plane.WorldXY
                );

            // The angle is read as radians by the Math.Cos and Math.Sin calls below.
            pManager.AddAngleParameter("Angle", "A",
                "Angle in radians for P(x,y) rotation",
                GH_ParamAccess.item, 0.0
                );

            pManager.AddNumberParameter("Radius", "R",
                "Radius of cylinder",
                GH_ParamAccess.item, 1.0
                );

            pManager.AddNumberParameter("Elevation", "E",
                "Elevation of point",
                GH_ParamAccess.item, 0.0
                );
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "Pt",
                "Cylindrical point coordinate",
                GH_ParamAccess.item
                );
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Plane plane = Plane.Unset;
            double angle = double.NaN;
            double radius = double.NaN;
            double elevation = double.NaN;

            if (! DA.GetData(0, ref plane)) { return; }
            if (! DA.GetData(1, ref angle)) { return; }
            if (! DA.GetData(2, ref radius)) { return; }
            if (! DA.GetData(3, ref elevation)) { return; }
            if (! plane.IsValid) { return; }
            // RhinoMath.IsValidDouble rejects NaN, infinities and RhinoMath.UnsetValue, so none of
            // these reach the trigonometry.
            if (! RhinoMath.IsValidDouble(angle)) { return; }
            if (! RhinoMath.IsValidDouble(radius)) { return; }
            if (! RhinoMath.IsValidDouble(elevation)) { return; }

            // A negative radius mirrors the point through the plane's Z axis, giving the same
            // position as the angle plus π.
            double x = radius * Math.Cos(angle);
            double y = radius * Math.Sin(angle);

            // On WorldXY with angle π/2, radius 2 and elevation 3, x is about 0 and y is 2, giving
            // a point near (0, 2, 3).
            DA.SetData(0, plane.PointAt(x, y, elevation));

        }
        #endregion Event handlers

        #region IGH_DocumentObject Overrides

        public override GH_Exposure Exposure
        {
            // Flagged obscure alongside the secondary group.
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.CylindricalPoint_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{23603075-BE64-4d86-9294-C3C125A12104}"); }
        }
        #endregion IGH_DocumentObject Overrides
    }
}
