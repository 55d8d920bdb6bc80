/*
 * Holds a mutable integer pair (i, j) with lexicographic ordering. GH_2DSparseArray.AllIndices
 * returns its stored cells as values of this type.
 */
using System;

namespace GH_Util
{
  public struct GH_2DIndex : IComparable<GH_2DIndex>
  {
    public int i, j;

    public GH_2DIndex(int new_i, int new_j)
    {
      i = new_i;
      j = new_j;
    }
    public GH_2DIndex(GH_2DIndex other)
    {
      i = other.i;
      j = other.j;
    }
    public void Set(int new_i, int new_j)
    {
      i = new_i;
      j = new_j;
    }
    public void Shift(int offset_i, int offset_j)
    {
      i += offset_i;
      j += offset_j;
    }

    #region IComparable
    /// <summary>
    /// This is an explicit implementation, so sorting reaches it only through
    /// IComparable&lt;GH_2DIndex&gt;. j is compared only when i ties, so (1, 9) sorts before (2,
    /// 0).
    /// </summary>
    int IComparable<GH_2DIndex>.CompareTo(GH_2DIndex other)
    {
      if (i < other.i) return -1;
      if (i > other.i) return +1;
      if (j < other.j) return -1;
      if (j > other.j) return +1;
      return 0;
    }
    #endregion
  }
}
