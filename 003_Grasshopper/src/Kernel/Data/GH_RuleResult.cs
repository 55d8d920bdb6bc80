/*
 * Tri-state rule outcome: Include is 1, Exclude -1, and NoOpinion 0, which is the default.
 */
namespace Grasshopper.Kernel.Data
{
	public enum GH_RuleResult
	{
		NoOpinion = 0,
		Include = 1,
		Exclude = -1
	}
}
