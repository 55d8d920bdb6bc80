/*
 * Builds a brep by sweeping a profile along a rail curve without rotating the profile, and outputs
 * one brep per solve. SolveInstance converts the base input to a curve or a brep. A curve goes
 * straight to Extrude. A brep is combined with a copy of itself moved by the rail's start-to-end
 * offset, plus one swept wall per naked edge, and all of these are joined at document tolerance.
 * Extrude moves the rail it is given in place, so the rail passed in is changed by each call.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

namespace SurfaceComponents.SurfaceComponents
{
    public class Component_ExtrudeAlongCurve : GH_Component
    {
        public Component_ExtrudeAlongCurve()
          : base("Extrude Along", "ExtrCrv",
              "Extrude curves and surfaces along a curve.",
              "Surface", "Freeform")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Base", "B", "Profile curve or surface", GH_ParamAccess.item);
            pManager.AddCurveParameter("Curve", "C", "Extrusion curve", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter("Extrusion", "E", "Extrusion result", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_GeometricGoo geometry=null;
            Curve rail=null;

            if (!DA.GetData(0, ref geometry)) return;
            if (!DA.GetData(1, ref rail)) return;

            Curve crv = null;
            Brep bs = null;

            // The order is primary curve, primary brep, then the secondary conversions;
            // short-circuiting stops at the first conversion that yields a non-null result, so a
            // primary curve conversion takes precedence over a primary brep one.
            bool converted =
                (Grasshopper.Kernel.GH_Convert.ToCurve_Primary(geometry, ref crv) && crv != null) ||
                (Grasshopper.Kernel.GH_Convert.ToBrep_Primary(geometry, ref bs) && bs != null) ||
                (Grasshopper.Kernel.GH_Convert.ToCurve_Secondary(geometry, ref crv) && crv != null) ||
                (Grasshopper.Kernel.GH_Convert.ToBrep_Secondary(geometry, ref bs) && bs != null);

            if (!converted)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Only curves and breps can be extruded");
                return;
            }

            if (crv != null)
            {
                // The curve branch is checked first; if Extrude returns null, null is written to
                // the output after Extrude's own error message.
                Brep result = Extrude(crv.DuplicateCurve(), rail);
                DA.SetData(0, result);
                return;
            }

            if (bs != null)
            {
                List<Brep> parts = new List<Brep>();
                parts.Add(bs);

                Brep top = bs.DuplicateBrep();
                // The cap is the original brep shifted by the rail's chord; e.g. a rail from
                // (0,0,0) to (0,0,5) lifts the copy 5 units.
                top.Translate(rail.PointAtEnd - rail.PointAtStart);
                parts.Add(top);

                foreach (BrepEdge edge in bs.Edges)
                {
                    // Naked edges are used by a single face and form the open boundary; each one
                    // is swept into a wall running from the original brep to the moved copy.
                    if (edge.Valence == EdgeAdjacency.Naked)
                    {
                        Brep side = Extrude(edge, rail);
                        if (side != null)
                            parts.Add(side);
                    }
                }

                Brep[] joined = Brep.JoinBreps(parts, GH_Component.DocumentTolerance());
                if (joined == null || joined.Length == 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Brep failed to extrude");
                    return;
                }

                // Several pieces mean the walls and caps did not all join; the error is reported
                // but the first piece is still output.
                if (joined.Length > 1)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Brep extrusion resulted in disjoint fragment");

                DA.SetData(0, joined[0]);
            }
        }

        public Brep Extrude(Curve crv, Curve rail)
        {
            // The offset runs from the rail start to the profile start, so the sum surface begins
            // at the profile instead of at the rail's own position. Because it is measured from
            // wherever the rail currently sits, reusing one rail for several edges still aligns it
            // to each edge.
            Vector3d vec = crv.PointAtStart - rail.PointAtStart;
            rail.Translate(vec);
            SumSurface sum = SumSurface.Create(crv, rail);
            if (sum == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve extrusion failed");
                return null;
            }

            Brep extrusion = sum.ToBrep();
            // Splitting at kinks turns a kinked profile, such as a polyline, into one face per
            // smooth stretch instead of a single creased face.
            extrusion.Faces.SplitKinkyFaces();

            return extrusion;
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary | GH_Exposure.obscure; } }
        public override Guid ComponentGuid { get { return new Guid("{38A5638B-6D01-4417-BF11-976D925F8A71}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Resources.ExtrudeAlong_24x24; } }
    }
}
