/*
 * Rule that maps an integer index to Include, Exclude or NoOpinion.
 */
namespace Grasshopper.Kernel.Data
{
    public interface IGH_IndexRule
    {
        GH_RuleResult Evaluate(int index);
    }
}
