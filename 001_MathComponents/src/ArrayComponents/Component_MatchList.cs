/*
 * Two Grasshopper list-matching components share one base class that manages a variable number of
 * generic inputs, each paired with an output at the same index. Shortest List cuts every non-empty
 * list down to the smallest non-empty length. Longest List pads every non-empty shorter list up to
 * the greatest length. A per-component mode field picks the trimming or padding rule. The context
 * menu sets the mode, records an undo step and expires the solution; Write and Read keep the mode
 * in the saved file. On the first iteration of each solve, the mode's label is shown as the
 * component message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using GH_IO.Serialization;
using System.Windows.Forms;

namespace MathComponents.ArrayComponents
{
    /// <summary>
    /// Base for both matching components, keeping input i and output i paired so that output i
    /// always returns the adjusted version of input i.
    /// </summary>
    public abstract class Component_MatchListAbstract : GH_Component, IGH_VariableParameterComponent
    {
        /// <summary>
        /// Inputs are registered with item access, but VariableParameterMaintenance later switches
        /// every input and output to list access.
        /// </summary>
        protected Component_MatchListAbstract(string name, string nickname, string description, string category, string subcategory)
        :base(name, nickname, description, category, subcategory)
        {
            // Renaming an input re-runs maintenance, so the paired output's nickname, name and
            // description follow the new input name.
            Params.ParameterNickNameChanged += new GH_ComponentParamServer.ParameterNickNameChangedEventHandler(ParamNickNameChange);
            // Hidden = true is set for every instance of both subclasses.
            Hidden = true;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            //Register initial inputs
            pManager.AddGenericParameter("", "A", "" ,GH_ParamAccess.item);
            pManager.AddGenericParameter("", "B", "", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            //Register initial outputs
            pManager.AddGenericParameter("", "", "", GH_ParamAccess.item);
            // Maintenance runs here because outputs are registered after inputs, so both sides
            // exist and can be paired by index.
            pManager.AddGenericParameter("", "", "", GH_ParamAccess.item);
            VariableParameterMaintenance();
        }
        private void ParamNickNameChange(object sender, GH_ParamServerEventArgs e)
        {
            // Output nicknames are immutable and copied from inputs, so only input renames need
            // handling.
            if (e.ParameterSide == GH_ParameterSide.Output) return;
            VariableParameterMaintenance();
        }

        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            // Outputs are never inserted directly by the user; they follow input insertions in
            // CreateParameter.
            if (side == GH_ParameterSide.Output) return false;
            return true;
        }
        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            if (side == GH_ParameterSide.Output) return false;
            // With only one input left, removal is refused, so at least one input/output pair
            // always remains.
            if (Params.Input.Count < 2)  return false;
            return true;
        }
        /// <summary>
        /// Besides creating the new input, a matching output is registered at the same index, so
        /// pairs stay aligned after the insert. The input nickname is the first letter of the
        /// alphabet not already used by another input.
        /// </summary>
        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            //Register a new output
            var p = new Param_GenericObject();
            Params.RegisterOutputParam(p, index);

            return new Param_GenericObject() { NickName = GH_ComponentParamServer.InventUniqueNickname("ABCDEFGHIJKLMNOPQRSTUVWXYZ", Params.Input) };
        }
        /// <summary>
        /// The output at the removed input's index is unregistered, mirroring CreateParameter so
        /// the index pairing survives removals.
        /// </summary>
        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            Params.UnregisterOutputParameter(Params.Output[index]);
            return true;
        }
        /// <summary>
        /// Every input is made an optional list so empty or missing lists are allowed. Then each
        /// output copies the nickname of the input at its own index. This loop relies on there
        /// being at least as many inputs as outputs, which the paired Create/Destroy calls
        /// maintain.
        /// </summary>
        public void VariableParameterMaintenance()
        {
            for (int i = 0; i <= Params.Input.Count - 1; i++)
            {
                IGH_Param p = Params.Input[i];
                p.Name = string.Format("List ({0})", p.NickName);
                p.Description = string.Format("List ({0}) to operate on", p.NickName);
                p.Access = GH_ParamAccess.list;
                p.Optional = true;
            }

            for (int i = 0; i <= Params.Output.Count - 1; i++)
            {
                IGH_Param p = Params.Output[i];
                p.Access = GH_ParamAccess.list;
                p.MutableNickName = false;
                p.NickName = Params.Input[i].NickName;
                p.Name = string.Format("List ({0})", p.NickName);
                p.Description = string.Format("Adjusted list ({0})", p.NickName);
            }
        }
    }

    /// <summary>
    /// Trims longer lists to the length of the shortest non-empty input; TrimFromEnd is the default
    /// mode.
    /// </summary>
    public class Component_MatchListShortest : Component_MatchListAbstract
    {
        private enum TrimMode { None, TrimFromStart, TrimFromEnd, Interpolate }
        private TrimMode m_mode = TrimMode.TrimFromEnd;

        public Component_MatchListShortest() : base("Shortest List", "Short", "Shrink a collection of lists to the shortest length amongst them", "Sets", "List"){ }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.ShortestList_24x24; } }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        public override Guid ComponentGuid { get { return new Guid("{5A13EC19-E4E9-43da-BF65-F93025FA87CA}"); } }
        
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The message is set only once per solve, on the first iteration.
            if (DA.Iteration == 0)
            {
                switch (m_mode)
                {
                    case TrimMode.None: Message = null; break;
                    case TrimMode.TrimFromEnd: Message = "Trim End"; break;
                    case TrimMode.TrimFromStart: Message = "Trim Start"; break;
                    case TrimMode.Interpolate: Message = "Interpolate"; break;
                    default: break;
                }
            }

            var data = new List<List<IGH_Goo>>();

            // Starts at int.MaxValue so that the first non-empty list sets the minimum. Empty
            // lists are skipped, so they never force every other list down to zero.
            int bestSimilarity = int.MaxValue;
            for (int i = 0; i <= Params.Input.Count - 1; i++)
            {
                var subData = new List<IGH_Goo>();
                DA.GetDataList(i, subData);
                data.Add(subData);

                if (subData.Count > 0)
                    bestSimilarity = Math.Min(bestSimilarity, subData.Count);
            }
            // Still int.MaxValue means every input was empty, so nothing is output.
            if (bestSimilarity == int.MaxValue)
                return;
            if (bestSimilarity == 0)
                return;

            for (int i = 0; i <= data.Count - 1; i++)
            {
                var subData = data[i];
                // Lists already at the minimum length, and empty lists, take the else branch and
                // pass through unchanged.
                if (subData.Count > bestSimilarity)
                {
                    switch (m_mode)
                    {
                        // Drops the leading surplus, for example 5 items with a minimum of 3
                        // removes items 0 and 1.
                        case TrimMode.TrimFromStart:
                            {
                                //Get rid of those items... fast!
                                int removals = subData.Count - bestSimilarity;
                                subData.RemoveRange(0, removals);
                                DA.SetDataList(i, subData);
                                break;
                            }
                        // Keeps the first bestSimilarity items and removes the rest from the tail.
                        case TrimMode.TrimFromEnd:
                            {
                                //Get rid of those items... fast!
                                int removals = subData.Count - bestSimilarity;
                                subData.RemoveRange(bestSimilarity, removals);
                                DA.SetDataList(i, subData);
                                break;
                            }
                        // Samples bestSimilarity items spread evenly over the long list. For 5
                        // items and a minimum of 3, u is 0, 0.5 and 1, and v is -0.5, 2.0 and 4.5.
                        // Convert.ToInt32 rounds halves to even, giving indices 0, 2 and 4.
                        case TrimMode.Interpolate:
                            {
                                var rs = new List<IGH_Goo>();

                                for (int j = 0; j <= bestSimilarity- 1; j++)
                                {
                                    var t = j;
                                    // A minimum of 1 would divide by zero here, so u is fixed at 0
                                    // and the first item is picked.
                                    var u = bestSimilarity > 1 ? t / (bestSimilarity - 1.0) : 0.0;
                                    var v = u * subData.Count - 0.5;

                                    int k = Convert.ToInt32(v);
                                    // Clamping keeps the rounded index inside the list at both
                                    // ends.
                                    if (k < 0)
                                        k = 0;
                                    else if (k >= subData.Count)
                                        k = subData.Count - 1;

                                    rs.Add(subData[k]);//Result list
                                }
                                DA.SetDataList(i, rs);
                                break;
                            }
                    }
                }
                else
                {
                    DA.SetDataList(i, subData);
                }
            }
        }

        /// <summary>
        /// The check marks show the current mode. TrimMode.None has no menu entry.
        /// </summary>
        protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            var trimStart = Menu_AppendItem(menu, "Trim Start", Menu_TrimStartClicked, true, m_mode == TrimMode.TrimFromStart);
            var trimEnd = Menu_AppendItem(menu, "Trim End", Menu_TrimEndClicked, true, m_mode == TrimMode.TrimFromEnd);
            var interp = Menu_AppendItem(menu, "Interpolate", Menu_InterpolateClicked, true, m_mode == TrimMode.Interpolate);

            trimStart.ToolTipText = "Remove items from the beginning of long lists.";
            trimEnd.ToolTipText = "Remove items from the end of long lists.";
            interp.ToolTipText = "Remove interspersed items from long lists.";
        }
        private void Menu_TrimStartClicked(object sender, EventArgs e)
        {
            // Choosing the current mode again does nothing, which avoids an empty undo record and
            // a needless recompute.
            if (m_mode == TrimMode.TrimFromStart) return;
            RecordUndoEvent("Trim Start");
            m_mode = TrimMode.TrimFromStart;
            // The undo record is taken before the mode changes so undo restores the previous mode,
            // and ExpireSolution(true) recomputes with the new mode.
            ExpireSolution(true);
        }
        private void Menu_TrimEndClicked(object sender, EventArgs e)
        {
            if (m_mode == TrimMode.TrimFromEnd) return;
            RecordUndoEvent("Trim End");
            m_mode = TrimMode.TrimFromEnd;
            ExpireSolution(true);
        }
        private void Menu_InterpolateClicked(object sender, EventArgs e)
        {
            if (m_mode == TrimMode.Interpolate) return;
            RecordUndoEvent("Trim Interpolate");
            m_mode = TrimMode.Interpolate;
            ExpireSolution(true);
        }
        public override bool Write(GH_IWriter writer)
        {
            // The key "TrimMode" must match the one read in Read.
            writer.SetInt32("TrimMode", (int)m_mode);
            return base.Write(writer);
        }
        public override bool Read(GH_IReader reader)
        {
            // Files without the key fall back to TrimFromEnd, the same default as the field.
            int mode = (int)TrimMode.TrimFromEnd;
            reader.TryGetInt32("TrimMode", ref mode);
            m_mode = (TrimMode)mode;
            return base.Read(reader);
        }
    }

    /// <summary>
    /// Pads shorter non-empty lists up to the length of the longest input; RepeatLast is the
    /// default mode.
    /// </summary>
    public class Component_MatchListLongest : Component_MatchListAbstract
    {
        private enum PaddingMode { None, RepeatFirst, RepeatLast, Interpolate, RepeatWrapped, RepeatFlipped}
        private PaddingMode m_mode = PaddingMode.RepeatLast;

        public Component_MatchListLongest() : base("Longest List", "Long", "Grow a collection of lists to the longest length amongst them", "Sets", "List"){ }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.LongestList_24x24; } }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary | GH_Exposure.obscure; } }
        public override Guid ComponentGuid { get { return new Guid("{8440FD1B-B6E0-4bdb-AA93-4EC295C213E9}"); } }
        
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (DA.Iteration == 0)
            {
                switch (m_mode)
                {
                    case PaddingMode.None: Message = null; break;
                    case PaddingMode.RepeatFirst: Message = "Repeat First"; break;
                    case PaddingMode.RepeatLast: Message = "Repeat Last"; break;
                    case PaddingMode.Interpolate: Message = "Interpolate"; break;
                    case PaddingMode.RepeatFlipped: Message = "Flip"; break;
                    case PaddingMode.RepeatWrapped: Message = "Wrap"; break;
                    default: break;
                }
            }

            //Gather data
            var data = new List<List<IGH_Goo>>();
            // Starts at 0 and takes the maximum over all inputs, including empty ones.
            int bestSimilarity = 0;
            for (int i = 0; i <= Params.Input.Count - 1; i++)
            {
                var subData = new List<IGH_Goo>();
                DA.GetDataList(i, subData);
                data.Add(subData);
                bestSimilarity = Math.Max(bestSimilarity, subData.Count);
            }

            // Every input empty means nothing to pad, so no output is set.
            if (bestSimilarity == 0)
                return;

            //Process lists
            for (int i = 0; i <= data.Count - 1; i++)
            {
                var subData = data[i];
                // Empty lists are never padded, because there is no item to repeat, and lists
                // already at full length pass through unchanged. In this branch bestSimilarity is
                // at least 2, so the Interpolate division below is never by zero.
                if (subData.Count > 0 && subData.Count < bestSimilarity)
                {
                    switch (m_mode)
                    {
                        case PaddingMode.RepeatFirst:
                            {
                                // Copies of the first item are pushed onto the front until the
                                // list reaches the target length.
                                var last = subData[0];
                                while (subData.Count != bestSimilarity)
                                    subData.Insert(0, last);
                                DA.SetDataList(i, subData);
                                break;
                            }
                        case PaddingMode.RepeatLast:
                            {
                                var last = subData[subData.Count - 1];
                                // Appends copies of the last item, for example {a,b} to length 4
                                // gives {a,b,b,b}.
                                while (subData.Count != bestSimilarity)
                                    subData.Add(last);
                                DA.SetDataList(i, subData);
                                break;
                            }
                        // Stretches the short list over the target length by sampling. For 2 items
                        // and a target of 5, v runs -0.5, 0, 0.5, 1.0 and 1.5. Rounding half to
                        // even and clamping give indices 0, 0, 0, 1 and 1.
                        case PaddingMode.Interpolate:
                            {
                                var rs = new List<IGH_Goo>();

                                for (int j = 0; j <= bestSimilarity - 1; j++)
                                {
                                    var t = j;
                                    var u = t / (bestSimilarity - 1.0);
                                    var v = u * subData.Count - 0.5;

                                    int k = Convert.ToInt32(v);
                                    if (k < 0)
                                        k = 0;
                                    else if (k >= subData.Count)
                                        k = subData.Count - 1;

                                    rs.Add(subData[k]);//Result list
                                }
                                DA.SetDataList(i, rs);
                                break;
                            }
                        // Cycles through the list from the start, for example 3 items to length 7
                        // gives indices 0,1,2,0,1,2,0.
                        case PaddingMode.RepeatWrapped:
                            { 
                                var rs = new List<IGH_Goo>();

                                int j = -1;
                                for (int k = 0; k <= bestSimilarity - 1; k++)
                                {
                                    j++;
                                    if (j >= subData.Count)
                                        j = 0;
                                    rs.Add(subData[j]);
                                }
                                DA.SetDataList(i, rs);
                                break;
                            }
                        // Walks forward and backward without repeating the end items, for example
                        // 3 items to length 7 gives indices 0,1,2,1,0,1,2.
                        case PaddingMode.RepeatFlipped:
                            {
                                var rs = new List<IGH_Goo>();

                                int j = -1;
                                bool Dir = true;
                                for (int k = 0; k <= bestSimilarity - 1; k++)
                                {
                                    if (Dir)
                                    {
                                        j++;
                                        if (j >= subData.Count)
                                        {
                                            // Past the end, the walk turns back to the
                                            // second-to-last item. Math.Max keeps a one-item list
                                            // at index 0.
                                            j = Math.Max(subData.Count - 2, 0);
                                            Dir = false;
                                        }
                                    }
                                    else
                                    {
                                        j--;
                                        if (j < 0)
                                        {
                                            // Below zero, the walk turns forward to index 1.
                                            // Math.Min keeps a one-item list at index 0.
                                            j = Math.Min(1, subData.Count - 1);
                                            Dir = true;
                                        }
                                    }
                                    rs.Add(subData[j]);
                                }
                                DA.SetDataList(i, rs);
                                break;
                            }
                    }
                }
                else
                {
                    //Noop
                    DA.SetDataList(i, subData);
                }
            }
        }
        
        /// <summary>
        /// PaddingMode.None has no menu entry, so the menu cannot select it.
        /// </summary>
        protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            var first = Menu_AppendItem(menu, "Repeat First", Menu_RepeatFirstClicked, true, m_mode == PaddingMode.RepeatFirst);
            var last = Menu_AppendItem(menu, "Repeat Last", Menu_RepeatLastClicked, true, m_mode == PaddingMode.RepeatLast);
            var interp = Menu_AppendItem(menu, "Interpolate", Menu_InterpolateClicked, true, m_mode == PaddingMode.Interpolate);
            var wrap = Menu_AppendItem(menu, "Wrap", Menu_RepeatWrappedClicked, true, m_mode == PaddingMode.RepeatWrapped);
            var flip = Menu_AppendItem(menu, "Flip", Menu_RepeatFlippedClicked, true, m_mode == PaddingMode.RepeatFlipped);

            first.ToolTipText = "Repeat the first item in short lists.";
            last.ToolTipText = "Repeat the last item in short lists.";
            interp.ToolTipText = "Repeat all items in short lists.";
            wrap.ToolTipText = "Repeat the entire list over and over again.";
            flip.ToolTipText = "Repeat the entire list back and forth.";
        }
        private void Menu_RepeatFirstClicked(object sender, EventArgs e)
        {
            // Choosing the current mode again does nothing, which avoids an empty undo record and
            // a needless recompute.
            if (m_mode == PaddingMode.RepeatFirst) return;
            RecordUndoEvent("Repeat First");
            m_mode = PaddingMode.RepeatFirst;
            ExpireSolution(true);
        }
        private void Menu_RepeatLastClicked(object sender, EventArgs e)
        {
            if (m_mode == PaddingMode.RepeatLast) return;
            RecordUndoEvent("Repeat Last");
            m_mode = PaddingMode.RepeatLast;
            ExpireSolution(true);
        }
        private void Menu_InterpolateClicked(object sender, EventArgs e)
        {
            if (m_mode == PaddingMode.Interpolate) return;
            RecordUndoEvent("Repeat Interpolate");
            m_mode = PaddingMode.Interpolate;
            ExpireSolution(true);
        }
        private void Menu_RepeatWrappedClicked(object sender, EventArgs e)
        {
            if (m_mode == PaddingMode.RepeatWrapped) return;
            RecordUndoEvent("Repeat Wrap");
            m_mode = PaddingMode.RepeatWrapped;
            ExpireSolution(true);
        }
        private void Menu_RepeatFlippedClicked(object sender, EventArgs e)
        {
            if (m_mode == PaddingMode.RepeatFlipped) return;
            RecordUndoEvent("Repeat Flip");
            m_mode = PaddingMode.RepeatFlipped;
            ExpireSolution(true);
        }
        public override bool Write(GH_IWriter writer)
        {
            // The key "PaddingMode" must match the one read in Read.
            writer.SetInt32("PaddingMode", (int)m_mode);
            return base.Write(writer);
        }
        public override bool Read(GH_IReader reader)
        {
            // Files without the key fall back to RepeatLast, the same default as the field.
            int mode = (int)PaddingMode.RepeatLast;
            reader.TryGetInt32("PaddingMode", ref mode);
            m_mode = (PaddingMode)mode;
            return base.Read(reader);
        }
    }
}
