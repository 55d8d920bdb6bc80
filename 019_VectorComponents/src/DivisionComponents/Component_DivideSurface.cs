/*
 * Component that samples a surface or Brep face on a regular grid of its parameter domain and
 * outputs points, normals and {uv} coordinates as data trees. Each u value produces one branch, so
 * a grid of U by V segments gives U+1 branches of V+1 items. Samples off the face, or with an
 * invalid point, keep their slot as nulls in all three trees, so the i-th item of a branch matches
 * across the outputs. The branch path is built from the input's target path and index, so results
 * from different input surfaces stay apart.
 */
using System;
using System.Collections.Generic;

using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using System.Drawing;

namespace VectorComponents.DivisionComponents
{
    public class Component_DivideSurface : GH_Component
    {
        public Component_DivideSurface()
          : base("Divide Surface", "SDivide", "Generate a grid of {uv} points on a surface.", "Surface", "Util")
        { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddSurfaceParameter("Surface", "S", "Surface to divide", GH_ParamAccess.item);
            pManager.AddIntegerParameter("U Count", "U", "Number of segments in {u} direction", GH_ParamAccess.item, 10);
            pManager.AddIntegerParameter("V Count", "V", "Number of segments in {v} direction", GH_ParamAccess.item, 10);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Division points", GH_ParamAccess.tree);
            pManager.AddVectorParameter("Normals", "N", "Normal vectors at division points", GH_ParamAccess.tree);
            pManager.AddPointParameter("Parameters", "uv", "Parameter coordinates at division points", GH_ParamAccess.tree);
            pManager.HideParameter(2);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Surface ghSrf = null;
            int ghUCnt = 0;
            int ghVCnt = 0;
            if (!DA.GetData(0, ref ghSrf)) return;
            if (!DA.GetData(1, ref ghUCnt)) return;
            if (!DA.GetData(2, ref ghVCnt)) return;
            // Counts of zero or less end the solve with no output on any of the three trees.
            if (ghUCnt <= 0) return;
            if (ghVCnt <= 0) return;

            var SrfDomainU = ghSrf.Face.Domain(0);
            var SrfDomainV = ghSrf.Face.Domain(1);

            // The step sizes split each domain into equal parameter intervals. For example, a
            // domain of [0,1] with U=4 gives a step of 0.25 and samples at 0, 0.25, 0.5, 0.75 and
            // 1.
            var Step_U = SrfDomainU.Length / ghUCnt;
            var Step_V = SrfDomainV.Length / ghVCnt;

            // This is the path of the surface being solved plus its index, e.g. {0} with index 2
            // becomes {0;2}. Each row then appends its u index, giving {0;2;i}.
            var boundaryPath = new GH_Path(DA.ParameterTargetPath(0));
            boundaryPath = boundaryPath.AppendElement(DA.ParameterTargetIndex(0));

            GH_Structure<GH_Point> pnts = new GH_Structure<GH_Point>();
            GH_Structure<GH_Vector> nmls = new GH_Structure<GH_Vector>();
            GH_Structure<GH_Point> uvs = new GH_Structure<GH_Point>();

            var i = -1;
            // The extra 0.1 step on the limit lets the last sample at the domain max survive
            // rounding in the repeated additions, without adding a sample past it.
            for (double u = SrfDomainU.Min; u <= SrfDomainU.Max + 0.1 * Step_U; u += Step_U)
            {
                i++;
                List<Grasshopper.Kernel.Types.GH_Point> pntsTemp = new List<Grasshopper.Kernel.Types.GH_Point>();
                List<Grasshopper.Kernel.Types.GH_Vector> nmlsTemp = new List<Grasshopper.Kernel.Types.GH_Vector>();
                List<Grasshopper.Kernel.Types.GH_Point> uvsTemp = new List<Grasshopper.Kernel.Types.GH_Point>();
                for (double v = SrfDomainV.Min; v <= SrfDomainV.Max + 0.1 * Step_V; v += Step_V)
                {
                    // Slots for points off the face are filled with nulls in all three lists
                    // instead of being skipped, so every branch has the full V+1 items.
                    if (!ghSrf.IsPointOnFace(u, v))
                        {
                            pntsTemp.Add(null);
                            nmlsTemp.Add(null);
                            uvsTemp.Add(null);
                            continue;
                        }
                    Point3d pnt = ghSrf.Face.PointAt(u, v);
                    if (!pnt.IsValid)
                    {
                        pntsTemp.Add(null);
                        nmlsTemp.Add(null);
                        uvsTemp.Add(null);
                        continue;
                    }
                        // A valid point is kept even when its normal is invalid. Only the normal
                        // slot then gets a null, which keeps the three lists the same length.
                        pntsTemp.Add(new Grasshopper.Kernel.Types.GH_Point(pnt));
                        Vector3d nml = ghSrf.Face.NormalAt(u, v);
                        if (!nml.IsValid)
                        {
                            nmlsTemp.Add(null);
                        }
                        else
                        {
                            nmlsTemp.Add(new Grasshopper.Kernel.Types.GH_Vector(nml));
                        }
                        // The {uv} output is a point whose X and Y hold u and v, with Z set to
                        // zero.
                        uvsTemp.Add(new Grasshopper.Kernel.Types.GH_Point(new Rhino.Geometry.Point3d(u, v, 0)));
                }

                // All three trees use the same branch path for row i, so a point, its normal and
                // its {uv} share both a path and an index.
                pnts.AppendRange(pntsTemp, boundaryPath.AppendElement(i));
                nmls.AppendRange(nmlsTemp, boundaryPath.AppendElement(i));
                uvs.AppendRange(uvsTemp, boundaryPath.AppendElement(i));
            }

            DA.SetDataTree(0, pnts);
            DA.SetDataTree(1, nmls);
            DA.SetDataTree(2, uvs);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }
        protected override Bitmap Icon
        {
            get
            {
                return Resources.DivideSurface_24x24;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{5106BAFC-D5D4-4983-83E7-7BE3ED07F502}"); }
        }
    }
}
