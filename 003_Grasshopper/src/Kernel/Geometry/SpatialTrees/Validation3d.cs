/*
 * Callback returning a bool for an element, given its global index and its node.
 */
namespace Grasshopper.Kernel.Geometry.SpatialTrees
{
	public delegate bool Validation3d<T>(T element, int globalIndex, Node3d<T> node);
}
