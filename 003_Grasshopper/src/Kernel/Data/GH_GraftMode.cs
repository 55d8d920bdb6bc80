/*
 * Combinable graft options; GraftAll (3) equals GraftNullItems | GraftEmptyLists.
 */
using System;

namespace Grasshopper.Kernel.Data
{
    [Flags]
    public enum GH_GraftMode
    {
        None = 0,
        GraftNullItems = 1,
        GraftEmptyLists = 2,
        GraftAll = 3
    }
}
