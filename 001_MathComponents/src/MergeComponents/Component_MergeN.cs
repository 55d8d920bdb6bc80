/*
 * Variable-input merge built on the IGH_VarParamComponent interface. It starts with two fixed tree
 * inputs, lets the user add or remove further inputs, and renumbers all of them after each change.
 * On the first iteration it concatenates every input's tree into the single tree output, writing
 * directly into the output's volatile data.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI;

namespace MathComponents.MergeComponents {
    public class Component_MergeN : GH_Component, IGH_VarParamComponent {
        #region Constructor

        public Component_MergeN()
          : base("Merge Multiple", "Merge",
              "Merge multiple input streams into one",
              "Sets", "Tree") {
        }

        #endregion

        #region RegisterInputs

        /// <summary>
        /// The two initial streams are optional tree inputs with fixed nicknames, matching what
        /// FixParameterFields gives later inputs.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddGenericParameter("Stream 0", "0", "Input stream #1", GH_ParamAccess.tree);
            pManager.AddGenericParameter("Stream 1", "1", "Input stream #2", GH_ParamAccess.tree);
            pManager[0].MutableNickName = false;
            pManager[1].MutableNickName = false;

            pManager[0].Optional = true;
            pManager[1].Optional = true;
        }

        #endregion

        #region RegisterOutputs

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddGenericParameter("Stream", "S", "Merged stream", GH_ParamAccess.tree);
        }

        #endregion

        protected override void SolveInstance(IGH_DataAccess DA) {
            // Tree access means one iteration holds all data, so any further iterations are
            // ignored.
            if (DA.Iteration > 0) return;

            // Output is never set through DA, so gap logic is turned off to keep the solver from
            // padding it.
            DA.DisableGapLogic();

            GH_Structure<IGH_Goo> outputStructure = (GH_Structure<IGH_Goo>)Params.Output[0].VolatileData;
            // Clearing removes the previous solution's branches before each input tree is merged
            // in input order.
            outputStructure.Clear();
            for (int i = 0; i <= Params.Input.Count - 1; i++) {
                GH_Structure<IGH_Goo> currentInput = (GH_Structure<IGH_Goo>)Params.Input[i].VolatileData;
                outputStructure.MergeStructure(currentInput);
            }
        }

        #region Context Menu

        public override GH_Exposure Exposure {
            get {
                return Grasshopper.Kernel.GH_Exposure.hidden;
            }
        }

        #endregion

        public override Guid ComponentGuid {
            get { return new Guid("{0B6C5DAC-6C93-4158-B8D1-CA3187D45F25}"); }
        }

        protected override System.Drawing.Bitmap Icon {
            get { return null; }
        }

        #region IGH_VariableParameterComponent Members

        public bool IsInputVariable {
            get { return true; }
        }

        public bool IsOutputVariable {
            get { return false; }
        }

        /// <summary>
        /// Applies the zero-based naming scheme plus optional tree access: index 3 gets nickname
        /// "3", name "Stream 3" and description "Input stream #3".
        /// </summary>
        void FixParameterFields(IGH_Param param, int index) {
            param.NickName = string.Format("{0}", index);
            param.Name = string.Format("Stream {0}", index);
            param.Description = string.Format("Input stream #{0}", index);
            param.MutableNickName = false;

            param.Optional = true;
            param.Access = GH_ParamAccess.tree;
        }

        public bool IsVariableParam(GH_VarParamEventArgs e) {
            if (e.Side == GH_VarParamSide.Output) return false;
            // Inputs 0 and 1 are fixed; only inputs from index 2 on can be added or removed, and
            // outputs never.
            if (e.Index <= 1) return false;

            return true;
        }

        public IGH_Param ConstructVariable(GH_VarParamEventArgs e) {
            if (e.Side == GH_VarParamSide.Input) {
                Param_GenericObject par = new Param_GenericObject();

                FixParameterFields(par, e.Index);
                return par;
            }

            // Output parameters are not variable, so no parameter is built for that side.
            return null;
        }

        public void ManagerConstructed(GH_VarParamSide side, GH_VariableParameterManager manager) {
            // Nothing to do here
        }

        /// <summary>
        /// After inputs are inserted or removed, every input is renamed by its new position so the
        /// numbering has no gaps. Removing input 2 of five turns the old "Stream 3" into "Stream
        /// 2".
        /// </summary>
        public void ParametersModified(GH_VarParamSide side) {
            if (side == GH_VarParamSide.Input) {
                for (int i = 0; i <= Params.Input.Count - 1; i++) {
                    FixParameterFields(Params.Input[i], i);
                }
            }
        }

        #endregion
    }
}
