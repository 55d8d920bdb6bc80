/*
 * Options passed to IGH_Structure.Simplify; None is zero and therefore the default.
 */
namespace Grasshopper.Kernel.Data
{
    public enum GH_SimplificationMode
    {
        None = 0,
        CollapseLeadingOverlaps = 1,
        CollapseAllOverlaps = 2
    }
}
