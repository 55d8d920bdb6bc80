/*
 * Callback that writes an element's x, y and z coordinates through ref parameters.
 */
namespace Grasshopper.Kernel.Geometry.SpatialTrees
{
	public delegate void Coordinates3d<T>(T element, ref double x, ref double y, ref double z);
}
