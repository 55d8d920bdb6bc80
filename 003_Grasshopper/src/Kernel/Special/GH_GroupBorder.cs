/*
 * Outline styles for a group: none, box, blob or rectangles.
 */
namespace Grasshopper.Kernel.Special
{
	public enum GH_GroupBorder
	{
		None = 0,
		Box = 1,
		Blob = 2,
		Rectangles = 3
	}
}
