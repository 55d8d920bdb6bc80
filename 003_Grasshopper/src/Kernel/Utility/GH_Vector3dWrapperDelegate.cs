/*
 * Callback passing a vector wrapper and its Vector3d value.
 */
using Rhino.Geometry;

namespace Grasshopper.Kernel.Utility
{
	public delegate void GH_Vector3dWrapperDelegate(GH_Vector3d_Wrapper sender, Vector3d vector);
}
