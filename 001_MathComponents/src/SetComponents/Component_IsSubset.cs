/*
 * Provides Grasshopper components that treat generic input lists as sets and test, combine, search
 * or edit them. Each component reads its inputs in SolveInstance and returns without writing
 * output when a required input cannot be read. Membership tests build an IGH_QuickCastTable: items
 * are added with AddItem and looked up with IsDefined. Other components compare items one pair at
 * a time, where a QC_CompareTo result of zero means equal, or measure them with QC_Distance. No
 * state is shared between components or between solves, because lists and tables are created fresh
 * in every SolveInstance call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.SetComponents
{
    /// <summary>
    /// Reports whether every non-null item of B also occurs in A, so an empty B, or a B holding
    /// only nulls, yields true.
    /// </summary>
    public class Component_IsSubset : GH_Component
    {
        public Component_IsSubset()
            : base("SubSet", "SubSet", "Test two sets for inclusion.", "Sets", "Sets")
        { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;
        public override Guid ComponentGuid => new Guid("{4CFC0BB0-0745-4772-A520-39F9BF3D99BC}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.SubSet_24x24;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Set A", "A", "Super set.", GH_ParamAccess.list);
            pManager.AddGenericParameter("Set B", "B", "Sub set.",   GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBooleanParameter("Result", "R", "True if all items in B are present in A.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<IGH_QuickCast> A = new List<IGH_QuickCast>();
            List<IGH_QuickCast> B = new List<IGH_QuickCast>();

            // If either list cannot be read, the solve ends with the output left unset instead of
            // reporting false.
            if (!DA.GetDataList(0, A)) { return; }
            if (!DA.GetDataList(1, B)) { return; }

            // The table holds each distinct non-null member of A once; the IsDefined check before
            // AddItem keeps duplicates in A from being added again.
            var table = new IGH_QuickCastTable();
            for (int i = 0; i < A.Count; i++)
            {
                if (A[i] is null) { continue; }
                if (table.IsDefined(A[i])) { continue; }
                table.AddItem(A[i]);
            }

            for (int i = 0; i < B.Count; i++)
            {
                if (B[i] is null) { continue; }
                // The first B item absent from A ends the solve with false. For example, A={1,2,3}
                // and B={2,4} stops at 4. Null B items are ignored.
                if (!table.IsDefined(B[i])) { DA.SetData(0, false); return; }
            }

            // Reached only when no non-null B item was missing, which includes an empty B.
            DA.SetData(0, true);
        }
    }

    /// <summary>
    /// Reports whether A and B share no non-null item, using the same table of A's members as the
    /// subset test but with the lookup inverted.
    /// </summary>
    public class Component_IsDisjoint : GH_Component
    {
        public Component_IsDisjoint()
            : base("Disjoint", "Disjoint", "Test whether two sets are disjoint.", "Sets", "Sets")
        { }

        public override GH_Exposure Exposure => GH_Exposure.secondary | GH_Exposure.obscure;
        public override Guid ComponentGuid => new Guid("{81800098-1060-4e2b-80D4-17F835CC825F}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.DisjointSets_24x24;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Set A", "A", "First set.", GH_ParamAccess.list);
            pManager.AddGenericParameter("Set B", "B", "Second set.", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBooleanParameter("Result", "R", "True if none of the items in A occur in B.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var A = new List<IGH_QuickCast>();
            var B = new List<IGH_QuickCast>();

            if (!DA.GetDataList(0, A)) { return; }
            if (!DA.GetDataList(1, B)) { return; }

            var table = new IGH_QuickCastTable();
            for (int i = 0; i < A.Count; i++)
            {
                if (A[i] is null) { continue; }
                if (table.IsDefined(A[i])) { continue; }
                table.AddItem(A[i]);
            }

            for (int i = 0; i < B.Count; i++)
            {
                if (B[i] is null) { continue; }
                // Any B item found in A ends the solve with false. For example, A={1,2} and
                // B={3,2} stops at 2.
                if (table.IsDefined(B[i])) { DA.SetData(0, false); return; }
            }

            // Reached when no overlap was found, so an empty A or an empty B gives true.
            DA.SetData(0, true);
        }
    }

    /// <summary>
    /// Pairs the items of A and B by index, writing each pair A[i], B[i] onto its own branch of an
    /// output tree.
    /// </summary>
    public class Component_SetCarthesianProduct : GH_Component
    {
        public Component_SetCarthesianProduct()
            : base("Carthesian Product", "CProd", "Create the Carthesian product for two sets of identical cardinality.", "Sets", "Sets")
        { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;
        public override Guid ComponentGuid => new Guid("{DEFFAF1E-270A-4c15-A693-9216B68AFD4A}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.CarthesianProduct_24x24;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Set A", "A", "First set for carthesian product.",  GH_ParamAccess.list);
            pManager.AddGenericParameter("Set B", "B", "Second set for carthesian product.", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Product", "P", "Carthesian product of A and B.", GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var A = new List<IGH_Goo>();
            var B = new List<IGH_Goo>();

            if (!DA.GetDataList(0, A)) { return; }
            if (!DA.GetDataList(1, B)) { return; }

            // Pairing by index requires equal counts; a mismatch raises an error and leaves the
            // output unset.
            if (A.Count != B.Count) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "A and B must have the same cardinality");  return; }

            var P = new Grasshopper.Kernel.Data.GH_Structure<IGH_Goo>();
            // The base path is the branch this solve would normally write to, and each pair gets a
            // sub-branch with its index appended. With a base of {0} and i=2, the pair goes to
            // {0;2}.
            var P_Base = DA.ParameterTargetPath(0);
            for (int i = 0; i < A.Count; i++)
            {
                var path = P_Base.AppendElement(i);
                // Each branch holds exactly two items, A's first and B's second. Items are not
                // checked for null here.
                var pair = new List<IGH_Goo>(2);
                pair.Add(A[i]);
                pair.Add(B[i]);
                P.AppendRange(pair, path);
            }

            DA.SetDataTree(0, P);
        }
    }

    /// <summary>
    /// Outputs each distinct non-null value that occurs in at least two of the three sets, each
    /// value once.
    /// </summary>
    public class Component_SetTripleMajority : GH_Component
    {
        public Component_SetTripleMajority()
            : base("Set Majority", "Majority", "Determine majority member presence amongst three sets.", "Sets", "Sets")
        { }

        public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.obscure;
        public override Guid ComponentGuid => new Guid("{D4136A7B-7422-4660-9404-640474BD2725}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.SetMajority_24x24;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Set A", "A", "First set.", GH_ParamAccess.list);
            pManager.AddGenericParameter("Set B", "B", "Second set.", GH_ParamAccess.list);
            pManager.AddGenericParameter("Set C", "C", "Third set.", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Result", "R", "Set containing all unique elements in that occur in at least two of the input sets.", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var A = new List<IGH_QuickCast>();
            var B = new List<IGH_QuickCast>();
            var C = new List<IGH_QuickCast>();

            if (!DA.GetDataList(0, A)) { return; }
            if (!DA.GetDataList(1, B)) { return; }
            if (!DA.GetDataList(2, C)) { return; }

            // table_A collects every distinct value seen so far in A, and then in B. table_B
            // records values already emitted. seen_B and seen_C remove repeats within B and within
            // C.
            var table_A = new IGH_QuickCastTable();
            var table_B = new IGH_QuickCastTable();
            var seen_B  = new IGH_QuickCastTable();
            var seen_C  = new IGH_QuickCastTable();
            var result  = new List<IGH_QuickCast>();

            for (int i = 0; i < A.Count; i++)
            {
                if (A[i] is null) { continue; }
                if (table_A.IsDefined(A[i])) { continue; }
                table_A.AddItem(A[i]);
            }

            for (int i = 0; i < B.Count; i++)
            {
                if (B[i] is null) { continue; }
                // Without this, B={5,5} with 5 absent from A would add 5 to table_A on the first
                // pass and then match it on the second, so one set would count twice.
                if (seen_B.IsDefined(B[i])) { continue; }
                seen_B.AddItem(B[i]);
                // Because seen_B filters repeats, a B item can only be found here if it came from
                // A.
                if (table_A.IsDefined(B[i]))
                {
                    if (!table_B.IsDefined(B[i]))
                    {
                        table_B.AddItem(B[i]);
                        result.Add(B[i]);
                    }
                }
                else
                { table_A.AddItem(B[i]); }
            }

            for (int i = 0; i < C.Count; i++)
            {
                if (C[i] is null) { continue; }
                if (seen_C.IsDefined(C[i])) { continue; }
                seen_C.AddItem(C[i]);
                // table_A now holds the union of A and B, so a C item matching either set makes a
                // second occurrence. For A={1,2}, B={2,3} and C={3,4}, the B pass emits 2 and the
                // C pass emits 3, giving {2,3}.
                if (table_A.IsDefined(C[i]))
                {
                    // table_B stops a value present in all three sets from being emitted twice.
                    // Result order is the B-pass hits in B order, then the C-pass hits.
                    if (!table_B.IsDefined(C[i]))
                    {
                        table_B.AddItem(C[i]);
                        result.Add(C[i]);
                    }
                }
                else
                { table_A.AddItem(C[i]); }
            }

            DA.SetDataList(0, result);
        }
    }

    /// <summary>
    /// Either removes members of S that equal any F item, or swaps them for the R item paired with
    /// that F item.
    /// </summary>
    public class Component_ReplaceSetMembers : GH_Component
    {
        public Component_ReplaceSetMembers()
            : base("Replace Members","Replace","Replace members in a set.",   "Sets", "Sets")
        { }

        public override GH_Exposure Exposure => GH_Exposure.secondary | GH_Exposure.obscure;
        public override Guid ComponentGuid => new Guid("{BAFAC914-EDE4-4a59-A7B2-CC41BC3DE961}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.ReplaceMember_24x24;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Set",     "S", "Set to operate on.", GH_ParamAccess.list);
            pManager.AddGenericParameter("Find",    "F", "Item(s) to replace.",GH_ParamAccess.list);
            pManager.AddGenericParameter("Replace", "R", "Item(s) to replace with.", GH_ParamAccess.list);
            // R is optional so that leaving it empty selects removal mode.
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Result", "R", "Sets with replaced members.", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var S = new List<IGH_QuickCast>();
            var F = new List<IGH_QuickCast>();
            var R = new List<IGH_QuickCast>();

            if (!DA.GetDataList(0, S)) { return; }
            if (!DA.GetDataList(1, F)) { return; }
            // The return value is ignored because R may be absent; R then stays empty.
            DA.GetDataList(2, R);

            // An empty S leaves the output unset.
            if (S.Count == 0) { return; }
            // With nothing to find, S is passed through unchanged, nulls included.
            if (F.Count == 0) { DA.SetDataList(0, S); return; }

            var result = new List<IGH_QuickCast>();
            // Removal mode: S={1,2,3,2} with F={2} gives {1,3}.
            if (R.Count == 0)
            {
                for (int i = 0; i < S.Count; i++)
                {
                    if (S[i] is null) { continue; }
                    bool keep = true;
                    for (int j = 0; j < F.Count; j++)
                    { if (S[i].QC_CompareTo(F[j]) == 0) { keep = false; break; } }

                    if (keep) { result.Add(S[i]); }
                }
            }
            else
            {
                // Replacement mode pairs F[j] with R[j], so the counts must match; a mismatch
                // raises an error with no output.
                if (F.Count != R.Count) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must supply equal numbers of F and R items");  return; }

                for (int i = 0; i < S.Count; i++)
                {
                    if (S[i] is null) { continue; }
                    var replacement = S[i];
                    // The first matching F wins, and the break stops the replacement from being
                    // scanned again. With F={1,2}, R={2,3} and S={1}, the result is {2}, not {3}.
                    // Null S items are dropped in both modes, so the result can be shorter than S.
                    for (int j = 0; j < F.Count; j++)
                    {
                        if (replacement.QC_CompareTo(F[j]) == 0)
                        {
                            replacement = R[j];
                            break;
                        }
                    }

                    result.Add(replacement);
                }
            }

            DA.SetDataList(0, result);
        }
    }

    /// <summary>
    /// Lists every index in S where the member occurs, together with how many there are.
    /// </summary>
    public class Component_SetMemberIndex : GH_Component
    {
        public Component_SetMemberIndex()
            : base("Member Index","MIndex", "Find the occurences of a specific member in a set.", "Sets", "Sets")
        { }

        public override GH_Exposure Exposure => GH_Exposure.secondary | GH_Exposure.obscure;
        public override Guid ComponentGuid => new Guid("{3FF27857-B988-417a-B495-B24C733DBD00}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.MemberIndex_24x24;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Set",    "S", "Set to operate on.",    GH_ParamAccess.list);
            pManager.AddGenericParameter("Member", "M", "Member to search for.", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddIntegerParameter("Index", "I", "Indices of member.", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Count", "N", "Number of occurences of the member.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var S = new List<IGH_QuickCast>();
            IGH_QuickCast M = null;

            if (!DA.GetDataList(0, S)) { return; }
            // M uses item access, so this solve handles a single member; if it cannot be read, no
            // output is set.
            if (!DA.GetData(1, ref M)) { return; }

            var I = new List<int>();
            for (int i = 0; i < S.Count; i++)
            {
                if (S[i] is null) { continue; }
                // Indices refer to positions in the original list, nulls included. For
                // S={a,null,a} and M=a, the result is I={0,2} and N=2.
                if (M.QC_CompareTo(S[i]) == 0)
                { I.Add(i); }
            }

            DA.SetDataList(0, I);
            // The count is the length of the index list, so it is zero when M does not occur.
            DA.SetData(1, I.Count);
        }
    }

    /// <summary>
    /// Collapses runs of equal neighbouring members to one and counts how many were removed,
    /// optionally treating the list as a loop.
    /// </summary>
    public class Component_RemoveConsecutive : GH_Component
    {
        public Component_RemoveConsecutive()
            : base("Delete Consecutive","DCon", "Delete consecutive similar members in a set.","Sets","Sets")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        public override Guid ComponentGuid => new Guid("{190D042C-2270-4bc1-81C0-4F90C170C9C9}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.RemoveConsecutive_24x24;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Set",  "S", "Set to operate on.", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Wrap", "W", "If true, the last and first member are considered to be adjacent.", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Set", "S", "Set with consecutive identical members removed.", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Count", "N", "Number of members removed.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var S = new List<IGH_QuickCast>();
            bool cycle = false;

            if (!DA.GetDataList(0, S)) { return; }
            if (!DA.GetData(1, ref cycle)) { return; }

            var result = new List<IGH_QuickCast>();
            int count = 0;
            for (int i = 0; i < S.Count; i++)
            {
                if (S[i] is null) { continue; }
                // The first non-null member is always kept.
                if (result.Count == 0) { result.Add(S[i]); continue; }
                // Each item is compared with the last kept item rather than the previous input, so
                // a whole run collapses. {1,1,1,2,1} becomes {1,2,1} with a count of 2. Nulls are
                // skipped and not counted, so {1,null,1} becomes {1} with a count of 1.
                if (result[result.Count - 1].QC_CompareTo(S[i]) == 0) { count++; continue; }

                result.Add(S[i]);
            }

            // With wrap on, a last member equal to the first is dropped once: {1,2,1} becomes
            // {1,2}, adding 1 to the count. Requiring more than one item keeps a single member
            // from being compared with itself.
            if (cycle && result.Count > 1 && result[0].QC_CompareTo(result[result.Count-1]) == 0)
            { result.RemoveAt(result.Count - 1); count++; }

            DA.SetDataList(0, result);
            DA.SetData(1, count);
        }
    }

    /// <summary>
    /// Finds the member of S with the smallest QC_Distance to D and outputs it with its index.
    /// </summary>
    public class Component_FindNearest : GH_Component
    {
        public Component_FindNearest()
            : base("Find similar member", "FSim", "Find the most similar member in a set.", "Sets", "Sets")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        public override Guid ComponentGuid => new Guid("{B4D4235F-14FF-4d4e-A29A-B358DCD2BAF4}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.FindNearestMember_24x24;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Data", "D", "Data to search for.", GH_ParamAccess.item);
            pManager.AddGenericParameter("Set",  "S", "Set to search.", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Hit","H","Member in S closest to D.", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Index", "i", "Index of H in set.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var S = new List<IGH_QuickCast>();
            IGH_QuickCast D = null;

            if (!DA.GetData(0, ref D)) { return; }
            if (!DA.GetDataList(1, S)) { return; }

            int index = -1;
            // Starting at double.MaxValue lets the first measurable member become the first
            // candidate.
            double dist = double.MaxValue;

            for (int i = 0; i < S.Count; i++)
            {
                if (S[i] is null) { continue; }

                try
                {
                    // Members that cannot be measured against D throw; the exception is swallowed
                    // and that member is skipped.
                    var d = D.QC_Distance(S[i]);
                    // Strict less-than keeps the earliest index when distances tie.
                    if (d < dist)
                    {
                        dist = d;
                        index = i;

                        // No smaller distance than zero exists, so an exact match ends the scan
                        // early.
                        if (dist == 0.0) { break; }
                    }
                }
                catch (Exception) {}
            }

            // Reached when S is empty, holds only nulls, or every measurement threw. The outputs
            // become a warning, a null hit and index -1.
            if (index < 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "None of the members in S could be measured");
                DA.SetData(0, null);
                DA.SetData(1, index);

            }
            else
            {
                DA.SetData(0, S[index]);
                DA.SetData(1, index);
            }
        }
    }

    /// <summary>
    /// Looks up the value whose key equals the search item, with keys and values paired by index.
    /// </summary>
    public class Component_KeyMemberSearch : GH_Component
    {
        public Component_KeyMemberSearch()
            : base("Key/Value Search", "KeySearch", "Extract an item from a collection using a key-value match", "Sets", "Sets")
        {}

        protected override System.Drawing.Bitmap Icon => Properties.Resources.FindKeyValue_24x24;
        public override GH_Exposure Exposure => GH_Exposure.tertiary | GH_Exposure.obscure;
        public override Guid ComponentGuid => new Guid("{1EDCC3CF-CF84-41d4-8204-561162CFE510}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Keys",   "K", "A list of key values.", GH_ParamAccess.list);
            pManager.AddGenericParameter("Values", "V", "A list of value data, one for each key.", GH_ParamAccess.list);
            pManager.AddGenericParameter("Search", "S", "A key value to search for", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Result", "R", "Resulting item in the value list that matches the Search key", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var K = new List<IGH_QuickCast>();
            // Values are only passed through, never compared, so they are read as plain IGH_Goo.
            var V = new List<IGH_Goo>();
            IGH_QuickCast S = null;

            if (!DA.GetDataList(0, K)) { return; }
            if (!DA.GetDataList(1, V)) { return; }
            if (!DA.GetData(2, ref S)) { return; }

            // Keys and values are paired by index, so their counts must match; otherwise an error
            // is raised and nothing is output.
            if (K.Count != V.Count)
            { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must supply equal numbers of keys and values"); return; }

            // The first equal key wins, and later duplicate keys are never reached. For K={a,b,a},
            // V={1,2,3} and S=a, the result is 1. Null keys are skipped.
            for (int i = 0; i < K.Count; i++)
            {
                if (K[i] is null) { continue; }
                if (S.QC_CompareTo(K[i]) == 0)
                { DA.SetData(0, V[i]); return; }
            }

            // When no key matches, only a warning naming the search item is raised, and the output
            // is left unset.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Search key [{S.ToString()}] was not found");
        }
    }
}
