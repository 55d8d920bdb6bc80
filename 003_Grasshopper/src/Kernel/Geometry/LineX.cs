/*
 * Outcome of intersecting two lines: none, parallel, coincident, or a point.
 */
namespace Grasshopper.Kernel.Geometry
{
	public enum LineX
	{
		None,
		Parallel,
		Coincident,
		Point
	}
}
