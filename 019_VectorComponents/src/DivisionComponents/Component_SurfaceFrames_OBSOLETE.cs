/*
 * Hidden legacy component that places a surface frame at each point of a regular {uv} grid on a
 * surface and outputs the frames and their {uv} coordinates as flat lists. The inputs are read as
 * wrapper types and checked for validity and positive counts before the face domains are split
 * into equal steps. Grid points are visited with u in the outer loop and v in the inner one. A
 * point is dropped when it lies off a trimmed face or when no frame can be evaluated there.
 */
using System;
using System.Collections.Generic;

using Rhino.Geometry;
using Grasshopper.Kernel;


namespace VectorComponents.DivisionComponents
{
    public class Component_SurfaceFrames_OBSOLETE : GH_Component
    {
        public Component_SurfaceFrames_OBSOLETE()
          : base("Surface Frames [OBSOLETE]", "Frames", "Generate a grid of {uv} frames on a surface", "Surface", "Util")
        { }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddSurfaceParameter("Surface", "S", "Surface to divide", GH_ParamAccess.item);
            pManager.AddIntegerParameter("U Count", "U", "Number of segments in U-direction", GH_ParamAccess.item, 10);
            pManager.AddIntegerParameter("V Count", "V", "Number of segments in V-direction", GH_ParamAccess.item, 10);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Frames", "F", "Surface Frames", GH_ParamAccess.list);
            pManager.AddPointParameter("Parameters", "uv", "Parameter coordinates at division points", GH_ParamAccess.list);
            pManager.HideParameter(1);
        }
        protected override void SolveInstance(IGH_DataAccess iData)
        {
            Grasshopper.Kernel.Types.GH_Surface ghSrf = null;
            Grasshopper.Kernel.Types.GH_Integer ghUCnt = null;
            Grasshopper.Kernel.Types.GH_Integer ghVCnt = null;
            if (!iData.GetData(0, ref ghSrf)) return;
            if (!iData.GetData(1, ref ghUCnt)) return;
            if (!iData.GetData(2, ref ghVCnt)) return;

            // Each wrapper's IsValid is checked before its value is used, and counts of zero or
            // less end the solve with no output.
            if (!ghSrf.IsValid) return;
            if (!ghUCnt.IsValid) return;
            if (!ghVCnt.IsValid) return;

            if (ghUCnt.Value <= 0) return;
            if (ghVCnt.Value <= 0) return;

            Rhino.Geometry.Interval SrfDomainU = ghSrf.Face.Domain(0);
            Rhino.Geometry.Interval SrfDomainV = ghSrf.Face.Domain(1);
            double Step_U = SrfDomainU.Length / ghUCnt.Value;
            double Step_V = SrfDomainV.Length / ghVCnt.Value;

            List<Grasshopper.Kernel.Types.GH_Plane> planes = new List<Grasshopper.Kernel.Types.GH_Plane>();
            List<Grasshopper.Kernel.Types.GH_Point> uvs = new List<Grasshopper.Kernel.Types.GH_Point>();

            // The loop limit allows half a step past the domain max, so the last sample at the max
            // is kept despite rounding. For example, a domain of [0,1] with U=4 gives u = 0, 0.25,
            // 0.5, 0.75 and 1, and the loop stops at 1.25.
            for (double u = SrfDomainU.Min; u <= SrfDomainU.Max + 0.5 * Step_U; u += Step_U)
            {
                for (double v = SrfDomainV.Min; v <= SrfDomainV.Max + 0.5 * Step_V; v += Step_V)
                {
                    // When the Brep is a single untrimmed surface, the short-circuit skips the
                    // on-face test and every grid point is evaluated.
                    if (ghSrf.Value.IsSurface || ghSrf.IsPointOnFace(u, v))
                    {
                        Rhino.Geometry.Plane frame;
                        // FrameAt reports failure through its return value. A failed sample adds
                        // nothing to either list, which keeps the frames and {uv} points paired by
                        // index.
                        if (ghSrf.Face.FrameAt(u, v, out frame))
                        {
                            planes.Add(new Grasshopper.Kernel.Types.GH_Plane(frame));
                            uvs.Add(new Grasshopper.Kernel.Types.GH_Point(new Rhino.Geometry.Point3d(u, v, 0)));
                        }
                    }
                }
            }
            iData.SetDataList(0, planes);
            iData.SetDataList(1, uvs);
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{59143F40-32F3-47c1-B9AE-1A09EB9C926B}"); }
        }
    }
}
