/*
 * Value that a graph's Draw_Pre methods return: none or skip.
 */
namespace Grasshopper.Kernel.Graphs
{
	public enum GH_GraphDrawInstruction
	{
		none,
		skip
	}
}
