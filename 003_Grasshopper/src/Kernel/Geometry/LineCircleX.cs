/*
 * How a line meets a circle: not at all, tangent or secant.
 */
namespace Grasshopper.Kernel.Geometry
{
	public enum LineCircleX
	{
		None,
		Tangent,
		Secant
	}
}
