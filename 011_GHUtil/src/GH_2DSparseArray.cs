/*
 * Stores values of T at scattered integer (x, y) positions without allocating a full grid. A
 * dictionary maps each x to a column object that holds two parallel lists, one of y indices and
 * one of values, kept in step by position and searched linearly. Reading a missing cell throws
 * unless a ValueProvider is set. With a provider, the read calls it, stores the result and returns
 * it, so later reads of that cell reuse the stored value. AllIndices flattens every stored (x, y)
 * pair into GH_2DIndex values.
 */
using System;
using System.Runtime;
using System.CodeDom;
using System.Collections.Generic;

namespace GH_Util
{
  public class GH_2DSparseArray<T>
  {
    public delegate T ValueDelegate(int x, int y);

    #region SparseArrayColumn class
    /// <summary>
    /// One column of the array: m_index[k] is the y position of m_value[k], in insertion order.
    /// Each y is held only once because the setter searches before it appends.
    /// </summary>
    private class GH_SparseArrayColumn
    {
      private List<int> m_index;
      private List<T> m_value;

      public GH_SparseArrayColumn()
      {
        m_index = new List<int>(4);
        m_value = new List<T>(4);
      }
      public GH_SparseArrayColumn(int initial_capacity)
      {
        if (initial_capacity < 0) throw new InvalidOperationException("Initial capacity cannot be negative.");
        m_index = new List<int>(initial_capacity);
        m_value = new List<T>(initial_capacity);
      }
      public GH_SparseArrayColumn(int new_y, T new_t)
      {
        m_index = new List<int>(4);
        m_value = new List<T>(4);
        m_index.Add(new_y);
        m_value.Add(new_t);
      }

      public int Count { get { return m_index.Count; } }
      public int Capacity
      {
        get { return m_index.Capacity; }
        set { m_index.Capacity = value; m_value.Capacity = value; }
      }
      public T this[int index]
      {
        get
        {
          for (int i = 0; i < m_index.Count; i++)
            if (m_index[i] == index) return m_value[i];
          throw new IndexOutOfRangeException(string.Format("Vertical index ({0})is not defined.", index));
        }
        // Overwrites an existing y in place; otherwise it appends to both lists together so their
        // positions stay aligned.
        set
        {
          for (int i = 0; i < m_index.Count; i++)
            if (m_index[i] == index)
            {
              m_value[i] = value;
              return;
            }
          m_index.Add(index);
          m_value.Add(value);
        }
      }
      public List<int> Indices { get { return m_index; } }
      public List<T> Values { get { return m_value; } }

      public bool ContainsIndex(int index)
      {
        for (int i = 0; i < m_index.Count; i++)
          if (m_index[i] == index) return true;
        return false;
      }
      public int Find(int index)
      {
        for (int i = 0; i < m_index.Count; i++)
          if (m_index[i] == index) return i;
        return -1;
      }
      /// <summary>
      /// Returns the list position of y, or -1 if y is absent, in which case value stays
      /// default(T).
      /// </summary>
      public int Find(int index, out T value)
      {
        value = default(T);
        for (int i = 0; i < m_index.Count; i++)
          if (m_index[i] == index)
          {
            value = m_value[i];
            return i;
          }
        return -1;
      }
      /// <summary>
      /// Takes a list position, such as one returned by Find, not a y index. It removes from both
      /// lists so they stay aligned.
      /// </summary>
      public void RemoveAt(int index)
      {
        m_index.RemoveAt(index); m_value.RemoveAt(index);
      }
      /// <summary>
      /// Translates a y index to its list position first; a y that is absent is ignored.
      /// </summary>
      public void Remove(int index)
      {
        for (int i = 0; i < m_index.Count; i++)
          if (m_index[i] == index)
          {
            RemoveAt(i);
            return;
          }
      }
    }
    #endregion

    private Dictionary<int, GH_SparseArrayColumn> m_x = new Dictionary<int, GH_SparseArrayColumn>();
    /// <summary>
    /// Optional callback that supplies values for cells that were never written. While it is null,
    /// reading a missing cell throws.
    /// </summary>
    private GH_2DSparseArray<T>.ValueDelegate m_delegate;

    public GH_2DSparseArray()
    {

    }
    public GH_2DSparseArray<T>.ValueDelegate ValueProvider
    {
      get { return m_delegate; }
      set { m_delegate = value; }
    }

    public bool ContainsIndex(int x, int y)
    {
      if (!m_x.ContainsKey(x)) return false;
      GH_SparseArrayColumn col = m_x[x];
      return col.ContainsIndex(y);
    }

    public T this[int x, int y]
    {
      get
      {
        T T_val;
        GH_SparseArrayColumn col;
        if (!m_x.TryGetValue(x, out col))
        {
          //No such column
          if (m_delegate == null) throw new IndexOutOfRangeException("x index does not exist");
          //We have a delegate so let's fill the blank
          T_val = m_delegate(x, y);
          m_x.Add(x, new GH_SparseArrayColumn(y, T_val));
          return T_val;
        }
        //Column found now look for unique index
        int index = col.Find(y, out T_val);
        if (index >= 0) return col.Values[index];
        //No such index and here is no delegate
        if (m_delegate == null) throw new IndexOutOfRangeException("y index does not exist");
        //We have a delegate so let's fill the blank
        T_val = m_delegate(x, y);
        // Storing the provider's result means the provider is called at most once per cell until
        // that cell is removed.
        col[y] = T_val;
        return T_val;
      }
      set
      {
        GH_SparseArrayColumn col;
        // Writing never consults the provider; the first write to an x creates its column.
        if (m_x.TryGetValue(x, out col)) col[y] = value;
        else m_x.Add(x, new GH_SparseArrayColumn(y, value));
      }
    }
    public void Remove(int x)
    {
      m_x.Remove(x);
    }
    /// <summary>
    /// Removing the last y of a column leaves the empty column under x. ContainsIndex(x, y) is then
    /// false, yet x is still a key.
    /// </summary>
    public void Remove(int x, int y)
    {
      if (!m_x.ContainsKey(x)) return;
      m_x[x].Remove(y);
    }
    public void Clear()
    {
      m_x.Clear();
    }

    /// <summary>
    /// Order follows the dictionary's enumeration of x keys, then insertion order within each
    /// column, and is not sorted. The list starts at capacity 1000 and is trimmed at the end.
    /// </summary>
    public List<GH_2DIndex> AllIndices()
    {
      List<GH_2DIndex> result = new List<GH_2DIndex>(1000);

      foreach (int x in m_x.Keys)
      {
        GH_SparseArrayColumn col = m_x[x];
        for (int j = 0; j < col.Count; j++)
          result.Add(new GH_2DIndex(x, col.Indices[j]));
      }

      result.TrimExcess();
      return result;
    }
  }
}
