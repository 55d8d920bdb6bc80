/*
 * Contract for merging a tree with a parameter; the bool result reports the outcome.
 */
using System.Windows.Forms;
using Grasshopper.Kernel.Types;    
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.Kernel.Data
{
    public interface IGH_DataTree
    {
        bool MergeWithParameter(IGH_Param param);
    }
}
