/*
 * Sampling channels: col 1, R to A 10 to 13, hue to val 20 to 22.
 */
namespace Grasshopper.Kernel.Special
{
	public enum GH_SamplingFilter
	{
		none,
		col,
		R = 10,
		G,
		B,
		A,
		hue = 20,
		sat,
		val
	}
}
