/*
 * Builds a constant-radius pipe around a rail curve and outputs the resulting breps as a list.
 * SolveInstance validates the cap choice and the radius. It then calls Brep.CreatePipe without
 * refitting the rail and, only if that returns null, calls it again with refitting, adding a
 * warning when the second attempt is the one that works.
 */
using System;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

namespace SurfaceComponents.SurfaceComponents
{
    public class Component_PipeSurface : GH_Component
    {
        public Component_PipeSurface()
          : base("Pipe", "Pipe",
              "Create a pipe surface around a rail curve.",
              "Surface", "Freeform")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Base curve", GH_ParamAccess.item);
            pManager.AddNumberParameter("Radius", "R", "Pipe radius", GH_ParamAccess.item, 1.0);
            pManager.AddIntegerParameter("Caps", "E",
                @"Specifies the type of caps (0=None, 1=Flat, 2=Round)",
                GH_ParamAccess.item, (int)PipeCapMode.None);

            // Named values give the integer input a picker of None, Flat and Round mapped to the
            // PipeCapMode numbers; the cast is checked, so nothing is added if the parameter is of
            // another type.
            Param_Integer p = pManager[2] as Param_Integer;
            if (p != null)
            {
                p.AddNamedValue("None", (int)PipeCapMode.None);
                p.AddNamedValue("Flat", (int)PipeCapMode.Flat);
                p.AddNamedValue("Round", (int)PipeCapMode.Round);
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter("Pipe", "P", "Resulting Pipe", GH_ParamAccess.list);
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Input values.
            Curve curve = null;
            double radius = 0;
            int ctype = 0;

            if (!DA.GetData(0, ref curve)) return;
            if (!DA.GetData(1, ref radius)) return;
            if (!DA.GetData(2, ref ctype)) return;
            // An out-of-range cap value is reported as an error, but the solve continues with no
            // caps instead of stopping.
            if (ctype < (int)PipeCapMode.None || ctype > (int)PipeCapMode.Round)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid cap type. Only 0, 1 and 2 are allowed");
                ctype = (int)PipeCapMode.None;
            }

            // A closed rail has no ends to cap, so caps are turned off without a message.
            if (curve.IsClosed)
                ctype = (int)PipeCapMode.None;

            // A zero or negative radius stops the solve.
            if (radius <= 0.0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid radius value");
                return;
            }

            // local tolerance for pipe function
            double localTolerance = GH_Component.DocumentTolerance();
            double localAngleTolerance = GH_Component.DocumentAngleTolerance();

            // call static CreatePipe method
            Brep[] pipe = Brep.CreatePipe(curve, radius, true, (PipeCapMode)ctype, false, localTolerance, localAngleTolerance);

            // The first attempt passes true for local blending and false for rail refitting; a
            // non-null array is output as is.
            if (pipe != null)
            {
                DA.SetDataList(0, pipe);
                return;
            }

            // The second attempt differs only in refitting the rail.
            pipe = Brep.CreatePipe(curve, radius, true, (PipeCapMode)ctype, true, localTolerance, localAngleTolerance);

            if (pipe != null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Pipe could not be created without refitting the rail curve");
                DA.SetDataList(0, pipe);
                return;
            }

            // Both attempts returned null, so nothing is output.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Pipe could not be created");
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
        public override Guid ComponentGuid { get { return new Guid("{C277F778-6FDF-4890-8F78-347EFB23C406}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Resources.Pipe_24x24; } }

    }
}
