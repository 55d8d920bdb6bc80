/*
 * Cuts interlocking slits into thin boxes that cross each other, so that crossing slabs can slot
 * together. SolveInstance turns each input box into a Slab, which records the box's mid-section
 * rectangle and half-thickness. Boxes that fail keep a null in the list, so indices still match
 * input order. Each pair of slabs is then tested with Slab.Intersect. When a pair intersects, each
 * slab receives a cutter: the other slab, thickened by the gap and chopped by a plane that
 * Intersect returns. Finally each slab is rebuilt from its section and boolean-subtracted by its
 * cutters, giving one output branch per input box.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino;
using GrasshopperComp = Grasshopper.Kernel;

namespace SurfaceComponents.SolidComponents
{

    public partial class Component_BoxSlits : GrasshopperComp.GH_Component
    {
        public Component_BoxSlits() : base("Box Slits", "Slits", "Add slits to a collection of intersecting boxes", "Intersect", "Shape")
        { }
        protected override System.Drawing.Bitmap Icon => Resources.BoxSlits_24x24;
        public override GrasshopperComp.GH_Exposure Exposure => GrasshopperComp.GH_Exposure.obscure|GrasshopperComp.GH_Exposure.quarternary;
        public override Guid ComponentGuid => new Guid("{2D3B6EF3-5C26-4E2F-BCB3-8FFB9FB0F7C3}");
        protected override void RegisterInputParams(GrasshopperComp.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddBoxParameter("Boxes", "B", "Boxes to intersect", GrasshopperComp.GH_ParamAccess.list);
            pManager.AddNumberParameter("Gap", "G", "Additional gap width", GrasshopperComp.GH_ParamAccess.item, 0.0);
        }
        protected override void RegisterOutputParams(GrasshopperComp.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter("Breps", "B", "Boxes with slits", GrasshopperComp.GH_ParamAccess.tree);
            pManager.AddIntegerParameter("Topology", "T", "Slit topology", GrasshopperComp.GH_ParamAccess.tree);
        }

        protected override void SolveInstance(GrasshopperComp.IGH_DataAccess DA)
        {
            List<Box> inputBoxes = new List<Box>();
            double slitGap = 0.0;
            if (!DA.GetDataList(0, inputBoxes)) return;
            if (!DA.GetData(1, ref slitGap)) return;

            // Determine slab shapes
            List<Slab> slabs = new List<Slab>();
            for (int ii = 0; ii <= inputBoxes.Count - 1; ii++)
            {
                try
                {
                    // The Slab constructor throws ArgumentException for a degenerate box or one
                    // with no clearly thin dimension, and the catch turns that into a warning.
                    Slab slab = new Slab(ii, inputBoxes[ii]);
                    slabs.Add(slab);
                }
                catch (Exception rhexc)
                {
                    // A null placeholder keeps slabs[ii] aligned with inputBoxes[ii], so the
                    // output branch index still equals the input index; both later loops skip
                    // nulls.
                    slabs.Add(null);
                    AddRuntimeMessage(GrasshopperComp.GH_RuntimeMessageLevel.Warning, rhexc.Message);
                    continue;
                }
            }
            // Intersect
            GH_Structure<GH_Brep> breps = new GH_Structure<GH_Brep>();
            GH_Structure<GH_Integer> conns = new GH_Structure<GH_Integer>();
            var bpath = DA.ParameterTargetPath(0);
            var cpath = DA.ParameterTargetPath(1);
            // Each unordered pair is visited once because jj starts at ii + 1, so n slabs give
            // n(n-1)/2 tests; for example, 4 slabs give 6.
            for (int ii = 0; ii <= slabs.Count - 2; ii++)
            {
                for (int jj = ii + 1; jj <= slabs.Count - 1; jj++)
                {
                    Slab A = slabs[ii];
                    Slab B = slabs[jj];
                    if (A == null) continue;
                    if (B == null) continue;
                    // Test for intersection
                    Plane slicerA = new Plane();
                    Plane slicerB = new Plane();
                    // When Intersect returns true it has filled both planes. slicerB trims the
                    // cutter made from B and slicerA the cutter made from A, so each cutter is the
                    // partner slab cut by a plane, not the whole partner.
                    if (Slab.Intersect(A, B, ref slicerA, ref slicerB))
                    {
                        // A's cutter is built from B, thickened on each face by slitGap: a partner
                        // 2 units thick with a gap of 0.5 cuts a slit 3 units wide. ToBrep can
                        // return null when the chop yields nothing, and then that side gets no
                        // slit.
                        Brep cutterA = B.ToBrep(slitGap, slicerB);
                        Brep cutterB = A.ToBrep(slitGap, slicerA);
                        if (cutterA != null)
                            A.Cutters.Add(cutterA);
                        if (cutterB != null)
                            B.Cutters.Add(cutterB);
                    }
                }
            }
            // Assemble output
            for (int ii = 0; ii <= slabs.Count - 1; ii++)
            {
                // EnsurePath runs before the null check, so failed slabs still get a branch and
                // the tree keeps one branch per input box, possibly empty.
                GH_Path brepPath = bpath.AppendElement(ii);
                GH_Path connPath = cpath.AppendElement(ii);
                breps.EnsurePath(brepPath);
                conns.EnsurePath(connPath);
                Slab slab = slabs[ii];
                if (slab == null) continue;
                // Plane.Unset is not valid, so ToBrep returns the uncut box rebuilt from Section
                // and Thickness.
                Brep mainBrep = slab.ToBrep(0.0, Plane.Unset);
                if (slab.Cutters.Count > 0)
                {
                    // All cutters of this slab are subtracted in one call with the document
                    // tolerance; if the difference returns null, nothing is appended and the
                    // branch stays empty.
                    Brep[] results = Brep.CreateBooleanDifference(
                        new Brep[] { mainBrep },
                        slab.Cutters, DocumentTolerance());
                    if (results != null)
                        foreach (Brep brep in results)
                            breps.Append(new GH_Brep(brep), brepPath);
                }
                else
                {
                    breps.Append(new GH_Brep(mainBrep), brepPath);
                }
            }
            DA.SetDataTree(0, breps);
            DA.SetDataTree(1, conns);
        }

        public partial class Slab:IDisposable
        {
            public readonly int Index;
            public readonly Brep Shape;
            public readonly List<Brep> Cutters = new List<Brep>();
            public readonly PlaneSurface Surface;
            public readonly Rectangle3d Section;
            /// <summary>
            /// Half the slab's thickness along the thin axis, measured from Section's plane to
            /// either face.
            /// </summary>
            public readonly double Thickness;
            private bool m_disposed;
            public Slab(int index, Box box)
            {
                Index = index;
                // Check sanity
                if (box.X.IsSingleton)
                    throw new ArgumentException("Box is degenerate");
                if (box.Y.IsSingleton)
                    throw new ArgumentException("Box is degenerate");
                if (box.Z.IsSingleton)
                    throw new ArgumentException("Box is degenerate");

                // Recentres the box's base plane on the box centre, so each interval runs
                // symmetrically around zero; the box itself does not move.
                box.RepositionBasePlane(box.Center);
                double abslenx = Math.Abs(box.X.Length);
                double absleny = Math.Abs(box.Y.Length);
                double abslenz = Math.Abs(box.Z.Length);
                // A dimension counts as thin only when it is under 99% of both others. A 2 x 10 x
                // 10 box picks X with Thickness 1, while 9.95 x 10 x 10 or a cube falls through to
                // the exception.
                double eps = 0.99; // Test for slab criteria with 1% tolerance
                if (abslenx < eps * absleny && abslenx < eps * abslenz)
                {
                    // PointAt takes unitized parameters, so (0.5, 0, 0) is halfway along X at the
                    // minimum Y and Z. The rectangle starting there with widths Y.Length and
                    // Z.Length covers the whole mid-section.
                    Plane center = new Plane(box.PointAt(0.5, 0, 0), box.Plane.YAxis, box.Plane.ZAxis);
                    Shape = box.ToBrep();
                    Section = new Rectangle3d(center, box.Y.Length, box.Z.Length);
                    Surface = new PlaneSurface(Section.Plane, Section.X, Section.Y);
                    Thickness = 0.5 * box.X.Length;
                    return;
                }
                else if (absleny < eps * abslenx && absleny < eps * abslenz)
                {
                    Plane center = new Plane(box.PointAt(0, 0.5, 0), box.Plane.XAxis, box.Plane.ZAxis);
                    Shape = box.ToBrep();
                    Section = new Rectangle3d(center, box.X.Length, box.Z.Length);
                    Surface = new PlaneSurface(Section.Plane, Section.X, Section.Y);
                    Thickness = 0.5 * box.Y.Length;
                    return;
                }
                else if (abslenz < eps * abslenx && abslenz < eps * absleny)
                {
                    Plane center = new Plane(box.PointAt(0, 0, 0.5), box.Plane.XAxis, box.Plane.YAxis);
                    Shape = box.ToBrep();
                    Section = new Rectangle3d(center, box.X.Length, box.Y.Length);
                    Surface = new PlaneSurface(Section.Plane, Section.X, Section.Y);
                    Thickness = 0.5 * box.Z.Length;
                    return;
                }
                else
                {
                    throw new ArgumentException("Box must be a clear slab, in that one dimension is clearly shorter than the other two");
                }
            }

            /// <summary>
            /// Full space diagonal of the slab, combining section width, section height and full
            /// thickness. For example, a 10 x 10 section with Thickness 1 gives sqrt(100 + 100 +
            /// 4), about 14.28.
            /// </summary>
            public double Diagonal
            {
                get
                {
                    double sw = Section.X.Length;
                    double sh = Section.Y.Length;
                    double th = Thickness * 2.0;
                    double ssq = sw * sw + sh * sh + th * th;
                    return Math.Sqrt(ssq);
                }
            }

            /// <summary>
            /// Corners 0 to 3 are the section corners pushed back along the section normal by
            /// Thickness plus growth, and 4 to 7 the same corners pushed forward. Growth therefore
            /// widens the box only across its thickness, never within the section plane.
            /// </summary>
            public Point3d[] Corners(double growth)
            {
                Vector3d v = Section.Plane.ZAxis;
                Point3d[] corners = new Point3d[8];

                corners[0] = Section.Corner(0) - (growth + Thickness) * v;
                corners[1] = Section.Corner(1) - (growth + Thickness) * v;
                corners[2] = Section.Corner(2) - (growth + Thickness) * v;
                corners[3] = Section.Corner(3) - (growth + Thickness) * v;
                corners[4] = Section.Corner(0) + (growth + Thickness) * v;
                corners[5] = Section.Corner(1) + (growth + Thickness) * v;
                corners[6] = Section.Corner(2) + (growth + Thickness) * v;
                corners[7] = Section.Corner(3) + (growth + Thickness) * v;

                return corners;
            }

            /// <summary>
            /// Builds the slab box grown by growth and, with a valid cut plane, subtracts a square
            /// plane surface of half-size 2 x Diagonal, which crosses the whole box. It returns the
            /// first piece of the difference, or null when there is none. The subtraction uses a
            /// fixed 1e-6 tolerance, not the document tolerance.
            /// </summary>
            public Brep ToBrep(double growth, Plane cut)
            {
                Point3d[] corners = Corners(growth);
                Brep butler = Brep.CreateFromBox(corners);
                if (!cut.IsValid) return butler;
                double bigger = Diagonal * 2.0; // guarantee brep completely spans the cutter plane
                PlaneSurface cutter = new PlaneSurface(cut, 
                    new Interval(-bigger, bigger),
                    new Interval(-bigger, bigger));
                Brep[] chopped = Brep.CreateBooleanDifference(butler, cutter.ToBrep(), 1E-06);
                butler.Dispose();
                if (chopped == null) return null;
                if (chopped.Length == 0) return null;
                return chopped[0];
            }

            protected virtual void Dispose(bool disposing)
            {
                // The flag makes every Dispose call after the first do nothing.
                if (m_disposed)
                {
                    return;
                }

                m_disposed = true;
                // Disposes the section surface and every collected cutter, so a Slab must not be
                // disposed while its cutters are still needed for the boolean difference in
                // SolveInstance.
                Surface?.Dispose();
                foreach (Brep cutter in Cutters)
                    cutter?.Dispose();
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }
    }
}
