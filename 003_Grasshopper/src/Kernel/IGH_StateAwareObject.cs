namespace Grasshopper.Kernel
{
    /// <summary> Provides a way for objects to cache their state. </summary>
    public interface IGH_StateAwareObject
    {
        /// <summary> Retrieves the object's state in a stringified form. </summary>
        string SaveState();

        /// <summary> Loads the object's state from an stringified form. </summary>
        /// <param name="state">State to load.</param>
        void LoadState(string state);
    }
}
