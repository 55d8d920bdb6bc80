/*
 * Scatters a requested number of points over a curve, surface, brep, box or mesh. SolveInstance
 * picks one of three nested PopulationSolver subclasses from the input's goo type. Each subclass
 * supplies the geometry's bounding box and single random points on it, drawn with the base
 * solver's seeded random helpers. The chosen solver's Populate receives the count and any
 * pre-existing points, and its result is the only output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Geometry;
using Rhino.Collections;


namespace VectorComponents.PointComponents
{
    public class Component_PopulateGeometry : GH_Component
    {
        #region Constructor
        public Component_PopulateGeometry() : base("Populate Geometry", "PopGeo", "Populate generic geometry with points", "Vector", "Grid") { }
        #endregion

        #region Auxiliaries
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.SphericalDistribution_24x24;
            }
        }

        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.secondary | GH_Exposure.obscure;
            }
        }

        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("{C8CB6A5C-2FFD-4095-BA2A-5C35015E09E4}");
            }
        }
        #endregion

        #region Registration
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            Box defaultBox = new Box(Plane.WorldXY, new Interval(0.0, 10.0), new Interval(0.0, 10.0), new Interval(0.0, 2.0));

            pManager.AddGeometryParameter("Geometry", "G", "Geometry to populate (curves, surfaces, breps and meshes only)", GH_ParamAccess.item);
            // Count defaults to 100 and Seed to 1; only the Points input may be left unconnected.
            pManager.AddIntegerParameter("Count", "N", "Number of points to add", GH_ParamAccess.item, 100);
            pManager.AddIntegerParameter("Seed", "S", "Random seed for insertion", GH_ParamAccess.item, 1);
            pManager.AddPointParameter("Points", "P", "Optional pre-existing population", GH_ParamAccess.list);
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Population", "P", "Population of inserted points", GH_ParamAccess.list);
        }
        #endregion

        #region Execution


        /// <summary>
        /// Internal subclass for implementing Curve-specific operations
        /// </summary>
        private class CurveSolver : PopulationSolver
        {
            private Curve m_curve;
            private Interval m_domain;

            public CurveSolver(Curve curve, int seed) : base(seed)
            {
                m_curve = curve;
                // The domain is read once here, and every NextPoint call draws its parameter from
                // it.
                m_domain = curve.Domain;
            }

            protected override BoundingBox BoundingBox()
            {
                // Passing true requests the accurate bounding box rather than a fast estimate.
                return m_curve.GetBoundingBox(true);
            }

            protected override Point3d NextPoint()
            {
                // Points are sampled by curve parameter, so their spacing follows the curve's
                // parameterisation rather than its arc length.
                return m_curve.PointAt(RandomNumber(m_domain.T0, m_domain.T1));
            }
        }


        /// <summary>
        /// Internal subclass for implementing Surface-specific operations
        /// </summary>
        private class BrepSolver : PopulationSolver
        {
            private Brep m_brep;
            /// <summary>
            /// These are parallel lists indexed by face: the face itself, its U and V domains, and
            /// whether it is untrimmed (IsSurface).
            /// </summary>
            private List<BrepFace> m_faces = new List<BrepFace>();
            private List<Interval> m_intU = new List<Interval>();
            private List<Interval> m_intV = new List<Interval>();
            private List<bool> m_srf = new List<bool>();

            public BrepSolver(Brep brep, int seed) : base(seed)
            {
                m_brep = brep;

                // Domains and trim flags are gathered once, so each NextPoint call only has to
                // sample.
                for (int i = 0; i <= m_brep.Faces.Count() - 1; i++)
                {
                    BrepFace bf = m_brep.Faces[i];
                    m_faces.Add(bf);
                    m_srf.Add(bf.IsSurface);
                    m_intU.Add(bf.Domain(0));
                    m_intV.Add(bf.Domain(1));
                }
            }

            protected override BoundingBox BoundingBox()
            {
                return m_brep.GetBoundingBox(true);
            }

            protected override Point3d NextPoint()
            {
                int iterations = 200;
                // The face index comes from RandomInteger over the face count, with no weighting
                // by face area.
                int index = RandomInteger(m_brep.Faces.Count());

                // i runs from 0 through 200, giving 201 samples on a face before it is swapped for
                // another.
                for (int i = 0; i <= iterations; i++)
                {
                    double s = RandomNumber(m_intU[index].T0, m_intU[index].T1);
                    double t = RandomNumber(m_intV[index].T0, m_intV[index].T1);

                    // An untrimmed face accepts any (s, t) in its domain. A trimmed face rejects a
                    // sample only when IsPointOnFace reports it as exterior, so both interior and
                    // boundary samples are accepted.
                    if (m_srf[index] == false && m_faces[index].IsPointOnFace(s, t) == PointFaceRelation.Exterior)
                    {
                        // On the last try i becomes -1, which the loop increment turns back into
                        // 0, so the newly drawn face gets a full 201 samples.
                        if (i == iterations) { i = -1; index = RandomInteger(m_brep.Faces.Count()); }
                        continue;
                    }
                    else return m_faces[index].PointAt(s, t);
                }

                // After 201 misses on one face the loop restarts with a freshly chosen face, so
                // this line is not reached in practice.
                return NextPoint();
            }
        }


        /// <summary>
        /// Internal subclass for implementing Mesh-specific operations
        /// </summary>
        private class MeshSolver : PopulationSolver
        {
            private Mesh m_mesh;
            /// <summary>
            /// Vertices are copied once into double-precision points, indexed like the mesh vertex
            /// list, so face indices A to D look them up directly.
            /// </summary>
            private Point3dList m_vert = new Point3dList();

            public MeshSolver(Mesh mesh, int seed) : base(seed)
            {
                m_mesh = mesh;

                for (int i = 0; i <= mesh.Vertices.Count() - 1; i++)
                    m_vert.Add(mesh.Vertices[i]);
            }

            protected override BoundingBox BoundingBox()
            {
                return m_mesh.GetBoundingBox(true);
            }

            protected override Point3d NextPoint()
            {
                // Faces are drawn by index with no weighting by area.
                int index = RandomInteger(m_mesh.Faces.Count());
                MeshFace mf = m_mesh.Faces[index];

                Point3d pt0, pt1, pt2;
                pt0 = pt1 = pt2 = new Point3d();

                // Quads are split along the A–C diagonal into triangles ABC and ACD, each chosen
                // with even odds.
                if (mf.IsQuad)
                {
                    if (RandomNumber() < 0.5)
                    {
                        pt0 = m_vert[mf.A];
                        pt1 = m_vert[mf.B];
                        pt2 = m_vert[mf.C];
                    }
                    else
                    {
                        pt0 = m_vert[mf.A];
                        pt1 = m_vert[mf.C];
                        pt2 = m_vert[mf.D];
                    }
                }
                else
                {
                    pt0 = m_vert[mf.A];
                    pt1 = m_vert[mf.B];
                    pt2 = m_vert[mf.C];
                }

                double t1 = RandomNumber();
                double t2 = RandomNumber();

                // Two nested linear blends give a point inside the triangle; taking the square root
                // of t2 makes the distribution uniform over the face.
                t2 = Math.Sqrt(t2);
                // Example: t1 = 0.25 gives a point a quarter of the way from pt1 to pt0; the next
                // blend keeps that point when t2 = 1 and gives pt2 when t2 = 0.
                Point3d ptP = t1 * pt0 + (1.0 - t1) * pt1;
                ptP = t2 * ptP + (1.0 - t2) * pt2;

                return ptP;
            }
        }

        /// <summary>
        /// Solver method
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Extract Grasshopper data
            IGH_GeometricGoo geometry = null;
            int count = 0;
            int seed = 0;
            List<Point3d> population = new List<Point3d>();

            // Geometry, count and seed are required. The optional point list is read without a
            // check, so population stays empty when nothing is connected.
            if (!DA.GetData(0, ref geometry))
                return;
            if (!DA.GetData(1, ref count))
                return;
            if (!DA.GetData(2, ref seed))
                return;

            DA.GetDataList(3, population);

            // A count of zero ends the solve quietly with no output, while a negative count is
            // reported as an error.
            if (count == 0)
                return;
            if (count < 0)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Count must be a positive value");
                return;
            }

            // Set Solver type
            PopulationSolver solver = null;

            // Mesh Solver
            if (geometry is GH_Mesh)
            {
                // Convert to Mesh and create Mesh Solver
                Mesh rg_mesh = null;
                // GH_Conversion.Both permits primary and secondary conversions.
                if (!GH_Convert.ToMesh(geometry, ref rg_mesh, GH_Conversion.Both))
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Mesh could not be extracted");
                    return;
                }

                solver = new MeshSolver(rg_mesh, seed);
            }


            // Brep Solver
            else if (geometry is GH_Surface || geometry is GH_Brep || geometry is GH_Box)
            {
                // Convert IGH_GeometricGoo to Brep
                Brep rg_brep = null;
                if (!GH_Convert.ToBrep(geometry, ref rg_brep, GH_Conversion.Both))
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Brep could not be extracted");
                    return;
                }

                solver = new BrepSolver(rg_brep, seed);
            }


            // Curve Solver
            else
            {
                // Any input that is not a mesh, surface, brep or box is tried as a curve, and a
                // failed conversion stops the solve with an error.
                Curve rg_crv = null;

                // Convert IGH_GeometricGoo to Curve
                if (!GH_Convert.ToCurve(geometry, ref rg_crv, GH_Conversion.Both))
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve could not be extracted");
                    return;
                }
                    
                

                // Create Curve Solver
                solver = new CurveSolver(rg_crv, seed);
            }

            // Check Solver Type
            if (solver == null)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Geometry is not of a type I can handle");
                return;
            }

            // Solve the distribution problem
            Point3dList P = solver.Populate(count, population);

            // Populate output
            DA.SetDataList(0, P);
        }
        #endregion
    }
}
