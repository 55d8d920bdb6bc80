/*
 * Converts a List<object> or DataTree<object>, received as a plain object, into a typed list or
 * tree of T by casting each item in turn. A null input gives null. Null items become default(T),
 * so positions stay aligned, and each branch keeps its path.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Data;
#pragma warning disable 1591

namespace Grasshopper.Kernel.Data
{
  public sealed class GH_DirtyCaster
  {
    private GH_DirtyCaster()
    {
    }

    public static List<T> CastToList<T>(object @in)
    {
      if (@in == null)
      {
        return null;
      }

      // The direct cast throws InvalidCastException unless the input really is a List<object>.
      var list = (List<object>)@in;
      var @out = new List<T>(list.Count);
      for (int i = 0; i < list.Count; i++)
      {
        if (list[i] == null)
        {
          @out.Add(default(T));
        }
        else
        {
          // For value types the boxed item must be exactly T, so a boxed int cast to double
          // throws.
          @out.Add((T)list[i]);
        }
      }

      return @out;
    }

    public static DataTree<T> CastToTree<T>(object @in)
    {
      if (@in == null)
      {
        return null;
      }

      var data = (DataTree<object>)@in;
      var tree = new DataTree<T>();

      for (int i = 0; i < data.BranchCount; i++)
      {
        GH_Path path = data.Path(i);
        List<object> list = data.Branches[i];

        var array = new List<T>(list.Count);
        for (int j = 0; j < list.Count; j++)
        {
          if (list[j] == null)
          {
            array.Add(default(T));
          }
          else
          {
            array.Add((T)list[j]);
          }
        }

        tree.AddRange(array, path);
      }

      return tree;
    }
  }
}
