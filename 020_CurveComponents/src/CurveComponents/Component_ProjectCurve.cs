/*
 * Projects one curve onto a Brep along a direction vector, by default world Z, and outputs the
 * resulting curves as a list. A zero or invalid direction raises a warning and skips the
 * projection, and pcurves stays null when it is written out.
 */
using System;
using System.Drawing;
using Rhino.Geometry;
using Grasshopper.Kernel;

namespace CurveComponents
{
    public class Component_ProjectCurve : GH_Component
    {
        public Component_ProjectCurve()
            : base("Project", "Project",
                "Project a curve onto a Brep.",
                "Curve", "Util")
        {
        }

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Curve to project", GH_ParamAccess.item);
            pManager.AddBrepParameter("Brep", "B", "Brep to project onto", GH_ParamAccess.item);
            // The default lets the component project straight down the Z axis with no vector
            // connected.
            pManager.AddVectorParameter("Direction", "D", "Projection direction", GH_ParamAccess.item, Vector3d.ZAxis);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Projected curves", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve curve = null;
            Brep brep = null;
            Vector3d dir = Vector3d.Unset;
            if (!DA.GetData(0, ref curve)) return;
            if (!DA.GetData(1, ref brep)) return;
            if (!DA.GetData(2, ref dir)) return;

            Curve[] pcurves = null;
            // The single | evaluates both checks; either one failing skips the projection.
            if (dir.IsZero | !dir.IsValid)
            {
                base.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Projection vector is invalid");
            }
            else
            {
                // Returns an array, so one input curve can yield several projected curves,
                // computed within the document tolerance.
                pcurves = Curve.ProjectToBrep(curve, brep, dir, GH_Component.DocumentTolerance());
            }
            // After the warning branch pcurves is still null when it is set.
            DA.SetDataList(0, pcurves);
        }

        public override GH_Exposure Exposure
        {
            // The two flags are combined bitwise.
            get { return GH_Exposure.obscure | GH_Exposure.secondary; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{D7EE52FF-89B8-4d1a-8662-3E0DD391D0AF}"); }
        }

        protected override Bitmap Icon
        {
            get { return CurveComponents.Properties.Resources.Project_24x24; }
        }
    }
}
