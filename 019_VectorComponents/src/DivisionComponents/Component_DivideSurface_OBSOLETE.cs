/*
 * Hidden legacy component that samples a Brep face on a regular {uv} grid and outputs flat lists
 * of points, normals and {uv} coordinates. It reads the inputs as Grasshopper wrapper types and
 * stops without output on an invalid surface or a count of zero or less. It walks u in the outer
 * loop and v in the inner one, so list order runs along v first. Samples outside the face, or with
 * an invalid point or normal, are dropped. The three lists therefore stay the same length but do
 * not keep the grid shape.
 */
using System;
using System.Collections.Generic;

using Rhino.Geometry;
using Grasshopper.Kernel;


namespace VectorComponents.DivisionComponents
{
    public class Component_DivideSurface_OBSOLETE : GH_Component
    {
        public Component_DivideSurface_OBSOLETE()
          : base("Divide Surface [OBSOLETE]", "Divide", "Generate a grid of {uv} points on a surface.", "Surface", "Util")
        { }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddSurfaceParameter("Surface", "S", "Surface to divide", GH_ParamAccess.item);
            pManager.AddIntegerParameter("U Count", "U", "Number of segments in {u} direction", GH_ParamAccess.item, 10);
            pManager.AddIntegerParameter("V Count", "V", "Number of segments in {v} direction", GH_ParamAccess.item, 10);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Division points", GH_ParamAccess.list);
            pManager.AddVectorParameter("Normals", "N", "Normal vectors at division points", GH_ParamAccess.list);
            pManager.AddPointParameter("Parameters", "uv", "Parameter coordinates at division points", GH_ParamAccess.list);
            pManager.HideParameter(2);
        }
        protected override void SolveInstance(IGH_DataAccess iData)
        {
            Grasshopper.Kernel.Types.GH_Surface ghSrf = null;
            Grasshopper.Kernel.Types.GH_Integer ghUCnt = null;
            Grasshopper.Kernel.Types.GH_Integer ghVCnt = null;
            if (!iData.GetData(0, ref ghSrf)) return;
            if (!iData.GetData(1, ref ghUCnt)) return;
            if (!iData.GetData(2, ref ghVCnt)) return;

            // Each wrapper is checked before its Face or Value is read, and counts of zero or less
            // end the solve with no output.
            if (!ghSrf.IsValid) return;
            if (!ghUCnt.IsValid) return;
            if (!ghVCnt.IsValid) return;
            if (ghUCnt.Value <= 0) return;
            if (ghVCnt.Value <= 0) return;

            Rhino.Geometry.Interval SrfDomainU = ghSrf.Face.Domain(0);
            Rhino.Geometry.Interval SrfDomainV = ghSrf.Face.Domain(1);
            // Example: a v domain of [0,2] with V=4 gives a step of 0.5 and five v samples, from 0
            // to 2.
            double Step_U = SrfDomainU.Length / ghUCnt.Value;
            double Step_V = SrfDomainV.Length / ghVCnt.Value;

            List<Grasshopper.Kernel.Types.GH_Point> pnts = new List<Grasshopper.Kernel.Types.GH_Point>();
            List<Grasshopper.Kernel.Types.GH_Vector> nmls = new List<Grasshopper.Kernel.Types.GH_Vector>();
            List<Grasshopper.Kernel.Types.GH_Point> uvs = new List<Grasshopper.Kernel.Types.GH_Point>();

            BrepFace brepFace = ghSrf.Face;

            // Adding 0.1 of a step to the limit keeps the final sample at the domain max despite
            // floating-point drift in u += Step_U.
            for (double u = SrfDomainU.Min; u <= SrfDomainU.Max + 0.1 * Step_U; u += Step_U)
            {
                for (double v = SrfDomainV.Min; v <= SrfDomainV.Max + 0.1 * Step_V; v += Step_V)
                {
                    // Only samples reported as Exterior are dropped, so samples on the trim
                    // boundary are kept.
                    if (brepFace.IsPointOnFace(u, v) == PointFaceRelation.Exterior) continue;

                    Point3d pnt = brepFace.PointAt(u, v);
                    // A point, its normal and its {uv} are added only when both the point and the
                    // normal are valid, so index k refers to the same sample in all three lists.
                    if (pnt.IsValid)
                    {
                        Vector3d nml = brepFace.NormalAt(u, v);
                        if (nml.IsValid)
                        {
                            pnts.Add(new Grasshopper.Kernel.Types.GH_Point(pnt));
                            nmls.Add(new Grasshopper.Kernel.Types.GH_Vector(nml));
                            uvs.Add(new Grasshopper.Kernel.Types.GH_Point(new Rhino.Geometry.Point3d(u, v, 0)));
                        }
                    }
                }
            }

            iData.SetDataList(0, pnts);
            iData.SetDataList(1, nmls);
            iData.SetDataList(2, uvs);
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{082976F0-C741-4df8-A1D4-89891BF8619F}"); }
        }
    }
}
