using Grasshopper.GUI.Canvas;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Defines an active action in Grasshopper.
    /// </summary>
    public interface IGH_ZuiAction : IGH_TooltipAwareObject
    {
        #region Properties
        /// <summary> Gets the name of this action. </summary>
        string Name { get; }
        #endregion

        #region Actions
        /// <summary> Performs the actual Zui task. </summary>
        void Perform();
        #endregion
    }
}
