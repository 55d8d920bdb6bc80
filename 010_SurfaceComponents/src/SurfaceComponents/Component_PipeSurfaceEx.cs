/*
 * Builds a pipe whose radius varies along a rail curve, from paired lists of curve parameters and
 * radii. SolveInstance checks the cap type, list sizes and pairing, then converts each parameter
 * from the curve's domain to a fraction between the domain ends. It calls Brep.CreatePipe with
 * both lists, first without refitting the rail and then with refitting, and warns if only the
 * refit attempt succeeds.
 */
using System;
using System.Collections.Generic;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

namespace SurfaceComponents.SurfaceComponents
{
    public class Component_PipeSurfaceEx : GH_Component
    {
        public Component_PipeSurfaceEx()
          : base("Pipe Variable", "VPipe",
              "Create a pipe surface with variable radii around a rail curve.",
              "Surface", "Freeform")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Base curve", GH_ParamAccess.item);
            pManager.AddNumberParameter("Parameters", "t", @"Curve parameters for radii", GH_ParamAccess.list);
            pManager.AddNumberParameter("Radii", "R", @"A list of radii for every defined parameter", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Caps", "E",
                @"Specifies the type of caps (0=None, 1=Flat, 2=Round)",
                GH_ParamAccess.item, (int)PipeCapMode.None);

            // Named values give the integer input a picker of None, Flat and Round mapped to the
            // PipeCapMode numbers.
            Param_Integer p = pManager[3] as Param_Integer;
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
            List<double> parameters = new List<double>();
            List<double> radii = new List<double>();
            int ctype = 0;

            if (!DA.GetData(0, ref curve)) return;
            if (!DA.GetDataList(1, parameters)) return;
            if (!DA.GetDataList(2, radii)) return;
            if (!DA.GetData(3, ref ctype)) return;
            // An out-of-range cap value is reported as an error, but the solve continues with no
            // caps.
            if (ctype < (int)PipeCapMode.None || ctype > (int)PipeCapMode.Round)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid cap type. Only 0, 1 and 2 are allowed");
                ctype = (int)PipeCapMode.None;
            }

            // A closed rail has no ends to cap, so caps are turned off without a message.
            if (curve.IsClosed)
                ctype = (int)PipeCapMode.None;

            // An empty parameter list ends the solve without a message.
            if (parameters.Count == 0)
            {
                return;
            }

            // Each parameter pairs with the radius at the same index, so the two counts must
            // match.
            if (parameters.Count != radii.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must supply equal amounts of parameters and radii");
                return;
            }

            // Convert the supplied curve parameters to normalized form.
            Interval dom = curve.Domain;
            // The list is overwritten in place with normalized values. For example, domain [2, 6]
            // and t = 3 give (3 − 2) / 4 = 0.25, the form passed to CreatePipe below.
            for (int i = 0; i <= parameters.Count - 1; i++)
            {
                parameters[i] = dom.NormalizedParameterAt(parameters[i]);
            }

            // local tolerance for pipe function
            double localTolerance = GH_Component.DocumentTolerance();
            double localAngleTolerance = GH_Component.DocumentAngleTolerance();

            // call static CreatePipe method
            Brep[] pipe = Brep.CreatePipe(curve, parameters, radii, true, (PipeCapMode)ctype, false, localTolerance, localAngleTolerance);

            // The first attempt uses local blending and leaves the rail as given; a non-null array
            // is output as is.
            if (pipe != null)
            {
                DA.SetDataList(0, pipe);
                return;
            }

            // The second attempt differs only in refitting the rail.
            pipe = Brep.CreatePipe(curve, parameters, radii, true, (PipeCapMode)ctype, true, localTolerance, localAngleTolerance);

            if (pipe != null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Pipe could not be created without refitting the rail curve");
                DA.SetDataList(0, pipe);
                return;
            }

            // Both attempts returned null, so nothing is output.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Pipe could not be created");
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.quinary | GH_Exposure.obscure; } }
        public override Guid ComponentGuid { get { return new Guid("{888F9C3C-F1E1-4344-94B0-5EE6A45AEE11}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Resources.PipeVariable_24x24; } }

    }
}
