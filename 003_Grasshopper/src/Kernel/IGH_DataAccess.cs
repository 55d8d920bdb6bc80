using System;
using System.Collections;
using System.Collections.Generic;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Provides access to the input and output data of a component during one solve iteration.
    /// Inputs and outputs are addressed by index or by parameter name.
    /// </summary>
    public interface IGH_DataAccess
    {
        /// <summary> Gets the index of the current iteration (the number of SolveInstance calls so far). </summary>
        int Iteration { get; }

        /// <summary> Disables gap logic on all outputs. </summary>
        void DisableGapLogic();

        /// <summary> Gets the path into which the given output will write during this iteration. </summary>
        GH_Path ParameterTargetPath(int index);

        /// <summary> Gets the item index at which the given output will write during this iteration. </summary>
        int ParameterTargetIndex(int index);

        /// <summary> Aborts the solution of the component. </summary>
        void AbortComponentSolution();

        bool GetData<T>(int index, ref T destination);
        bool GetDataList<T>(int index, List<T> list);
        bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo;

        bool SetData(string paramName, object data);
        bool SetData(int index, object data);
        bool SetDataList(int index, IEnumerable list);
        bool SetDataTree(int index, IGH_DataTree tree);
        bool SetDataTree(int index, IGH_Structure tree);

        /// <summary> Copies a whole tree into an output in one go. </summary>
        bool BlitData<Q>(int index, GH_Structure<Q> source, bool overwrite) where Q : IGH_Goo;

        List<T> Util_RemoveNullRefs<T>(List<T> L);
        int Util_CountNullRefs<T>(List<T> L);
        int Util_CountNonNullRefs<T>(List<T> L);
        bool Util_EnsureNonNullCount<T>(List<T> L, int N);
    }
}
