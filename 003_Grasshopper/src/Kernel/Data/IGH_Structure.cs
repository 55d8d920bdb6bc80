using System;
using System.Collections;
using System.Collections.Generic;

namespace Grasshopper.Kernel.Data
{
    /// <summary>
    /// A data tree made of branches (lists) keyed by GH_Path, with operations that change the
    /// tree's shape.
    /// </summary>
    public interface IGH_Structure
    {
        /// <summary> Gets true if the structure does not contain any data. </summary>
        bool IsEmpty { get; }

        /// <summary> Gets the number of individual paths defined by this structure. </summary>
        int PathCount { get; }

        /// <summary> Gets the number of individual item contained in this structure. </summary>
        int DataCount { get; }

        /// <summary> Gets a readonly list of the paths currently defined in this structure. </summary>
        IList<GH_Path> Paths { get; }

        /// <summary> Gets a readonly list of the branches currently defined in this structure. </summary>
        IList<IList> StructureProxy { get; }

        /// <summary> Gets a short summary description of the structure's topology. </summary>
        string TopologyDescription { get; }

        /// <summary> Checks if this structure contains a certain path. </summary>
        /// <param name="path">Path to check.</param>
        bool PathExists(GH_Path path);

        /// <summary> Gets the linear index of a certain path. </summary>
        /// <param name="path">Path to examine.</param>
        /// <param name="idx0">Target reference parameter for the first index of the path.</param>
        /// <param name="idx1">Target reference parameter for the second index of the path.</param>
        void PathIndex(GH_Path path, ref int idx0, ref int idx1);

        /// <summary> Gets the index of the longest branch in the structure. </summary>
        int LongestPathIndex();

        /// <summary> Gets the index of the shortest branch in the structure. </summary>
        int ShortestPathIndex();
        
        /// <summary> Removes a certain path from this structure. If there are items associated with that path, these will be deleted. </summary>
        /// <param name="path">Path to remove.</param>
        void RemovePath(GH_Path path);

        /// <summary> Replaces one path with another path in this structure. If the find path does not exist this method does nothing. </summary>
        /// <param name="find">Path to search for.</param>
        /// <param name="replace">Path to use in replacement.</param>
        void ReplacePath(GH_Path find, GH_Path replace);

        /// <summary> Expands a certain path into a set of new paths. </summary>
        /// <param name="path">Source path to expand.</param>
        /// <param name="element">Element index at which the path should be expanded.</param>
        /// <param name="mode">Expansion mode.</param>
        void ExpandPath(GH_Path path, int element, GH_ExpandMode mode);

        /// <summary> Retrieves the path with the specified index. </summary>
        /// <param name="index">Index of path to receive.</param>
        GH_Path Path(int index);

        /// <summary> Obtain a certain branch from this structure. </summary>
        /// <param name="path">Path of data to extract.</param>
        IList Branch(GH_Path path);

        /// <summary> Obtain a certain branch from this structure. </summary>
        /// <param name="path">Path of data to extract.</param>
        IList get_Branch(GH_Path path);

        /// <summary> Obtain a certain branch from this structure. </summary>
        /// <param name="index">Index of branch to extract.</param>
        IList Branch(int index);

        /// <summary> Obtain a certain branch from this structure. </summary>
        /// <param name="index">Index of branch to extract.</param>
        IList get_Branch(int index);

        /// <summary> Builds a structure-wide enumerator. </summary>
        /// <param name="skipNulls">If true, the enumerator will not return null items.</param>
        IGH_StructureEnumerator AllData(bool skipNulls);

        /// <summary> Clears all data and paths from this structure. </summary>
        void Clear();

        /// <summary> Clears all data, but retains the paths. </summary>
        void ClearData();

        /// <summary> Reduces the internal container capacity to equal the reflected item set. </summary>
        void TrimExcess();

        /// <summary> Ensures the internal container has a minimum capacity equal to the specified value. </summary>
        void EnsureCapacity(int capacity);

        /// <summary>
        /// Graft this Structure.
        /// </summary>
        /// <param name="clearSingleNulls">If true, remove single null items from the Structure prior to grafting.</param>
        [Obsolete("this method has been replaced by Graft(GH_GraftMode)")]
        void Graft(bool clearSingleNulls);

        /// <summary>
        /// Graft a certain branch in this structure.
        /// </summary>
        /// <param name="path">Path to graft.</param>
        /// <param name="clearSingleNulls">If true, remove single null items from the Structure prior to grafting.</param>
        [Obsolete("this method has been replaced by Graft(GH_GraftMode, GH_Path)")]
        void Graft(GH_Path path, bool clearSingleNulls);

        /// <summary>
        /// A mode of None leaves the structure unchanged; GraftAll grafts both null items and empty
        /// lists.
        /// </summary>
        void Graft(GH_GraftMode mode);
        /// <summary>
        /// Grafts only the branch at the given path, using the same mode flags.
        /// </summary>
        void Graft(GH_GraftMode mode, GH_Path path);

        /// <summary> Flatten this Structure. </summary>
        void Flatten(GH_Path path = null);

        /// <summary> Simplify this structure according to the specifications provided. </summary>
        /// <param name="mode">Simplification mode.</param>
        void Simplify(GH_SimplificationMode mode);

        /// <summary> Creates a string representation of this data. </summary>
        /// <param name="includeIndices">If true, all elements will be preceeded by their index vector.</param>
        /// <param name="includePaths">If true, all paths will be printed along with their indices.</param>
        string DataDescription(bool includeIndices, bool includePaths);
    }
}
