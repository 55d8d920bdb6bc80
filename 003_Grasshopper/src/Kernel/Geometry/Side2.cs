/*
 * Side relative to a reference, signed: Left -1, Coincident 0, Right 1.
 */
namespace Grasshopper.Kernel.Geometry
{
	public enum Side2
	{
		Left = -1,
		Coincident,
		Right
	}
}
