namespace Grasshopper.Kernel.Undo
{
    /// <summary>
    /// Defines an enumerator for the current undo state of the objects.
    /// </summary>
    public enum GH_UndoState
    {
        /// <summary> Undo state. </summary>
        undo,
        /// <summary> Redo state. </summary>
        redo
    }
}
