/*
 * Grasshopper components that filter or redistribute list data. They cull items by frequency, by a
 * repeating Boolean mask or by index; sift items across a variable number of outputs by a
 * repeating integer pattern; pick the first non-null input; or randomly drop a given number of
 * items. Most read their inputs in SolveInstance, return without output when the list is missing
 * or empty, build a new list, and write it to output 0. The sift and combine components let users
 * add and remove parameters, and rely on VariableParameterMaintenance to rename and configure them
 * after registration and after each edit. The classes share no state.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace MathComponents.ArrayComponents
{
    /// <summary>
    /// Component for culling every Nneth item in a list
    /// </summary>
    public class Component_CullNthItem : GH_Component, IGH_InitCodeAware
    {
        public Component_CullNthItem() :
            base("Cull Nth", "CullN", "Cull (remove) every Nth element in a list.", "Sets", "Sequence")
        { }

        #region InitCodeAware interface

        /// <summary>
        /// Init code typed when the component is placed goes to input 1, the cull frequency N, not
        /// to the list.
        /// </summary>
        public void SetInitCode(string code)
        {
            AssignInitCodeToInputParameter(1, code);
        }

        #endregion

        #region component overrides

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("List", "L", "List to cull", GH_ParamAccess.list);
            // A default of 2 means an unconnected N removes every second item.
            pManager.AddIntegerParameter("Cull frequency", "N", "Cull frequency", GH_ParamAccess.item, 2);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("List", "L", "Culled list", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // INPUT //
            int N = 0;
            // Returns before the list is read when N cannot be collected, so no output is set.
            if(!DA.GetData(1, ref N)) { return; }
            // The modulo test below needs N of at least 2. N of 1 would remove every item, and N
            // of 0 would divide by zero.
            if (N < 2)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Frequency must be at least 2");
                return;
            }
            List<IGH_Goo> dataList = new List<IGH_Goo>();
            if(!DA.GetDataList(0, dataList)) { return; }
            // An empty list returns without setting output, so the output stays empty rather than
            // holding an empty list.
            if(dataList.Count == 0) { return; }

            // PROCESSING //
            List<IGH_Goo> result = new List<IGH_Goo>();

            // (remove every Nth element in the list)
            for(int i = 0; i <= dataList.Count - 1; i++)
            {
                if((i + 1) % N != 0)
                { result.Add(dataList[i]); }
            }

            // OUTPUT //
            DA.SetDataList(0, result);
        }

        /// <summary>
        /// This component is a legacy component (it is the 'trimmed' version f the newer 
        /// Cull Pattern component) and does not need to be flattened
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary | GH_Exposure.obscure; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.CullNth_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{932B9817-FCC6-4ac3-B5FD-C0E8EEADC53F}"); }
        }

        protected override string HelpDescription
        {
            get {
                // The example text must stay in step with the loop above: frequency 3 removes the
                // third, sixth, ninth and twelfth letters.
                return Description +
                    " Culling starts at {frequency - 1}. If you need to offset the cull frequency " +
                    "you should consider using a [Cull Pattern] component. <BR><BR>" + Environment.NewLine +
                    "An example of a Cull N operation. Input: <BR><BR>" + Environment.NewLine + 
                    "List = {<i>A, B, C, D, E, F, G, H, I, J, K, L, M, N</i>} <BR>" + Environment.NewLine +
                    "Frequency = 3<BR><BR>" + Environment.NewLine +
                    "Output:<BR><BR>" + Environment.NewLine +
                    "List = {<i>A, B, D, E, G, H, J, K, M, N</i>}";
            }
        }
        #endregion
    }

    /// <summary>
    /// Component for culling a sequence of items according to a sequence of bits
    /// </summary>
    public class Component_CullPattern : GH_Component
    {
        public Component_CullPattern() :
            base("Cull Pattern", "Cull", "Cull (remove) elements in a list using a repeating bit mask.", "Sets", "Sequence")
        { }

        #region component overrides

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("List", "L", "List to cull", GH_ParamAccess.list);
            // The persistent data set right after this gives an unconnected pattern of false,
            // false, true, true, which culls the first two of every four items.
            pManager.AddBooleanParameter("Cull Pattern", "P", "Culling pattern", GH_ParamAccess.list);

            (Params.Input[1] as Param_Boolean).SetPersistentData(
                false,
                false,
                true,
                true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("List", "L", "Culled list", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // INPUT //
            List<IGH_Goo> dataList = new List<IGH_Goo>();
            List<bool> pattern = new List<bool>();

            if (!DA.GetDataList(0, dataList)) { return; }
            if (!DA.GetDataList(1, pattern)) { return; }
            // Both counts are plain property reads, so the non-short-circuit | is harmless. An
            // empty pattern must be stopped here because pattern[0] is read on the first pass.
            if (dataList.Count == 0 | pattern.Count == 0) { return; }

            // PROCESSING //
            int bitCounter = 0;
            List<IGH_Goo> processedData = new List<IGH_Goo>();
            for (int i = 0; i <= dataList.Count - 1; i++)
            {
                // True keeps the item and false culls it.
                if (pattern[bitCounter])
                { processedData.Add(dataList[i]); }
                // bitCounter walks the mask and resets to 0 after its last bit, so a mask shorter
                // than the list repeats. With True, True, False, False over A to N, positions 0,
                // 1, 4, 5, 8, 9, 12 and 13 are kept: A, B, E, F, I, J, M, N.
                bitCounter++;
                if (bitCounter >= pattern.Count)
                { bitCounter = 0; }
            }

            // OUTPUT //
            DA.SetDataList(0, processedData);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.CullPattern_24x24; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{008E9A6F-478A-4813-8C8A-546273BC3A6B}"); }
        }

        protected override string HelpDescription
        {
            get { 
                // The example matches the loop: the mask repeats every four items and only True
                // positions survive.
                return Description +
                    " The bit mask is defined as a list of Boolean values. The bit mask is repeated " + 
                    "until all elements in the data list have been evaluated. <BR><BR>" + Environment.NewLine +
                    "An example of a Cull Pattern operation. Input: <BR><BR>" + Environment.NewLine +
                    "List = {<i>A, B, C, D, E, F, G, H, I, J, K, L, M, N</i>} <BR>" + Environment.NewLine +
                    "Pattern = {<i>True, True, False, False</i>}<BR><BR>" + Environment.NewLine +
                    "Output:<BR><BR>" + Environment.NewLine + 
                    "List = {<i>A, B, E, F, I, J, M, N</i>}";
            }
        }
        #endregion
    }

    /// <summary>
    /// Component for culling single items from a list by index
    /// </summary>
    public class Component_CullIndex_OBSOLETE : GH_Component
    {
        public Component_CullIndex_OBSOLETE() :
            base("Cull Index", "Cull i", "Cull (remove) indexed elements from a list.", "Sets", "Sequence")
        { }

        #region component overrides

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("List", "L", "List to cull", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Indices", "I", "Culling indices", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("List", "L", "Culled list", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // INPUT //
            List<IGH_Goo> dataList = new List<IGH_Goo>();
            // Indices are read as GH_Integer wrappers, so the comparison below uses .Value.
            List<GH_Integer> indices = new List<GH_Integer>();

            if (!DA.GetDataList(0, dataList)) { return; }
            if (!DA.GetDataList(1, indices)) { return; }
            if (dataList.Count == 0) { return; }
            // With no indices, the input list passes through unchanged instead of being rebuilt.
            if (indices.Count == 0) { DA.SetDataList(0, dataList); return; }

            // PROCESSING //
            List<IGH_Goo> processedData = new List<IGH_Goo>(dataList.Count);
            // Each position is compared with every index, which costs list length times index
            // count. Negative or too-large indices never equal a position, so they remove nothing.
            // Duplicate indices stop at the first match.
            for (int i = 0; i <= dataList.Count - 1; i++)
            {
                bool isValid = true;
                for (int j = 0; j <= indices.Count - 1; j++)
                {
                    if (i == indices[j].Value)
                    {
                        isValid = false;
                        break;
                    }
                }
                if (isValid)
                { processedData.Add(dataList[i]); }
            }

            // OUTPUT //
            DA.SetDataList(0, processedData);
        }

        public override GH_Exposure Exposure
        {
            // Hidden exposure keeps this component out of the toolbar. Files that still contain it
            // keep loading through its Guid.
            get { return GH_Exposure.hidden; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.CullIndex_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{6568E019-F59C-4984-84D6-96BD5BFBE9E7}"); }
        }
        #endregion
    }

    /// <summary>
    /// Component for culling single items from a list by index
    /// </summary>
    public class Component_CullIndex : GH_Component, IGH_InitCodeAware
    {
        public Component_CullIndex() :
            base("Cull Index", "Cull i", "Cull (remove) indexed elements from a list.", "Sets", "Sequence")
        { }

        #region InitCodeAware interface

        public void SetInitCode(string code)
        {
            // Init code is assigned to input 1, the indices list, not to the data list.
            AssignInitCodeToInputParameter(1, code);
        }

        #endregion

        #region component overrides

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("List", "L", "List to cull", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Indices", "I", "Culling indices", GH_ParamAccess.list);
            // Wrap defaults to true, so out-of-range indices are folded into the list range unless
            // the user turns it off.
            pManager.AddBooleanParameter("Wrap", "W", "Wrap indices to list range", GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("List", "L", "Culled list", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // INPUT //
            List<IGH_Goo> dataList = new List<IGH_Goo>();
            List<int> indices = new List<int>();
            bool wrap = false;

            if (!DA.GetDataList(0, dataList)) { return; }
            if (!DA.GetDataList(1, indices)) { return; }
            // Wrap is read before the empty checks, so a missing Wrap value stops the solve even
            // when the indices are empty.
            if (!DA.GetData(2, ref wrap)) { return; }
            if (dataList.Count == 0) { return; }
            // With no indices, the input list passes through unchanged.
            if (indices.Count == 0) { DA.SetDataList(0, dataList); return; }

            // PROCESSING //
            SortedList<int, bool> shadow = new SortedList<int, bool>();
            // The shadow SortedList works as a set of positions to remove. Only its keys are read;
            // the true values carry nothing.
            for (int i = 0; i <= indices.Count - 1; i++)
            {
                int index = indices[i];
                // Only indices outside 0 to Count-1 are changed. When Wrap is on,
                // GH_MathUtil.WrapInteger maps them back into the list range using the list
                // length.
                if (index < 0 || index >= dataList.Count)
                {
                    if (wrap)
                    {
                        index = GH_MathUtil.WrapInteger(index, dataList.Count);
                    }
                    else
                    {
                        // With Wrap off, the out-of-range index is still added to the set below.
                        // It matches no position in the second loop, so apart from the warning it
                        // has no effect.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Culling index is out of range");
                    }
                }

                // This check is required because SortedList.Add throws on a duplicate key. It also
                // covers two indices that wrap to the same position.
                if (shadow.ContainsKey(index)) { continue; }
                shadow.Add(index, true);
            }

            List<IGH_Goo> processedData = new List<IGH_Goo>(dataList.Count);
            // Each position is kept unless its index is in the set. The result keeps the original
            // order.
            for (int i = 0; i <= dataList.Count - 1; i++)
            {
                if (shadow.ContainsKey(i)) { continue; }
                processedData.Add(dataList[i]);
            }

            // OUTPUT //
            DA.SetDataList(0, processedData);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.CullIndex_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{501AECBB-C191-4d13-83D6-7EE32445AC50}"); }
        }
        #endregion
    }

    /// <summary>
    /// Component for splitting a list of data into subsets
    /// </summary>
    public class Component_SiftPattern : GH_Component, IGH_VariableParameterComponent
    {
        public Component_SiftPattern() :
            base("Sift Pattern", "Sift", "Sift elements in a list using a repeating index pattern.", "Sets", "List")
        { }

        #region component overrides

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("List", "L", "List to sift", GH_ParamAccess.list);
            // The persistent data set right after this gives an unconnected pattern of 0, 0, 1, 1:
            // the first two of every four items go to output 0 and the next two go to output 1.
            pManager.AddIntegerParameter("Sift Pattern", "P", "Sifting pattern", GH_ParamAccess.list);

            (Params.Input[1] as Param_Integer).SetPersistentData(0, 0, 1, 1);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Both outputs start unnamed and with item access. VariableParameterMaintenance,
            // called next, names them and switches them to list access.
            pManager.AddGenericParameter(String.Empty, String.Empty, String.Empty, GH_ParamAccess.item);
            pManager.AddGenericParameter(String.Empty, String.Empty, String.Empty, GH_ParamAccess.item);

            VariableParameterMaintenance();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // INPUT //
            List<IGH_Goo> data = new List<IGH_Goo>();
            List<int> pattern = new List<int>();

            if (!DA.GetDataList(0, data)) { return; }
            if (!DA.GetDataList(1, pattern)) { return; }
            // An empty pattern must stop here, because pattern[0] is read for the first item.
            if (data.Count == 0 || pattern.Count == 0) { return; }

            // PROCESSING //
            // (create shadow data buffers)
            List<List<IGH_Goo>> shadow = new List<List<IGH_Goo>>();
            // Builds one buffer per output, each as long as the data and prefilled with null.
            // Every output therefore has the input's length, and an item keeps its index in
            // whichever output receives it.
            for (int i = 0; i <= Params.Output.Count - 1; i++)
            {
                List<IGH_Goo> branch = new List<IGH_Goo>();
                for (int j = 0; j <= data.Count - 1; j++)
                { branch.Add(null); }
                shadow.Add(branch);
            }

            // (process data)
            int pi = 0;
            for (int i = 0; i <= data.Count - 1; i++)
            {
                // pi cycles through the pattern independently of i and resets to 0 after the last
                // entry, so a short pattern repeats across the data.
                int index = pattern[pi];
                pi++;
                if (pi >= pattern.Count)
                { pi = 0; }

                // A negative or too-high index sends the item to no output and records a message,
                // and the loop goes on. The item's slot stays null in every buffer. For example,
                // with two outputs and pattern 0, 1 over A to E, output 0 gets A, null, C, null, E
                // and output 1 gets null, B, null, D, null.
                if (index < 0)
                { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Filter index must be equal to or higher than zero"); }
                else if (index >= shadow.Count)
                { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, String.Format("Filter index {0} is too high, data will be discarded entirely", index)); }
                else
                { shadow[index][i] = data[i]; }
            }

            // OUTPUT //
            for (int i = 0; i <= Params.Output.Count - 1; i++)
            { DA.SetDataList(i, shadow[i]); }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.SiftPattern_24x24; }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{3249222F-F536-467a-89F4-F0353FBA455A}"); }
        }
        #endregion

        #region IGH_VariableParameterComponent interface

        /// <summary>
        /// Users may add outputs (more sift targets) but never inputs, since the list and pattern
        /// inputs are fixed.
        /// </summary>
        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            if (side == GH_ParameterSide.Input)
            { return false; }
            return true;
        }

        /// <summary>
        /// Removal is refused on the input side and whenever only one output remains, so at least
        /// one output always exists.
        /// </summary>
        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            if (side == GH_ParameterSide.Input)
            { return false; }
            if (Params.Output.Count < 2)
            { return false; }
            return true;
        }

        /// <summary>
        /// New outputs are plain generic parameters. Their name, access and nickname are set
        /// afterwards by VariableParameterMaintenance.
        /// </summary>
        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            return new Param_GenericObject();
        }

        /// <summary>
        /// Returning true allows the removal with no cleanup, since the component keeps no
        /// per-output state.
        /// </summary>
        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            return true;
        }

        /// <summary>
        /// Runs after registration and after parameters are added or removed. It renumbers every
        /// output so nickname i always equals the pattern value that fills it.
        /// </summary>
        public void VariableParameterMaintenance()
        {
            for (int i = 0; i <= Params.Output.Count - 1; i++)
            {
                IGH_Param p = Params.Output[i];
                // Outputs may be created with item access (registration or CreateParameter), so
                // list access is forced here to match the SetDataList calls in SolveInstance.
                p.Access = GH_ParamAccess.list;

                // Nicknames are locked because they must show the sift index.
                p.MutableNickName = false;
                p.NickName = String.Format("{0}", i);
                p.Name = String.Format("Output {0}", i);
                p.Description = String.Format("Output for sift index {0}", i);
            }
        }
        #endregion
    }
    /// <summary>
    /// Component for merging data
    /// </summary>
    public class Component_CombineNonNulls : GH_Component, IGH_VariableParameterComponent
    {
        public Component_CombineNonNulls() :
            base("Combine Data", "Combine","Combine non-null items out of several inputs", "Sets", "List")
        { }

        #region component implementation
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.MergeValid_24x24;
            }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{E7C80FF6-0299-4303-BE36-3080977C14A1}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Starts with two unnamed item inputs. VariableParameterMaintenance, called next,
            // numbers them and makes them optional.
            pManager.AddGenericParameter(String.Empty, String.Empty, String.Empty, GH_ParamAccess.item);
            pManager.AddGenericParameter(String.Empty, String.Empty, String.Empty, GH_ParamAccess.item);

            VariableParameterMaintenance();
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The index output is -1 when no input held data.
            pManager.AddGenericParameter("Result", "R", "Resulting data with as few nulls as possible", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Index", "I", "Index of input that was copied into result", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // loop over wildcard inputs
            for (int i = 0; i <= Params.Input.Count - 1; i++)
            {
                // Scans inputs in order and stops at the first non-null item. With inputs null, 5
                // and 7, the result is 5 and the index is 1.
                IGH_Goo goo = null;

                // The return value is not checked. An unconnected or empty optional input leaves
                // goo as null, and the loop skips it.
                DA.GetData(i, ref goo);

                if(goo == null)
                {
                    continue;
                }

                // The result and its input index are set together, then the method returns so
                // later inputs are ignored.
                DA.SetData(0, goo);
                DA.SetData(1, i);
                return;
            }

            // if we make it here we failed to find a non-null object so let's set nulls
            DA.SetData(0, null);
            // Reached only when every input was null. Null and -1 let downstream components detect
            // that nothing was found.
            DA.SetData(1, -1);
        }
        #endregion

        #region IGH_VariableParameterComponent interface

        /// <summary>
        /// This mirrors the sift component with the sides swapped: inputs can be added but outputs
        /// cannot.
        /// </summary>
        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            if (side == GH_ParameterSide.Output)
            { return false; }
            return true;
        }

        /// <summary>
        /// Keeps at least one input and never removes outputs.
        /// </summary>
        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            if (side == GH_ParameterSide.Output)
            { return false; }
            if (Params.Input.Count < 2)
            { return false; }
            return true;
        }

        /// <summary>
        /// New inputs are generic parameters. Their naming and the Optional flag come from
        /// VariableParameterMaintenance.
        /// </summary>
        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            return new Param_GenericObject();
        }

        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            return true;
        }

        /// <summary>
        /// Renumbers all inputs after any insertion or removal, so input i shows nickname i and the
        /// index output refers to it.
        /// </summary>
        public void VariableParameterMaintenance()
        {
            for (int i = 0; i <= Params.Input.Count - 1; i++)
            {
                IGH_Param p = Params.Input[i];
                p.MutableNickName = false;
                p.NickName = String.Format("{0}", i);
                p.Name = String.Format("Input {0}", i);
                p.Description = "Data to combine";
                // Inputs are optional so that unconnected ones do not keep the component from
                // solving; the null skip in SolveInstance handles them.
                p.Optional = true;
            }
        }
        #endregion
    }

    /// <summary>
    /// Remove (scramble) a list
    /// </summary>
    public class Component_RandomReduce : GH_Component, IGH_InitCodeAware
    {
        /// <summary>
        /// Component constructor
        /// </summary>
        public Component_RandomReduce() :
            base("Random Reduce", "Reduce",
                "Randomly remove N items from a list",
                "Sets", "Sequence")
        { }

        #region InitCodeAware interface

        public void SetInitCode(string code)
        {
            // Init code goes to input 1, the reduction count.
            AssignInitCodeToInputParameter(1, code);
        }

        #endregion

        /// <summary>
        /// Exposure override allows us to decide where 
        /// to expose this component
        /// </summary>
        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.primary | GH_Exposure.obscure;
            }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.RandomReduce_24x24;
            }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{455925FD-23FF-4e57-A0E7-913A4165E659}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("List", "L", "List to reduce", GH_ParamAccess.list);
            // The reduction count has no default, so the component produces nothing until it is
            // supplied.
            pManager.AddIntegerParameter("Reduction", "R", "Number of items to remove", GH_ParamAccess.item);
            // Seed defaults to 1. The same seed, list length and reduction always give the same
            // selection.
            pManager.AddIntegerParameter("Seed", "S", "Random Generator Seed value", GH_ParamAccess.item, 1);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("List", "L", "Reduced list", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // INPUT //
            List<IGH_Goo> dataList = new List<IGH_Goo>();
            int reductionNo = 0;
            int seed = 0;

            if (!DA.GetDataList(0, dataList)) { return; }
            // Seed and reduction are read before the empty and trivial checks. Either one missing
            // stops the solve without output.
            if (!DA.GetData(1, ref reductionNo)) { return; }
            if (!DA.GetData(2, ref seed)) { return; }

            // (trivial cases)
            if (reductionNo < 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Reduction number cannot be negative");
                return;
            }
            // A reduction of 0 passes the list through unchanged, without touching the random
            // generator.
            if (reductionNo == 0)
            {
                DA.SetDataList(0, dataList);
                return;
            }
            // This is the number of items that survive. For example, 10 items with reduction 3
            // keep 7. If the reduction reaches or exceeds the list length, the method returns with
            // no output.
            int targetCount = dataList.Count - reductionNo;
            if (targetCount <= 0)
            { return; }

            // PROCESSING //
            // (prepare randomisation)
            Random r = new Random(seed);

            // (generate random parameters)
            int[] SortKey = null;
            int[] values = null;
            // Each position gets a random sort key, and values holds the original positions.
            // Array.Sort(keys, items) reorders values alongside the keys, which shuffles the
            // positions.
            SortKey = new int[dataList.Count];
            values = new int[dataList.Count];
            for (int i = 0; i <= dataList.Count - 1; i++)
            {
                SortKey[i] = r.Next();
                values[i] = i;
            }

            // (sort by random parameters)
            Array.Sort(SortKey, values);

            // (prune excess items)
            List<IGH_Goo> result = new List<IGH_Goo>(targetCount);
            // The first targetCount shuffled positions are kept. The output follows the random
            // order, not the input order.
            for (int i = 0; i <= targetCount - 1; i++)
            {
                result.Add(dataList[values[i]]);
            }

            // OUTPUT //
            DA.SetDataList(0, result);
        }
    }
}
