/*
 * Callback passing a point wrapper and its Point3d value.
 */
using Rhino.Geometry; 

namespace Grasshopper.Kernel.Utility
{
	public delegate void GH_Point3dWrapperDelegate(GH_Point3d_Wrapper sender, Point3d point);
}
