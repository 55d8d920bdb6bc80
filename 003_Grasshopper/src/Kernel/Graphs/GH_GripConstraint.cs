/*
 * Axis restriction for a graph grip: none, horizontal or vertical.
 */
namespace Grasshopper.Kernel.Graphs
{
	public enum GH_GripConstraint
	{
		none,
		horizontal,
		vertical
	}
}
