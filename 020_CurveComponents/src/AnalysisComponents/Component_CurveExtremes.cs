using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace AnalysisComponents
{
    /// <summary>
    /// Find the extremes of a curve.
    /// </summary>
    public class Component_CurveExtremes : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the Component_CurveExtremes class.
        /// </summary>
        public Component_CurveExtremes()
          : base("Extremes", "X-tremez",
              "Find the extremes (highest and lowest points) on a curve.", "Curve", "Analysis")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Base curve", GH_ParamAccess.item);
            // Defaults to world XY, so by default highest and lowest are taken along world Z.
            pManager.AddPlaneParameter("Plane", "P", "Plane for extreme direction.", GH_ParamAccess.item, Plane.WorldXY);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Highest", "H", "Highest point on curve.", GH_ParamAccess.item);
            pManager.AddPointParameter("Lowest", "L", "Lowest point on curve.", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve crv = null;
            if (!DA.GetData(0, ref crv)) { return; }
            
            var ep = Plane.Unset;
            if (!DA.GetData(1, ref ep)) { return; }
            if (!ep.IsValid) { return; }

            var bb = crv.GetBoundingBox(false);
            if (!bb.IsValid) { return; }
            // Centering the plane on the box makes the shifts below clear the curve whatever the
            // plane's original origin.
            ep.Origin = bb.Center; // set plane origin to the bbox center

            var p1 = ep;
            // Twice the diagonal is always beyond the curve: with a diagonal of 5 the plane sits
            // 10 units away, past every point on the curve.
            p1.Translate(2 * bb.Diagonal.Length * -ep.ZAxis); // move the plane far below the curve
            var p0 = ep;
            p0.Translate(2 * bb.Diagonal.Length * ep.ZAxis); // move the plane high above the curve

            // project two curve extremes
            var p1crv = crv.DuplicateCurve();
            var p0crv = crv.DuplicateCurve();
            // Each copy is flattened onto a far plane, so the point on crv closest to that flat
            // copy is the extreme in that direction.
            p1crv.Transform(Transform.PlanarProjection(p1));
            p0crv.Transform(Transform.PlanarProjection(p0));

            Point3d pt0, pt1;
            // pt0 lies on crv nearest the lower plane, so it is the lowest point; the result of
            // ClosestPoints is not checked.
            crv.ClosestPoints(p1crv, out pt0, out pt1);

            Point3d pl0, pl1;
            crv.ClosestPoints(p0crv, out pl0, out pl1);

            // The output order is reversed: index 1 (Lowest) gets pt0 and index 0 (Highest) gets
            // pl0.
            DA.SetData(1, pt0);
            DA.SetData(0, pl0);
        }

        #region Menu Items

        /// <summary>
        /// This Guid identifies the component in saved definitions and must never change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{EBD6C758-19AE-4d74-AED7-B8A0392FF743}"); } }

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.obscure; } }

        #endregion

        // Custom icon.
        protected override Bitmap Icon { get { return CurveComponents.Properties.Resources.CurveExtremes_24x24; } }
    }
}
