/*
 * Holds a mutable integer triple (i, j, k) with lexicographic ordering; it is the three-axis
 * counterpart of GH_2DIndex.
 */
using System;

namespace GH_Util
{
  public struct GH_3DIndex : IComparable<GH_3DIndex>
  {
    public int i, j, k;

    public GH_3DIndex(int new_i, int new_j, int new_k)
    {
      i = new_i;
      j = new_j;
      k = new_k;
    }
    public GH_3DIndex(GH_3DIndex other)
    {
      i = other.i;
      j = other.j;
      k = other.k;
    }
    public void Set(int new_i, int new_j, int new_k)
    {
      i = new_i;
      j = new_j;
      k = new_k;
    }
    /// <summary>
    /// Because this is a struct, Shift and Set change only the variable they are called on. A copy
    /// read out of a collection stays unchanged.
    /// </summary>
    public void Shift(int offset_i, int offset_j, int offset_k)
    {
      i += offset_i;
      j += offset_j;
      k += offset_k;
    }

    #region IComparable
    /// <summary>
    /// Compares i, then j, then k, so (1, 2, 9) precedes (1, 3, 0).
    /// </summary>
    int IComparable<GH_3DIndex>.CompareTo(GH_3DIndex other)
    {
      if (i < other.i) return -1;
      if (i > other.i) return +1;
      if (j < other.j) return -1;
      if (j > other.j) return +1;
      if (k < other.k) return -1;
      if (k > other.k) return +1;
      return 0;
    }
    #endregion
  }
}
