using System.Windows.Forms;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Lets a parameter ask the user for values through menu items, either as one goo item or as a
    /// whole data tree.
    /// </summary>
    public interface IGH_UserPromptAware
    {
        /// <summary> Constructs an appropriate ToolStripMenuItem to handle user prompting for a single item. </summary>
        ToolStripMenuItem PromptMenuSingleItem();

        /// <summary> Constructs an appropriate ToolStripMenuItem to handle user prompting for multiple items. </summary>
        ToolStripMenuItem PromptMenuMultipleItems();

        /// <summary> Request one value from the user. </summary>
        IGH_Goo PromptSingleItem();

        /// <summary> Request multiple values from the user. </summary>
        IGH_Structure PromptMultipleItems();
    }
}
