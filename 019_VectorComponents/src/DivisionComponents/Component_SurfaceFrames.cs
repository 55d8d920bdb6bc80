/*
 * Samples a surface at evenly spaced u and v parameters and outputs a frame and the matching (u,v)
 * pair at each sample as data trees. Each u step becomes one branch, filled by the inner v loop.
 * Frames and parameters are appended in lockstep under the same path, so item k of one branch
 * matches item k of the other.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace VectorComponents.DivisionComponents
{
    public class Component_SurfaceFrames : GH_Component
    {
        #region constructor

        public Component_SurfaceFrames()
          : base("Surface Frames", "SFrames",
              "Generate a grid of {uv} frames on a surface",
              "Surface", "Util")
        {
        }

        #endregion

        #region inputs & outputs

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddSurfaceParameter("Surface", "S", "Surface to divide", GH_ParamAccess.item);
            pManager.AddIntegerParameter("U Count", "U", "Number of segments in U-direction", GH_ParamAccess.item, 10);
            pManager.AddIntegerParameter("V Count", "V", "Number of segments in V-direction", GH_ParamAccess.item, 10);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Frames", "F", "Surface Frames", GH_ParamAccess.tree);
            pManager.AddPointParameter("Parameters", "uv", "Parameter coordinates at division points", GH_ParamAccess.tree);
            pManager.HideParameter(1);
        }

        #endregion

        #region main solver

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Surface gsurf = null;
            GH_Integer gU = null, gV = null;

            if (!DA.GetData(0, ref gsurf)) return;
            if (!DA.GetData(1, ref gU)) return;
            if (!DA.GetData(2, ref gV)) return;

            if (!gU.IsValid) return;
            if (!gV.IsValid) return;

            // Zero or negative counts end the solve with no output and no message.
            int U = gU.Value; if (U <= 0) return;
            int V = gV.Value; if (V <= 0) return;

            Interval domU = gsurf.Face.Domain(0);
            Interval domV = gsurf.Face.Domain(1);

            double incrU = domU.Length / U;
            double incrV = domV.Length / V;


            // lists for data tree
            GH_Path path = new GH_Path(DA.ParameterTargetPath(0));
            // Each input surface gets its own sub-tree: input path {0} at index 2 gives {0;2}, and
            // the columns become {0;2;0}, {0;2;1}, and so on.
            path = path.AppendElement(DA.ParameterTargetIndex(0)); // offset for tree path

            GH_Structure<GH_Plane> planes = new GH_Structure<GH_Plane>();
            GH_Structure<GH_Point> params2D = new GH_Structure<GH_Point>();

            int count = -1;
            // The half-increment margin keeps the last sample at domMax despite drift from
            // repeated addition: for [0, 1] and U = 4, u runs 0, 0.25, 0.5, 0.75, 1, then 1.25
            // exceeds 1.125, giving U + 1 columns.
            for (double u = domU.Min; u <= domU.Max + (0.5 * incrU); u += incrU)
            {
                List<GH_Plane> planeList = new List<GH_Plane>();
                List<GH_Point> paramList = new List<GH_Point>();

                for (double v = domV.Min; v <= domV.Max + (0.5 * incrV); v += incrV)
                {
                    // Untrimmed input takes every sample; on trimmed input, samples failing
                    // IsPointOnFace are skipped, so branches may hold fewer than V + 1 items.
                    if (gsurf.Value.IsSurface || gsurf.IsPointOnFace(u, v)) // trim check
                    {
                        Plane frame = new Plane();

                        // A failed FrameAt drops the sample from both lists, which keeps them
                        // aligned.
                        if (gsurf.Face.FrameAt(u, v, out frame))
                        {
                            // create main data
                            planeList.Add(new GH_Plane(frame));
                            // x and y hold u and v; z stays 0.
                            paramList.Add(new GH_Point(new Point3d(u, v, 0)));
                        }                        
                    }
                }

                // append
                planes.AppendRange(planeList, path.AppendElement(++count));
                // Reuses the count pre-incremented above, so column n of both trees sits on the
                // same path.
                params2D.AppendRange(paramList, path.AppendElement(count));
            }


            // assign final output
            DA.SetDataTree(0, planes);
            DA.SetDataTree(1, params2D);
        }

        #endregion
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        #region general properties

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return global::VectorComponents.Resources.SurfaceFrames_24x24;
            }
        }

        public override Guid ComponentGuid
        {
            // Saved documents find the component by this Guid, so it must not change.
            get { return new Guid("{332378F4-ACB2-43fe-8593-ED22BFEB2721}"); }
        }

        #endregion

    }
}
