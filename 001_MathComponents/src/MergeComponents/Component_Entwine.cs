/*
 * Collects any number of data trees into one output tree and gives each input its own leading path
 * index. In flatten mode every input becomes a single branch {0;i}; in graft mode the input index
 * is put in front of every existing path. The FlattenInputs property switches the mode, updates
 * the Message text and renames the inputs. It is toggled from the context menu, stored on Write
 * and restored on Read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Grasshopper.Kernel;
using GH_IO.Serialization;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;

namespace MathComponents.MergeComponents {
    public class Component_Entwine : GH_Component, IGH_VariableParameterComponent {
        /// <summary>
        /// Backing field for FlattenInputs; it starts true, which is also the default Read applies.
        /// </summary>
        private bool _flatten = true;
        #region Constructor

        public Component_Entwine()
          : base("Entwine", "Entwine",
              "Flatten and combine a collection of data streams",
              "Sets", "Tree") {
            // The setter ignores an assignment equal to the current value, so the field's initial
            // true would never set Message. Going through false first makes the final true
            // assignment show "Flatten".
            FlattenInputs = false;
            FlattenInputs = true;
        }

        #endregion

        #region Descriptors

        protected override System.Drawing.Bitmap Icon {
            get { return global::MathComponents.Properties.Resources.Entwine_24x24; }
        }

        public override GH_Exposure Exposure {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }

        public override Guid ComponentGuid {
            get { return new Guid("{C9785B8E-2F30-4f90-8EE3-CCA710F82402}"); }
        }

        #endregion

        #region RegisterInputs

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddGenericParameter(string.Empty, string.Empty, string.Empty, GH_ParamAccess.tree);
            pManager.AddGenericParameter(string.Empty, string.Empty, string.Empty, GH_ParamAccess.tree);
            pManager.AddGenericParameter(string.Empty, string.Empty, string.Empty, GH_ParamAccess.tree);
            // Renames the three default inputs, registered above with empty names, to match the
            // current mode.
            VariableParameterMaintenance();
        }

        #endregion

        #region RegisterOutputs

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddGenericParameter("Result", "R", "Entwined result", GH_ParamAccess.item);
        }

        #endregion

        #region Custom components

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu) {
            ToolStripItem item = Menu_AppendItem(menu, "Flatten Inputs", Menu_FlattenClicked, true, FlattenInputs);
            item.ToolTipText = "When checked, all input data will be flattened";
        }

        /// <summary>
        /// The undo record is taken before the flip, so undoing restores the previous mode;
        /// ExpireSolution(true) then recomputes with the new layout.
        /// </summary>
        private void Menu_FlattenClicked(object sender, EventArgs e) {
            RecordUndoEvent("Flatten Inputs");
            FlattenInputs = !FlattenInputs;
            ExpireSolution(true);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer) {
            writer.SetBoolean("FlattenInputs", FlattenInputs);
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader) {
            // Files without a "FlattenInputs" entry open in flatten mode.
            FlattenInputs = true;
            if (reader.ItemExists("FlattenInputs")) {
                FlattenInputs = reader.GetBoolean("FlattenInputs");
            }
            return base.Read(reader);
        }

        public bool FlattenInputs {
            get { return _flatten; }
            set {
                if (_flatten == value) return;
                _flatten = value;

                if (_flatten) {
                    Message = "Flatten";
                } else {
                    Message = "Graft";
                }
                VariableParameterMaintenance();
            }
        }
        #endregion

        #region Solvers
        protected override void SolveInstance(IGH_DataAccess DA) {
            // All inputs use tree access, so the entire result is built on the first iteration and
            // later ones return at once.
            if (DA.Iteration > 0) return;

            GH_Structure<IGH_Goo> outputStructure = new GH_Structure<IGH_Goo>();
            if (FlattenInputs) {
                for (int i = 0; i <= Params.Input.Count - 1; i++) {
                    GH_Structure<IGH_Goo> currentInput = null;
                    // An input without data makes GetDataTree return false and is skipped, leaving
                    // no branch for its index.
                    if (DA.GetDataTree(i, out currentInput)) {
                        // Example: input 1 holding branch {0} with 3 items and branch {1} with 2
                        // items becomes one branch {0;1} of 5 items.
                        outputStructure.AppendRange(currentInput.FlattenData(), new GH_Path(0, i));
                    }
                }
            } else {
                for (int i = 0; i <= Params.Input.Count - 1; i++) {
                    GH_Structure<IGH_Goo> currentInput = null;
                    if (DA.GetDataTree(i, out currentInput)) {
                        for (int j = 0; j <= currentInput.PathCount - 1; j++) {
                            GH_Path currentPath = currentInput.Paths[j];
                            // The input index becomes the first path element, so path {0;3} of
                            // input 2 turns into {2;0;3}, and branches from different inputs
                            // cannot collide.
                            currentPath = currentPath.PrependElement(i);
                            List<IGH_Goo> currentBranch = currentInput.Branches[j];
                            outputStructure.AppendRange(currentBranch, currentPath);
                        }
                    }
                }
            }
            DA.SetDataTree(0, outputStructure);
        }
        #endregion

        #region IGH_VariableParameterComponent Members
        public bool CanInsertParameter(GH_ParameterSide side, int index) {
            if (side == GH_ParameterSide.Output) return false;
            return true;
        }

        public bool CanRemoveParameter(GH_ParameterSide side, int index) {
            if (side == GH_ParameterSide.Output) return false;
            // At least one input always remains.
            if (Params.Input.Count < 2) return false;
            return true;
        }

        public IGH_Param CreateParameter(GH_ParameterSide side, int index) {
            return new Param_GenericObject();
        }

        public bool DestroyParameter(GH_ParameterSide side, int index) {
            return true;
        }

        /// <summary>
        /// Names each input after the path its data receives. In flatten mode input 2 is "Branch
        /// {0;2}" with nickname "{0;2}"; in graft mode it is "Branch {2;x}" with nickname "{2;x}".
        /// Doubled braces in the format strings produce literal braces.
        /// </summary>
        public void VariableParameterMaintenance() {
            for (int i = 0; i <= Params.Input.Count - 1; i++) {
                if (FlattenInputs) {
                    Params.Input[i].Name = string.Format("Branch {{0;{0}}}", i);
                    Params.Input[i].NickName = string.Format("{{0;{0}}}", i);
                } else {
                    Params.Input[i].Name = string.Format("Branch {{{0};x}}", i);
                    Params.Input[i].NickName = string.Format("{{{0};x}}", i);
                }
                Params.Input[i].Description = "Data to entwine";
                // Optional inputs let the component solve with unconnected streams, and fixed
                // nicknames keep the labels in step with the path scheme.
                Params.Input[i].Optional = true;
                Params.Input[i].MutableNickName = false;
                Params.Input[i].Access = GH_ParamAccess.tree;
            }
        }
        #endregion
    }
}
