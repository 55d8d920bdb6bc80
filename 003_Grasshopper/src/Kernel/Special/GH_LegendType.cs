/*
 * Legend layouts; the discrete kinds are 1 and 2, the smooth kinds 101 and 102.
 */
namespace Grasshopper.Kernel.Special
{
	public enum GH_LegendType
	{
		None,
		DiscreteVertical,
		DiscreteHorizontal,
		SmoothVertical = 101,
		SmoothHorizontal = 102
	}
}
