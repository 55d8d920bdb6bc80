/*
 * Static helpers that count, locate or strip null entries in a generic List. A null list is
 * treated as having no entries: counts return 0, the search returns -1 and the filter returns
 * null. For a non-nullable value type T, no element compares equal to null, so every element
 * counts as non-null.
 */
namespace Grasshopper.Kernel
{
    using Grasshopper.Kernel.Geometry;
    using System;
    using System.Collections.Generic;

    public sealed class GH_ListUtil
    {
        private GH_ListUtil()
        {
        }

        public static int CountNonNullRefs<T>(List<T> L)
        {
            if (L == null)
            {
                return 0;
            }
            int num = 0;
            for (int i = 0; i <= (L.Count - 1); i++)
            {
                if (L[i] != null)
                {
                    num++;
                }
            }
            return num;
        }

        public static int CountNullRefs<T>(List<T> L)
        {
            if (L == null)
            {
                return 0;
            }
            int num = 0;
            for (int i = 0; i <= (L.Count - 1); i++)
            {
                if (L[i] == null)
                {
                    num++;
                }
            }
            return num;
        }

        /// <summary>
        /// Stops scanning once N non-null items are seen. For [a, null, b] and N=2 it returns true
        /// at index 2. N of zero or less returns true even for a null list.
        /// </summary>
        public static bool EnsureNonNullCount<T>(List<T> L, int N)
        {
            if (N <= 0)
            {
                return true;
            }
            if (L == null)
            {
                return false;
            }
            int num = 0;
            for (int i = 0; i <= (L.Count - 1); i++)
            {
                if (L[i] != null)
                {
                    num++;
                    if (num >= N)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static int FirstNonNullItem<T>(List<T> L)
        {
            if (L == null)
            {
                return -1;
            }
            for (int i = 0; i <= (L.Count - 1); i++)
            {
                if (L[i] != null)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Builds a new list, pre-sized to the input count, that keeps the order of the non-null
        /// items. The input list is not modified.
        /// </summary>
        public static List<T> RemoveNullRefs<T>(List<T> L)
        {
            if (L == null)
            {
                return null;
            }
            List<T> list = new List<T>(L.Count);
            for (int i = 0; i <= (L.Count - 1); i++)
            {
                if (L[i] != null)
                {
                    list.Add(L[i]);
                }
            }
            return list;
        }
    }
}
