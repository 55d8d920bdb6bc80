/*
 * Direction relation valued like a sign: AntiParallel -1, Divergent 0, Parallel 1.
 */
namespace Grasshopper.Kernel.Geometry
{
	public enum Parallax
	{
		AntiParallel = -1,
		Divergent,
		Parallel
	}
}
