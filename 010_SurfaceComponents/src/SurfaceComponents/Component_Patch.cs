/*
 * Fits a patch surface through any mix of curves and points. SolveInstance gathers the non-null
 * curves and all the points as constraints, and clamps the span count and flexibility to usable
 * values. It derives a spacing value from the average curve length, then builds a rough seed
 * patch. A second patch starts from the seed's first face and adds trimming, flexibility and edge
 * settings; that second patch is the output.
 */
using System;
using System.Collections.Generic;

using Rhino.Geometry;

using Grasshopper.Kernel;

namespace SurfaceComponents.SurfaceComponents
{
    public class Component_Patch : GH_Component
    {
        public Component_Patch()
          : base("Patch", "Patch",
              "Create a patch surface",
              "Surface", "Freeform")
        {
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary | GH_Exposure.obscure; } }
        protected override System.Drawing.Bitmap Icon { get { return Resources.Patch_24x24; } }
        public override Guid ComponentGuid { get { return new Guid("{57B2184C-8931-4E70-9220-612EC5B3809A}"); } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curves", "C", "Curves to patch", GH_ParamAccess.list);
            pManager.AddPointParameter("Points", "P", "Points to patch", GH_ParamAccess.list);

            pManager.AddIntegerParameter("Spans", "S", "Number of spans", GH_ParamAccess.item, 20);
            pManager.AddNumberParameter("Flexibility", "F", "Patch flexibility (low number; less flexibility)", GH_ParamAccess.item, 1.0);
            pManager.AddBooleanParameter("Trim", "T", "Attempt to trim the result", GH_ParamAccess.item, true);

            pManager[0].Optional = true;  // In SolveInstance we verify that C or P has been supplied by the user.
            pManager[1].Optional = true;  // (This will ensure Patch works even if one of the two is left undefined.)
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddSurfaceParameter("Patch", "P", "Patch result", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Curve> edgecrvs = new List<Curve>();
            List<Point3d> points = new List<Point3d>();

            int spans = 0;
            double flex = 1.0;
            bool trim = true;

            DA.GetDataList(0, edgecrvs);
            DA.GetDataList(1, points);

            DA.GetData(2, ref spans);
            DA.GetData(3, ref flex);
            DA.GetData(4, ref trim);

            // check data
            List<GeometryBase> constraints = new List<GeometryBase>();
            // Null curves are skipped here and again in the length average, so both loops count
            // the same curves.
            foreach (Curve curve in edgecrvs)
            {
                if (curve == null) continue;
                constraints.Add(curve);
            }
            foreach (Point3d point in points) constraints.Add(new Point(point));

            // Both inputs are optional, so an empty constraint list is caught here.
            if (constraints.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "At least one point or curve is required for Patch");
                return;
            }

            // Fewer than two spans are raised to two with a warning, and this includes the 0 left
            // behind if the input cannot be read.
            if (spans < 2)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "At least two spans are required for patch");
                spans = 2;
            }

            // Zero or negative flexibility becomes 0.001 with a warning.
            if (flex <= 0.0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Flexibility must be a non-zero, positive value");
                flex = 0.001;
            }

            // Minimum Angle Length
            double mal = 0.0;

            // Lengths are averaged over the non-null curves only. For example, curves of length 10
            // and 30 give an average of 20, and 1% of that is 0.2. With points alone the count
            // stays 0, so the value stays 0.
            int count = 0;
            foreach (Curve curve in edgecrvs)
            {
                if (curve == null) continue;
                count++;

                mal += curve.GetLength();
            }
            
            if (count > 0) mal /= count;
            mal *= 0.01; // 1% of average length

            // All four flags default to false, so the edge-fixing array passed to CreatePatch
            // keeps no side of the starting surface fixed.
            bool[] WEIGHTS = new bool[4];

            // Create a seed
            Brep seed = Brep.CreatePatch(constraints, spans, spans, GH_Component.DocumentTolerance());

            // Create patch
            Brep patch = Brep.CreatePatch(constraints, seed.Faces[0], spans, spans, trim, false, mal, flex, 0.01, WEIGHTS, GH_Component.DocumentTolerance());
      
            // The output is the second patch. It is built from the seed's first face as starting
            // surface, with the trim flag, no tangency, the derived spacing, the flexibility and a
            // surface pull of 0.01.
            DA.SetData(0, patch);
            

        }

    }
}
