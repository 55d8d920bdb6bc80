/*
 * Takes any mix of three angles and three edge lengths, converts angles entered in degrees to
 * radians, and passes all six values to a Trig object. Inputs that supply no data keep their NaN
 * starting value. If Validate returns any messages, they become errors and nothing is output.
 * Otherwise SolveAll runs, and each output is set only when its matching Is flag is true. The
 * degree flags are read once in BeforeSolveInstance and then used by every SolveInstance call in
 * that solution.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

using Rhino;

using System;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper;

namespace XformComponents {
    public class TriangleTrig : GH_Component {
        /// <summary>
        /// Whether each angle input is set to degrees, captured before solving begins.
        /// </summary>
        private bool _alphaDegrees;
        private bool _betaDegrees;
        private bool _gammaDegrees;

        public TriangleTrig()
            : base("Triangle Trigonometry", "Trig", "Generic triangle trigonometry", "Maths", "Trig") {
        }

        public override void CreateAttributes() {
            // Supplies custom canvas attributes of type TriangleTrigAttributes in place of the
            // default ones.
            m_attributes = new TriangleTrigAttributes(this);
        }

        protected override Bitmap Icon {
            get { return Properties.Resources.TriangleTrigonometry_24x24; }
        }

        public override GH_Exposure Exposure {
            get { return GH_Exposure.quarternary | GH_Exposure.obscure; }
        }

        public override Guid ComponentGuid {
            get { return new Guid("{92AF1A02-9B87-43A0-8C45-0CE1B81555EC}"); }
        }


        #region Inputs & Outputs
        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddAngleParameter("Alpha", "A", "Optional alpha angle", GH_ParamAccess.item);
            pManager.AddAngleParameter("Beta", "B", "Optional beta angle", GH_ParamAccess.item);
            pManager.AddAngleParameter("Gamma", "C", "Optional gamma angle", GH_ParamAccess.item);
            pManager.AddNumberParameter("P length", "P", "Optional length of P edge (opposite alpha)", GH_ParamAccess.item);
            pManager.AddNumberParameter("Q length", "Q", "Optional length of Q edge (opposite beta)", GH_ParamAccess.item);
            pManager.AddNumberParameter("R length", "R", "Optional length of R edge (opposite gamma)", GH_ParamAccess.item);

            // All six inputs are optional so that any subset can be supplied; which combinations
            // are enough is left to Trig.Validate.
            for (int i = 0; i < 6; i++) {
                pManager[i].Optional = true;
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddNumberParameter("Alpha", "A", "Optional alpha angle", GH_ParamAccess.item);
            pManager.AddNumberParameter("Beta", "B", "Optional beta angle", GH_ParamAccess.item);
            pManager.AddNumberParameter("Gamma", "C", "Optional gamma angle", GH_ParamAccess.item);
            pManager.AddNumberParameter("P length", "P", "Optional length of P edge (opposite alpha)", GH_ParamAccess.item);
            pManager.AddNumberParameter("Q length", "Q", "Optional length of Q edge (opposite beta)", GH_ParamAccess.item);
            pManager.AddNumberParameter("R length", "R", "Optional length of R edge (opposite gamma)", GH_ParamAccess.item);
        }
        #endregion

        #region Solve
        protected override void BeforeSolveInstance() {
            // AddAngleParameter registers number parameters, so this cast reads the degrees
            // setting the user chose on each angle input.
            _alphaDegrees = ((Param_Number)Params.Input[0]).UseDegrees;
            _betaDegrees = ((Param_Number)Params.Input[1]).UseDegrees;
            _gammaDegrees = ((Param_Number)Params.Input[2]).UseDegrees;
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            // Starting at NaN means that an input without data reaches Trig as NaN, because
            // GetData leaves the variable unchanged in that case.
            double alpha = double.NaN;
            double beta = double.NaN;
            double gamma = double.NaN;
            double p = double.NaN;
            double q = double.NaN;
            double r = double.NaN;

            // Convert angle input to radians. Grasshopper somehow 
            // does not do this automatically.
            if (DA.GetData(0, ref alpha) && _alphaDegrees) {
                // For example, 90 entered in degrees becomes π/2, about 1.5708.
                alpha = RhinoMath.ToRadians(alpha);
            }

            if (DA.GetData(1, ref beta) && _betaDegrees) {
                beta = RhinoMath.ToRadians(beta);
            }

            if (DA.GetData(2, ref gamma) && _gammaDegrees) {
                gamma = RhinoMath.ToRadians(gamma);
            }

            // Get edge lengths
            DA.GetData(3, ref p);
            // Lengths are passed through without any unit conversion.
            DA.GetData(4, ref q);
            DA.GetData(5, ref r);

            Trig trig = new Trig(alpha, beta, gamma, p, q, r);

            // Validate input
            string[] messages = trig.Validate();
            // Every message is reported before returning, so the user sees all input problems at
            // once.
            if (messages.Length > 0) {
                foreach (string s in messages) {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, s);
                }
                return;
            }

            // Get an answer
            trig.SolveAll();

            // Set the answer
            if (trig.IsA) {
                // An output whose flag is false gets no data in this iteration.
                DA.SetData(0, trig.A);
            }

            if (trig.IsB) {
                DA.SetData(1, trig.B);
            }

            if (trig.IsC) {
                DA.SetData(2, trig.C);
            }

            if (trig.IsP) {
                DA.SetData(3, trig.P);
            }

            if (trig.IsQ) {
                DA.SetData(4, trig.Q);
            }

            if (trig.IsR) {
                DA.SetData(5, trig.R);
            }
        }
        #endregion
    }
}
