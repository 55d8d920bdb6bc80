using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace AnalysisComponents
{
    /// <summary>
    /// Explode a curve into smaller segments.
    /// </summary>
    public class Component_ExplodeCurve : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the Component_ExplodeCurve class.
        /// </summary>
        public Component_ExplodeCurve()
          : base("Explode", "Explode",
              "Explode a curve into smaller segments.", "Curve", "Util")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Curve to explode", GH_ParamAccess.item);
            // Defaults to true, so nested and polyline curves are split down to single segments
            // unless turned off.
            pManager.AddBooleanParameter("Recursive", "R", "Recursive decomposition until all segments are atomic", GH_ParamAccess.item, true);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Segments", "S", "Exploded segments that make up the base curve", GH_ParamAccess.list);
            pManager.AddPointParameter("Vertices", "V", "Vertices of the exploded segments", GH_ParamAccess.list);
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

            var recursive = false;
            if (!DA.GetData(1, ref recursive)) { return; }

            var L = new List<Curve>();
            var P = new List<Point3d>();

            CurveSegments(L, crv, recursive);
            // n segments give n+1 vertices: the start of the first, then the end of each; a closed
            // curve repeats its start point.
            if (L.Count > 0)
                P.Add(L[0].PointAtStart);
            for (int i = 0; i < L.Count; i++)
                P.Add(L[i].PointAtEnd);

            DA.SetDataList(0, L);
            DA.SetDataList(1, P);
        }

        /// <summary>
        /// Unit testable implementation of curve decomposition process.
        /// </summary>
        /// <param name="L">List of decomposed curve segments.</param>
        /// <param name="crv">Base curve for decomposition.</param>
        /// <param name="recursive">True to expand curves recursively until no decomposition is available.</param>
        /// <returns>True on success, false on failure.</returns>
        protected bool CurveSegments(List<Curve> L, Curve crv, bool recursive)
        {
            if (null == crv) { return false; }

            var pCrv = crv as PolyCurve;
            if (null != pCrv)
            {
                // Flattening nesting before Explode lets the recursive pass below see leaf
                // segments directly.
                if (recursive)
                { pCrv.RemoveNesting(); }

                // Explode returning null or nothing counts as failure, and nothing is added to L.
                var cvArray = pCrv.Explode();
                if (null == cvArray) { return false; }

                var cvArrayCount = cvArray.Length;
                if (0 == cvArrayCount) { return false; }

                if (recursive)
                {
                    foreach (var c in cvArray)
                    { CurveSegments(L, c, recursive); }
                }
                else
                {
                    foreach (var c in cvArray)
                    { L.Add(c.DuplicateShallow() as Curve); }
                }
                return true;
            }

            var plCrv = crv as PolylineCurve;
            if (null != plCrv)
            {
                if (recursive)
                {
                    // A polyline with k points yields k-1 line segments.
                    for (int i = 0; i < plCrv.PointCount - 1; i++)
                    { L.Add(new LineCurve(plCrv.Point(i), plCrv.Point(i + 1))); }
                }
                else
                { L.Add(plCrv.DuplicateCurve()); }
                return true;
            }

            Polyline pl;
            // A curve that is not a PolylineCurve but can be read as a polyline is split the same
            // way.
            if (crv.TryGetPolyline(out pl))
            {
                if (recursive)
                {
                    for (int i = 0; i < pl.Count - 1; i++)
                    { L.Add(new LineCurve(pl[i], pl[i + 1])); }
                }
                else
                { L.Add(new PolylineCurve(pl)); }
                return true;
            }

            var lnCrv = crv as LineCurve;
            if (null != lnCrv)
            {
                L.Add(lnCrv.DuplicateCurve());
                return true;
            }

            var arCrv = crv as ArcCurve;
            if (null != arCrv)
            {
                L.Add(arCrv.DuplicateCurve());
                return true;
            }

            // Last case: the curve is split at every C1 discontinuity, at kinks and not only at
            // joins.
            var nbCrv = crv.ToNurbsCurve();
            if (null == nbCrv) { return false; }
            {
                var t0 = nbCrv.Domain.Min;
                var t1 = nbCrv.Domain.Max;

                var origCount = L.Count;

                double nd;
                while (nbCrv.GetNextDiscontinuity(Continuity.C1_locus_continuous, t0, t1, out nd))
                {
                    var new_domain = new Interval(t0, nd);
                    // Spans shorter than 1e-10 are skipped, since trimming to them would give
                    // degenerate pieces.
                    if (new_domain.Length < 1e-10)
                    {
                        t0 = nd;
                        continue;
                    }

                    var seg = nbCrv.DuplicateCurve();
                    seg = seg.Trim(new_domain);

                    // Invalid trims are dropped without a failure result.
                    if (seg.IsValid)
                    { L.Add(seg); }

                    // t0 moves forward even after a skip, so the loop always progresses towards
                    // t1.
                    t0 = nd;
                }

                // The span after the last kink is added as well.
                if (L.Count > origCount && t1 - t0 >= 1e-10)
                {
                    var seg = nbCrv.DuplicateCurve().Trim(new Interval(t0, t1));
                    if (seg != null && seg.IsValid)
                    { L.Add(seg); }
                }

                // if no splits available, return curve as-is
                if (L.Count == origCount)
                { L.Add(nbCrv); }

                return true;
            }
        }

        #region Menu Items

        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        #endregion

        #region Unique ID

        /// <summary>
        /// This Guid identifies the component in saved definitions and must never change.
        /// </summary>
        public override System.Guid ComponentGuid { get { return new System.Guid("{AFB96615-C59A-45c9-9CAC-E27ACB1C7CA0}"); } }

        #endregion

        // Custom icon.
        protected override Bitmap Icon { get { return CurveComponents.Properties.Resources.DecomposeCurve_24x24; } }
    }
}
