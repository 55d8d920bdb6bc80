using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace Grasshopper
{
	public class DataTree<T> : IGH_DataTree
	{
		/// <summary>
		/// SortedList keeps branches sorted by path, so index-based access such as Path(i) and
		/// Branch(i) follows path order, not the order they were added.
		/// </summary>
		System.Collections.Generic.SortedList<GH_Path, List<T>> m_data = new System.Collections.Generic.SortedList<Kernel.Data.GH_Path,List<T>>();

    public DataTree()
    { }
    public DataTree(IEnumerable<T> data, GH_Path root = null)
    {
			if (data == null) return;
			// A missing or zero-length root becomes {0}; a null data sequence leaves the tree
			// empty.
			if (root == null) root = new GH_Path(0);
			if (root.Length == 0) root = new GH_Path(0);

			List<T> list = new List<T>();
			list.AddRange(data);

			m_data.Add(root, list);
    }

    public DataTree(DataTree<T> other)
    {
      if (other == null)
        throw new ArgumentNullException("other");

      for (int i = 0; i < other.m_data.Count; i++)
			{
				// Paths and lists are copied, but the items are shared, not duplicated.
				GH_Path p = new GH_Path(other.m_data.Keys[i]);
				List<T> l = new List<T>(other.m_data.Values[i]);
				m_data.Add(p, l);
			}
    }
    public DataTree(DataTree<T> other, DuplicateT copyDelegate)
    {
      if (other == null)
        throw new ArgumentNullException("other");

      if (copyDelegate == null)
        throw new ArgumentNullException("copyDelegate");

			for (int i = 0; i < other.m_data.Count; i++)
			{
				GH_Path p = new GH_Path(other.m_data.Keys[i]);
				List<T> l = new List<T>(other.m_data.Values[i]);

				for (int j = 0; j < l.Count; j++)
				{
					// Each item is passed through the delegate, so the copy does not share items
					// with the source.
					l[j] = copyDelegate(l[j]);
				}
				m_data.Add(p, l);
			}
    }

    #region methods
    public int BranchCount
    { get { return m_data.Count; } }
    public int DataCount
    {
      get
      {
        int count = 0;
        for (int i = 0; i < m_data.Count; i++)
        {
          count += m_data.Values[i].Count;
        }
        return count;
      }
    }

    public IList<GH_Path> Paths
    { get { return m_data.Keys; } }
    public IList<List<T>> Branches
    { get { return m_data.Values; } }

    public string TopologyDescription
    {
      get
      {
        if (m_data == null)
          return "null tree";
        if (m_data.Count == 0)
          return "empty tree";

        List<string> S = new List<string>();
        S.Add(string.Format("Tree (Branches = {0})", BranchCount));
        for (int i = 0; i < m_data.Count; i++)
        {
          S.Add(string.Format("{0} (N = {1})", m_data.Keys[i].ToString(), m_data.Values[i].Count));
        }
        return string.Join(Environment.NewLine, S.ToArray());
      }
    }
    public override string ToString()
    {
      if (m_data == null)
        return "null tree";
      if (m_data.Count == 0)
        return "empty tree";

      List<string> S = new List<string>();
      foreach (var entry in m_data.Values)
        S.Add(entry.Count.ToString());
      return string.Format("tree {{{0}}}", string.Join(";", S.ToArray()));
    }

    #region path methods
    public bool PathExists(params int[] path)
    {
      return PathExists(new GH_Path(path));
    }
    public bool PathExists(GH_Path path)
    {
      return m_data.ContainsKey(path);
    }

    public bool ItemExists(GH_Path path, int index)
    {
      if (path == null) throw new ArgumentNullException("path");
      if (index < 0) return false;
      if (!m_data.ContainsKey(path)) return false;

      List<T> branch = m_data[path];
      if (branch == null) return false;
      // Any missing path, missing branch or negative index returns false and never throws.
      return index < branch.Count;
    }

    public List<T> EnsurePath(params int[] path)
    {
      return EnsurePath(new GH_Path(path));
    }
    public List<T> EnsurePath(GH_Path path)
    {
      if (m_data.ContainsKey(path))
        return m_data[path];

      List<T> branch = new List<T>();
      m_data.Add(path, branch);
      return branch;
    }

    public void RemovePath(params int[] path)
    {
      RemovePath(new GH_Path(path));
    }
    public void RemovePath(GH_Path path)
    {
      if (!m_data.ContainsKey(path))
        return;

      m_data.Remove(path);
    }

    public GH_Path Path(int index)
    {
      return m_data.Keys[index];
    }

    public List<T> Branch(params int[] path)
    {
      return Branch(new GH_Path(path));
    }
    public List<T> Branch(GH_Path path)
    {
      if (!m_data.ContainsKey(path)) return null;
      return m_data[path];
    }
    public List<T> Branch(int index)
    {
      return m_data.Values[index];
    }
    #endregion

    #region item accessors
    public T this[GH_Path path, int index]
    {
      get
      {
        // Throws when the path or index is missing; use ItemExists to check first.
        return m_data[path][index];
      }
      set
      {
        m_data[path][index] = value;
      }
    }
    #endregion

    #region data methods
    public void Add(T data)
    {
      // With no path given, items go to the last branch in sorted order, not the one added last;
      // an empty tree gets {0}.
      if (BranchCount == 0)
        EnsurePath(new GH_Path(0)).Add(data);
      else
        m_data.Values[BranchCount - 1].Add(data);
    }
    public void Add(T data, GH_Path path)
    {
      EnsurePath(path).Add(data);
    }
    public void Insert(T data, GH_Path path, int index)
    {
      List<T> branch = EnsurePath(path);
      // At the end the item is appended, inside the list it overwrites, past the end the gap is
      // filled with default(T); e.g. index 4 in a 2-item branch adds defaults at 2 and 3, then
      // sets 4.
      if (index == branch.Count)
      {
        branch.Add(data);
      }
      else if (index < branch.Count)
      {
        branch[index] = data;
      }
      else if (index > branch.Count)
      {
        for (int i = branch.Count; i <= index; i++)
          branch.Add(default(T));

        branch[index] = data;
      }
    }

    public void AddRange(IEnumerable<T> data)
    {
      if (BranchCount == 0)
        EnsurePath(new GH_Path(0)).AddRange(data);
      else
        m_data.Values[BranchCount - 1].AddRange(data);
    }
    public void AddRange(IEnumerable<T> data, GH_Path path)
    {
      EnsurePath(path).AddRange(data);
    }

    /// <summary>
    /// Removes all path indices that are identical across all paths. 
    /// This method is useful when dealing with {0;x;y} paths with a high dimension.
    /// </summary>
    public void SimplifyPaths()
    {
			if (m_data.Count == 0) return;
			if (m_data.Count == 1)
			{
				// A single branch is cut down to its last index, e.g. {0;3;5} becomes {5}.
				GH_Path path1 = new GH_Path(m_data.Keys[0][m_data.Keys[0].Length - 1]);
				SortedList<GH_Path, List<T>> list1 = new SortedList<GH_Path, List<T>>(1);
				list1.Add(path1, m_data.Values[0]);
				m_data = list1;
				return;
			}

			int min_len = int.MaxValue;
			for (int b = 0; b < m_data.Count; b++)
				min_len = Math.Min(min_len, m_data.Keys[b].Length);

			// varies[i] is true where index i differs among paths; only those, plus indices past
			// the shortest length, are kept.
			bool[] varies = new bool[min_len];

			for (int i = 0; i < min_len; i++)
			{
				int firstIndex = m_data.Keys[0][i];
				for (int j = 1; j < m_data.Count; j++)
				{
					if (m_data.Keys[j][i] != firstIndex)
					{
						varies[i] = true;
						break;
					}
				}
			}

			SortedList<GH_Path, List<T>> list2 = new SortedList<GH_Path, List<T>>();
			for (int a = 0; a < m_data.Count; a++)
			{
				GH_Path path = new GH_Path();
				for (int j = 0; j < m_data.Keys[a].Length; j++)
				{
					// With {0;1;0} and {0;2;0}, only index 1 differs, so the paths become {1} and
					// {2}.
					if (j >= varies.Length || varies[j])
						path = path.AppendElement(m_data.Keys[a][j]);
				}

				// If two reduced paths come out equal, Add throws.
				list2.Add(path, m_data.Values[a]);
			}

			m_data = list2;
		}

    /// <summary>
    /// Re-numbers all paths according to the {i} mask.
    /// </summary>
    public void RenumberPaths()
    {
      RenumberPaths("{i}");
    }
    /// <summary>
    /// Re-numbers all paths according to a path mask. 
    /// The "{i}" token path is substituted with the zero-based index of the paths.
    /// </summary>
    /// <param name="mask"></param>
    public void RenumberPaths(string mask)
    {
      if (string.IsNullOrEmpty(mask))
        mask = "{i}";

			SortedList<GH_Path, List<T>> list = new SortedList<Kernel.Data.GH_Path, List<T>>();
			for (int i = 0; i < m_data.Count; i++)
			{
				GH_Path path = new GH_Path();
				// Each branch takes its place in path order, e.g. the mask "{2;{i}}" gives {2;0},
				// {2;1} and so on; a mask with no {i} makes every path the same, and Add throws on
				// the second one.
				if (!path.FromString(mask.Replace("{i}", i.ToString())))
					throw new FormatException("Path mask is not in a correct format: " + mask);

				list.Add(path, m_data.Values[i]);
			}

			m_data = list;
		}

    /// <summary>
    /// Flattens a tree into a single sub-tree.
    /// </summary>
    /// <param name="flatten_path">Optional target path</param>
    public void Flatten(GH_Path flatten_path = null)
    {
			if (flatten_path == null) flatten_path = new GH_Path(0);

			List<T> list2 = new List<T>();

			foreach (var items in m_data.Values)
			{
				if (items == null) continue;
				list2.AddRange(items);
			}

			// Items keep the sorted path order, and null branches are skipped.
			Clear();
			m_data.Add(flatten_path, list2);
		}

    /// <summary>
    /// Grafts a Tree branch into all its items.
    /// </summary>
    /// <param name="path">Target path</param>
    /// <param name="skip_nulls">Set to true if you want to ignore empty or null elements</param>
    public void Graft(GH_Path path, bool skip_nulls = false)
    {
			if (!PathExists(path)) return;
			List<T> items = Branch(path);

			// An empty or null branch is removed and not grafted.
			if (items == null || items.Count == 0)
			{
				RemovePath(path);
				return;
			}

			for (int i = 0; i < items.Count; i++)
			{
				GH_Path p = path.AppendElement(i);
				// The subpath is created even when its item is skipped, so skip_nulls leaves an
				// empty branch and not a gap in the numbering.
				List<T> l = EnsurePath(p);

				if (skip_nulls && items[i] == null) continue;
				l.Add(items[i]);
			}

			RemovePath(path);
    }

    /// <summary>
    /// Grafts all branches in the tree.
    /// </summary>
    /// <param name="skip_nulls">Ignore empty branches and null items</param>
    public void Graft(bool skip_nulls = false)
    {
			List<GH_Path> paths = new List<GH_Path>();
			// The keys are copied first because grafting adds and removes entries while this loop
			// runs.
			paths.AddRange(m_data.Keys);

			foreach (var path in paths)
				Graft(path, skip_nulls);
    }

    /// <summary>
    /// Merges another data tree into this one by adding, not replacing, existing data. 
    /// Paths are appended or inserted as necessary.
    /// </summary>
    /// <param name="other">Other tree to merge in.</param>
    public void MergeTree(DataTree<T> other)
    {
			if (other == null) return;
			for (int i = 0; i < other.BranchCount; i++)
				AddRange(other.Branches[i], other.Paths[i]);
    }
    /// <summary>
    /// Merges in an <see cref="IGH_Structure"/> that contains any type that can be cast to T.
    /// </summary>
    /// <param name="structure">Structure to merge in.</param>
    public void MergeStructure(IGH_Structure structure, IGH_TypeHint hint)
    {
			if (structure == null) return;

			for (int i = 0; i < structure.PathCount; i++)
			{
				var items = structure.Branch(i);
				List<T> list = new List<T>(items.Count);

				for (int j = 0; j < items.Count; j++)
				{
					if (items[j] == null)
					{
						list.Add(default(T));
						continue;
					}

					object item = null;

					if (hint != null)
					{
						// When a hint is given, items that fail to cast are replaced with
						// default(T), so indices stay in place.
						hint.Cast(items[j], out item);

						if (item != null && item is T)
						{
							list.Add((T)item);
						}
						else
						{
							list.Add(default(T));
						}
						continue;
					}

					T data=default(T);

					// Items are assumed to be IGH_Goo here; a failed cast keeps the slot as
					// default(T).
					if(((IGH_Goo)items[j]).CastTo<T>(out data))
					{
						list.Add(data);
						continue;
					}

					list.Add(default(T));
				}

				AddRange(list, structure.Path(i));
			}
    }
    #endregion

    #region data clearing
    public void Clear()
    {
      m_data.Clear();
    }
    public void ClearData()
    {
			// Branches are emptied but their paths stay.
			foreach (var branch in m_data.Values)
				branch.Clear();
    }
    public void TrimExcess()
    {
			foreach (var branch in m_data.Values)
				branch.TrimExcess();

      m_data.TrimExcess();
    }
    #endregion

    /// <summary>
    /// Returns a copy of all data in all the branches.
    /// </summary>
    public List<T> AllData()
    {
      List<T> data = new List<T>(DataCount);

			foreach (var branch in m_data.Values)
				data.AddRange(branch);

      return data;
    }

    /// <summary>
    /// Merges this tree with a parameter by adding, not replacing, existing data. 
    /// Paths are added in either case.
    /// </summary>
    /// <param name="param">Grasshopper.Kernel.IGH_Param to merge with.</param>
    /// <returns>True on success, False on failure.</returns>
    public bool MergeWithParameter(IGH_Param param)
    {
      if (param == null) return false;

      for (int i = 0; i < m_data.Count; i++)
      {
        param.AddVolatileDataList(m_data.Keys[i], m_data.Values[i]);
      }
      return true;
    }
    #endregion

    #region casting
    /// <summary>
    /// Delegate used to create deep copies of a tree.
    /// </summary>
    /// <param name="original">Original element to duplicate.</param>
    /// <returns>An exact copy of the original element.</returns>
    public delegate T DuplicateT(T original);
    #endregion
  }
}
