/*
 * Merges all input data trees into one output tree and keeps a free input at the end: when the
 * last input gets a connection, another input is appended automatically. Inputs can also be added
 * or removed through the variable-parameter interface. After each change,
 * VariableParameterMaintenance renumbers them as "Data 1", "Data 2" and so on.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace MathComponents.MergeComponents {
    public class Component_MergeVariable : GH_Component, IGH_VariableParameterComponent {
        #region Constructor

        public Component_MergeVariable()
          : base("Merge", "Merge",
              "Merge a bunch of data streams",
              "Sets", "Tree") {
            // Subscribed once here so every change of input wiring reaches ParamSourcesChanged.
            this.Params.ParameterSourcesChanged += ParamSourcesChanged;
        }

        #endregion

        #region Descriptors

        protected override System.Drawing.Bitmap Icon {
            get { return global::MathComponents.Properties.Resources.Merge_24x24; }
        }

        public override GH_Exposure Exposure {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }

        public override Guid ComponentGuid {
            get { return new Guid("{3CADDDEF-1E2B-4c09-9390-0E8F78F7609F}"); }
        }
        #endregion

        #region RegisterInputs

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddGenericParameter("Data 1", "D1", "Data stream 1", GH_ParamAccess.tree);
            pManager.AddGenericParameter("Data 2", "D2", "Data stream 2", GH_ParamAccess.tree);
            // Applies the numbering and tree access to the two inputs just registered.
            VariableParameterMaintenance();
        }

        #endregion

        #region RegisterOutputs

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddGenericParameter("Result", "R", "Result of merge", GH_ParamAccess.tree);
        }

        #endregion

        #region Solvers

        protected override void SolveInstance(IGH_DataAccess DA) {
            // All inputs are trees, so the full merge is done on the first iteration and later
            // iterations return.
            if (DA.Iteration > 0) return;

            GH_Structure<IGH_Goo> outputStructure = new GH_Structure<IGH_Goo>();
            for (int i = 0; i <= Params.Input.Count - 1; i++) {
                GH_Structure<IGH_Goo> currentInput = null;
                if (DA.GetDataTree(i, out currentInput)) {
                    if (currentInput != null) {
                        // MergeStructure adds the input's branches to the result; branches with
                        // the same path from different inputs end up combined in one branch.
                        outputStructure.MergeStructure(currentInput);
                    }
                }
            }
            DA.SetDataTree(0, outputStructure);
        }

        private void ParamSourcesChanged(object sender, GH_ParamServerEventArgs e) {
            if (e.ParameterSide == GH_ParameterSide.Input) {
                // Only a new connection on the last input matters. With inputs D1 and D2, wiring
                // D2 appends D3, while wiring D1 or disconnecting D2 adds nothing.
                if (e.ParameterIndex == Params.Input.Count - 1) {
                    if (e.Parameter.SourceCount > 0) {
                        // The index equals the current count, so the new input goes at the end.
                        IGH_Param newParam = CreateParameter(GH_ParameterSide.Input, Params.Input.Count);
                        Params.RegisterInputParam(newParam);
                        VariableParameterMaintenance();
                        // OnParametersChanged tells Grasshopper the parameter list changed so the
                        // component layout is rebuilt.
                        Params.OnParametersChanged();
                    }
                }
            }
        }

        #endregion

        #region IGH_VariableParameterComponent Members

        public bool CanInsertParameter(GH_ParameterSide side, int index) {
            if (side == GH_ParameterSide.Input) return true;
            return false;
        }

        public bool CanRemoveParameter(GH_ParameterSide side, int index) {
            if (side == GH_ParameterSide.Output) return false;
            // Removal is refused once only one input is left.
            if (Params.Input.Count > 1) return true;
            return false;
        }

        public IGH_Param CreateParameter(GH_ParameterSide side, int index) {
            return new Param_GenericObject();
        }

        public bool DestroyParameter(GH_ParameterSide side, int index) {
            return true;
        }

        public void VariableParameterMaintenance() {
            for (int i = 0; i <= Params.Input.Count - 1; i++) {
                // Numbering is 1-based: the input at index 0 is "Data 1" with nickname "D1".
                Params.Input[i].Name = string.Format("Data {0}", i + 1);
                Params.Input[i].NickName = string.Format("D{0}", i + 1);
                Params.Input[i].Description = string.Format("Data stream {0}", i + 1);
                Params.Input[i].Optional = true;
                Params.Input[i].MutableNickName = false;
                Params.Input[i].Access = GH_ParamAccess.tree;
            }
        }
        #endregion
    }
}
