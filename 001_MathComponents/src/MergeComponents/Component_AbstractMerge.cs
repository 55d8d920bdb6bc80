/*
 * Abstract base for fixed-size merge components. Each subclass supplies a list of stream names,
 * and one optional tree-access input is created per name. A single solve concatenates all input
 * trees into the output. The base marks every such component as hidden.
 */
using System;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI;

namespace MathComponents.MergeComponents {
    public abstract class Component_AbstractMerge : GH_Component {
        #region Constructor

        protected Component_AbstractMerge(string sName, string sAbbreviation, string sDescription)
          : base(sName, sAbbreviation, sDescription, "Sets", "Tree") {
        }

        /// <summary>
        /// Each entry becomes one input: "C" as the third entry yields label "Stream C", nickname
        /// "C" and description "Input stream #3". A null array registers no inputs.
        /// </summary>
        protected abstract string[] InputVariableNames { get; }

        protected abstract override System.Drawing.Bitmap Icon { get; }

        public abstract override Guid ComponentGuid { get; }

        #endregion

        #region RegisterInputs

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            string[] vars = InputVariableNames;
            if (vars != null) {
                int i = 0;
                foreach (string name in vars) {
                    i++;

                    string sLabel = string.Format("Stream {0}", name);
                    string sAbbr = name;
                    string sDescr = "Input stream #" + i;

                    pManager.AddGenericParameter(sLabel, sAbbr, sDescr, GH_ParamAccess.list);
                }

                // Make sure no input streams are left in list mode by blindly setting all input params to tree mode
                foreach (IGH_Param input in Params.Input) {
                    input.Optional = true;
                    input.Access = GH_ParamAccess.tree;
                }
            }
        }

        #endregion

        #region RegisterOutputs

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddGenericParameter("Stream", "S", "Merged stream", GH_ParamAccess.item);
        }

        #endregion

        protected override void SolveInstance(IGH_DataAccess DA) {
            // Tree-access inputs put all data in the first iteration, so the merge happens there
            // and later iterations return at once.
            if (DA.Iteration > 0) return;

            // Disabling gap logic stops the solver from padding the output for iterations that
            // call no SetData, and this method never calls SetData.
            DA.DisableGapLogic();

            // Results go straight into the output parameter's volatile data, so it is cleared to
            // drop the previous solution before each input tree is merged in order.
            GH_Structure<IGH_Goo> outputStructure = (GH_Structure<IGH_Goo>)Params.Output[0].VolatileData;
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
    }
}
