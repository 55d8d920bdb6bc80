/*
 * Splits one surface by a list of curves and outputs each resulting face as its own brep. An empty
 * curve list passes the surface through unchanged. Otherwise the face is split at a tenth of the
 * document tolerance, and every face of the split brep is duplicated separately.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;


namespace SurfaceComponents.SolidComponents
{
    public class Component_SurfaceCurveSplit : GH_Component
    {
        public Component_SurfaceCurveSplit() : base("Surface Split", "SrfSplit", "Split a surface with a bunch of curves.", "Intersect", "Physical") {}

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddSurfaceParameter("Surface", "S", "Base surface", GH_ParamAccess.item);
            pManager.AddCurveParameter("Curves", "C", "Splitting curves", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddSurfaceParameter("Fragments", "F", "Splitting fragments", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Surface surface = null;
            List<Curve> curves = new List<Curve>();
            if (!DA.GetData(0, ref surface)) return;
            if (!DA.GetDataList(1, curves)) return;
            if (curves.Count == 0)
            {
                DA.SetDataList(0, new GH_Surface[] { surface });
                return;
            }
            // The split tolerance is 0.1 x DocumentTolerance, for example 0.001 for a document
            // tolerance of 0.01. A null brep ends with a warning and no output.
            Brep brep = surface.Face.Split(curves, 0.1 * DocumentTolerance());
            if (brep == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Splitting returned no results");
                return;
            }
            List<GH_Brep> gbfaces = new List<GH_Brep>();
            for (int iface = 0; iface <= brep.Faces.Count - 1; iface++)
            {
                // DuplicateFace(false) copies each face, without its meshes, into a standalone
                // single-face brep, so the fragments share no topology with the split brep or with
                // each other.
                gbfaces.Add(new GH_Brep(brep.Faces[iface].DuplicateFace(false)));
            }
            DA.SetDataList(0, gbfaces);
        }

        public override GH_Exposure Exposure {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }
        
        public override Guid ComponentGuid => new Guid("{7DB14002-C09C-4d7b-9F80-E4E2B00DFA1D}");

        protected override System.Drawing.Bitmap Icon {
            get { return Resources.SurfaceSplit_24x24; }
        }
    }
}
