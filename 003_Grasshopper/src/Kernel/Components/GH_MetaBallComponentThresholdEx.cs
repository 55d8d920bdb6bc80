/*
 * A Grasshopper component that cuts a metaball field with a plane and outputs isocurves at a
 * threshold, using a custom charge for each point. Each point with a non-zero charge becomes a
 * particle at its plane coordinates u and v and its distance from the plane, carrying the absolute
 * value of its charge. Accuracy defaults to one percent of the diagonal of the box around those
 * particle coordinates and is never below the document tolerance. The filled context, plane and
 * threshold are then passed to GH_MetaBallComponent.SolveMetaBall.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using System.Collections.Generic;

namespace Grasshopper.Kernel.Components
{
    /// <summary>
    /// MetaballThreshold component
    /// </summary>
    public class GH_MetaBallComponentThresholdEx : GH_Component
    {
        #region component properties

        /// <summary>
        /// ctor
        /// </summary>
        public GH_MetaBallComponentThresholdEx()
          : base("MetaBall(t) Custom", "MetaBall(t)", 
          "2D Metaball isosurface by threshold and custom charge values", "Mesh", "Triangulation")
        { }

        /// <summary>
        /// Exposure
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.quarternary | GH_Exposure.dropdown; }
        }

        /// <summary>
        /// Component GUID
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{C4373505-A4CF-4992-8DB1-FD6E6BB5850D}"); }
        }

        /// <summary>
        /// Component Icon
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.Res_ObjectIcons.Obj_MetaBallEx_24x24; }
        }

        #endregion

        #region input and output

        /// <summary>
        /// Register input params
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Point charge locations", GH_ParamAccess.list);
            pManager.AddNumberParameter("Charge", "C", "Point charges (positive values only)", GH_ParamAccess.list);
            pManager.AddPlaneParameter("Plane", "Pl", "Metaball section plane", GH_ParamAccess.item, Plane.WorldXY);
            pManager.AddNumberParameter("Threshold", "T", "Isocurve threshold value", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Accuracy", "A", "Isocurve sampling accuracy (leave blank for default accuracy)", GH_ParamAccess.item);
            pManager[4].Optional = true;// optional parameter for accuracy
        }

        /// <summary>
        /// Register output params
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Isocurve", "I", "Metaball isocurves", GH_ParamAccess.list);
        }

        #endregion

        /// <summary>
        /// Solve instance
        /// </summary>
        /// <param name="DA"></param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            #region input

            var pts = new List<GH_Point>();
            var charges = new List<GH_Number>();

            if (!DA.GetDataList(0, pts)) { return; }
            if (!DA.GetDataList(1, charges)) { return; }
            // Points and charges pair by index, so the counts must match. Null items still count
            // here and are skipped later.
            if (pts.Count != charges.Count)
            {
                AddRuntimeMessage(
                  GH_RuntimeMessageLevel.Error,
                  "You must supply equal numbers of points and charges");
                return;
            }

            var plane = new Plane();
            if (!DA.GetData(2, ref plane)) { return; }

            double thresh = double.NaN;
            double acu = double.NaN;

            if (!DA.GetData(3, ref thresh)) { return; }
            // An empty optional input keeps NaN, which later means the accuracy is chosen
            // automatically.
            if (!DA.GetData(4, ref acu)) { acu = double.NaN; }

            if (double.IsNaN(thresh)) { return; }
            // Zero as well as negative thresholds stop the solve.
            if (thresh <= 0)
            {
                AddRuntimeMessage(
                  GH_RuntimeMessageLevel.Error,
                  "Cannot solve for negative threshold");
                return;
            }
            #endregion

            var ctx = new GH_Util.MetaBall.GH_Context();
            // Minimum seeds start at double.MaxValue and maximum seeds at double.MinValue, so the
            // first particle sets both ends of the box in u, v and plane distance.
            double u0 = double.MaxValue;
            double v0 = double.MaxValue;
            double dist0 = double.MaxValue;
            double u1 = double.MinValue;
            double v1 = double.MinValue;
            double dist1 = double.MinValue;
            for (int i = 0; i <= pts.Count - 1; i++)
            {
                GH_Point p = pts[i];
                GH_Number c = charges[i];
                if (p == null) { continue; }
                if (c == null) { continue; }
                // Null points, null charges and zero charges are skipped silently and do not widen
                // the box.
                if (c.Value == 0) { continue; }
                // A negative charge only adds a warning; Math.Abs below turns it positive and the
                // particle is still used.
                if (c.Value < 0)
                {
                    AddRuntimeMessage(
                      GH_RuntimeMessageLevel.Warning,
                      "Only positive charges are allowed. The charge will be inverted.");
                }

                double u = 0;
                double v = 0;
                double dZ = 0;
                plane.ClosestParameter(p.Value, out u, out v);
                dZ = plane.DistanceTo(p.Value);

                ctx.AddParticle(u, v, dZ, Math.Abs(c.Value), 1.0);
                u0 = Math.Min(u0, u);
                v0 = Math.Min(v0, v);
                dist0 = Math.Min(dist0, dZ);
                u1 = Math.Max(u1, u);
                v1 = Math.Max(v1, v);
                dist1 = Math.Max(dist1, dZ);
            }

            // Reached when every pair was skipped, for example when all charges are zero.
            if (ctx.ParticleCount == 0)
            {
                AddRuntimeMessage(
                  GH_RuntimeMessageLevel.Error,
                  "Insufficient points for Metaball section");
                return;
            }

            // A non-positive accuracy adds an error message, but the solve continues with the
            // automatic value.
            if (!double.IsNaN(acu) && acu <= 0)
            {
                AddRuntimeMessage(
                  GH_RuntimeMessageLevel.Error,
                  "Accuracy must be a positive number, reverting to default accuracy");
                acu = double.NaN;
            }
            if (double.IsNaN(acu))
            {
                // Diagonal of the particle box. For example, particles at u 0 and 30, v 0 and 40,
                // both on the plane, give a diagonal of 50 and an accuracy of 0.5. A single
                // particle gives 0, which the tolerance clamp below raises.
                double dX = Math.Pow(u1 - u0, 2) + Math.Pow(v1 - v0, 2) + Math.Pow(dist1 - dist0, 2);
                dX = Math.Sqrt(dX);
                acu = 0.01 * dX;
            }

            // Values the user gives below the document tolerance are raised to it as well.
            acu = Math.Max(acu, DocumentTolerance());
            ctx.Accuracy = acu;

            GH_MetaBallComponent.SolveMetaBall(this, DA, ctx, plane, thresh);
        }
    }
}
