using System;
using System.Collections;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Data
{
    /// <summary>
    /// Enumerates all the items in all the branches of a data structure, as IGH_Goo.
    /// </summary>
    public interface IGH_StructureEnumerator : IEnumerable<IGH_Goo>
    {
    }
}
