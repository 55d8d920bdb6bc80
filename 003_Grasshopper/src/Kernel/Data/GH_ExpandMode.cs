/*
 * Lists the modes by which a tree path can be expanded into new paths.
 */
namespace Grasshopper.Kernel.Data
{
    public enum GH_ExpandMode
    {
        None,
        SimpleReplace,
        SimpleAppend,
        Recursive
    }
}
