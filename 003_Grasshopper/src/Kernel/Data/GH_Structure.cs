using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using GH_IO.Types;
using Rhino.Geometry;
using UVInterval = Grasshopper.Kernel.Types.UVInterval;
using GH_IO;

namespace Grasshopper.Kernel.Data
{
    /// <summary>
    /// The GH_Structure class represents a tree of data.
    /// GH_Structure allows you to store any number of items and perform simple tree operations.
    /// </summary>
    public class GH_Structure<T> : IGH_Structure, IEnumerable<T>, GH_ISerializable, IEnumerable where T : IGH_Goo
    {
        private SortedList<GH_Path, List<T>> m_data = new SortedList<GH_Path, List<T>>();

        #region constructors
        /// <summary>
        /// Default constructor for a new empty GH_Structure.
        /// </summary>
        public GH_Structure()
        {
        }
        /// <summary>
        /// Copy constructor for a GH_Structure.
        /// </summary>
        public GH_Structure(GH_Structure<T> other, bool shallowCopy)
        {
            // A null or empty source gives an empty structure without throwing.
            if (other is null)
                return;
            if (other.m_data.Count == 0)
                return;

            for (int p = 0; p < other.m_data.Count; p++)
            {
                // Keys are copied so that the new tree never shares GH_Path instances with the
                // source.
                GH_Path path = new GH_Path(other.m_data.Keys[p]);
                List<T> data = new List<T>(other.m_data.Values[p].Count);
                if (shallowCopy)
                    data.AddRange(other.m_data.Values[p]);
                else
                {
                    foreach (T item in other.m_data.Values[p])
                    {
                        // Null entries stay null in the deep copy, so item positions still match
                        // the source.
                        if (item is null)
                            data.Add(default);
                        else
                            data.Add((T)item.Duplicate());
                    }
                }
                m_data.Add(path, data);
            }
        }

        /// <summary>
        /// Duplicates the data in this structure. Each data instance will be fully duplicated.
        /// </summary>
        public GH_Structure<T> Duplicate()
        {
            return new GH_Structure<T>(this, false);
        }
        /// <summary>
        /// Duplicates the structure in this tree. Each data instance will only be shallow copied.
        /// You will end up with a copy of all references to data in this tree.
        /// </summary>
        public GH_Structure<T> ShallowDuplicate()
        {
            return new GH_Structure<T>(this, true);
        }

        public delegate Tto ConversionDelegate<Tfrom, Tto>(Tfrom data) where Tfrom : IGH_Goo where Tto : IGH_Goo;
        public GH_Structure<Q> DuplicateCast<Q>(ConversionDelegate<T, Q> conversion) where Q : IGH_Goo
        {
            GH_Structure<Q> tree = new GH_Structure<Q>();

            for (int p = 0; p <= m_data.Count - 1; p++)
            {
                GH_Path path = new GH_Path(m_data.Keys[p]);
                List<T> source = m_data.Values[p];
                List<Q> target = new List<Q>(m_data.Values[p].Count);

                foreach (T item in source)
                {
                    Q converted = default;

                    // Null items are never given to the conversion delegate; they become
                    // default(Q) so that indices stay aligned.
                    if (item is object)
                        converted = conversion(item);

                    target.Add(converted);
                }

                tree.m_data.Add(path, target);
            }

            return tree;
        }
        #endregion

        #region properties
        /// <summary>Gets a value indicating whether this collection contains any branches.</summary>
        public bool IsEmpty => m_data.Count == 0;
        /// <summary>Gets the number of branches in this collection.</summary>
        public int PathCount => m_data.Count;
        /// <summary>Gets the total number of data items in this collection.</summary>
        public int DataCount
        {
            get
            {
                int count = 0;
                for (int p = 0; p < m_data.Count; p++)
                    count += m_data.Values[p].Count;
                return count;
            }
        }
        /// <summary>Gets a list containing all paths in this collection.</summary>
        public IList<GH_Path> Paths
        {
            get
            {
                // This exposes the live key list of the sorted list. It reflects later changes and
                // cannot be used to change keys.
                return m_data.Keys;
            }
        }
        public IList<List<T>> Branches
        {
            get
            {
                return m_data.Values;
            }
        }
        /// <summary>Gets the structure proxy for the internal structure.</summary>
        public IList<IList> StructureProxy
        {
            get
            {
                List<IList> list = new List<IList>(PathCount);
                if (m_data is null)
                    return list;
                if (m_data.Count == 0)
                    return list;

                for (int p = 0; p < m_data.Count; p++)
                    list.Add(m_data.Values[p]);

                return list;
            }
        }

        public string TopologyDescription
        {
            get
            {
                if (m_data is null)
                    return "null data";
                if (m_data.Count == 0)
                    return "empty data";

                StringBuilder str = new StringBuilder();
                switch (PathCount)
                {
                    case 0:
                        str.AppendLine("Data with no branches");
                        break;
                    case 1:
                        str.AppendLine("Data with 1 branch");
                        break;
                    default:
                        str.AppendLine(string.Format("Data with {0} branches", PathCount));
                        break;
                }

                for (int p = 0; p < m_data.Count; p++)
                    str.AppendLine(string.Format("{0}  N = {1}", m_data.Keys[p].ToString(), m_data.Values[p].Count));

                return str.ToString();
            }
        }
        #endregion

        #region overriden methods
        /// <summary>
        /// Provides a brief summary of this GH_Structure.
        /// </summary>
        public override string ToString()
        {
            if (m_data is null)
                return "null structure";
            if (m_data.Count == 0)
                return "empty structure";

            List<string> counts = new List<string>();
            foreach (List<T> data in m_data.Values)
                counts.Add(data.Count.ToString());

            return string.Format("structure {{{0}}}", string.Join(";", counts.ToArray()));
        }
        #endregion
        #region branch and data management

        public bool PathExists(GH_Path path)
        {
            return m_data.ContainsKey(path);
        }
        /// <summary>
        /// Gets a path index of the branch with the specified id.
        /// This is the same as SortedList.IndexOfKey() plus some logic to
        /// find a fractional index if the path does not exist in the tree.
        /// </summary>
        /// <param name="path">Path to look for.</param>
        /// <param name="idx0">A valid, fractional index on the path list.</param>
        /// <param name="idx1">A valid, fractional index on the path list.</param>
        public void PathIndex(GH_Path path, ref int idx0, ref int idx1)
        {
            // On a miss, idx0 and idx1 bracket the position where the path would sort. idx0 is -1
            // when the path sorts before all keys, and idx1 equals Count when it sorts after all
            // of them. For example, with keys {0},{2} and path {1}, the result is idx0=0 and
            // idx1=1.
            int index = m_data.IndexOfKey(path);
            if (index >= 0)
            {
                idx0 = index;
                idx1 = index;
                return;
            }

            for (int i = 0; i < m_data.Count; i++)
            {
                if (m_data.Keys[i] > path)
                {
                    idx0 = i - 1;
                    idx1 = i;
                    return;
                }
            }
            idx0 = m_data.Count - 1;
            idx1 = m_data.Count;
        }

        /// <summary>
        /// Ensures path is available in this GH_Structure's data.
        /// </summary>
        /// <param name="path">List to host data.</param>
        /// <returns>List with path attached.</returns>
        public List<T> EnsurePath(params int[] path)
        {
            return EnsurePath(new GH_Path(path));
        }
        /// <summary>
        /// Ensures path is available in this GH_Structure's data and returns the list of objects at that path.
        /// </summary>
        /// <param name="path">Path to check.</param>
        /// <returns>List with path attached.</returns>
        public List<T> EnsurePath(GH_Path path)
        {
            // A zero-length path is reported and then redirected to {0}, so callers always get a
            // real branch back.
            if (path.Length == 0)
            {
                Tracing.Assert(new Guid("{409F1A4D-FF27-4207-A931-6F491783BB6A}"), "Paths must have at least one element.");
                path = new GH_Path(0);
            }

            if (m_data.ContainsKey(path))
                return m_data[path];

            List<T> data = new List<T>();
            m_data.Add(path, data);
            return data;
        }
        /// <summary>
        /// Removes an entire branch from the tree. If the branch was not found, nothing happens.
        /// </summary>
        /// <param name="path">Branch path.</param>
        public void RemovePath(GH_Path path)
        {
            m_data.Remove(path);
        }
        public void RemoveData(T data)
        {
            for (int i = 0; i < m_data.Count; i++)
            {
                // Only the first match, counting in path order, is removed. Later duplicates and
                // duplicates in later branches stay.
                if (m_data.Values[i].Contains(data))
                {
                    m_data.Values[i].Remove(data);
                    break;
                }
            }
        }

        /// <summary>
        /// Gets the GH_Path at a given index. Index has to be smaller than PathCount.
        /// </summary>
        /// <param name="index">Index to inspect.</param>
        /// <returns>A GH_Path object.</returns>
        public GH_Path Path(int index)
        {
            return m_data.Keys[index];
        }
        /// <summary>
        /// Gets the GH_Path at a given index. Index has to be smaller than PathCount.
        /// </summary>
        /// <param name="index">Index to inspect.</param>
        /// <returns>A GH_Path object.</returns>
        public GH_Path get_Path(int index)
        {
            return Path(index);
        }

        /// <summary>
        /// Find the index of the longest GH_Path element in this tree.
        /// </summary>
        /// <returns>Index of a GH_Path branch.</returns>
        public int LongestPathIndex()
        {
            if (m_data.Count == 0)
                return -1;

            int pathsel = -1;
            int elemsel = -1;

            for (int p = 0; p < m_data.Count; p++)
            {
                int len = m_data.Keys[p].Length;
                // ">=" means ties go to the last path, while ShortestPathIndex's "<" gives ties to
                // the first path.
                if (len >= elemsel)
                {
                    elemsel = len;
                    pathsel = p;
                }
            }

            return pathsel;
        }
        /// <summary>
        /// Find the index of the shortest GH_Path element in this tree.
        /// </summary>
        /// <returns>Index of a GH_Path branch.</returns>
        public int ShortestPathIndex()
        {
            if (m_data.Count == 0)
                return -1;

            int pathsel = -1;
            int elemsel = int.MaxValue;

            for (int p = 0; p < m_data.Count; p++)
            {
                int len = m_data.Keys[p].Length;
                if (len < elemsel)
                {
                    elemsel = len;
                    pathsel = p;
                }
            }

            return pathsel;
        }
        /// <param name="path">Target branch.</param>
        /// <returns>
        /// IList interface pointing to data attached at target branch. Null if target branch does not exist.
        /// </returns>
        public IList Branch(GH_Path path)
        {
            return this[path];
        }
        public IList get_Branch(GH_Path path)
        {
            return this[path];
        }
        /// <param name="index">Branch index.</param>
        /// <returns>IList interface pointing to data attached at target branch.</returns>
        public IList Branch(int index)
        {
            return this[index];
        }
        public IList get_Branch(int index)
        {
            return this[index];
        }
        #endregion
        #region data management
        /// <summary>
        /// Select a branch by index.
        /// </summary>
        /// <param name="index">Branch index.</param>
        /// <returns>The requested branch.</returns>
        public List<T> this[int index]
        {
            get
            {
                return m_data.Values[index];
            }
        }
        /// <summary>
        /// Select a branch by path.
        /// </summary>
        /// <param name="path">Branch path.</param>
        /// <returns>The requested branch. Null values mean the requested path does not exist in the data tree.</returns>
        public List<T> this[GH_Path path]
        {
            get
            {
                if (!m_data.ContainsKey(path))
                    return null;
                return m_data[path];
            }
        }
        /// <summary>
        /// Select a data item by branch path and item index.
        /// </summary>
        /// <param name="path">Path of the branch to retrieve.</param>
        /// <param name="index">Element to retrive.</param>
        /// <returns>The requested branch item.</returns>
        public T DataItem(GH_Path path, int index)
        {
            return m_data[path][index];
        }
        /// <summary>
        /// Select a data item by branch path and item index.
        /// </summary>
        /// <param name="path">Path of the branch to retrieve.</param>
        /// <param name="index">Element to retrive.</param>
        /// <returns>The requested branch item.</returns>
        public T get_DataItem(GH_Path path, int index)
        {
            return DataItem(path, index);
        }
        /// <summary>
        /// Selects an internal piece of data, indexed by a single integer
        /// counting across all branches in order.
        /// </summary>
        /// <param name="index">Index to extract data from.</param>
        /// <returns>A data instance.</returns>
        public T DataItem(int index)
        {
            if (PathCount == 0)
                throw (new IndexOutOfRangeException("The tree is empty and has no valid indices"));

            if (index < 0)
                throw (new IndexOutOfRangeException("Index cannot be smaller than zero"));
            // Index 0 goes to FirstItem, which skips empty leading branches and returns default
            // when every branch is empty, instead of throwing.
            if (index == 0) return FirstItem(false);

            // count is the flat index of the last item in the branches already passed, which
            // starts at -1 before any branch. For example, with branch sizes 3 and 2 and index 4,
            // the first branch gives count=2, and the second branch gives bidx = 4-(2+1) = 1.
            int count = -1;
            for (int p = 0; p < PathCount; p++)
            {
                int bc = Branches[p].Count;
                if (count + bc < index)
                {
                    count += bc;
                    continue;
                }

                int bidx = index - (count + 1);
                return Branches[p][bidx];
            }

            throw (new IndexOutOfRangeException("Index too large for the size of the collection"));
        }
        /// <summary>
        /// Selects an internal piece of data, indexed by a single integer
        /// counting across all branches in order.
        /// </summary>
        /// <param name="index">Index to extract data from.</param>
        /// <returns>A data instance.</returns>
        public T get_DataItem(int index)
        {
            return DataItem(index);
        }
        #endregion
        #region utility methods

        /// <summary>
        /// Return the first item in this structure.
        /// </summary>
        /// <param name="filter_nulls">If true, null items are skipped and the first non-null item is returned.</param>
        public T FirstItem(bool filter_nulls)
        {
            if (PathCount == 0)
                return default;

            foreach (List<T> list in m_data.Values)
            {
                if (list.Count == 0)
                    continue;
                foreach (T item in list)
                {
                    if (filter_nulls && item is null)
                        continue;
                    return item;
                }
            }
            return default;
        }
        /// <summary>
        /// Return the last item in this structure. Branches are checked from last to first.
        /// </summary>
        /// <param name="filter_nulls">If true, null items are skipped and the last non-null item is returned.</param>
        public T LastItem(bool filter_nulls)
        {
            if (PathCount == 0)
                return default;

            for (int p = m_data.Count - 1; p >= 0; p--)
            {
                List<T> branch = m_data.Values[p];
                if (branch.Count == 0)
                    continue;

                for (int i = branch.Count - 1; i >= 0; i--)
                {
                    if (filter_nulls && ReferenceEquals(branch[i], null))
                        continue;
                    return branch[i];
                }
            }
            return default;
        }
        /// <summary>
        /// Insert some data in an existing branch of this GH_Structure.
        /// </summary>
        /// <param name="data">Data to append. This data can be null.</param>
        public void Append(T data)
        {
            // With no branches, {0} is created. Otherwise the item goes to the branch that sorts
            // last, not the one most recently added.
            if (PathCount == 0)
                EnsurePath(new GH_Path(0)).Add(data);
            else
                m_data.Values[PathCount - 1].Add(data);
        }
        /// <summary>
        /// Insert some data in an existing branch of this GH_Structure.
        /// </summary>
        /// <param name="data">Data to append. This data can be null.</param>
        /// <param name="path">Target branch.</param>
        public void Append(T data, GH_Path path)
        {
            EnsurePath(path).Add(data);
        }
        /// <summary>
        /// Appends a series of items to the last branch of the tree.
        /// </summary>
        /// <param name="data">Data to append.</param>
        public void AppendRange(IEnumerable<T> data)
        {
            if (PathCount == 0)
                EnsurePath(new GH_Path(0)).AddRange(data);
            else
                m_data.Values[PathCount - 1].AddRange(data);
        }
        /// <summary>
        /// Appends a series of items to the target branch of the tree.
        /// </summary>
        /// <param name="data">Data to append.</param>
        /// <param name="path">Target branch path.</param>
        public void AppendRange(IEnumerable<T> data, GH_Path path)
        {
            EnsurePath(path).AddRange(data);
        }
        /// <summary>
        /// Inserts an item in a target branch at a target index. If the target index is larger
        /// than the current branch size, the branch will be expanded to fit the data.
        /// </summary>
        /// <param name="data">Data to insert.</param>
        /// <param name="path">Target branch path.</param>
        /// <param name="index">Target insertion index.</param>
        public void Insert(T data, GH_Path path, int index)
        {
            List<T> target = EnsurePath(path);
            if (index == target.Count)
            {
                target.Add(data);
                return;
            }

            // An index inside the branch replaces the existing item rather than shifting the
            // others, despite the method's name.
            if (index < target.Count)
            {
                target[index] = data;
                return;
            }

            if (index > target.Count)
            {
                // The branch is padded with default entries up to and including index, and then
                // the data overwrites the last slot. For example, with Count 2 and index 4, slots
                // 2, 3 and 4 are added and slot 4 receives the data.
                for (int i = target.Count; i <= index; i++)
                    target.Add(default);
                target[index] = data;
                return;
            }
        }
        /// <summary>
        /// Graft all items into individual branches.
        /// </summary>
        [Obsolete("this method has been replaced by Graft(GH_GraftMode)", false)]
        public void Graft(bool clearSingleNulls)
        {
            if (clearSingleNulls)
                Graft(GH_GraftMode.None);
            else
                Graft(GH_GraftMode.GraftNullItems);
        }
        /// <summary>
        /// Single-branch version of Graft().
        /// </summary>
        [Obsolete("this method has been replaced by Graft(GH_GraftMode, GH_Path)", false)]
        public void Graft(GH_Path path, bool clearSingleNulls)
        {
            if (clearSingleNulls)
                Graft(GH_GraftMode.None, path);
            else
                Graft(GH_GraftMode.GraftNullItems, path);
        }
        /// <summary>
        /// Appends all branches of another structure to the branches with the same paths in this structure.
        /// </summary>
        /// <param name="other">Structure whose branches will be appended to this structure.</param>
        public void MergeStructure(GH_Structure<T> other)
        {
            for (int p = 0; p < other.PathCount; p++)
                AppendRange(other.Branches[p], other.Paths[p]);
        }
        public void ReplacePath(GH_Path find, GH_Path replace)
        {
            int index = m_data.IndexOfKey(find);
            if (index < 0)
                return;

            List<T> branch = m_data.Values[index];
            m_data.RemoveAt(index);

            // When replace already exists, the moved items are appended after its current items.
            List<T> dest = EnsurePath(replace);
            dest.AddRange(branch);
        }
        public void ExpandPath(GH_Path path, int element, GH_ExpandMode mode)
        {
            if (path is null)
                throw new ArgumentNullException("path");

            if (mode == GH_ExpandMode.None)
                return;

            int spath = m_data.IndexOfKey(path);
            if (spath < 0)
                return;

            // The branch at path moves down one level to path+element. For example, {0;1} with
            // element 3 becomes {0;1;3}.
            GH_Path new_path = path.AppendElement(element);
            int dpath = m_data.IndexOfKey(new_path);

            if (dpath < 0)
            {
                List<T> branch = m_data.Values[spath];

                m_data.RemoveAt(spath);
                m_data.Add(new_path, branch);
                return;
            }

            switch (mode)
            {
                case GH_ExpandMode.SimpleReplace:
                    List<T> data = m_data.Values[spath];
                    // The higher index is removed first so that the lower index stays valid.
                    // Removing the lower one first would shift the other down by one.
                    m_data.RemoveAt(Math.Max(spath, dpath));
                    m_data.RemoveAt(Math.Min(spath, dpath));
                    m_data.Add(new_path, data);
                    return;
                case GH_ExpandMode.SimpleAppend:
                    List<T> src = m_data.Values[spath];
                    List<T> tar = m_data.Values[dpath];
                    tar.AddRange(src);
                    // dpath is used before this removal, so it is still valid when the two
                    // branches are combined.
                    m_data.RemoveAt(spath);
                    return;
                case GH_ExpandMode.Recursive:
                    // The deeper collision is resolved first so that new_path is free or replaced
                    // before the source branch is moved onto it.
                    ExpandPath(new_path, element, GH_ExpandMode.Recursive);
                    ExpandPath(path, element, GH_ExpandMode.SimpleReplace);
                    return;
            }
        }
        public IGH_StructureEnumerator AllData(bool skipNulls)
        {
            return new InternalStructureEnumerator(this, skipNulls);
        }
        /// <summary>
        /// Clear this structure, removing all branches.
        /// </summary>
        public void Clear()
        {
            m_data.Clear();
        }
        /// <summary>
        /// Clear all branches, but keep branch structure intact.
        /// </summary>
        public void ClearData()
        {
            foreach (List<T> v in m_data.Values)
                v.Clear();
        }
        /// <summary>
        /// Reduce internal memory footprint.
        /// </summary>
        public void TrimExcess()
        {
            foreach (List<T> v in m_data.Values)
                v.TrimExcess();
            m_data.TrimExcess();
        }
        /// <summary>
        /// Ensures all branches have a certain size.
        /// </summary>
        /// <param name="capacity">Minimum size of internal branch collections.</param>
        public void EnsureCapacity(int capacity)
        {
            foreach (List<T> l in Branches)
            {
                if (l.Capacity >= capacity)
                    continue;
                l.Capacity = capacity;
            }
        }
        public void Reverse()
        {
            for (int p = 0; p < m_data.Count; p++)
            {
                if (!(m_data.Values[p] is null))
                    m_data.Values[p].Reverse();
            }
        }
        #endregion
        #region grafting and flattening
        public void Graft(GH_GraftMode mode)
        {
            SortedList<GH_Path, List<T>> list = new SortedList<GH_Path, List<T>>();

            // Despite the names, these flags keep items rather than remove them. A null item gets
            // its own branch only when GraftNullItems is set, and an empty branch turns into an
            // empty {path;0} only when GraftEmptyLists is set.
            bool cleanNulls = ((mode & GH_GraftMode.GraftNullItems) == GH_GraftMode.GraftNullItems);
            bool cleanEmpty = ((mode & GH_GraftMode.GraftEmptyLists) == GH_GraftMode.GraftEmptyLists);

            for (int p = 0; p < m_data.Count; p++)
            {
                GH_Path path0 = m_data.Keys[p];
                List<T> data0 = m_data.Values[p];

                if (data0 is null || data0.Count == 0)
                {
                    if (cleanEmpty)
                    {
                        path0 = path0.AppendElement(0);
                        list.Add(path0, new List<T>());
                    }
                    continue;
                }

                for (int i = 0; i < data0.Count; i++)
                {
                    T data1 = data0[i];
                    if (data1 is null && !cleanNulls)
                        continue;

                    // Each item gets the branch path plus its own item index. For example, item 2
                    // of {0;1} goes to {0;1;2}.
                    GH_Path path1 = path0.AppendElement(i);
                    // A deeper source path can already produce the same grafted path. For example,
                    // item 1 of {0} and the existing branch {0;1} can collide, so the items are
                    // appended instead of Add throwing.
                    int pathdex = list.IndexOfKey(path1);

                    if (pathdex < 0)
                    {
                        List<T> datal = new List<T>(1);
                        datal.Add(data1);
                        list.Add(path1, datal);
                    }
                    else
                        list.Values[pathdex].Add(data1);
                }
            }

            // A new SortedList is swapped in only after the whole loop. Changing m_data during the
            // loop would break the index-based iteration.
            m_data = list;
        }
        public void Graft(GH_GraftMode mode, GH_Path path)
        {
            if (!PathExists(path))
                return;

            bool cleanNulls = ((mode & GH_GraftMode.GraftNullItems) == GH_GraftMode.GraftNullItems);
            bool cleanEmpty = ((mode & GH_GraftMode.GraftEmptyLists) == GH_GraftMode.GraftEmptyLists);

            // An empty source branch is removed, and an empty {path;0} is added in its place only
            // when GraftEmptyLists is set.
            List<T> data0 = m_data[path];

            if (data0 is null || data0.Count == 0)
            {
                RemovePath(path);

                if (cleanEmpty)
                {
                    path = path.AppendElement(0);
                    EnsurePath(path);
                }
                return;
            }

            for (int p = 0; p < data0.Count; p++)
            {
                T data1 = data0[p];
                if (data1 is null && !cleanNulls)
                    continue;

                GH_Path path1 = path.AppendElement(p);
                List<T> pdata = EnsurePath(path1);
                pdata.Add(data1);
            }

            // The source is removed last. EnsurePath above adds child paths into the same list,
            // and data0 must stay reachable until then.
            RemovePath(path);
        }
        /// <summary>
        /// Flatten this GH_Structure into a single branch with path {0} or the provided path.
        /// </summary>
        /// <param name="flat_path">Optional path onto which the data will be flattened. If no path is specified, {0} is used.</param>
        public void Flatten(GH_Path flat_path = null)
        {
            // An empty tree stays empty; it does not gain an empty flat branch.
            if (m_data.Count == 0)
                return;
            if (flat_path is null)
                flat_path = new GH_Path(0);

            List<T> completeList = new List<T>();
            foreach (List<T> data in m_data.Values)
                completeList.AddRange(data);

            // All items are gathered before Clear, so the data survives the reset, in path order.
            Clear();
            m_data.Add(flat_path, completeList);
        }
        /// <summary>
        /// Flattens this GH_Structure into a single branch and returns the actual data.
        /// </summary>
        public List<T> FlattenData()
        {
            List<T> complete_list = new List<T>(DataCount);
            foreach (List<T> l in m_data.Values)
                complete_list.AddRange(l);
            return complete_list;
        }
        #endregion
        #region simplification
        public void Simplify(GH_SimplificationMode mode)
        {
            if (mode == GH_SimplificationMode.None)
                return; //Early exit.
            if (PathCount < 2)
                return; //Early exit.

            int maxlen = 0;
            for (int p = 0; p < m_data.Count; p++)
                maxlen = Math.Max(maxlen, m_data.Keys[p].Length);

            if (maxlen < 2)
                return; //Early exit.

            // indices[i] holds the shared value at depth i: -1 means not seen yet and -2 means it
            // varies. commons[i] stays true only while every path has the same value there.
            int[] indices = new int[maxlen];
            bool[] commons = new bool[maxlen];
            for (int i = 0; i < indices.Length; i++)
            {
                indices[i] = -1;
                commons[i] = true;
            }

            for (int p = 0; p < m_data.Count; p++)
            {
                GH_Path path = m_data.Keys[p];
                for (int i = 0; i < indices.Length; i++)
                {
                    //Check if the shorter-than-target path is still a valid comparator.
                    if (i >= path.Length)
                    {
                        // A path shorter than maxlen cannot vouch for the deeper levels, so every
                        // level from here down is marked as variable. For example, with {0;1} and
                        // {0;1;2}, level 2 becomes variable.
                        for (int x = i; x < commons.Length; x++)
                        {
                            indices[x] = -2; //Marked as variable.
                            commons[x] = false;
                        }
                        break; //Path no longer valid.
                    }

                    //Check if we're already variable at this index.
                    if (indices[i] == -2)
                        continue;

                    if (indices[i] == -1)
                        indices[i] = path[i];
                    else
                    {
                        if (indices[i] != path[i])
                        {
                            indices[i] = -2; //Marked as variable.
                            commons[i] = false;

                            switch (mode)
                            {
                                // CollapseLeadingOverlaps only strips a shared prefix. Once one
                                // level varies, all deeper levels are kept even if they happen to
                                // match. For example, {0;1;5} and {0;2;5} become {1;5} and {2;5},
                                // not {1} and {2}.
                                case GH_SimplificationMode.CollapseLeadingOverlaps:
                                    for (int k = i; k < commons.Length; k++)
                                    {
                                        indices[k] = -2;
                                        commons[k] = false;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            // Stripping the common levels can leave a path with no elements. For example, with
            // {0;0} and {0;0;1}, the first path becomes empty. Empty paths are not allowed, so
            // every path later gets a leading element to keep them valid.
            bool malpath = false;
            List<GH_Path> paths = new List<GH_Path>();
            for (int p = 0; p < m_data.Count; p++)
            {
                GH_Path olpath = m_data.Keys[p];
                GH_Path nupath = new GH_Path();
                for (int i = 0; i < olpath.Length; i++)
                {
                    if (commons[i])
                        continue;//A common index, so skip.
                    nupath = nupath.AppendElement(olpath[i]);
                }

                if (nupath.Length == 0)
                    malpath = true;

                paths.Add(nupath);
            }

            //Fix all empty paths.
            if (malpath)
            {
                int leader = -1;

                for (int i = 0; i < commons.Count(); i++)
                {
                    if (!commons[i])
                        continue;
                    // The leader is the value of the first common level taken from the first path.
                    // Every path shares that value, so putting it back in front keeps the paths
                    // distinct and keeps their order.
                    leader = m_data.Keys[0][i];
                    break;
                }

                if (leader < 0)
                    leader = 0;

                for (int p = 0; p < paths.Count; p++)
                    paths[p] = paths[p].PrependElement(leader);
            }

            //Rebuild data tree.
            SortedList<GH_Path, List<T>> rdata = new SortedList<GH_Path, List<T>>();
            // paths[p] was built from m_data.Keys[p], so the index pairs each new path with its
            // own branch. Two old paths that simplify to the same new path would make Add throw.
            for (int p = 0; p < paths.Count; p++)
                rdata.Add(paths[p], m_data.Values[p]);
            m_data = rdata;
        }
        #endregion

        #region utility functions
        /// <summary>
        /// Creates a description of the data in this GH_Structure, indluding its branch structure.
        /// Warning! This method does not scale well and produces console-disrupting output if you
        /// have a lot of data!
        /// </summary>
        /// <param name="includeIndices">If true, item indices are included in the description.</param>
        /// <param name="includePaths">If true, branch paths are included in the description.</param>
        public string DataDescription(bool includeIndices, bool includePaths)
        {
            StringBuilder description = new StringBuilder();

            for (int i = 0; i < m_data.Count; i++)
            {
                GH_Path path = m_data.Keys[i];
                List<T> data = m_data.Values[i];

                if (includePaths)
                    description.AppendLine(string.Format("    {0}", path.ToString()));

                int spacing = data.Count.ToString().Length + 2;
                for (int di = 0; di < data.Count; di++)
                {
                    if (data[di] is null)
                        description.AppendLine(string.Concat(IndexPrefix(includeIndices, di, spacing), "<null>"));
                    else
                    {
                        string dat0 = data[di].ToString();
                        if (string.IsNullOrEmpty(dat0))
                            description.AppendLine(string.Concat(IndexPrefix(includeIndices, di, spacing), "<empty>"));
                        else
                            description.AppendLine(string.Concat(IndexPrefix(includeIndices, di, spacing), dat0));
                    }
                }
                description.AppendLine();
            }

            return description.ToString();
        }
        private string IndexPrefix(bool include, int idx, int spacing)
        {
            if (!include)
                return string.Empty;

            string prefix = idx.ToString() + ". ";
            int pad = (spacing - prefix.Length);

            if (pad > 0)
                prefix += new string(' ', pad);

            return prefix;
        }
        #endregion

        #region IEnumerable<T> Members

        public IEnumerable<T> NonNulls
        {
            get
            {
                return new GH_NonNullEnumerator<T>(this);
            }
        }
        public IEnumerator<T> GetEnumerator_Generic()
        {
            return new GH_DataStructureEnumerator<T>(this, false);
        }
        public IEnumerator<T> GetEnumerator()
        {
            return GetEnumerator_Generic();
        }

        #endregion
        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new GH_DataStructureEnumerator<T>(this, false);
        }

        #endregion
        #region IEnumerable Impl

        private struct GH_NonNullEnumerator<Q> : IEnumerable<Q> where Q : IGH_Goo
        {
            private GH_Structure<Q> m_owner;

            internal GH_NonNullEnumerator(GH_Structure<Q> owner)
            {
                m_owner = owner;
            }

            #region IEnumerable<T> Members

            public IEnumerator<Q> GetEnumerator()
            {
                return new GH_DataStructureEnumerator<Q>(m_owner, true);
            }

            #endregion
            #region IEnumerable Members

            public IEnumerator GetEnumerator1()
            {
                return new GH_DataStructureEnumerator<Q>(m_owner, true);
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator1();
            }

            #endregion
        }

        private struct GH_DataStructureEnumerator<Q> : IEnumerator<Q> where Q : IGH_Goo
        {
            private bool m_skipNulls;
            private GH_Structure<Q> m_structure;
            private int m_pathIndex, m_itemIndex;
            private Q m_current;
            private bool b_disposed;

            internal GH_DataStructureEnumerator(GH_Structure<Q> target, bool skip_nulls)
            {
                m_skipNulls = skip_nulls;
                m_structure = target;
                m_pathIndex = 0;
                m_itemIndex = -1;
                m_current = default;
                b_disposed = false;
            }

            #region IEnumerator<IGH_Goo> Members

            /// <summary>
            /// Gets the element in the collection at the current position of the enumerator.
            /// </summary>
            public object Current
            {
                get { return m_current; }
            }
            /// <summary>
            /// Gets the current element in the collection.
            /// </summary>
            public Q Current_Generic
            {
                get { return m_current; }
            }
            Q IEnumerator<Q>.Current
            {
                get { return Current_Generic; }
            }

            /// <summary>
            /// Advances the enumerator to the next element of the collection.
            /// </summary>
            /// <returns>
            /// true if the enumerator was successfully advanced to the next element; false if the enumerator has passed the end of the collection.
            /// </returns>
            /// <exception cref="T:System.InvalidOperationException">
            /// The collection was modified after the enumerator was created.
            /// </exception>
            public bool MoveNext()
            {
                while (true)
                {
                    m_current = default;
                    // Once this returns false, later MoveNext calls keep returning false because
                    // m_pathIndex stays past the end.
                    if (m_pathIndex >= m_structure.m_data.Count) return false;

                    //Move next
                    m_itemIndex++;

                    //Rewind over empty branches.
                    if (m_itemIndex >= m_structure.m_data.Values[m_pathIndex].Count)
                    {
                        // This moves to item 0 of the next non-empty branch. Empty branches are
                        // skipped entirely.
                        m_itemIndex = 0;
                        while (++m_pathIndex < m_structure.m_data.Count)
                        {
                            if (m_itemIndex < m_structure.m_data.Values[m_pathIndex].Count) break;
                        }
                    }

                    //Check for end
                    if (m_pathIndex >= m_structure.m_data.Count) return false;

                    //Fetch current.
                    m_current = m_structure.m_data.Values[m_pathIndex][m_itemIndex];
                    // A null is passed over by looping again instead of recursing, so a long run
                    // of nulls does not grow the stack.
                    if (m_skipNulls && m_current is null) continue;
                    return true;
                }
            }

            /// <summary>
            /// Sets the enumerator to its initial position, which is before the first element in the collection.
            /// </summary>
            /// <exception cref="T:System.InvalidOperationException">
            /// The collection was modified after the enumerator was created.
            /// </exception>
            public void Reset()
            {
                m_pathIndex = 0;
                m_itemIndex = -1;
                m_current = default;
            }

            #endregion

            /// <summary>True if this enumerator has been disposed of.</summary>
            public bool Disposed
            {
                get { return b_disposed; }
            }
            /// <summary>
            /// Performs application-defined tasks associated with freeing, 
            /// releasing, or resetting unmanaged resources.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);

                // These enumerators are structs, so Dispose resets the fields of the copy it is
                // called on. Copies made earlier still hold the structure.
                GC.SuppressFinalize(this);
            }
            /// <summary>
            /// Releases unmanaged and - optionally - managed resources
            /// </summary>
            private void Dispose(bool disposing)
            {
                //Dispose managed resources here.
                if (!b_disposed && disposing)
                {
                    //Remove references etc.
                    m_structure = null;
                    m_current = default;
                }

                //Dispose unmanaged resources here.
                b_disposed = true;
            }
        }

        private struct GH_GooStructureEnumerator : IEnumerator<IGH_Goo>
        {
            private bool m_skipNulls;
            private IGH_Structure m_structure;
            private int m_pathIndex, m_itemIndex;
            private IGH_Goo m_current;
            private bool b_disposed;

            internal GH_GooStructureEnumerator(IGH_Structure target, bool skip_nulls)
            {
                m_skipNulls = skip_nulls;
                m_structure = target;
                m_pathIndex = 0;
                m_itemIndex = -1;
                m_current = null;
                b_disposed = false;
            }

            #region IEnumerator<IGH_Goo> Members

            /// <summary>
            /// Gets the element in the collection at the current position of the enumerator.
            /// </summary>
            public object Current
            {
                get { return m_current; }
            }
            /// <summary>
            /// Gets the current element in the collection.
            /// </summary>
            public IGH_Goo Current_Generic
            {
                get { return m_current; }
            }
            IGH_Goo IEnumerator<IGH_Goo>.Current
            {
                get { return Current_Generic; }
            }

            /// <summary>
            /// Advances the enumerator to the next element of the collection.
            /// </summary>
            /// <returns>
            /// true if the enumerator was successfully advanced to the next element; false if the enumerator has passed the end of the collection.
            /// </returns>
            /// <exception cref="T:System.InvalidOperationException">
            /// The collection was modified after the enumerator was created.
            /// </exception>
            public bool MoveNext()
            {
                m_current = null;

                while (m_pathIndex < m_structure.PathCount)
                {
                    if (!Increment())
                        break;

                    object item = m_structure.Branch(m_pathIndex)[m_itemIndex];

                    if (item is object)
                        m_current = (IGH_Goo)item;
                    else
                        m_current = null;

                    if (m_skipNulls && (m_current is null))
                        continue;

                    return true;
                }

                return false;
            }

            /// <summary>
            /// Returns false when no non-empty branch remains after the current position. The
            /// branch and item indices are left pointing past the end.
            /// </summary>
            private bool Increment()
            {
                m_itemIndex++;

                if (m_itemIndex < m_structure.Branch(m_pathIndex).Count)
                    return true;

                m_itemIndex = 0;

                do
                {
                    m_pathIndex++;
                    if (m_pathIndex >= m_structure.PathCount)
                        return false;
                    if (m_itemIndex < m_structure.Branch(m_pathIndex).Count)
                        return true;
                }
                while (true);
            }

            /// <summary>
            /// Sets the enumerator to its initial position, which is before the first element in the collection.
            /// </summary>
            /// <exception cref="T:System.InvalidOperationException">
            /// The collection was modified after the enumerator was created.
            /// </exception>
            public void Reset()
            {
                m_pathIndex = 0;
                m_itemIndex = -1;
                m_current = null;
            }

            #endregion

            /// <summary>True if this enumerator has been disposed of.</summary>
            public bool Disposed
            {
                get { return b_disposed; }
            }
            /// <summary>
            /// Performs application-defined tasks associated with freeing, 
            /// releasing, or resetting unmanaged resources.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);

                GC.SuppressFinalize(this);
            }
            /// <summary>
            /// Releases unmanaged and - optionally - managed resources
            /// </summary>
            private void Dispose(bool disposing)
            {
                //Dispose managed resources here.
                if (!b_disposed && disposing)
                {
                    //Remove references etc.
                    m_structure = null;
                    m_current = null;
                }

                //Dispose unmanaged resources here.
                b_disposed = true;
            }
        }

        private class InternalStructureEnumerator : IGH_StructureEnumerator
        {
            private IGH_Structure m_structure;
            private bool m_skipNulls;

            internal InternalStructureEnumerator(IGH_Structure structure, bool skipNulls)
            {
                m_structure = structure;
                m_skipNulls = skipNulls;
            }

            #region IEnumerable<IGH_Goo> Members

            public IEnumerator<IGH_Goo> GetEnumerator()
            {
                return new GH_GooStructureEnumerator(m_structure, m_skipNulls);
            }

            #endregion
            #region IEnumerable Members

            public IEnumerator GetEnumerator1()
            {
                return new GH_GooStructureEnumerator(m_structure, m_skipNulls);
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator1();
            }

            #endregion
        }
        #endregion

        #region static parsing methods
        private static SortedDictionary<string, Type> TypeNameTable;
        private static List<Type> GooTable;

        /// <summary>
        /// Safely tries to locate a particular Goo type.
        /// </summary>
        /// <param name="typeFullName">Full name of the Goo type you are looking for.</param>
        /// <returns>The type of Goo or null on failure.</returns>
        private static Type FindGooType(string typeFullName)
        {
            // The Goo type list is built once per closed generic type, because statics in a
            // generic class are separate for each T. Assemblies loaded later are never added.
            if (GooTable is null)
            {
                GooTable = new List<Type>();

                //Collect all assemblies.
                List<System.Reflection.Assembly> assem = new List<System.Reflection.Assembly>();
                foreach (GH_AssemblyInfo info in Instances.ComponentServer.Libraries)
                    assem.Add(info.Assembly);

                //Collect all Goo types from all assemblies.
                Type goo_type = typeof(IGH_Goo);
                foreach (System.Reflection.Assembly assembly in assem)
                {
                    Type[] types = null;
                    try
                    {
                        types = assembly.GetExportedTypes();
                    }
                    catch (Exception)
                    {
                        // A failure to list exported types skips only this assembly; the scan
                        // goes on with the later ones.
                        continue;
                    }

                    foreach (Type t in types)
                    {
                        if (t.IsAbstract)
                            continue;
                        if (t.IsInterface)
                            continue;

                        if (goo_type.IsAssignableFrom(t))
                            GooTable.Add(t);
                    }
                }
            }

            //Build type name lookup table.
            if (TypeNameTable is null)
            {
                TypeNameTable = new SortedDictionary<string, Type>();
            }

            //Look up type name.
            Type rc = null;
            TypeNameTable.TryGetValue(typeFullName, out rc);

            if (rc is null)
            {
                // When there is no dot, LastIndexOf returns -1, so Substring(0) keeps the whole
                // name.
                int dotidx = typeFullName.LastIndexOf(".");
                string typeName = typeFullName.Substring(dotidx + 1);

                Type lRc = null;

                // An exact full-name match wins at once. Otherwise the last type whose short name
                // matches without regard to case is used, and it is cached under the requested
                // full name.
                foreach (Type t in GH_Structure<T>.GooTable)
                {
                    //Attempt to locate full type name in the list of registered types.
                    if (t.FullName.Equals(typeFullName, StringComparison.Ordinal))
                    {
                        TypeNameTable.Add(typeFullName, t);
                        return t;
                    }

                    //Attempt to locate stripped type name in the list of registered types with case-insensitive comparison.
                    if (t.Name.Equals(typeName, StringComparison.OrdinalIgnoreCase))
                        lRc = t;
                }

                if (lRc is object)
                {
                    rc = lRc;
                    TypeNameTable.Add(typeFullName, rc);
                }
            }

            return rc;
        }
        #endregion

        #region serialization & deserialization
        /// <summary>
        /// Custom serialization routines go here.
        /// </summary>
        public bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetInt32("Count", m_data.Count);

            // The element type is stored per item only when T is an interface. A concrete T tells
            // Read which type to create.
            bool inc_type = typeof(T).IsInterface;

            for (int p = 0; p < m_data.Count; p++)
            {
                GH_IWriter chunk = writer.CreateChunk("Branch", p);

                GH_Path path = m_data.Keys[p];
                List<T> data = m_data.Values[p];

                chunk.SetString("Path", path.ToString());
                chunk.SetInt32("Count", data.Count);

                for (int i = 0; i < data.Count; i++)
                {
                    // Null items get no Item chunk. The branch Count still includes them, so Read
                    // fills those gaps with default.
                    if (data[i] is null)
                        continue;

                    GH_IWriter chunk1 = chunk.CreateChunk("Item", i);
                    if (inc_type)
                    {
                        string inst_type = data[i].GetType().FullName;
                        chunk1.SetString("TypeName", inst_type);
                    }

                    try
                    {
                        // When an item fails to write, or its Write throws, its partial chunk is
                        // removed so that it reads back as null instead of as corrupt data.
                        if (!data[i].Write(chunk1))
                            chunk.RemoveChunk(chunk1);
                    }
                    catch (Exception)
                    {
                        chunk.RemoveChunk(chunk1);
                    }
                }
            }

            // This always reports success, even when items were dropped.
            return true;
        }
        /// <summary>
        /// Custom deserialization routines go here.
        /// </summary>
        public bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            //All reset. If we fail to decode anything we stop here.
            m_data.Clear();

            // A missing Count means the structure is rejected, and it is left empty by the Clear
            // above.
            if (!reader.ItemExists("Count"))
                return false;

            int branchCount = 0;
            reader.TryGetInt32("Count", ref branchCount);
            if (branchCount < 0)
                return false; //What mess is this?!?
            if (branchCount == 0)
                return true; //Empty but valid structure.

            Type tData = typeof(T);
            // A null tData makes each item look up its type from its own TypeName.
            if (tData.IsInterface)
                tData = null; //Disregard interface info.


            for (int p = 0; p < branchCount; p++)
            {
                // Branches that are missing or unreadable are skipped one by one, so the remaining
                // branches still load.
                GH_IReader branch = reader.FindChunk("Branch", p);
                if (branch is null)
                    continue;

                string path_json = null;
                branch.TryGetString("Path", ref path_json);

                if (string.IsNullOrEmpty(path_json))
                    continue;

                GH_Path path = new GH_Path();
                if (!path.FromString(path_json))
                    continue;
                if (path.Length == 0)
                    continue;

                List<T> data = new List<T>();
                // The branch is added before its items are read, so a branch with a zero or bad
                // item count still loads as an empty branch.
                m_data.Add(path, data);

                int dataCount = 0;
                branch.TryGetInt32("Count", ref dataCount);

                if (dataCount <= 0)
                    continue;

                for (int i = 0; i < dataCount; i++)
                {
                    GH_IReader item = branch.FindChunk("Item", i);
                    if (item is null)
                    {
                        data.Add(default);
                        continue;
                    }

                    try
                    {
                        Type tInst = tData;
                        if ((tInst is null) && (item.ItemExists("TypeName")))
                        {
                            //This structure has no clue what sort of class data it's holding, so look the type up by name.
                            string tname = item.GetString("TypeName");

                            tInst = FindGooType(tname);
                            if (tInst is null)
                                Tracing.Assert(new Guid("{C9DEC6BC-DAF3-4689-9BC7-10EA46D0675D}"), "Grasshopper has failed to deserialize some data of type:" + Environment.NewLine + tname);
                        }

                        // When no type is known, a chunk holding exactly one primitive value is
                        // mapped to a built-in Goo wrapper. It is kept only if that wrapper is
                        // assignable to T; otherwise the item becomes null.
                        if (tInst is null)
                        {
                            if (item.ItemCount == 1)
                            {
                                object rc = null;

                                GH_Item ghcItem = item.Items[0];
                                switch (item.Items[0].Type)
                                {
                                    case GH_Types.gh_bool:
                                        rc = new GH_Boolean(ghcItem._bool);
                                        break;
                                    case GH_Types.gh_byte:
                                        rc = new GH_Integer(ghcItem._byte);
                                        break;
                                    case GH_Types.gh_date:
                                        rc = new GH_Time(ghcItem._date);
                                        break;
                                    case GH_Types.gh_decimal:
                                        rc = new GH_Number((double)ghcItem._decimal);
                                        break;
                                    case GH_Types.gh_single:
                                        rc = new GH_Number(ghcItem._single);
                                        break;
                                    case GH_Types.gh_double:
                                        rc = new GH_Number(ghcItem._double);
                                        break;
                                    case GH_Types.gh_drawing_color:
                                        rc = new GH_Colour(ghcItem._drawing_color);
                                        break;
                                    case GH_Types.gh_guid:
                                        rc = new GH_Guid(ghcItem._guid);
                                        break;
                                    case GH_Types.gh_int32:
                                        rc = new GH_Integer(ghcItem._int32);
                                        break;
                                    case GH_Types.gh_int64:
                                        // Int64 values are read into GH_Number rather than
                                        // GH_Integer.
                                        rc = new GH_Number(ghcItem._int64);
                                        break;
                                    case GH_Types.gh_string:
                                        rc = new GH_String(ghcItem._string);
                                        break;
                                    case GH_Types.gh_interval1d:
                                        GH_Interval1D intv_1d = ghcItem._interval1d;
                                        rc = new GH_Interval(new Interval(intv_1d.a, intv_1d.b));
                                        break;
                                    case GH_Types.gh_interval2d:
                                        GH_IO.Types.GH_Interval2D intv_2d = ghcItem._interval2d;
                                        rc = new Grasshopper.Kernel.Types.GH_Interval2D(new UVInterval(new Interval(intv_2d.u.a, intv_2d.u.b), new Interval(intv_2d.v.a, intv_2d.v.b)));
                                        break;
                                    case GH_Types.gh_line:
                                        GH_IO.Types.GH_Line line = ghcItem._line;
                                        rc = new Grasshopper.Kernel.Types.GH_Line(new Line(line.A.x, line.A.y, line.A.z, line.B.x, line.B.y, line.B.z));
                                        break;
                                    case GH_Types.gh_plane:
                                        GH_IO.Types.GH_Plane plane = ghcItem._plane;
                                        Point3d porigin = new Point3d(plane.Origin.x, plane.Origin.y, plane.Origin.z);
                                        Vector3d pxaxis = new Vector3d(plane.XAxis.x, plane.XAxis.y, plane.XAxis.z);
                                        Vector3d pyaxis = new Vector3d(plane.YAxis.x, plane.YAxis.y, plane.YAxis.z);
                                        rc = new Grasshopper.Kernel.Types.GH_Plane(new Plane(porigin, pxaxis, pyaxis));
                                        break;
                                    case GH_Types.gh_point3d:
                                        GH_Point3D vert = ghcItem._point3d;
                                        rc = new GH_Point(new Point3d(vert.x, vert.y, vert.z));
                                        break;
                                    default:
                                        break;
                                }

                                if (rc is object)
                                {
                                    if (rc is T)
                                    {
                                        T tVal = (T)rc;
                                        data.Add(tVal);
                                        continue;
                                    }
                                }
                            }

                            data.Add(default);
                            continue;
                        }

                        // The resolved type has to have a public parameterless constructor and be
                        // castable to T. Any exception from this is caught below and the item
                        // becomes null.
                        T val = (T)Activator.CreateInstance(tInst);
                        if (ReferenceEquals(val, null))
                        {
                            data.Add(default);
                            continue;
                        }

                        if (val.Read(item))
                        {
                            data.Add(val);
                            continue;
                        }

                        data.Add(default);
                        continue;
                    }
                    catch (Exception)
                    {
                        // Any failure on one item becomes a null entry, which keeps every item
                        // index aligned with what was written.
                        data.Add(default);
                        continue;
                    }
                }
            }

            return true;
        }
        #endregion
    }
}
