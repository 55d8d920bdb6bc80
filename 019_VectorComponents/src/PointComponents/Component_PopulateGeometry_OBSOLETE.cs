/*
 * Spreads a given number of points over a curve, brep or mesh by simulated repulsion.
 * SolveInstance converts the guide into one of the three types. CreateCloud then seeds random
 * points in the guide's bounding box, pulls them onto the guide and iterates. On each pass every
 * point gets its previous motion added, is pushed away from all other points with a strength
 * scaled by a shrinking radius, and is pulled back onto the guide. Fixed random seeds make the
 * result repeat for the same guide and count.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Runtime.InteropServices;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;

using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Collections;
using Rhino.NodeInCode;
using Rhino.Display;


namespace VectorComponents.PointComponents
{
    public class Component_PopulateGeometry_OBSOLETE : GH_Component
    {
        public Component_PopulateGeometry_OBSOLETE() : base("Freeform Cloud", "FFCloud", "Distribution of points on any object", "Vector", "Grid") { }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override System.Drawing.Bitmap Icon { get { return null; } }

        public override Guid ComponentGuid
        {
            get { return new Guid("{F08233F1-9772-4514-8965-BDE4948503DF}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Guide", "G", "Geometric guide (Curves, Breps or Meshes only)", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Number", "N", "Number of particles to distribute", GH_ParamAccess.item, 20);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Cloud", "C", "Particle cloud", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_GeometricGoo addition = null;
            int number = 0;

            if (!DA.GetData(0, ref addition))
                return;

            if (!DA.GetData(1, ref number))
                return;

            // At least two points are required, since a single point has nothing to repel it.
            if (number <= 1)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Cloud needs to have at least 2 particles");
                return;
            }

            Curve guide_crv = null;
            Brep guide_brp = null;
            Mesh guide_msh = null;

            // The || chain stops at the first conversion that succeeds, and every primary
            // conversion is tried before any secondary one.
            if (GH_Convert.ToCurve_Primary(addition, ref guide_crv) ||
                GH_Convert.ToBrep_Primary(addition, ref guide_brp) ||
                GH_Convert.ToMesh_Primary(addition, ref guide_msh) ||
                GH_Convert.ToCurve_Secondary(addition, ref guide_crv) ||
                GH_Convert.ToBrep_Secondary(addition, ref guide_brp) ||
                GH_Convert.ToMesh_Secondary(addition, ref guide_msh)) { }
            else
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not convert guide to a curve, brep or mesh");
                return;
            }

            Point3d[] cloud = CreateCloud(number, guide_crv, guide_brp, guide_msh);
            if (cloud == null) return;

            DA.SetDataList(0, cloud);
            
         
        }



        private Point3d[] CreateCloud(int N, Curve crv, Brep brp, Mesh msh)
        {
            Point3d[] points = new Point3d[N];
            Vector3d[] vectors = new Vector3d[N];

            BoundingBox bb = new BoundingBox();

            // The curve takes priority over the brep, and the brep over the mesh, which is the
            // same order ConstrainPoints uses.
            if (crv != null) bb = crv.GetBoundingBox(false);
            else if (brp != null) bb = brp.GetBoundingBox(false);
            else if (msh != null) bb = msh.GetBoundingBox(false);


            // With a fixed seed, the same guide and count always give the same starting cloud.
            Random rnd = new Random(3456);
                 

            // bb.PointAt takes normalised 0–1 coordinates, so each starting point lies inside the
            // bounding box.
            for (int i = 0; i <= N - 1; i++)
                points[i] = bb.PointAt(rnd.NextDouble(), rnd.NextDouble(), rnd.NextDouble());

            ConstrainPoints(points, crv, brp, msh);


            // radius scales each dispersal step and shrinks by 2% per pass. After 456 reductions
            // it is below 0.0001, so the loop ends by pass 457 at the latest, before the 1000 cap.
            double radius = 1.0;

            for (int k = 1; ; k++)
            {
                if (k > 1000) break;
                if (radius < 0.0001) break;

                // Work on a copy, so points still holds the previous positions for the deviation
                // and motion comparisons below.
                Point3d[] pts = (Point3d[])(points.Clone());

                // The motion from the last pass is added first, which gives the cloud momentum; on
                // the first pass vectors is all zero.
                for (int i = 0; i <= pts.Length - 1; i++)
                    pts[i] += vectors[i];

                DispersePoints(pts, radius);
                ConstrainPoints(pts, crv, brp, msh);

                double area = MaxDeviation(points, pts);
                // Half of this pass's total displacement becomes the motion carried into the next
                // pass.
                vectors = Motion(points, pts, 0.5);

                points = pts;
                // The cloud has converged when no point moved more than 0.01 in this pass.
                if (area < 0.01) break;

                //Code above is repeated 1000 times unless convergence is satisified
                //Code below is for radius damping untill another Hard Stop criteria is satisfied

                radius *= 0.98;
            }

            return points;
        }

        private void DispersePoints(Point3d[] cloud, double dampen)
        {
            Vector3d[] vectors = new Vector3d[cloud.Length];
            // The generator is reseeded on every call, so the random kicks for coincident points
            // repeat the same sequence on each pass.
            Random rnd = new Random(54692);

            // Every pair is visited once, so a pass costs N(N-1)/2 distance computations.
            for (int i = 0; i <= cloud.Length - 2; i++)
            {
                for (int k = i + 1; k <= cloud.Length - 1; k++)
                {
                    Vector3d dist = cloud[k] - cloud[i];
                    double length = dist.Length;

                    // Coincident points get a random integer kick, each component from -10 to 9,
                    // applied to the first point of the pair only, since there is no direction
                    // between them.
                    if (length < 1e-64)
                        vectors[i] += new Vector3d(rnd.Next(-10, 10), rnd.Next(-10, 10), rnd.Next(-10, 10));
                    else
                    {
                        // Dividing by length cubed leaves a vector of magnitude 1/length²: two
                        // points 2 apart push each other by 0.25 before damping.
                        dist /= (length * length * length);
                        vectors[i] -= dist;
                        vectors[k] += dist;
                    }
                }
            }

            for (int i = 0; i <= cloud.Length - 1; i++)
            {
                // dampen is the current radius, so the forces weaken as the radius shrinks.
                vectors[i] *= dampen;
                cloud[i] += vectors[i];
            }
        }

        private void ConstrainPoints(Point3d[] cloud, Curve crv, Brep brp, Mesh msh)
        {
            if (crv != null)
            {
                for (int i = 0; i <= cloud.Length - 1; i++)
                {
                    double t = 0.0;
                    // Each point is replaced by the curve point at the parameter found by
                    // ClosestPoint.
                    crv.ClosestPoint(cloud[i], out t);
                    cloud[i] = crv.PointAt(t);
                }
            }

            else if (brp != null)
            {
                for (int i = 0; i <= cloud.Length - 1; i++)
                    cloud[i] = brp.ClosestPoint(cloud[i]);

                return;
            }

            else if (msh != null)
            {
                for (int i = 0; i <= cloud.Length - 1; i++)
                    cloud[i] = msh.ClosestPoint(cloud[i]);
            }
        }

        /// <summary>
        /// Totals the per-axis absolute differences over all points.
        /// </summary>
        private double Deviation(Point3d[] A, Point3d[] B)
        {
            double area = 0.0;

            for (int i = 0; i <= A.Length - 1; i++)
            {
                area += Math.Abs(B[i].X - A[i].X);
                area += Math.Abs(B[i].Y - A[i].Y);
                area += Math.Abs(B[i].Z - A[i].Z);
            }

            return area;
        }

        /// <summary>
        /// Each point's movement is the sum of its absolute X, Y and Z differences, and the largest
        /// of these is returned. Example: a move of (0.003, 0.004, 0.002) scores 0.009, which is
        /// under the 0.01 stop.
        /// </summary>
        private double MaxDeviation(Point3d[] A, Point3d[] B)
        {
            double maxArea = 0.0;

            for (int i = 0; i <= A.Length - 1; i++)
            {
                double t = 0.0;

                t += Math.Abs(B[i].X - A[i].X);
                t += Math.Abs(B[i].Y - A[i].Y);
                t += Math.Abs(B[i].Z - A[i].Z);

                maxArea = Math.Max(maxArea, t);
            }

            return maxArea;
        }

        /// <summary>
        /// Each point's velocity is its displacement from A to B multiplied by dampen.
        /// </summary>
        private Vector3d[] Motion(Point3d[] A, Point3d[] B, double dampen)
        {
            Vector3d[] vectors = new Vector3d[A.Length];

            for (int i = 0; i <= A.Length - 1; i++)
                vectors[i] = (B[i] - A[i]) * dampen;

            return vectors;
        }
        
    }
    }
