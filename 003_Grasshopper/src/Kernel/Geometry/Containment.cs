/*
 * Result of a containment test: none, inside, coincident or outside.
 */
namespace Grasshopper.Kernel.Geometry
{
	public enum Containment
	{
		none,
		inside,
		coincident,
		outside
	}
}
