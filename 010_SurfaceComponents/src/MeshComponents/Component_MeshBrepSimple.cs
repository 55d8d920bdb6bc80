/*
 * Turns each face of a Brep into one mesh triangle or quad, using the corners of that face's
 * single trimming loop. SolveInstance reads the Brep and calls MeshBrep. It reports any error text
 * as a runtime error, but still outputs whatever MeshBrep returned. MeshBrep walks the faces in
 * index order and asks CurveCorners for the corners of each outer loop. CurveCorners finds the G1
 * breaks along the loop and scores each break with a Kink whose Angle measures how sharply the
 * loop turns there. When there are more than four breaks, it keeps only the four sharpest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;

using Rhino.Geometry;
using Rhino.DocObjects;

namespace SurfaceComponents.MeshComponents
{
    public class Component_MeshBrepSimple : GH_Component
    {
        public Component_MeshBrepSimple()
          : base("Simple Mesh", "SMesh",
              "Create a mesh that represents a Brep as simply as possible",
              "Mesh", "Util")
        { }


        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.SimpleMesh_24x24; }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary | GH_Exposure.obscure; }
        }


        public override Guid ComponentGuid
        {
            get { return new Guid("{C3F9CEA5-6FD4-4db5-959B-08CD08ED9FE1}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBrepParameter("Brep", "B", "Brep to mesh, only breps with triangle or quad faces are supported.", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Mesh", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Brep brep = null;
            if (!DA.GetData(0, ref brep))
                return;

            string error = null;
            Mesh mesh = MeshBrep(brep, ref error);

            // MeshBrep may have returned null together with a message. Either way, the result
            // still goes to the output after the error is raised.
            if (!string.IsNullOrEmpty(error))
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, error);

            DA.SetData(0, mesh);
        }

        /// <summary>
        /// Faces are handled in index order. A face with no loop, or with fewer than three corners,
        /// makes the method return null at once with errorMessage set. A face with several loops
        /// only sets errorMessage and is skipped, so the returned mesh can lack that face while
        /// errorMessage holds the last such text.
        /// </summary>
        public static Mesh MeshBrep(Brep brep, ref string errorMessage)
        {
            Mesh mesh = new Mesh();
            for (int i = 0; i <= brep.Faces.Count() - 1; i++)
            {
                BrepFace brepFace = brep.Faces[i];
                switch (brepFace.Loops.Count)
                {
                    case 0:
                        errorMessage = string.Format("Face[{0}] in the brep has no loops and cannot be meshed.", i);
                        return null;

                    case 1:
                        Curve outerCurve = brepFace.Loops[0].To3dCurve();
                        List<Point3d> corners = CurveCorners(outerCurve);
                        if (corners == null)
                        {
                            errorMessage = string.Format("Face[{0}] in the brep cannot be represented by a triangle or a quad.", i);
                            return null;
                        }
                        else
                        {
                            // Each face appends its own new vertices after those already present,
                            // so faces that share an edge do not share vertices. For example, the
                            // second triangle of a two-triangle Brep uses vertex indices 3, 4 and
                            // 5.
                            int vertexOffset = mesh.Vertices.Count;
                            switch (corners.Count)
                            {
                                // Corners arrive sorted by loop parameter, so the mesh face
                                // winding follows the direction of the loop.
                                case 3:
                                    mesh.Vertices.Add(corners[0]);
                                    mesh.Vertices.Add(corners[1]);
                                    mesh.Vertices.Add(corners[2]);
                                    mesh.Faces.AddFace(vertexOffset, vertexOffset + 1, vertexOffset + 2);
                                    break;
                                case 4:
                                    mesh.Vertices.Add(corners[0]);
                                    mesh.Vertices.Add(corners[1]);
                                    mesh.Vertices.Add(corners[2]);
                                    mesh.Vertices.Add(corners[3]);
                                    mesh.Faces.AddFace(vertexOffset, vertexOffset + 1, vertexOffset + 2, vertexOffset + 3);
                                    break;
                                default:
                                    errorMessage = string.Format("Face[{0}] in the brep did not resolve to 3 or 4 loop kinks.", i);
                                    break;

                            }
                        }
                        break;

                    default:
                        errorMessage = string.Format("Face[{0}] in the brep has more than one loop, it cannot be meshed.", i);
                        break;
                }
            }

            return mesh;
        }

        /// <summary>
        /// Returns the corner points of a loop curve in parameter order. It returns null when fewer
        /// than three G1 breaks (counting the start) are found, and it never returns more than four
        /// points.
        /// </summary>
        private static List<Point3d> CurveCorners(Curve curve)
        {
            List<Kink> kinks = new List<Kink>();
            double t0 = curve.Domain.T0;
            double t1 = curve.Domain.T1;

            // The domain start is always a candidate corner, because on a closed loop the seam can
            // sit on a corner.
            kinks.Add(new Kink(curve, t0));

            while (true)
            {
                double t = 0;
                // Each search starts at the previous break, and t0 advances every pass, so the
                // same break is not reported again.
                if (!curve.GetNextDiscontinuity(Continuity.G1_locus_continuous, t0, t1, out t))
                    break;

                t0 = t;
                // A break reported at the domain end is the seam, which the start kink already
                // stands for, so it is not added a second time.
                if (Math.Abs(t1 - t0) < 1e-32)
                    break;

                kinks.Add(new Kink(curve, t0));
            }

            if (kinks.Count < 3)
            {
                return null;
            }
            else
            {
                // With more than four kinks, sorting by Angle in descending order and cutting to
                // four keeps the sharpest turns. Re-sorting by parameter then restores their order
                // along the loop. For example, five kinks with angles 1.6, 0.1, 1.5, 1.6, 1.4 drop
                // the 0.1 one.
                if (kinks.Count > 4)
                {
                    kinks.Sort(CompareKinkAngle);
                    kinks.RemoveRange(4, kinks.Count - 4);
                    kinks.Sort(CompareKindParameter);
                }

                List<Point3d> rc = new List<Point3d>(4);
                foreach (Kink kink in kinks) { rc.Add(kink.Point); }
                return rc;
            }
        }

        /// <summary>
        /// The negation turns the ascending comparison into descending, so the largest angles come
        /// first.
        /// </summary>
        private static int CompareKinkAngle(Kink A, Kink B) { return -A.Angle.CompareTo(B.Angle); }

        private static int CompareKindParameter(Kink A, Kink B) { return A.Param.CompareTo(B.Param); }


        /// <summary>
        /// One candidate corner on a loop curve: its parameter, its point, and the turning angle
        /// between the incoming and outgoing tangents there.
        /// </summary>
        private struct Kink
        {
            public double Angle;
            public double Param;
            public Point3d Point;

            public Kink(Curve curve, double t)
            {
                Param = t;
                Point = curve.PointAt(t);
                Interval dom = curve.Domain;
                Vector3d tanA = new Vector3d();
                Vector3d tanB = new Vector3d();

                // At the seam of a closed loop there is no "before" and "after" side at a single
                // parameter. Instead, the start tangent (evaluated from above T0) is compared with
                // the end tangent (evaluated from below T1).
                if (t == dom.T0 || t == dom.T1)
                {
                    tanA = curve.DerivativeAt(curve.Domain.T0, 1, CurveEvaluationSide.Above)[1];
                    tanB = curve.DerivativeAt(curve.Domain.T1, 1, CurveEvaluationSide.Below)[1];
                }
                else
                {
                    // One-sided derivatives give the tangent just before and just after the break.
                    // These differ at a kink even where the curve has only one point.
                    tanA = curve.DerivativeAt(t, 1, CurveEvaluationSide.Below)[1];
                    tanB = curve.DerivativeAt(t, 1, CurveEvaluationSide.Above)[1];
                }

                tanA.Unitize();
                tanB.Unitize();
                Point3d qA = Point + tanA;
                Point3d qB = Point + tanB;
                // For two unit vectors at angle θ, the chord between their tips is 2·sin(θ/2), so
                // this recovers θ in the range 0 to π. Example: perpendicular tangents give a
                // chord of √2, asin(0.7071) = π/4, and Angle = π/2. Tangents that agree give 0.
                Angle = 2.0 * Math.Asin(qA.DistanceTo(qB) * 0.5);
            }
        }
    }

}
