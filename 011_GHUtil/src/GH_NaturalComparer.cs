/*
 * Orders strings with null before any non-null string and two nulls equal, and passes every other
 * pair to GH_NaturalStringComparer.Compare.
 */
using System.Collections;
using System.Collections.Generic;

namespace GH_Util
{
  public class GH_NaturalComparer : IComparer<string>
  {
    int IComparer<string>.Compare(string x, string y)
    {
      if (x == null && y == null) return 0;
      if (x == null && y != null) return -1;
      if (x != null && y == null) return 1;
      return GH_NaturalStringComparer.Compare(x, y);
    }
  }
}
